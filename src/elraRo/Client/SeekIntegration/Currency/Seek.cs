using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Net;

using Connect.Client.Utilities;
using Connect.Shared.ResourcesAndLocale;
using Connectivity.Request.Runtime;
using Connectivity.Request.VDrive.Request;
using ContentProviderViewModel;
using ContentProviderViewModel.Currency;
using Connect.Client.SeekIntegration.Configuration;
using Resources = Connect.Client.SeekIntegration.Resources;

namespace elraRo.Client.SeekIntegration.Currency
{
    public class Seek : IContentProvider, ICloneable
    {
        private static System.Uri m_WebsiteUrl = null;
        private static DirectoryInfo m_FileDownloadLocation = null;
        private static bool m_WebsiteUrlLoaded = false;
        private static bool m_FileDownloadLocationLoaded = false;

        /// <summary>
        /// Static constructor
        /// </summary>
        static Seek()
        {
            try
            {
                SeekConfiguration.Initialize("Connect.Client.Seek.config");
                // Register this content provider to allow it to be shown in the list of providers view
                ViewModel.Instance.RegisterContentProvider(SeekConfigPropertyValue("DisplayName"),
                               typeof(Seek).AssemblyQualifiedName);
            }
            catch { }
        }

        /// <summary>
        /// Default class constructor
        /// </summary>
        public Seek()
        {
            InitData();
        }

        /// <summary>
        /// Initialise class using the give data string
        /// </summary>
        /// <param name="initDataStr">Data to be used to initialise an instance</param>
        public Seek(string initDataStr)
        {
            InitData();
        }

        /// <summary>
        /// Initialise class properties
        /// </summary>
        private void InitData()
        {
            if (!AppHelper.SupportsSeek())
            {
                throw new Exception(Resources.Resources.SeekNotSupportedMessage);
            }

            IsAdminEnabled = true;
            IsRemoveable = true;
            ConnectionStatus = ConnectionStatus.Online;
            IsConnecting = false;
            InitialPingCompleted = false;
            DownloadPathStatus = DownloadPathStatusEnum.WatchedUnknown;
            DownloadPathVDriveConfig = null;
            DownloadPathManagedLocation = null;
            VDriveStatus = VDriveStatusEnum.Unknown;
        }

        /// <summary>
        /// The unique content provider type identifier
        /// </summary>
        public string ContentProviderId
        {
            get { return "Seek"; }
        }

        /// <summary>
        /// The network name of the connection 
        /// </summary>
        public string NetworkName
        {
            get { return "Seek"; }
        }

        /// <summary>
        /// Friendly name of this content provider (For a Vault connection it would be the vault name, for Autodesk Seek connection, this should be the same as the connection name)
        /// </summary>
        public string FriendlyName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// A short name that represents this connection
        /// </summary>
        public string Name
        {
            get { return ("Autodesk Seek"); }
        }

        /// <summary>
        /// Short name of this content provider
        /// </summary>
        public string ShortName
        {
            get { return Name; }
        }

        /// <summary>
        /// This connection can be added by a user or is managed by an administrator
        /// </summary>
        public bool IsAdminEnabled { get; set; }

        /// <summary>
        /// This connection can be removed from the connections list
        /// </summary>
        public bool IsRemoveable { get; set; }

        /// <summary>
        /// This connection is available on the local machine
        /// </summary>
        public bool IsOnLocalMachine
        {
            get { return false; }
        }

        /// <summary>
        /// Is this connection connecting
        /// </summary>
        public bool IsConnecting { get; set; }

        /// <summary>
        /// Status of this connection
        /// </summary>
        public ConnectionStatus ConnectionStatus { get; set; }

        /// <summary>
        /// Exception related to any problems identified when the latest ping was done
        /// </summary>
        public Exception ConnectionException { get; set; }

        /// <summary>
        /// For REST services
        /// If True, the host was found but invalid user credentials used
        /// If False, then host not found, offline, etc.
        /// </summary>
        public bool ConnectionSourceLocated { get; set; }

        /// <summary>
        /// 16x16 pixel icon associated with this connection type/instance
        /// </summary>
        public Bitmap Icon_16
        {
            get { return Resources.Resources.Seek_16; }
        }

