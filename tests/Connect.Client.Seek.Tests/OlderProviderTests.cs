using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Linq;
using Connect.Client.SeekIntegration.Configuration;
using Connectivity.Request.VDrive.Currency;
using ContentProviderViewModel;
using ContentProviderViewModel.Currency;
using OlderProvider = elraRo.Client.SeekIntegration.Currency.Seek;
using Xunit;

namespace Connect.Client.Seek.Tests
{
    /// <summary>
    /// The older version's provider (a "content provider" in the older host's list): its connection check
    /// and its download folder. Both keep the site address and the folder in static fields, loaded on first
    /// read, so each is read by one test only. The provider initializes the plug-in's configuration itself,
    /// when its type is first used, as its host creates it.
    /// </summary>
    [Collection(PluginState.Name)]
    public class OlderProviderTests
    {
        [Fact]
        public void ConnectionCheckReportsReachableAndUnreachableSite()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string site = "http://127.0.0.1:" + port + "/";

            // The shipped configuration, with the web site moved to this test's own listener.
            XDocument config = XDocument.Load(AppDomain.CurrentDomain.BaseDirectory + PluginState.ConfigFile);
            config.Descendants("Property").Single(p => (string)p.Attribute("Key") == "WebsiteURL").SetAttributeValue("Value", site);
            string configFile = "ping-" + Guid.NewGuid().ToString("N") + ".config";
            var listener = new HttpListener();
            try
            {
                config.Save(AppDomain.CurrentDomain.BaseDirectory + configFile);
                RuntimeHelpers.RunClassConstructor(typeof(OlderProvider).TypeHandle);
                SeekConfiguration.Initialize(configFile);
                listener.Prefixes.Add(site);
                listener.Start();
                var server = new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            HttpListenerContext context = listener.GetContext();
                            context.Response.StatusCode = 200;
                            context.Response.Close();
                        }
                    }
                    catch (Exception) { /* listener stopped */ }
                }) { IsBackground = true };
                server.Start();

                var seek = new OlderProvider();
                ContentProviderPingResult reachable = seek.Ping();
                // The check first asks the host whether any network is up; without one the site is never tried.
                bool networkUp = NetworkInterface.GetIsNetworkAvailable();
                Assert.Equal(networkUp, reachable.Success);
                Assert.Equal(networkUp ? ConnectionStatus.Online : ConnectionStatus.Offline, seek.ConnectionStatus);
                Assert.Equal(networkUp, seek.ConnectionException == null);

                listener.Stop();
                ContentProviderPingResult unreachable = seek.Ping();
                Assert.False(unreachable.Success);
                Assert.Equal(ConnectionStatus.Offline, seek.ConnectionStatus);
                Assert.False(seek.ConnectionSourceLocated);
                Assert.True(seek.InitialPingCompleted);
                Assert.False(seek.IsConnecting);
                if (networkUp)
                    Assert.Contains(site, seek.ConnectionException.Message);
            }
            finally
            {
                listener.Close();
                File.Delete(AppDomain.CurrentDomain.BaseDirectory + configFile);
                SeekConfiguration.Initialize(PluginState.ConfigFile);
            }
        }

        [Fact]
        public void DownloadFolderIsSeededWatchedCheckedAndSaved()
        {
            using (var folders = new UserFolders())
            {
                var seek = new OlderProvider();
                Assert.Equal(typeof(OlderProvider).AssemblyQualifiedName,
                    ViewModel.Instance.RegisteredContentProviders[ConfigurationTests.Setting("DisplayName")]);
                string globalFile = Path.Combine(folders.AppData, "SeekGlobalConfiguration.xml");

                // First use: the global file is created from the default location (%TEMP% expanded), the folder
                // is created and, as WatchFolderOnDefaultCreation is "1", handed to this machine's watch service.
                DirectoryInfo seeded = seek.DownloadPath;
                Assert.Equal(Path.Combine(folders.Temp, "SeekDownloads"), seeded.FullName);
                Assert.True(Directory.Exists(seeded.FullName));
                Assert.Equal(seeded.FullName, (string)XDocument.Load(globalFile).Descendants("Property").Single().Attribute("Value"));
                Assert.True(SpinWait.SpinUntil(
                    () => VDriveService.Find(seeded.FullName, VDriveService.Local.Configuration.ManagedLocations) != null,
                    TimeSpan.FromSeconds(10)));
                OlderProvider.DownloadPathPingResult watched = seek.DownloadPathPing();
                Assert.True(watched.Success);
                Assert.Equal(OlderProvider.DownloadPathStatusEnum.WatchedYes, watched.Status);

                // The admin panel's change of folder: Save writes it to the global file.
                string chosen = Directory.CreateDirectory(Path.Combine(folders.Root, "Chosen")).FullName;
                seek.DownloadPath = new DirectoryInfo(chosen);
                seek.Save();
                Assert.Equal(chosen, (string)XDocument.Load(globalFile).Descendants("Property").Single().Attribute("Value"));
                Assert.Equal(OlderProvider.DownloadPathStatusEnum.WatchedNo, seek.DownloadPathPing().Status);

                Directory.Delete(chosen);
                OlderProvider.DownloadPathPingResult missing = seek.DownloadPathPing();
                Assert.False(missing.Success);
                Assert.Equal(OlderProvider.DownloadPathStatusEnum.InvalidPath, missing.Status);
                VDriveService.Local.Unmanage(seeded.FullName);
            }
        }
    }
}
