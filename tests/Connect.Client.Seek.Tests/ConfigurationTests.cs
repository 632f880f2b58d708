using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Connect.Client.SeekIntegration.Configuration;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Utils;
using Xunit;

namespace Connect.Client.Seek.Tests
{
    /// <summary>
    /// SeekConfiguration, DownloadUtils.SettingsManager and the environment are process-wide:
    /// every test that touches them is in this collection, so none runs alongside another.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class PluginState
    {
        public const string Name = "Plug-in configuration";

        /// <summary>
        /// The file the provider loads (SeekClientProvider's constructor), shipped next to the plug-in;
        /// SeekConfigurationSection appends it to AppDomain.BaseDirectory (see the test project for Mono).
        /// </summary>
        public const string ConfigFile = "Connect.Client.Seek.config";
    }

    /// <summary>
    /// A fresh per-user folder (%APPDATA%) and temporary folder (%TEMP%) for one test, with the host's
    /// settings manager handed to DownloadUtils as NewProvider.Init does; all undone on Dispose.
    /// The plug-in's configuration is left to the provider under test.
    /// </summary>
    internal sealed class UserFolders : IDisposable
    {
        private readonly string m_appData = Environment.GetEnvironmentVariable("APPDATA");
        private readonly string m_temp = Environment.GetEnvironmentVariable("TEMP");

        public UserFolders()
        {
            Root = Path.Combine(Path.GetTempPath(), "seek-tests-" + Guid.NewGuid().ToString("N"));
            AppData = Directory.CreateDirectory(Path.Combine(Root, "AppData")).FullName;
            Temp = Directory.CreateDirectory(Path.Combine(Root, "Temp")).FullName;
            Environment.SetEnvironmentVariable("APPDATA", AppData);
            Environment.SetEnvironmentVariable("TEMP", Temp);
            DownloadUtils.SettingsManager = new Connect.Client.ProviderFramework.SettingsManager(Path.Combine(Root, "settings.xml"));
        }

        public string Root { get; private set; }
        public string AppData { get; private set; }
        public string Temp { get; private set; }

        public void Dispose()
        {
            DownloadUtils.SettingsManager = null;
            Environment.SetEnvironmentVariable("APPDATA", m_appData);
            Environment.SetEnvironmentVariable("TEMP", m_temp);
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }
    }

    [Collection(PluginState.Name)]
    public class ConfigurationTests
    {
        private static readonly XElement Shipped =
            XDocument.Load(AppDomain.CurrentDomain.BaseDirectory + PluginState.ConfigFile).Root;

        private static Dictionary<string, string> Entries(string list)
        {
            return Shipped.Descendants(list).Elements("Entry").ToDictionary(e => (string)e.Attribute("Title"), e => (string)e.Attribute("Link"));
        }

        internal static string Setting(string key)
        {
            return Shipped.Descendants("Property").Where(p => (string)p.Attribute("Key") == key).Select(p => (string)p.Attribute("Value")).Single();
        }

        [Fact]
        public void ShippedFileGivesHomePageListsAndServiceSettings()
        {
            CultureInfo uiCulture = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            try
            {
                SeekConfiguration.Initialize(PluginState.ConfigFile);
            }
            finally
            {
                CultureInfo.CurrentUICulture = uiCulture;
            }
            SeekConfiguration config = SeekConfiguration.Instance;

            Assert.NotEmpty(Entries("QuickLinks"));
            Assert.Equal(Entries("QuickLinks"), config.QuickLinks);
            Assert.NotEmpty(Entries("ProductLibraries"));
            Assert.Equal(Entries("ProductLibraries"), config.ProductLibaries);
            Assert.Equal(Setting("SupportedFileTypes").Split(','), config.SupportedFileTypes);
            Assert.Equal(Setting("RootUrl"), config.RootUrl);
            Assert.Equal(Setting("GlobalConfigFile_FileDownloadLocationKey"), config.DownLoadPath);
            Assert.Equal("/api/search/v1/lite/xml?lc=fr_FR&q=", config.SearchApiUrl);
            Assert.Equal(Setting("WebsiteURL"), config.GetPropertyValue("WebsiteURL"));

            // A key the file lacks reads as empty, and the expanded read refuses it
            // (that is how a missing WebsiteURL leaves the provider without a site).
            Assert.Equal(string.Empty, config.GetPropertyValue("NoSuchKey"));
            Assert.Throws<ArgumentNullException>(() => DownloadUtils.SeekConfigPropertyValue("NoSuchKey"));
        }

