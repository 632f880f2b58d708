/*
 * Checks that HtmlToXamlConverter.ConvertHtmlToXaml turns HTML into XAML that parses, rooted at a
 * Section when its second argument is false and at a FlowDocument when true. One test traces a
 * product description's paragraphs, list, bold, line break, links and entities; the other feeds
 * broken, null and empty markup and checks the result still parses.
 */
using System.Linq;
using System.Xml.Linq;
using HTMLConverter;
using Xunit;

namespace Connect.Client.Seek.Tests
{
    public class HtmlToXamlConverterTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// Unclosed p and li tags, named and numeric entities, a bare br and single- and
        /// double-quoted href values each feed one assertion below.
        /// </summary>
        private const string Description =
            "<p>Fast &amp; quiet <b>drill</b>\n<ul><li>Caf&#233; &lt;edition&gt;<li>Price:&nbsp;10</ul>" +
            "<p>See <a href=\"http://example.com/drill\">details</a><br>and <a href='/local'>more</a>";

        [Fact]
        public void ProductDescriptionConvertsToSectionOrFlowDocument()
        {
            XDocument section = XDocument.Parse(HtmlToXamlConverter.ConvertHtmlToXaml(Description, false));
            XDocument document = XDocument.Parse(HtmlToXamlConverter.ConvertHtmlToXaml(Description, true));

            Assert.Equal(Xaml + "Section", section.Root.Name);
            Assert.Equal(Xaml + "FlowDocument", document.Root.Name);
            // Each unclosed p ends at the next block, giving two Paragraphs; the two unclosed li
            // tags give two ListItems.
            Assert.Equal(2, section.Root.Elements(Xaml + "Paragraph").Count());
            Assert.Equal(2, section.Descendants(Xaml + "List").Single().Elements(Xaml + "ListItem").Count());
            Assert.Equal("drill", section.Descendants(Xaml + "Bold").Single().Value);
            Assert.Single(section.Descendants(Xaml + "LineBreak"));
            XElement link = section.Descendants(Xaml + "Hyperlink").Single();
            Assert.Equal("http://example.com/drill", (string)link.Attribute("NavigateUri"));
            Assert.Equal("details", link.Value);
            Assert.Equal("Fast & quiet drill", section.Root.Elements().First().Value);
            Assert.Contains("Caf\u00e9 <edition>", section.Root.Value);
            Assert.Contains("Price:\u00a010", section.Root.Value);
            Assert.Contains("and more", section.Root.Value);
        }

        [Fact]
        public void MalformedHtmlStillGivesWellFormedXaml()
        {
            string[] inputs =
            {
                "<p>a<b>b<p>c</i><li>x", "</div></b>text<b><i>bold</b>after</i>", "<ul><ul><li>nested</p></li>",
                "<p attr=1 other = \"unterminated>tail", "<!-- note -->x<script>var a = '<p>';</script><style>p{}</style>y<", null, ""
            };

            foreach (string html in inputs)
            {
                XDocument xaml = XDocument.Parse(HtmlToXamlConverter.ConvertHtmlToXaml(html, false));
                Assert.Equal(Xaml + "Section", xaml.Root.Name);
                // However tags overlap, no Paragraph or List may end up inside a Paragraph, and no
                // bare text may sit directly under the root.
                Assert.DoesNotContain(xaml.Descendants(Xaml + "Paragraph").SelectMany(p => p.Descendants()), e => e.Name == Xaml + "Paragraph" || e.Name == Xaml + "List");
                Assert.Empty(xaml.Root.Nodes().OfType<XText>());
            }

            XDocument malformed = XDocument.Parse(HtmlToXamlConverter.ConvertHtmlToXaml("<p>a<b>b<p>c</i><li>x", false));
            // The second p closes the first together with its open b, and the stray </i> adds
            // nothing.
            Assert.Equal(new[] { "ab", "c" }, malformed.Root.Elements(Xaml + "Paragraph").Select(p => p.Value));
            Assert.Equal("x", malformed.Descendants(Xaml + "ListItem").Single().Value);
            Assert.Equal("textboldafter", XDocument.Parse(HtmlToXamlConverter.ConvertHtmlToXaml(inputs[1], false)).Root.Value);
            // Without the trailing "<", the comment, script and style add no text, leaving only
            // "x" and "y".
            Assert.Equal("xy", XDocument.Parse(HtmlToXamlConverter.ConvertHtmlToXaml("<!-- note -->x<script>var a = '<p>';</script><style>p{}</style>y", false)).Root.Value);
        }
    }
}
