/*
 * Tokenizes an HTML string on demand: each NextToken call moves _position forward and sets
 * TokenType and Value. Outside a tag it yields text, comments and tag starts. A tag start sets
 * _insideTag, after which it yields names, equal signs, atoms and the tag end. _afterEqualSign
 * decides whether the next word is a value or a name. An opening script or style tag sets
 * _rawTextTag, so its body comes back as one undecoded Text token.
 */
using System;
using System.Net;

namespace HTMLConverter
{
    /// <summary>
    /// Splits an HTML string into tokens. Forgiving: anything that is not a tag is text,
    /// unterminated tags and comments end at the end of the input.
    /// </summary>
    internal class HtmlLexicalAnalyzer
    {
        private readonly string _input;
        /// <summary>
        /// Index of the next unread character; every Set moves it past the token just read.
        /// </summary>
        private int _position;
        private bool _insideTag;
        private bool _afterEqualSign;
        private bool _openingTag;
        private string _tagName;
        /// <summary>
        /// Non-null only between the '&gt;' of an opening script or style tag and the next
        /// NextToken call.
        /// </summary>
        private string _rawTextTag;

        public HtmlLexicalAnalyzer(string input)
        {
            // A null input gives EOF on the first call.
            _input = input ?? string.Empty;
        }

        /// <summary>Type of the current token.</summary>
        public HtmlTokenType TokenType { get; private set; }

        /// <summary>
        /// Value of the current token: the lower-case tag name for tag starts, the attribute name,
        /// the decoded attribute value (Atom) or text, the comment body.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>Reads the next token.</summary>
        public void NextToken()
        {
            // Reset so that EOF, and any path that does not call Set, leaves an empty Value.
            Value = string.Empty;
            if (_position >= _input.Length)
            {
                // Clearing _insideTag keeps every later call returning EOF.
                _insideTag = false;
                TokenType = HtmlTokenType.EOF;
            }
            else if (_insideTag)
            {
                ReadInsideTag();
            }
            else if (_rawTextTag != null)
            {
                // Content of script or style: everything up to the matching closing tag.
                int end = _input.IndexOf("</" + _rawTextTag, _position, StringComparison.OrdinalIgnoreCase);
                // The body is not HTML-decoded, and it may be empty; for "<script>a<b</script>"
                // the Text is "a<b", and the next call reads "</script" as a closing tag.
                end = end < 0 ? _input.Length : end;
                Set(HtmlTokenType.Text, _input.Substring(_position, end - _position), end);
                _rawTextTag = null;
            }
            else if (StartsWith("<!--"))
            {
                // The search starts after "<!--", so in "<!-->" the opening dashes do not count as
                // the end; "<!--x-->" gives the Comment "x" and moves to index 8.
                int end = _input.IndexOf("-->", _position + 4, StringComparison.Ordinal);
                Set(HtmlTokenType.Comment, Between(_position + 4, end), end < 0 ? _input.Length : end + 3);
            }
            else if (StartsWith("<!") || StartsWith("<?"))
            {
                // Doctype, processing instruction, CDATA: ignored like a comment.
                int end = _input.IndexOf('>', _position);
                // For "<!DOCTYPE html>" the Comment value is "DOCTYPE html".
                Set(HtmlTokenType.Comment, Between(_position + 2, end), end < 0 ? _input.Length : end + 1);
            }
            else if (StartsWith("</") && IsLetterAt(_position + 2))
            {
                // A letter must follow, so "</ " and "< 3" are read as text.
                ReadTagName(HtmlTokenType.ClosingTagStart, _position + 2);
            }
            else if (StartsWith("<") && IsLetterAt(_position + 1))
            {
                ReadTagName(HtmlTokenType.OpeningTagStart, _position + 1);
            }
            else
            {
                // Text up to the next '<' (a '<' that starts no tag is text too).
                int end = _input.IndexOf('<', _position + 1);
                end = end < 0 ? _input.Length : end;
                Set(HtmlTokenType.Text, WebUtility.HtmlDecode(_input.Substring(_position, end - _position)), end);
            }
        }