        /// <summary>
        /// The tooltip message for the icon associated with this connection type/instance
        /// </summary>
        public string IconTooltip
        {
            get { return ("Autodesk Seek"); }
        }

        /// <summary>
        /// 16x16 pixel icon associated with the children of this type/instance - Returns the same as Icon_16 if none specific
        /// </summary>
        public Bitmap ChildIcon_16
        {
            get { return Resources.Resources.Seek_16; }
        }

        /// <summary>
        /// The tooltip message for the icon associated with the children of this connection - returns the same as IconTooltip if none specific
        /// </summary>
        public string ChildIconTooltip
        {
            get { return (string.Empty); }
        }

        /// <summary>
        /// Initialise data for this configured connection using a ';' line separated string.
        /// Initialisation there will follow the same order of InitData(true)
        /// </summary>
        public string InitDataString
        {
            get { return (string.Empty); }
        }

        /// <summary>
        /// Indicates the current status of the download path managed status
        /// </summary>
        public DownloadPathStatusEnum DownloadPathStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// If the download path is managed by a VDrive, this is the managed details
        /// </summary>
        public VDriveConfig DownloadPathVDriveConfig
        {
            get;
            private set;
        }

        /// <summary>
        /// Get the managed location instance, used when the download path is managed by a VDrive
        /// </summary>
        public Connectivity.Request.VDrive.Currency.ManagedLocation DownloadPathManagedLocation
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the VDrive host name of the machine managing the download path (if not on this client)
        /// </summary>
        public string DownloadPathWatchHost
        {
            get
            {
                return (DownloadPathVDriveConfig != null) ? DownloadPathVDriveConfig.MachineName : string.Empty;
            }
        }

        /// <summary>
        /// Indicates what VDrive (Personnal, Public, or None) is being used and how.
        /// </summary>
        public VDriveStatusEnum VDriveStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// Indicates whether the connection status has been determined (from InitialisationPing)
        /// </summary>
        public bool InitialPingCompleted { get; set; }

        /// <summary>
        /// The control class name that allows this connection to be administered - For connections that can't be administered this returns string.empty
        /// </summary>
        public string AdminControlClassName
        {
            get { return SeekConfigPropertyValue("AdminControlClass"); }
        }

        /// <summary>
        /// Indicates if a get children request is ongoing
        /// </summary>
        public bool IsGettingChildren
        {
            get
            {
                return false;
            }
            set { }
        }

        /// <summary>
        /// Return a list of content provider containers - The connection must be valid otherwise an exception will be thrown - The content provider folders will return no children
        /// </summary>
        /// <returns>The list of valid content provider containers, else null if failed</returns>
        public List<IContentProviderContainer> GetContentProviderChildContainers()
        {
            return new List<IContentProviderContainer>();
        }

        /// <summary>
        /// Same as GetContentServer, but performed asynchronously
        /// </summary>
        /// <param name="resultAction">Called upon completion: (results, exception, usderData)</param>
        /// <param name="userData">Object to be passed back to the given resultAction closure</param>
        public void GetContentProviderChildContainersAsync(Action<List<IContentProviderContainer>, Exception, object> resultAction, object userData)
        {
            resultAction(new List<IContentProviderContainer>(), null, userData);
        }

        /// <summary>
        /// Determine if this specific connection is valid
        /// </summary>
        /// <returns></returns>
        public DownloadPathPingResult DownloadPathPing()
        {
            if (DownloadPath == null)
            {
                DownloadPathStatus = DownloadPathStatusEnum.InvalidPath;
                DownloadPathVDriveConfig = null;
                DownloadPathManagedLocation = null;
                VDriveStatus = VDriveStatusEnum.Unknown;

                return new DownloadPathPingResult(false, DownloadPathStatusEnum.InvalidPath, null, null, VDriveStatusEnum.Unknown,
                    new Exception("Download path does not exist."), this.Clone() as Seek, 0);
            }

            DownloadPathStatus = DownloadPathStatusEnum.Checking;
            DownloadPathVDriveConfig = null;
            DownloadPathManagedLocation = null;
            VDriveStatus = VDriveStatusEnum.Unknown;

            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            DownloadPathPingResult res = GetDownloadPathPingResult();
            watch.Stop();

            int elapsed = ((watch.ElapsedMilliseconds > int.MaxValue) ?
                int.MaxValue : System.Convert.ToInt32(watch.ElapsedMilliseconds));

            DownloadPathStatus = res.Status;
            DownloadPathVDriveConfig = res.VDriveConfig;
            DownloadPathManagedLocation = res.DownloadPathManagedLocation;
            VDriveStatus = res.VDriveStatus;

            return new DownloadPathPingResult(res.Success, res.Status, res.VDriveConfig, res.DownloadPathManagedLocation,
                res.VDriveStatus, res.Exception, this.Clone() as Seek, elapsed);
        }

