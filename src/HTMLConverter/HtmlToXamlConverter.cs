/*
 * Streams lexer tokens into an XmlWriter while keeping a stack of Frames for the XAML elements now
 * open. Push only records a frame, and WriteOpenFrames writes the pending start tags once text or
 * a LineBreak arrives. Block tags close the current paragraph and its inline elements. Inline tags
 * push an element inside a paragraph that EnsureParagraph supplies. Runs of whitespace shrink to
 * one space through _pendingSpace and _suppressSpace. The root frame is written first and stays at
 * index 0 through the whole of Convert, and ConvertHtmlToXaml pops every remaining frame at the
 * end to close whatever was written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace HTMLConverter
{
    /// <summary>
    /// Converts (possibly malformed) HTML into flow content XAML: Section or FlowDocument holding
    /// Paragraph, List/ListItem, Bold, Italic, Underline, Hyperlink and LineBreak elements.
    /// </summary>
    public sealed class HtmlToXamlConverter
    {
        /// <summary>
        /// Every written element uses this namespace.
        /// </summary>
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// "a" becomes Hyperlink only when OpenTag accepts its href; other tags not listed in these
        /// tables are dropped and only their text is kept.
        /// </summary>
        private static readonly Dictionary<string, string> InlineElements = new Dictionary<string, string>
        {
            { "b", "Bold" }, { "strong", "Bold" }, { "i", "Italic" }, { "em", "Italic" }, { "u", "Underline" }, { "a", "Hyperlink" }
        };

        /// <summary>
        /// Values are written as attribute strings; h2 gives FontSize "20" with bold weight.
        /// </summary>
        private static readonly Dictionary<string, string> HeadingSizes = new Dictionary<string, string>
        {
            { "h1", "24" }, { "h2", "20" }, { "h3", "18" }, { "h4", "16" }, { "h5", "14" }, { "h6", "13" }
        };

        // Tags that end the current paragraph, like div; their content goes into new paragraphs.
        private static readonly HashSet<string> BlockTags = new HashSet<string>
        {
            "div", "blockquote", "center", "pre", "hr", "table", "tr", "td", "th", "dl", "dt", "dd",
            "section", "article", "header", "footer", "address", "body"
        };

        private readonly XmlWriter _writer;
        private readonly List<Frame> _stack = new List<Frame>();
        /// <summary>
        /// Whitespace seen but not yet written; it becomes one space before the next text or inline
        /// start, so "a \n b" gives "a b".
        /// </summary>
        private bool _pendingSpace;
        private bool _suppressSpace = true; // at a paragraph or line start, or just after a written space

        private HtmlToXamlConverter(XmlWriter writer)
        {
            _writer = writer;
        }

        /// <summary>
        /// Converts an HTML string into XAML text with a FlowDocument root when
        /// <paramref name="asFlowDocument"/> is true, otherwise a Section root (as loaded by TextRange).
        /// </summary>
        public static string ConvertHtmlToXaml(string htmlString, bool asFlowDocument)
        {
            StringBuilder xaml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xaml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                HtmlToXamlConverter converter = new HtmlToXamlConverter(writer);
                // The root is written at once, with xml:space="preserve" so loaders keep the
                // single spaces, and it is marked written so WriteOpenFrames skips it.
                converter.Push(asFlowDocument ? "FlowDocument" : "Section");
                writer.WriteStartElement(converter.Top.Element, XamlNamespace);
                writer.WriteAttributeString("xml", "space", null, "preserve");
                converter.Top.Written = true;
                converter.Convert(new HtmlLexicalAnalyzer(htmlString));
                // Pops in reverse and closes only the frames that were written, root last.
                while (converter._stack.Count > 0)
                {
                    converter.Pop();
                }
            }

            // Read after the using block disposes the writer, which flushes its output into the
            // builder.
            return xaml.ToString();
        }

        private Frame Top
        {
            // Never empty during Convert, because the root frame is never popped until the final
            // loop.
            get { return _stack[_stack.Count - 1]; }
        }

        private void Convert(HtmlLexicalAnalyzer lexer)
        {
            // Name of a script, style or title tag whose content is being dropped; text and
            // opening tags are ignored until its closing tag.
            string skipUntil = null;
            for (lexer.NextToken(); lexer.TokenType != HtmlTokenType.EOF; lexer.NextToken())
            {
                string name = lexer.Value;
                if (lexer.TokenType == HtmlTokenType.Text && skipUntil == null)
                {
                    AddText(name);
                }
                else if (lexer.TokenType == HtmlTokenType.ClosingTagStart)
                {
                    // Closing tags also read their attributes, to consume the tokens up to '>'.
                    ReadAttributes(lexer);
                    if (skipUntil == null)
                    {
                        CloseTag(name);
                    }
                    else if (name == skipUntil)
                    {
                        skipUntil = null;
                    }
                }
                else if (lexer.TokenType == HtmlTokenType.OpeningTagStart && skipUntil == null)
                {
                    Dictionary<string, string> attributes = ReadAttributes(lexer);
                    // Only a plain '>' starts skipping; "<title/>" has no content, so it goes to
                    // OpenTag, which ignores it.
                    if ((name == "script" || name == "style" || name == "title") && lexer.TokenType == HtmlTokenType.TagEnd)
                    {
                        skipUntil = name;
                    }
                    else
                    {
                        OpenTag(name, attributes);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs each Name with the next Atom and ignores equal signs; a bare "checked" maps to an
        /// empty string, and a repeated name keeps its last value. It returns with the lexer on
        /// TagEnd, EmptyTagEnd or EOF, which Convert tests.
        /// </summary>
        private static Dictionary<string, string> ReadAttributes(HtmlLexicalAnalyzer lexer)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            string attributeName = null;
            for (lexer.NextToken(); lexer.TokenType != HtmlTokenType.TagEnd && lexer.TokenType != HtmlTokenType.EmptyTagEnd && lexer.TokenType != HtmlTokenType.EOF; lexer.NextToken())
            {
                if (lexer.TokenType == HtmlTokenType.Name)
                {
                    attributeName = lexer.Value;
                    attributes[attributeName] = string.Empty;
                }
                else if (lexer.TokenType == HtmlTokenType.Atom && attributeName != null)
                {
                    attributes[attributeName] = lexer.Value;
                    attributeName = null;
                }
            }

            return attributes;
        }

        private void OpenTag(string name, Dictionary<string, string> attributes)
        {
            string element;
            // The LineBreak is written right away, after its open parents, and leading whitespace
            // on the next line is suppressed.
            if (name == "br")
            {
                EnsureParagraph();
                WriteOpenFrames();
                _writer.WriteStartElement("LineBreak", XamlNamespace);
                _writer.WriteEndElement();
                _pendingSpace = false;
                _suppressSpace = true;
            }
            else if (name == "p" || HeadingSizes.ContainsKey(name))
            {
                StartBlock();
                Push("Paragraph", HeadingSizes.ContainsKey(name) ? new[] { "FontWeight", "Bold", "FontSize", HeadingSizes[name] } : new string[0]);
            }
            else if (name == "ul" || name == "ol")
            {
                StartBlock();
                Push("List", "MarkerStyle", name == "ol" ? "Decimal" : "Disc");
            }
            else if (name == "li")
            {
                // An li without its closing tag is ended by the next li, and an li outside any
                // list gets a Disc list of its own.
                CloseParagraph();
                if (Top.Element == "ListItem" && _stack[_stack.Count - 2].Element == "List")
                {
                    Pop();
                }

                if (Top.Element != "List")
                {
                    Push("List", "MarkerStyle", "Disc");
                }

                Push("ListItem");
            }
            else if (BlockTags.Contains(name))
            {
                // These tags produce no element; they only end the paragraph, and their closing
                // tags do the same.
                StartBlock();
            }
            else if (InlineElements.TryGetValue(name, out element))
            {
                string href;
                Uri uri = null;
                if (element == "Hyperlink")
                {
                    // Links do not nest; only absolute web or mail addresses become hyperlinks.
                    CloseInline(element);
                    // On any failure the return comes after CloseInline, so an open link is still
                    // closed, and the link text ends up as plain text; "javascript:x" and "/page"
                    // are both rejected.
                    if (!attributes.TryGetValue("href", out href) || !Uri.TryCreate(href.Trim(), UriKind.Absolute, out uri)
                        || (uri.Scheme != "http" && uri.Scheme != "https" && uri.Scheme != "ftp" && uri.Scheme != "mailto"))
                    {
                        return;
                    }
                }

                EnsureParagraph();
                // The pending space goes before the new element, so in "a <b>b</b>" the space
                // stays outside the Bold.
                FlushPendingSpace();
                Push(element, uri == null ? new string[0] : new[] { "NavigateUri", uri.AbsoluteUri });
            }
        }

        private void CloseTag(string name)
        {
            string element;
            if (name == "li" || name == "ul" || name == "ol")
            {
                // For "ul" with stack Section, List, ListItem, Paragraph, Bold, the index is 1 and
                // the stack is popped back to the Section; -1 or 0 pops nothing, which protects
                // the root.
                int index = _stack.FindLastIndex(frame => frame.Element == (name == "li" ? "ListItem" : "List"));
                while (index > 0 && _stack.Count > index)
                {
                    Pop();
                }
            }
            else if (name == "p" || HeadingSizes.ContainsKey(name) || BlockTags.Contains(name))
            {
                CloseParagraph();
            }
            else if (InlineElements.TryGetValue(name, out element))
            {
                CloseInline(element);
            }
        }

        // Closes the innermost open inline element of that kind within the current paragraph.
        private void CloseInline(string element)
        {
            // The walk stops at a Paragraph or block-level frame, so a closing "b" cannot close a
            // Bold in an earlier paragraph; an unmatched closing tag does nothing.
            for (int index = _stack.Count - 1; index > 0 && !IsBlockLevel(_stack[index]) && _stack[index].Element != "Paragraph"; index--)
            {
                if (_stack[index].Element == element)
                {
                    while (_stack.Count > index)
                    {
                        Pop();
                    }

                    return;
                }
            }
        }

        private void StartBlock()
        {
            CloseParagraph();
            // A block directly inside a List gets a ListItem to hold it.
            if (Top.Element == "List")
            {
                Push("ListItem");
            }
        }

        private void CloseParagraph()
        {
            // Pops the Paragraph and its inline elements; the root is block-level, so the loop
            // always stops there at the latest.
            while (!IsBlockLevel(Top))
            {
                Pop();
            }

            _pendingSpace = false;
            _suppressSpace = true;
        }

        private void EnsureParagraph()
        {
            // When Top is an inline element, nothing is pushed and the text goes inside it.
            if (Top.Element == "List")
            {
                Push("ListItem");
            }

            if (IsBlockLevel(Top))
            {
                Push("Paragraph");
                _suppressSpace = true;
            }
        }

        private void AddText(string text)
        {
            StringBuilder content = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                bool pair = char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]);
                // Only these ASCII whitespace characters collapse; a decoded &nbsp; (U+00A0) is
                // kept as content.
                if (c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '\f')
                {
                    _pendingSpace = true;
                }
                else if (pair || XmlConvert.IsXmlChar(c))
                {
                    if (content.Length == 0)
                    {
                        EnsureParagraph();
                    }

                    // At a paragraph start "  a   b " gives "a b"; the trailing whitespace stays
                    // pending for whatever comes next.
                    if (_pendingSpace && !_suppressSpace)
                    {
                        content.Append(' ');
                    }

                    _pendingSpace = _suppressSpace = false;
                    content.Append(c);
                    if (pair)
                    {
                        content.Append(text[++i]);
                    }
                }
            }

            // Text that is only whitespace writes nothing and just leaves a pending space.
            if (content.Length > 0)
            {
                WriteOpenFrames();
                _writer.WriteString(content.ToString());
            }
        }

        private void FlushPendingSpace()
        {
            // Writes the space into the element now open, before a new inline element starts.
            if (_pendingSpace && !_suppressSpace)
            {
                WriteOpenFrames();
                _writer.WriteString(" ");
                _suppressSpace = true;
            }

            _pendingSpace = false;
        }

        private static bool IsBlockLevel(Frame frame)
        {
            // Paragraph and the inline elements are not block-level, so CloseParagraph pops them.
            return frame.Element == "Section" || frame.Element == "FlowDocument" || frame.Element == "List" || frame.Element == "ListItem";
        }

        // Elements are written only when content arrives, so empty ones never appear.
        private void Push(string element, params string[] attributes)
        {
            // Attributes are flat name and value pairs, for example "MarkerStyle", "Disc".
            _stack.Add(new Frame { Element = element, Attributes = attributes });
        }

        private void Pop()
        {
            // Frames that were never written are dropped without output, so empty elements
            // disappear.
            if (Top.Written)
            {
                _writer.WriteEndElement();
            }

            _stack.RemoveAt(_stack.Count - 1);
        }

        private void WriteOpenFrames()
        {
            // Goes from the root outward, so parents are written before children, and frames
            // already written are skipped.
            foreach (Frame frame in _stack)
            {
                if (!frame.Written)
                {
                    _writer.WriteStartElement(frame.Element, XamlNamespace);
                    // Stops at the last full pair, so an odd trailing item would be ignored.
                    for (int i = 0; i + 1 < frame.Attributes.Length; i += 2)
                    {
                        _writer.WriteAttributeString(frame.Attributes[i], frame.Attributes[i + 1]);
                    }

                    frame.Written = true;
                }
            }
        }

        /// <summary>
        /// A class rather than a struct, so setting Written through Top or the foreach loop changes
        /// the frame stored in the list.
        /// </summary>
        private sealed class Frame
        {
            public string Element;
            public string[] Attributes;
            public bool Written;
        }
    }
}