        private void ReadTagName(HtmlTokenType type, int start)
        {
            int end = start;
            // The name stops at whitespace, '>' or '/'; "<BR/>" gives "br" and leaves _position on
            // the '/'.
            while (end < _input.Length && !char.IsWhiteSpace(_input[end]) && _input[end] != '>' && _input[end] != '/')
            {
                end++;
            }

            _tagName = _input.Substring(start, end - start).ToLowerInvariant();
            _openingTag = type == HtmlTokenType.OpeningTagStart;
            _insideTag = true;
            _afterEqualSign = false;
            Set(type, _tagName, end);
        }

        private void ReadInsideTag()
        {
            // Skips whitespace and any '/' not followed by '>', as in "<a / href=x>".
            while (_position < _input.Length && (char.IsWhiteSpace(_input[_position]) || (_input[_position] == '/' && !StartsWith("/>"))))
            {
                _position++;
            }

            // A tag left open at the end of the input yields EOF.
            if (_position >= _input.Length)
            {
                _insideTag = false;
                TokenType = HtmlTokenType.EOF;
                return;
            }

            char c = _input[_position];
            // Only the token right after '=' is read as a value.
            bool afterEqualSign = _afterEqualSign;
            _afterEqualSign = false;
            if (c == '>' || StartsWith("/>"))
            {
                _insideTag = false;
                // Raw-text mode starts only on a plain '>', so "<script/>" does not swallow the
                // text that follows.
                if (c == '>' && _openingTag && (_tagName == "script" || _tagName == "style"))
                {
                    _rawTextTag = _tagName;
                }

                Set(c == '>' ? HtmlTokenType.TagEnd : HtmlTokenType.EmptyTagEnd, string.Empty, _position + (c == '>' ? 1 : 2));
            }
            else if (c == '=')
            {
                _afterEqualSign = true;
                Set(HtmlTokenType.EqualSign, "=", _position + 1);
            }
            else if (c == '"' || c == '\'')
            {
                // A missing closing quote makes the value run to the end of the input.
                int end = _input.IndexOf(c, _position + 1);
                Set(HtmlTokenType.Atom, WebUtility.HtmlDecode(Between(_position + 1, end)), end < 0 ? _input.Length : end + 1);
            }
            else
            {
                // Unquoted value (may hold '/'), or attribute name (ends at '/', '=' or a quote).
                int end = _position;
                // After '=' the value stops only at whitespace or '>', so href=/a/b gives the Atom
                // "/a/b"; a name also stops at '=', '/' or a quote, so x="1" gives the Name "x".
                while (end < _input.Length && !char.IsWhiteSpace(_input[end]) && _input[end] != '>'
                    && (afterEqualSign || (_input[end] != '=' && _input[end] != '/' && _input[end] != '"' && _input[end] != '\'')))
                {
                    end++;
                }

                string text = _input.Substring(_position, end - _position);
                if (afterEqualSign)
                {
                    Set(HtmlTokenType.Atom, WebUtility.HtmlDecode(text), end);
                }
                else
                {
                    // Names are lower-cased; values keep their case.
                    Set(HtmlTokenType.Name, text.ToLowerInvariant(), end);
                }
            }
        }

        private void Set(HtmlTokenType type, string value, int newPosition)
        {
            TokenType = type;
            Value = value;
            _position = newPosition;
        }

        private string Between(int start, int end)
        {
            // A negative end, from a failed IndexOf, means up to the end of the input.
            return _input.Substring(start, (end < 0 ? _input.Length : end) - start);
        }

        private bool StartsWith(string text)
        {
            // Case-sensitive; returns false when fewer characters than text remain.
            return string.CompareOrdinal(_input, _position, text, 0, text.Length) == 0;
        }

        private bool IsLetterAt(int index)
        {
            // Bounds-checked, so a check past the end is false rather than an exception.
            return index < _input.Length && char.IsLetter(_input[index]);
        }
    }
}
