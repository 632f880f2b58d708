/*
 * Wraps a SeekClientProvider for administration, passing its path, URL and host through. It
 * validates the download folder and the website. Both checks write the same ConnectionException
 * and SeekAdminStatus, so those properties reflect only whichever check ran last. A passing check
 * sets the status to None and clears the exception.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using Connect.Client.ClientContract;
using Connect.Client.SeekIntegration.Currency;
using Connect.Client.SeekIntegration.Resources;
using Connect.Client.SeekIntegration.Utils;

namespace Connect.Client.SeekIntegration.ViewModels
{
    class SeekAdminViewModel
    {
        #region constructor
        public SeekAdminViewModel(SeekClientProvider provider)
        {
            Provider = provider;
        }
        #endregion

        #region Properties
        public SeekClientProvider Provider { get; set; }
        public DirectoryInfo DownloadPath
        {
            get { return Provider.DownloadPath; }
            set
            {
                Provider.DownloadPath = value;
            }
        }
        public Uri WebsiteUrl
        {
            get { return Provider.WebsiteUrl; }
        }
        public string WatchedFolderName
        {
            // Throws when the provider's DownloadPath is null.
            get { return Provider.DownloadPath.Name; }
        }
        public bool IsLocal
        {
            get { return Provider.IsLocal; }
        }
        public string Host
        {
            get { return Provider.Host; }
        }
        public Exception ConnectionException { get; set; }
        public SeekStatusEnum SeekAdminStatus { get; set; }
        #endregion

        #region ShowTreeIcon Overrides
        public Bitmap Icon_16
        {
            get { return Resources.Resources.Seek_16; }
        }
        public Bitmap ChildIcon_16
        {
            get { return Resources.Resources.Seek_16; }
        }
        #endregion

        #region Functions

        public bool CheckSeekPathStatus()
        {
            if (DownloadPath == null)
            {
                // A missing path is reported with the PathNotSet message and InvalidPath status.
                ConnectionException = new Exception(Resources.Resources.PathNotSet);
                SeekAdminStatus = SeekStatusEnum.InvalidPath;
                return false;
            }
            // Checks only that the directory exists; write access is not tested.
            Exception ex = CheckDownloadPath();
            if (ex != null)
            {
                SeekAdminStatus = SeekStatusEnum.InvalidPath;
                ConnectionException = ex;
                return false;
            }
            SeekAdminStatus = SeekStatusEnum.None;
            ConnectionException = null;
            return true;
        }

        public bool CheckSeekUriStatus()
        {
            if (WebsiteUrl == null)
            {
                // A missing URL also uses the PathNotSet message, but with InvalidURI status.
                ConnectionException = new Exception(Resources.Resources.PathNotSet);
                SeekAdminStatus = SeekStatusEnum.InvalidURI;
                return false;
            }
            Exception ex = null;
            // Local connectivity is checked first. When it reports offline, no request is sent and
            // the InternetNotAvalaible message is stored instead.
            bool result = UriUtils.IsInternetAccessible();
            if (result)
            {
                ex = CheckSeekUri(WebsiteUrl);
                result = (ex == null);
            }
            else
            {
                ex = new Exception(Resources.Resources.InternetNotAvalaible);
            }
            if (ex != null)
            {
                SeekAdminStatus = SeekStatusEnum.InvalidURI;
                ConnectionException = ex;
                return false;
            }
            SeekAdminStatus = SeekStatusEnum.None;
            ConnectionException = null;
            return true;
        }

        private Exception CheckSeekUri(Uri httpSite)
        {
            Exception ex = null;
            try
            {
                // Sends a GET request. Any exception is turned into the same NotAccessable message
                // with the URL, including the WebException that HttpWebRequest throws for error
                // statuses.
                var req = WebRequest.Create(httpSite);
                req.Method = "GET";
                var response = req.GetResponse();
                // A response that is not an HttpWebResponse fails this cast, and the catch below
                // turns that into NotAccessable.
                if (((HttpWebResponse)response).StatusCode != HttpStatusCode.OK)
                {
                    ex = new Exception(String.Format(Resources.Resources.NotAccessable, httpSite.AbsoluteUri));
                }
                response.Close();
            }
            catch (Exception)
            {
                ex = new Exception(String.Format(Resources.Resources.NotAccessable, httpSite.AbsoluteUri));
            }
            return ex;
        }

        private Exception CheckDownloadPath()
        {
            Exception ex = null;
            try
            {
                // Directory.Exists returns false for a missing folder. Exceptions thrown while
                // checking lead to the same NotAccessable message.
                if (!Directory.Exists(DownloadPath.FullName))
                {
                    ex = new Exception(String.Format(Resources.Resources.NotAccessable, DownloadPath.FullName));
                }
            }
            catch (Exception)
            {
                ex = new Exception(String.Format(Resources.Resources.NotAccessable, DownloadPath.FullName));
            }
            return ex;
        }
        #endregion
    }
}