        [Fact]
        public void DownloadFolderIsSeededThenReadBackFromTheGlobalConfigurationFile()
        {
            using (var folders = new UserFolders())
            {
                SeekConfiguration.Initialize(PluginState.ConfigFile);
                // First use: the global file is created under %APPDATA% from DefaultFileDownloadLocation.
                DirectoryInfo first = DownloadUtils.GetDownloadLocation();
                string seeded = Setting("DefaultFileDownloadLocation").Replace("%TEMP%", folders.Temp);
                Assert.Equal(Path.GetFullPath(seeded), first.FullName);
                Assert.True(Directory.Exists(first.FullName));
                XElement property = XDocument.Load(Path.Combine(folders.AppData, "SeekGlobalConfiguration.xml"))
                    .Descendants("Property").Single();
                Assert.Equal(Setting("GlobalConfigFile_FileDownloadLocationKey"), (string)property.Attribute("Name"));
                Assert.Equal(seeded, (string)property.Attribute("Value"));

                // The admin panel's "change folder" (SeekClientProvider.Save) rewrites the file; the new folder is read back and created.
                string chosen = Path.Combine(folders.Root, "Chosen folder");
                Assert.True(DownloadUtils.WriteSeekGlobalConfigurationFile(DownloadUtils.SeekGlobalConfigurationFile(), chosen));
                Assert.Equal(chosen, DownloadUtils.GetDownloadLocation().FullName);
                Assert.True(Directory.Exists(chosen));

                // A location that still holds '%' after expansion is refused, never created.
                string unexpanded = Path.Combine(folders.Root, "100%");
                DownloadUtils.WriteSeekGlobalConfigurationFile(DownloadUtils.SeekGlobalConfigurationFile(), unexpanded);
                Assert.NotEqual(unexpanded, DownloadUtils.GetDownloadLocation().FullName);
                Assert.False(Directory.Exists(unexpanded));
            }
        }

        [Fact]
        public void LinksGetFileNamesAndTypesAndOnlyConfiguredTypesAreSupported()
        {
            SeekConfiguration.Initialize(PluginState.ConfigFile);
            var sheet = new Link { Title = "Chair sheet", Href = "http://127.0.0.1:8080/files/7.pdf", Type = "application/pdf" };
            var other = new Link { Title = "Chair", Href = "http://127.0.0.1:8080/files/7.xyz", Type = "model/x-unheard-of" };
            var drawing = new Link
            {
                Title = "Chair 3/4", Href = "http://127.0.0.1:8080/files/7.dwg", Type = "application/dwg",
                Links = new List<Link> { sheet }
            };
            var template = new Link { Title = "Chair", Href = "http://127.0.0.1:8080/files/7.dwt", Type = "application/dwt" };
            var upperCaseTemplate = new Link { Title = "Chair", Href = "http://127.0.0.1:8080/files/8.dwt", Type = "Application/DWT" };
            string root = Path.Combine(Path.GetTempPath(), "Chair_7");

            drawing.EstablishDownloadPath(root);
            other.EstablishDownloadPath(root);
            template.EstablishDownloadPath(root);

            // "{Title} {hash of Href}.{extension of the MIME type}", characters not allowed in file names dropped; linked files too.
            Assert.Equal(Path.Combine(root, "Chair 34 " + drawing.Href.GetHashCode() + ".dwg"), drawing.DownloadPath);
            Assert.Equal(Path.Combine(root, "Chair sheet " + sheet.Href.GetHashCode() + ".pdf"), sheet.DownloadPath);
            Assert.Equal(Path.Combine(root, "Chair " + other.Href.GetHashCode() + ".unknown"), other.DownloadPath);
            Assert.Equal(Path.Combine(root, "Chair " + template.Href.GetHashCode() + ".dwt"), template.DownloadPath);

            // The entity subclass the host gets for a file.
            Assert.Equal("dwg", drawing.GetFileType());
            Assert.Equal("dwg", new Link { Type = "APPLICATION/DWG" }.GetFileType());
            Assert.Equal("", sheet.GetFileType());

            // Files a product offers for download: the configured types, whatever the case of the link's type.
            Assert.Equal(new[] { drawing, template, upperCaseTemplate }, FileUtils.GetSupportedFiles(new List<Link> { drawing, sheet, other, template, upperCaseTemplate }));
            Assert.Null(FileUtils.GetSupportedFiles(null));
        }
    }
}