        /// <summary>
        /// Does the various things for us to determine the download path status
        /// </summary>
        /// <returns>A download path ping result</returns>
        private DownloadPathPingResult GetDownloadPathPingResult()
        {
            bool success = true;

            Exception ex = null;

            DownloadPathStatusEnum status = DownloadPathStatusEnum.Checking;

            string downloadPathWatchHost = string.Empty;
            Connectivity.Request.VDrive.Currency.ManagedLocation mngdLoc = null;
            VDriveStatusEnum vdriveStatus = VDriveStatusEnum.Unknown;
            VDriveConfig vdriveConfig = null;

            GetCurrentUserFolderAccessRequest folderAccReq = new GetCurrentUserFolderAccessRequest(DownloadPath.FullName);
            Connectivity.Request.VDrive.VDriveRequestManager.Instance.Execute(folderAccReq);

            ex = folderAccReq.Result.Exception;
            if (!folderAccReq.Result.PathExists)
            {
                success = false;
                status = DownloadPathStatusEnum.InvalidPath;
            }
            else if (folderAccReq.Result.Access != Connectivity.Request.VDrive.Currency.UserFolderAccessEnum.ReadWrite)
            {
                success = false;
                status = DownloadPathStatusEnum.UserDoesNotHaveRWPerms;
            }

            if (success)
            {
                IsPathManagedRequest req = new IsPathManagedRequest(DownloadPath.FullName);
                Connectivity.Request.VDrive.VDriveRequestManager.Instance.Execute(req);

                ex = req.Result.Exception;
                if (!req.Result.ValidPath)
                {
                    success = false;
                    status = DownloadPathStatusEnum.InvalidPath;
                }
                else
                {
                    if (req.Result.VDriveConfig != null)
                    {
                        vdriveConfig = new VDriveConfig(req.Result.VDriveConfig, req.VDrive);
                        ViewModel.Instance.SetVDriveConfiguration(vdriveConfig);
                    }

                    status = DownloadPathStatusEnum.WatchedUnknown;

                    if (req.Result.ManagedPath == Connectivity.Request.VDrive.Currency.ManagedPathEnum.NotManaged)
                    {
                        status = DownloadPathStatusEnum.WatchedNo;
                    }
                    else if (req.Result.ManagedPath == Connectivity.Request.VDrive.Currency.ManagedPathEnum.Managed)
                    {
                        status = DownloadPathStatusEnum.WatchedYes;
                    }

                    if (status != DownloadPathStatusEnum.WatchedUnknown && req.Result.VDriveConfig != null)
                    {
                        downloadPathWatchHost = req.Result.VDriveHostName;
                        mngdLoc = req.Result.ManagedLocation;

                        if (req.Result.VDriveConfig.Access != Connectivity.Request.VDrive.Currency.ExcutionAccess.Public)
                        {
                            vdriveStatus = VDriveStatusEnum.Personnal;
                        }
                        else if (req.VDriveIPAddress.IsLocalMachine)
                        {
                            vdriveStatus = VDriveStatusEnum.PublicLocal;
                        }
                        else
                        {
                            vdriveStatus = VDriveStatusEnum.PublicRemote;
                        }
                    }
                }
            }

            return new DownloadPathPingResult(success, status, vdriveConfig, mngdLoc, vdriveStatus, ex, this.Clone() as Seek, 0);
        }

