using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Connect.Client.SeekIntegration.Configuration;
using Connect.Client.SeekIntegration.SeekServiceProxy;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Proxy = Connect.Client.SeekIntegration.SeekServiceProxy.SeekServiceProxy;
using OlderProxy = elraRo.Client.SeekIntegration.SeekServiceProxy.SeekServiceProxy;
using Xunit;

namespace Connect.Client.Seek.Tests
{
    /// <summary>
    /// The catalogue service's requests and answers, as both versions of the plug-in build and read them.
    /// A search entry holds WPF types, which don't load here, so a product's parts and links are read
    /// through the reader's own methods for them.
    /// </summary>
    [Collection(PluginState.Name)]
    public class CatalogueReaderTests
    {
        static CatalogueReaderTests()
        {
            // The scheme of the placeholder images' addresses, registered by WPF where it runs.
            if (!UriParser.IsKnownScheme("pack"))
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
        }

        private static readonly string PartNamespace = typeof(SeekSearchCondition).Assembly
            .GetType("Connect.Client.SeekIntegration.SeekServiceProxy.Namespaces")
            .GetFields().Select(f => (string)f.GetValue(null)).Single(v => v.StartsWith("urn:"));

        private static T Read<T>(Type proxy, string method, string xml)
        {
            // Inside an answer's root, which declares the two namespaces.
            XmlReader reader = XmlReader.Create(new StringReader(
                "<SearchResponse xmlns='http://www.w3.org/2005/Atom' xmlns:A='" + PartNamespace + "'>" + xml + "</SearchResponse>"));
            reader.MoveToContent();
            reader.Read();
            return (T)proxy.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { reader.ReadSubtree() });
        }

        [Fact]
        public void SearchAddressCarriesTheConditionAndTheSupportedFileTypes()
        {
            SeekConfiguration.Initialize(PluginState.ConfigFile);
            SeekConfiguration config = SeekConfiguration.Instance;

            string url = Proxy.BuildSearchUrl(new SeekSearchCondition(SeekSearchCondition.Properties.Manufacturer, "Acme Furniture"));

            Assert.Equal(config.RootUrl + config.SearchApiUrl +
                "manufacturer%3aAcme+Furniture+AND+(filetype%3aapplication%2fdwg+OR+filetype%3aapplication%2fdwt)",
                url.Substring(0, url.IndexOf("&prodid=", StringComparison.Ordinal)));
        }

        [Fact]
        public void ProductSpecificationsAndFileLinksAreReadWhateverTheLayout()
        {
            // Specification elements side by side, with no white space between them.
            const string part = "<A:part><A:title>Chair</A:title><Seat_height>45</Seat_height><Width>50</Width>" +
                "<Finish><value>beech</value><value>oak</value></Finish></A:part>";
            // A thumbnail element with an end tag, and one with no source.
            const string logo = "<link rel='manuflogo' href='http://127.0.0.1:8080/logo'><A:thumbnail-file src='http://127.0.0.1:8080/img/acme.png'></A:thumbnail-file></link>";
            const string file = "<link rel='design-2d' type='application/dwg' href='http://127.0.0.1:8080/files/1.dwg'><A:thumbnail-file/><A:title>Plan</A:title></link>";

            foreach (Type proxy in new[] { typeof(Proxy), typeof(OlderProxy) })
            {
                Item item = Read<Item>(proxy, "ReadPart", part);
                Assert.Equal("Chair", item.Title);
                Assert.Equal(new[] { "Seat height=45", "Width=50", "Finish=beech, oak" },
                    item.NormalizedAttributes.Select(a => a.DisplayName + "=" + a.DisplayValue));

                Assert.Equal("http://127.0.0.1:8080/img/acme.png", Read<Link>(proxy, "ReadLink", logo).ThumbnailFile);
                Link drawing = Read<Link>(proxy, "ReadLink", file);
                Assert.Equal("Plan", drawing.Title);
                Assert.StartsWith("pack://", drawing.ThumbnailFile);
            }
        }
    }
}