        /// <summary>
        /// Determine if this specific connection is valid - Status update delegate to be invoked
        /// when client has properly determined status
        /// </summary>
        /// <returns></returns>
        public void DownloadPathPingAsync()
        {
            if (DownloadPathStatus == DownloadPathStatusEnum.Checking)
            {
                // Just ignore this if current status is checking, (prob a double double click)
                return;
            }

            DownloadPathVDriveConfig = null;
            DownloadPathManagedLocation = null;
            VDriveStatus = VDriveStatusEnum.Unknown;

            if (DownloadPath == null)
            {
                DownloadPathStatus = DownloadPathStatusEnum.InvalidPath;
                DownloadPathPingResult r = new DownloadPathPingResult(false, DownloadPathStatusEnum.InvalidPath, null, null,
                                VDriveStatusEnum.Unknown, new Exception("Download path does not exist."), this.Clone() as Seek, 0);
                ContentProviderViewModel.ViewModel.Instance.ContentProviderUpdated(this);
                return;
            }

            DownloadPathStatus = DownloadPathStatusEnum.Checking;
            DownloadPathPingResult initr = new DownloadPathPingResult(true, DownloadPathStatusEnum.Checking, null, null,
                                VDriveStatusEnum.Unknown, null, this.Clone() as Seek, 0);
            ContentProviderViewModel.ViewModel.Instance.ContentProviderUpdated(this);

            LocaleAwareBackgroundWorker worker = new LocaleAwareBackgroundWorker();
            worker.WorkerSupportsCancellation = false;
            worker.DoWork += new DoWorkEventHandler(DownloadPathPingAsync_Internal);
            worker.RunWorkerAsync(DateTime.UtcNow);
        }

        /// <summary>
        /// Does the background work required for ping.
        /// </summary>
        /// <param name="sender">The background worker</param>
        /// <param name="e">BackgroundWorker DoWork Event args - the argument holds the ping start time</param>
        private void DownloadPathPingAsync_Internal(object sender, DoWorkEventArgs e)
        {
            DateTime pingStart=(DateTime)e.Argument;

            DownloadPathPingResult res = GetDownloadPathPingResult();

            DownloadPathStatus = res.Status;
            DownloadPathVDriveConfig = res.VDriveConfig;
            DownloadPathManagedLocation = res.DownloadPathManagedLocation;
            VDriveStatus = res.VDriveStatus;

            // Ensure that ping task doesn't happen too quickly - Otherwise users can not click on
            // menu items because the controls have been disabled
            int elapsedMillSecs = (int)(DateTime.UtcNow - pingStart).TotalMilliseconds;
            res.ElapsedMillSecs=elapsedMillSecs;
            int diff = ViewModel.MinimumPingMillesecondsDuration - res.ElapsedMillSecs;
            if (diff > 0)
            {
                System.Threading.Thread.Sleep(diff); // Wait for the rest of the minimum ping duration so the display won't flicker
            }

            ContentProviderViewModel.ViewModel.Instance.ContentProviderUpdated(this);
        }

        /// <summary>
        /// Determine if this specific connection is valid
        /// </summary>
        /// <returns></returns>
        public ContentProviderPingResult Ping()
        {
            IsConnecting = true;
            ConnectionStatus = ConnectionStatus.Offline;

            // No site has been defined
            if (WebsiteUrl == null)
            {
                Exception ex = new Exception("Seek website address is not set.");
                IsConnecting = false;
                ConnectionStatus = ConnectionStatus.Offline;
                InitialPingCompleted = true;
                return new ContentProviderPingResult(false, ex, this, 0);
            }

            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
            watch.Start();

            // Check internet connectivity
            Connectivity.Request.VDrive.Request.IsInternetAccessibleRequest req = new Connectivity.Request.VDrive.Request.IsInternetAccessibleRequest();
            Connectivity.Request.VDrive.VDriveRequestManager.Instance.Execute(req);
            Exception connectionException = null;

            bool connected = req.Result;
            if (connected)
            {
                // Check Seek server connectivity
                Exception pingException = PingSeekUri(WebsiteUrl);

                connectionException=pingException;
                connected = (pingException == null);
             }
            else
            {
                connectionException = new Exception("Internet connection is disabled or not available.");
            }

            InitialPingCompleted = true;

            IsConnecting = false;
            ConnectionStatus = connected ? ConnectionStatus.Online : ConnectionStatus.Offline;
            ConnectionException = connectionException;
            ConnectionSourceLocated = connected; // No HTTP response received otherwise

            watch.Stop();

            int elapsed = ((watch.ElapsedMilliseconds > int.MaxValue) ?
                int.MaxValue : System.Convert.ToInt32(watch.ElapsedMilliseconds));

            return new ContentProviderPingResult(connected, connectionException, this, elapsed);
        }

        /// <summary>
        /// Called by Ping to do the actual Seek ping.
        /// </summary>
        /// <param name="httpSite"></param>
        /// <returns></returns>
        private Exception PingSeekUri(System.Uri httpSite)
        {
            Exception ex = null;

            try
            {
                WebRequest req = WebRequest.Create(httpSite);

                req.Method = "GET";
                WebResponse resp = req.GetResponse();
                if (((HttpWebResponse)resp).StatusCode != HttpStatusCode.OK)
                {
                    ex = new Exception(httpSite.AbsoluteUri + " is currently inaccessible.");
                }

                resp.Close();
            }
            catch (Exception exx)
            {
                ex = new Exception(httpSite.AbsoluteUri + " is currently inaccessible.", exx);
            }
            return ex;
        }

        /// <summary>
        /// Performs the same action as Ping(Enums.ePingType pingType) except performed
        /// asynchronously with the given callback to report the result
        /// </summary>
        /// <param name="cProv">IContentProvider to associate the result with</param>
        /// <param name="pingResultAction">Called upon completion with the result of the ping, null for no feedback required</param>
        public void Ping(IContentProvider cProv, Action<ContentProviderPingResult> pingResultAction)
        {
            if (cProv.IsConnecting)
            {
                return;
            }

            DownloadPathPingAsync();

            // No site has been defined
            if (WebsiteUrl == null)
            {
                Exception ex = new Exception("Website address is not set.");
                cProv.ConnectionStatus = ConnectionStatus.Offline;
                cProv.ConnectionException = ex;
                cProv.ConnectionSourceLocated = false;
                cProv.InitialPingCompleted = true;
                ContentProviderPingResult r = new ContentProviderPingResult(false, ex, cProv, 0);
                if (pingResultAction != null) { pingResultAction(r); }
                return;
            }

            Connectivity.Request.VDrive.Request.IsInternetAccessibleRequest req = new Connectivity.Request.VDrive.Request.IsInternetAccessibleRequest();
            req.Tag = new PingSeekTag(cProv, pingResultAction, WebsiteUrl, DateTime.UtcNow);
            cProv.IsConnecting = true;

            Connectivity.Request.VDrive.VDriveRequestManager.Instance.ExecuteAsync(req, IsInternetAccessibleRequestCompleted);
        }

        /// <summary>
        /// Callback indicating Ping has completed - Called regardless of recipe
        /// status
        /// </summary>
        /// <param name="req"></param>
        /// <param name="e"></param>
        private void IsInternetAccessibleRequestCompleted(IRequest req, Exception e)
        {
            Connectivity.Request.VDrive.Request.IsInternetAccessibleRequest ireq = req as Connectivity.Request.VDrive.Request.IsInternetAccessibleRequest;
            if (ireq == null)
            {
                return;
            }

            PingSeekTag tag = ireq.Tag as PingSeekTag;
            if (tag == null)
            {
                return;
            }

            Seek provider = tag.ContentProvider as Seek;
            if (provider == null)
            {
                return;
            }

            Uri httpSite = tag.HttpSite;
            Exception connectionException = e;
            bool connected = ireq.Result;
            if (connected)
            {
                connectionException=PingSeekUri(httpSite);
                connected = (connectionException == null);
            }
            else
            {
                connectionException = new Exception("Internet connection is disabled or not available.");
            }

            provider.ConnectionStatus = connected ? ConnectionStatus.Online : ConnectionStatus.Offline;
            provider.IsConnecting = false;
            provider.ConnectionException = connectionException;
            provider.ConnectionSourceLocated = connected; // No HTTP response received otherwise
            provider.InitialPingCompleted = true;

            int elapsedMillSecs = (int)(DateTime.UtcNow - tag.StartDate).TotalMilliseconds;
            ContentProviderPingResult r = new ContentProviderPingResult(connected, connectionException, provider, elapsedMillSecs);
            if (tag.Action != null)
            {
                tag.Action(r);
            }
        }

        public class PingSeekTag
        {
            internal PingSeekTag(IContentProvider contentProvider, Action<ContentProviderPingResult> pingResultAction, Uri httpSite, DateTime startDate)
            {
                ContentProvider = contentProvider;
                Action = pingResultAction;
                HttpSite = httpSite;
                StartDate = startDate;
            }

            public IContentProvider ContentProvider { get; private set; }

            public Action<ContentProviderPingResult> Action { get; private set; }

            public Uri HttpSite { get; private set; }

            public DateTime StartDate { get; private set; }
        }

        public class DownloadPathPingResult
        {
            public DownloadPathPingResult(bool success, DownloadPathStatusEnum status, VDriveConfig vdriveCfg, 
                Connectivity.Request.VDrive.Currency.ManagedLocation mngdLoc, VDriveStatusEnum vdriveStatus,
                Exception ex, Seek seekProv, int elapsedMillSecs)
            {
                Success = success;
                Exception = ex;
                Status = status;
                DownloadPathWatchHost = (vdriveCfg != null) ? vdriveCfg.MachineName : string.Empty;
                DownloadPathManagedLocation = mngdLoc;
                VDriveStatus = vdriveStatus;
                SeekProvider = seekProv;
                ElapsedMillSecs = elapsedMillSecs;
                VDriveConfig = vdriveCfg;
            }

            /// <summary>
            /// Indicates if the operation was successful or not
            /// </summary>
            public bool Success { get; internal set; }

            /// <summary>
            /// Will be set to empty if ping succeeds
            /// </summary>
            public Exception Exception { get; internal set; }

            /// <summary>
            /// New managed status of content provider
            /// </summary>
            public DownloadPathStatusEnum Status { get; internal set; }

            /// <summary>
            /// The Vault host in which the managed status was detected
            /// </summary>
            public string DownloadPathWatchHost { get; internal set; }

            /// <summary>
            /// New managed status of content provider
            /// </summary>
            public Connectivity.Request.VDrive.Currency.ManagedLocation DownloadPathManagedLocation { get; internal set; }

            public VDriveStatusEnum VDriveStatus { get; internal set; }

            /// <summary>
            /// The Seek instance/connection resulting from this operation
            /// </summary>
            public Seek SeekProvider { get; internal set; }

            /// <summary>
            /// Number of milliseconds taken to determine ping status
            /// </summary>
            public int ElapsedMillSecs { get; internal set; }

            /// <summary>
            /// The VDrive config on which the download path is being managed on
            /// </summary>
            public ContentProviderViewModel.Currency.VDriveConfig VDriveConfig { get; internal set; }
        }

        /// <summary>
        /// An enum that defines the various statuses the download path management state can be
        /// </summary>
        public enum DownloadPathStatusEnum { Checking = 0, InvalidPath, UserDoesNotHaveRWPerms, WatchedYes, WatchedNo, WatchedUnknown }

        /// <summary>
        /// An enum that defines the various statuses the VDrive can be
        /// </summary>
        public enum VDriveStatusEnum { Unknown = 0, Personnal, PublicRemote, PublicLocal }

        /// <summary>
        /// The URL of the Seek website
        /// </summary>
        public System.Uri WebsiteUrl
        {
            get
            {
                if (!m_WebsiteUrlLoaded)
                {
                    m_WebsiteUrlLoaded = true;
                    try
                    { m_WebsiteUrl = new System.Uri(SeekConfigPropertyValue("WebsiteURL")); }
                    catch (Exception)
                    { }
                }
                return m_WebsiteUrl;
            }
        }

        /// <summary>
        /// The file location to download all files (A DirectoryInfo)
        /// </summary>
        public DirectoryInfo DownloadPath
        {
            get
            {
                // A null location is loaded again on the next read.
                if (!m_FileDownloadLocationLoaded || m_FileDownloadLocation == null)
                {
                    m_FileDownloadLocationLoaded = true;

                    /*
                     * Load the file location setting from the Seek configuration data
                     */

                    bool watchFolderOnDefaultCreation = false;
                    FileInfo cfgFile = SeekGlobalConfigurationFile();
                    if (cfgFile == null)
                    {
                        return m_FileDownloadLocation;
                    }

                    if (!cfgFile.Exists)
                    {
                        // Use the default file location settings to create the configfile
                        string configFileProperty = (Environment.OSVersion.Version.Major >= 6)
                                                ? "DefaultFileDownloadLocation" : "DefaultFileDownloadLocation_XP";

                        if (!WriteSeekGlobalConfigurationFile(cfgFile, SeekConfigPropertyValue(configFileProperty)))
                        {
                            return m_FileDownloadLocation;
                        }

                        string watchIt = SeekConfigPropertyValue("WatchFolderOnDefaultCreation");
                        watchFolderOnDefaultCreation  = (!string.IsNullOrEmpty(watchIt) && watchIt.Equals("1")) ? true : false;
                    }

                    try
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(cfgFile.FullName);

                        SeekGlobalConfiguration cfg = null;

                        using (XmlNodeReader reader = new XmlNodeReader(xmlDoc.DocumentElement))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(SeekGlobalConfiguration));
                            cfg = serializer.Deserialize(reader) as SeekGlobalConfiguration;
                        }

                        if (cfg != null && cfg.Properties != null && cfg.Properties.Length > 0)
                        {
                            string searchLocKey = SeekConfigPropertyValue("GlobalConfigFile_FileDownloadLocationKey");
                            foreach (SeekGlobalConfigurationProperty property in cfg.Properties)
                            {
                                if (string.Compare(searchLocKey, property.Name, true) == 0)
                                {
                                    m_FileDownloadLocation = new DirectoryInfo(ExpandEnvironmentVariables(property.Value));
                                    if (!m_FileDownloadLocation.Exists) { m_FileDownloadLocation.Create(); }

                                    if (watchFolderOnDefaultCreation)
                                    {
                                        // Manage the folder by VDrive
                                        try
                                        {
                                            ViewModel.VDriveResult vdriveResult = ContentProviderViewModel.ViewModel.Instance.GetVDrive(Environment.MachineName, false);
                                            if (vdriveResult.Success)
                                            {
                                                ContentProviderViewModel.ViewModel.Instance.ManageVDriveFolderAsync(vdriveResult.VDrive, m_FileDownloadLocation.FullName,
                                                                        DownloadPathDefaultDescription, string.Empty);
                                            }
                                        }
                                        catch { }
                                    }

                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ClientLog.LogException(ex);
                    }
                }
               
                return m_FileDownloadLocation;
            }
            set
            {
                m_FileDownloadLocation = value;
            }
        }

        public string DownloadPathDefaultDescription
        {
            get
            {
                string resIndicator = "RES:";

                string val = SeekConfigPropertyValue("WatchFolderDescription");
                if (val.StartsWith(resIndicator, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Assume its a resource entity that is being used
                    string resStr = Resources.Resources.ResourceManager.GetString(val.Substring(resIndicator.Length));
                    val = string.IsNullOrEmpty(resStr) ? string.Empty : resStr;
                }

                return val;
            }
        }

        /// <summary>
        /// Returns a parsed, and environment variable expanded, property value from the
        /// Seek configuration manager instance
        /// </summary>
        /// <param name="propKey">The key to the configuration property</param>
        /// <returns>A string with values updated</returns>
        private static string SeekConfigPropertyValue(string propKey)
        {
            string propVal = SeekConfiguration.Instance.GetPropertyValue(propKey);
            return ExpandEnvironmentVariables(propVal);
        }

        /// <summary>
        /// Expand windows environment variables
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string ExpandEnvironmentVariables(string path)
        {
            string expandedPath = Environment.ExpandEnvironmentVariables(string.IsNullOrEmpty(path) ? string.Empty : path);

            // If there are pieces of the path that are special folder %'s
            if (expandedPath.Contains('%'))
            {
                foreach (Environment.SpecialFolder sf in Enum.GetValues(typeof(Environment.SpecialFolder)))
                {
                    expandedPath = expandedPath.Replace("%" + sf.ToString() + "%", Environment.GetFolderPath(sf));
                    if (!expandedPath.Contains('%')) { break; }
                }
            }

            return expandedPath;
        }
        /// <summary>
        /// Clone or make a copy of this content provider
        /// </summary>
        /// <returns>The cloned content provider</returns>
        public object Clone()
        {
            Seek sp = new Seek();
            sp.IsAdminEnabled = IsAdminEnabled;
            sp.IsRemoveable = IsRemoveable;
            sp.ConnectionStatus = ConnectionStatus;
            sp.IsConnecting = IsConnecting;
            sp.ConnectionException = ConnectionException;
            sp.ConnectionSourceLocated = ConnectionSourceLocated;
            sp.InitialPingCompleted = InitialPingCompleted;
            sp.DownloadPath = this.DownloadPath;

            sp.DownloadPathStatus = DownloadPathStatus;
            sp.DownloadPathVDriveConfig = DownloadPathVDriveConfig;
            if (DownloadPathManagedLocation != null)
            {
                sp.DownloadPathManagedLocation = DownloadPathManagedLocation.Clone() as Connectivity.Request.VDrive.Currency.ManagedLocation;
            }
            sp.VDriveStatus = VDriveStatus;

            return sp;
        }

        /// <summary>
        /// Update this content provider with any changes from the administrator
        /// </summary>
        public void Update()
        {
        }

        /// <summary>
        /// Save any changes that have been made on this content provider
        /// to the global Seek configuration
        /// </summary>
        public void Save()
        {
            FileInfo cfgFile = SeekGlobalConfigurationFile();
            if (cfgFile == null)
            {
                return;
            }

            // If the download path is null, then save with an empty string value
            WriteSeekGlobalConfigurationFile(cfgFile, (m_FileDownloadLocation == null ? string.Empty : m_FileDownloadLocation.FullName));
        }

        /// <summary>
        /// Gets a file info object for the Seek Global Configuration file using property data
        /// </summary>
        /// <returns>An info descriptor for the global configuration file</returns>
        private FileInfo SeekGlobalConfigurationFile()
        {
            string configFileProperty = (Environment.OSVersion.Version.Major >= 6)
                                                ? "GlobalConfigFile" : "GlobalConfigFile_XP";
            FileInfo cfgFile=null;
            try
            {
                 cfgFile=new FileInfo(SeekConfigPropertyValue(configFileProperty));
            }
            catch (Exception) { }
            return cfgFile;
        }

        /// <summary>
        /// Writes the Seek global configuration file
        /// </summary>
        /// <param name="cfgFile">The output file</param>
        /// <param name="seekDownloadLocationPropertyValue">The server location Property value to be stored</param>
        /// <returns>True for success, false otherwise</returns>
        private bool WriteSeekGlobalConfigurationFile(FileInfo cfgFile, string seekDownloadLocationPropertyValue)
        {
            try
            {
                if (!Directory.Exists(cfgFile.DirectoryName))
                {
                    Directory.CreateDirectory(cfgFile.DirectoryName);
                }

                SeekGlobalConfiguration cfg = new SeekGlobalConfiguration();
                cfg.Properties = new SeekGlobalConfigurationProperty[1];

                cfg.Properties[0] = new SeekGlobalConfigurationProperty();
                cfg.Properties[0].Name = SeekConfigPropertyValue("GlobalConfigFile_FileDownloadLocationKey");
                cfg.Properties[0].Value = seekDownloadLocationPropertyValue;

                XmlSerializer serializer = new XmlSerializer(cfg.GetType());
                using (TextWriter tw = new StreamWriter(cfgFile.FullName))
                {
                    serializer.Serialize(tw, cfg);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true if this other object has the same content provider id
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            Seek other = obj as Seek;
            if (other == null)
            {
                return false;
            }
            return (string.Compare(ContentProviderId, other.ContentProviderId, true) == 0);
        }

        public override int GetHashCode()
        {
            return ContentProviderId.GetHashCode();
        }
    }
}
