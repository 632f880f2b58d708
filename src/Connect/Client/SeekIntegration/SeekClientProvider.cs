/*
 * Adapts a search view model to the host's client-provider and view-option contracts, and turns
 * catalogue links into host entities that it downloads on demand. The constructor loads the
 * configuration, builds the view model on the calling thread's dispatcher, and subscribes to the
 * view model's changes and to ViewManager's view-type event. It then sets up the views inside one
 * host control. Search, browse and view-option calls pass straight to the view model, and the view
 * model's property changes are copied back here so the host is notified by this object.
 * ConvertToEntity records a link's target path and address as entity properties, and
 * PhysicalizeEntity reads them back to drive the download dialog. Dispose unhooks both
 * subscriptions before disposing the view model.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using Connect.Client.ClientContract;
using Connect.Client.SeekIntegration.ViewModels;
using System.Windows.Threading;
using System.Windows.Controls;
using Connect.Client.SeekIntegration.Controls;
using Connect.Client.ClientContract.ViewModels;
using Connect.Client.SeekIntegration.Utils;
using System.Windows.Media;
using Connect.Client.ClientContract.Helpers;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using System.IO;
using Connect.Client.ClientFramework.Currency.Consts;
using Connect.Client.ClientFramework.Currency.Entities;
using Connect.Client.ClientFramework.Currency.Interfaces;
using Connect.Client.SeekIntegration.Configuration;
using Connect.Client.Utilities.Windows;
using Connect.Client.ProviderFramework;
using Connect.Client.ProviderFramework.Currency.FrameworkInterfaces;
using Property = Connect.Client.ClientFramework.Currency.Entities.Property;

namespace Connect.Client.SeekIntegration
{
    public class SeekClientProvider : NotifyPropertyChangedAbstractBase, IClientProvider, IViewOptions
    {
        /// <summary>
        /// Names this class raises for its own properties. The same strings are matched against the
        /// view model's notifications in m_viewModel_PropertyChanged, so they have to equal the
        /// view model's property names.
        /// </summary>
        public const string SearchScopePathPropertyName = "SearchScopePath";
        public const string TotalHitsPropertyName = "TotalHits";
        public const string HitsPropertyName = "Hits";
        public const string SearchingPropertyName = "Searching";
        public const string GroupByPropertyPropertyName = "GroupByProperty";
        public const string LastSearchStringPropertyName = "LastSearchString";
        public const string CurrentViewNamePropertyName = "CurrentViewName";
        public const string DownloadPathProperty = "DownloadPath";

        private SeekHomeViewModel m_viewModel;
        private ImageSource m_imageSource;
        private HostControl m_hostControl;
        /// <summary>
        /// Configuration is initialized before the view model is built. The view model gets
        /// Dispatcher.CurrentDispatcher, so the thread that constructs the provider decides which
        /// dispatcher the view model uses. The host control has to exist before InitializeViews,
        /// which receives it.
        /// </summary>
        public SeekClientProvider(string iCProvId, IContentExplorerProviderApplication ceApp)
        {
            SeekConfiguration.Initialize("Connect.Client.Seek.config");
            m_viewModel = new SeekHomeViewModel(Dispatcher.CurrentDispatcher, ceApp);
            this.m_iCProvId = iCProvId;
            m_viewModel.PropertyChanged += m_viewModel_PropertyChanged;
            ViewManager.ViewTypeChanged += ViewTypeChanged;

            m_hostControl = new HostControl();
            ViewManager.InitializeViews(m_viewModel, m_hostControl);
        }

        public void Activate()
        {
            m_viewModel.ShowSeekHome(true);
        }

        /// <summary>
        /// Both event subscriptions are removed before the view model is disposed. Afterwards the
        /// view model and host control are dropped, so members that forward to m_viewModel cannot
        /// be used once this has run.
        /// </summary>
        public void Dispose()
        {
            m_viewModel.PropertyChanged -= m_viewModel_PropertyChanged;
            ViewManager.ViewTypeChanged -= ViewTypeChanged;
            ViewManager.DisposeViews();

            m_viewModel.Dispose();
            m_viewModel = null;
            m_hostControl = null;
        }

        /// <summary>
        /// Mirrored from the view model by m_viewModel_PropertyChanged. A value set here from
        /// outside is not pushed down to the view model.
        /// </summary>
        private BreadcrumbData m_searchScopePath;
        public BreadcrumbData SearchScopePath
        {
            get { return m_searchScopePath; }
            set { ChangeProperty(SearchScopePathPropertyName, ref m_searchScopePath, ref value); }
        }

        /// <summary>
        /// Always null, and assignments are ignored, so no navigation context is kept.
        /// </summary>
        public NavigateAndSearchContext LastNavigateAndSearchContext
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public BreadcrumbNavigator BreadcrumbNavigator
        {
            get { return m_viewModel.BreadcrumbNavigatorViewModel; }
        }

        public bool IsStatisticsEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// TotalHits, Hits and Searching have private setters. They change only when the view model
        /// reports them, and each change is raised again under the same name.
        /// </summary>
        private long m_totalHits;
        public long TotalHits
        {
            get { return m_totalHits; }
            private set { ChangeProperty(TotalHitsPropertyName, ref m_totalHits, ref value); }
        }

        private long m_hits;
        public long Hits
        {
            get { return m_hits; }
            private set { ChangeProperty(HitsPropertyName, ref m_hits, ref value); }
        }

        private bool m_searching;
        public bool Searching
        {
            get { return m_searching; }
            private set { ChangeProperty(SearchingPropertyName, ref m_searching, ref value); }
        }

        /// <summary>
        /// Always 0, and assignments are discarded.
        /// </summary>
        public long QueuedObjectJobCount
        {
            get { return 0; }
            set { }
        }

        private System.ComponentModel.SortDescription m_groupByProperty;
        public System.ComponentModel.SortDescription GroupByProperty
        {
            get { return m_groupByProperty; }
            // The new grouping is passed on to the view model only when ChangeProperty reports a
            // change.
            set
            {
                if (ChangeProperty(GroupByPropertyPropertyName, ref m_groupByProperty, ref value))
                {
                    m_viewModel.GroupByDescription = m_groupByProperty;
                }
            }
        }

        /// <summary>
        /// Starts empty rather than null, so readers can use it before any search has run.
        /// </summary>
        private string m_lastSearchString = string.Empty;
        public string LastSearchString
        {
            get { return m_lastSearchString; }
            private set { ChangeProperty(LastSearchStringPropertyName, ref m_lastSearchString, ref value); }
        }

        private string m_currentViewName = string.Empty;

        public string CurrentViewName
        {
            get { return m_currentViewName; }
            private set { ChangeProperty(CurrentViewNamePropertyName, ref m_currentViewName, ref value); }
        }

        /// <summary>
        /// Asks ViewManager for the current view on every read. The result is null when that view
        /// does not implement IClientView.
        /// </summary>
        public ViewSupportedViewOptions CurrentViewSupportedViewOptions
        {
            get
            {
                IClientView currentViewControl = ViewManager.GetCurrentView() as IClientView;

                if (currentViewControl != null)
                {
                    return currentViewControl.SupportedViewOptions;
                }

                return null;
            }
        }

        /// <summary>
        /// Name and NetworkName both return the same localized resource text.
        /// </summary>
        public string Name
        {
            get { return Connect.Client.SeekIntegration.Resources.Resources.SeekHomeText; }
        }

        public string NetworkName
        {
            get { return Connect.Client.SeekIntegration.Resources.Resources.SeekHomeText; }
        }

        string m_iCProvId = string.Empty;
        public string IContentProviderId { get { return m_iCProvId; } }

        /// <summary>
        /// Created from the embedded bitmap on first read and cached. The exception out value is
        /// ignored, so while the result stays null each read tries again.
        /// </summary>
        public ImageSource ImageSource
        {
            get
            {
                if (m_imageSource == null)
                {
                    Exception exc;
                    m_imageSource = ImageUtil.CreateImageFromBitmap(Resources.Resources.Seek_16, out exc);
                }
                return m_imageSource;
            }
        }

        /// <summary>
        /// Read from a static value on SeekHomeViewModel, so every instance reports the same id.
        /// IContentProviderId instead returns the id passed to the constructor.
        /// </summary>
        public string ProviderInstanceId { get { return Connect.Client.SeekIntegration.ViewModels.SeekHomeViewModel.ProviderId; } }

        /// <summary>
        /// Returns the single host control built in the constructor, into which ViewManager placed
        /// the views. After Dispose it returns null.
        /// </summary>
        public Control GetClientControl()
        {
            return m_hostControl;
        }

        public ViewIdentifierEnum CurrentView
        {
            get { return m_viewModel.CurrentView; }
            set { m_viewModel.CurrentView = value; }
        }

        /// <summary>
        /// Built on first read, with this instance as its source, and reused afterwards.
        /// </summary>
        ViewOptionsViewModel m_viewOptions = null;
        public ViewOptionsViewModel ViewOptions
        {
            get
            {
                if (m_viewOptions == null)
                {
                    m_viewOptions = new ViewOptionsViewModel(this);
                }
                return m_viewOptions;
            }
        }

        /// <summary>
        /// Icon size, text-label and column settings are stored on the view model, and this class
        /// only forwards them. Column headers can never be hidden.
        /// </summary>
        public bool CanDisableTextLabels { get { return m_viewModel.CanDisableTextLabels; } }

        public bool CanHideColumnHeaders { get { return false; } }

        public double ViewIconSize { get { return m_viewModel.ViewIconSize; } set { m_viewModel.ViewIconSize = value; } }

        public long ViewTextLabelsMaxSize { get { return m_viewModel.ViewTextLabelsMaxSize; } set { m_viewModel.ViewTextLabelsMaxSize = value; } }

        public bool ViewTextLabels { get { return m_viewModel.ViewTextLabels; } set { m_viewModel.ViewTextLabels = value; } }

        public bool ViewColumnHeaders { get { return m_viewModel.ViewColumnHeaders; } set { m_viewModel.ViewColumnHeaders = value; } }

        public string ViewColumnHeaderOrder { get { return m_viewModel.ViewColumnHeaderOrder; } set { m_viewModel.ViewColumnHeaderOrder = value; } }

        /// <summary>
        /// Search, browse and redo calls go straight to the view model. CancelSearch and
        /// ClearSearch always pass false.
        /// </summary>
        public void DoTopLevelFolderSearch(bool resetGlobalCfg)
        {
            m_viewModel.DoTopLevelFolderSearch(resetGlobalCfg);
        }

        public void DoSearch(string searchString, bool resetGlobalCfg)
        {
            m_viewModel.DoSearch(searchString, resetGlobalCfg);
        }

        public void DoBrowse(BreadcrumbData browseToLocation, bool resetGlobalCfg)
        {
            m_viewModel.DoBrowse(browseToLocation, resetGlobalCfg);
        }

        public void RedoLastSearch()
        {
            m_viewModel.RedoLastSearch();
        }

        public void CancelSearch()
        {
            m_viewModel.CancelSearch(false);
        }

        public void ClearSearch()
        {
            m_viewModel.ClearSearch(false);
        }

        public bool SupportsDownload()
        {
            return false;
        }

        public Action LowPriorityTaskHandler
        {
            get { return m_viewModel.LowPriorityTaskHandlerImpl; }
        }

        /// <summary>
        /// Favorites and saved searches are not supported. Composing gives an empty string,
        /// restoring does nothing, and SupportsSavedSearches is false.
        /// </summary>
        public string ComposeFavoriteXml()
        {
            return string.Empty;
        }

        public void RestoreFavorite(string xmlAsString, bool includeSearchAndLocation)
        {
        }

        public bool SupportsSavedSearches { get { return false; } }

        public string ProviderTypeShortName { get { return "SEEK"; } }

        public void SwitchTo(bool resetContext)
        {
        }

        public void SwitchFrom()
        {
            //NOP
        }

        public SearchHistory SearchHistory
        {
            get { return m_viewModel.SearchHistory; }
            set { m_viewModel.SearchHistory = value; }
        }

        void ViewTypeChanged(object sender, EventArgs e)
        {
            UpdateCurrentViewName();
        }

        /// <summary>
        /// Recomputes the name from ViewManager rather than from event data, falling back to an
        /// empty string when the current view is not an IClientView. It runs both on ViewManager's
        /// event and when the view model reports CurrentViewName.
        /// </summary>
        private void UpdateCurrentViewName()
        {
            IClientView currentViewControl = ViewManager.GetCurrentView() as IClientView;

            if (currentViewControl != null)
            {
                this.CurrentViewName = currentViewControl.ViewName;
            }
            else
            {
                this.CurrentViewName = string.Empty;
            }

        }

        #region model to prov

        /// <summary>
        /// Copies each watched view-model property into the matching property here, whose setter
        /// raises this object's own PropertyChanged. Names not listed are ignored.
        /// </summary>
        void m_viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SeekHomeViewModel seekHomeVM = sender as SeekHomeViewModel;
            switch (e.PropertyName)
            {
                case SearchScopePathPropertyName:
                    this.SearchScopePath = seekHomeVM.SearchScopePath;
                    break;
                case SearchingPropertyName:
                    this.Searching = seekHomeVM.Searching;
                    break;
                case TotalHitsPropertyName:
                    this.TotalHits = seekHomeVM.TotalHits;
                    break;
                case HitsPropertyName:
                    this.Hits = seekHomeVM.Hits;
                    break;
                // The view model's grouping arrives under a different name and is converted before
                // it is stored. When the converted value differs, the GroupByProperty setter also
                // writes it back to the view model.
                case "GroupByDescription":
                    this.GroupByProperty = ConvertViewModelGroupPropertyName(seekHomeVM.GroupByDescription);
                    break;
                case LastSearchStringPropertyName:
                    this.LastSearchString = seekHomeVM.LastSearchString;
                    break;
                case CurrentViewNamePropertyName:
                    UpdateCurrentViewName();
                    break;
            }
        }

        #endregion

        #region prov to model


        /// <summary>
        /// The view model's empty property name (no grouping) becomes "bynone"; any other name and
        /// the direction are kept. For example, ("", Descending) becomes ("bynone", Descending).
        /// </summary>
        SortDescription ConvertViewModelGroupPropertyName(SortDescription viewModelValue)
        {
            return new SortDescription(string.IsNullOrEmpty(viewModelValue.PropertyName) ? "bynone" : viewModelValue.PropertyName, viewModelValue.Direction);
        }

        #endregion



        /// <summary>
        /// Accepts a single Link, or a List&lt;Link&gt; with exactly one element. Anything else,
        /// including null, an empty list or a list of two, throws with a localized message. The
        /// entity is always marked as a file, with its subclass from GetFileType and its full path
        /// from DownloadPath. It also gets seek.thumbnail and seek.href, which PhysicalizeEntity
        /// reads back to start the download.
        /// </summary>
        public IEntity ConvertToEntity(object providerObject)
        {
            var accessObject = providerObject as Link;
            if (accessObject == null)
            {
                var accessObjectCollection = providerObject as List<Link>;
                if (accessObjectCollection != null && accessObjectCollection.Count == 1)
                {
                    accessObject = accessObjectCollection[0];
                }
                else
                {
                    throw new Exception(Connect.Client.SeekIntegration.Resources.Resources.CannotConvertProviderObjectErrorMessage);
                }
            }
            var propList = new List<IProperty>();
            if (accessObject != null)
            {
                // add system names

                propList.Add(new Property(
                    SystemPropertyNames.EntityClass,
                    "connect.filesystem.file"
                ));

                propList.Add(new Property(
                  SystemPropertyNames.EntitySubClass,
                    accessObject.GetFileType()
                ));

                propList.Add(new Property(
                   SystemPropertyNames.FileSystemFullPath,
                    accessObject.DownloadPath
                ));

                // The entity name is only the last part of DownloadPath; for example,
                // C:\dl\part.dwg gives part.dwg.
                propList.Add(new Property(
                    SystemPropertyNames.FileSystemEntityName,
                    System.IO.Path.GetFileName(accessObject.DownloadPath)
                ));

                propList.Add(new Property(
                    Properties.ThumbnailProperty,
                    accessObject.ThumbnailFile
                ));

                #region PrivateNames

                propList.Add(new Property(
                    Properties.HrefProperty,
                    accessObject.Href
                    ));

                #endregion
            }
            else
            {
                throw new ArgumentOutOfRangeException("providerObject");
            }

            return new Entity(propList);
        }

        /// <summary>
        /// Uses the full path stored by ConvertToEntity as the target. If a file already exists
        /// there, it returns at once, not cancelled, with no download and no status message.
        /// Otherwise it creates the folder if missing and shows the download dialog modally, so the
        /// call blocks until the dialog closes.
        /// </summary>
        public void PhysicalizeEntity(IEntity entity, out bool wasCancelled)
        {
            wasCancelled = false;
            var fileEntity = new Entity(entity);
            string downloadPath = fileEntity.GetPropertyStringValue(SystemPropertyNames.FileSystemFullPath);
            if (File.Exists(downloadPath))
            {
                return;
            }
            if (!Directory.Exists(Path.GetDirectoryName(downloadPath)))
                Directory.CreateDirectory(Path.GetDirectoryName(downloadPath));

            FileDownloadDialog downloadForm = new FileDownloadDialog(fileEntity.GetPropertyStringValue(Properties.HrefProperty), downloadPath, fileEntity.GetPropertyStringValue(Properties.ThumbnailProperty));
            downloadForm.ShowDialog();
            
            // A cancelled download only sets wasCancelled, and a failure recorded by the dialog is
            // rethrown to the caller. Only a successful download sends the save location to the
            // host, and only when the host has supplied a status callback.
            if (downloadForm.Canceled)
            {
                wasCancelled = true;
            }
            else
            {
                if (downloadForm.DownloadException != null)
                    throw downloadForm.DownloadException;

                if (ContentExplorerSharedApplication.HostApplication.SendStatusMessageToHost!=null)
                ContentExplorerSharedApplication.HostApplication.SendStatusMessageToHost(string.Format(Connect.Client.SeekIntegration.Resources.Resources.FileDownloadLocationMessage, downloadPath));                        
            }
        }

        string m_host;
        public string Host
        {
            get { return m_host; }
            set
            {
                // Null or empty is stored as the local machine name, so Host is never empty once
                // assigned. Before any assignment it is null.
                m_host = string.IsNullOrEmpty(value) ? System.Environment.MachineName : value;
            }
        }

        public bool IsLocal
        {
            get
            {
                // A case-insensitive comparison with the machine name. It is false while Host has
                // never been assigned, since null does not equal the name.
                return (string.Compare(Host, System.Environment.MachineName, true) == 0);
            }
        }

        public string DownloadPathDefaultDescription
        {
            get
            {
                // Reads WatchFolderDescription from configuration. A value beginning with "RES:",
                // in any case, is treated as a resource key: for "RES:Folder" the key "Folder" is
                // looked up, and a missing resource gives an empty string. Other values are
                // returned as they are.
                string RESPrefix = "RES:";
                string description = DownloadUtils.SeekConfigPropertyValue("WatchFolderDescription");

                // streamlined method to get localised values
                if (description.StartsWith(RESPrefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    string l10value = Connect.Client.SeekIntegration.Resources.Resources.ResourceManager.GetString(description.Substring(RESPrefix.Length));
                    description = string.IsNullOrEmpty(l10value) ? string.Empty : l10value;
                }

                return description;
            }
        }

        bool m_WebsiteUrlLoaded = false;
        Uri m_WebsiteUrl = null;
        public Uri WebsiteUrl
        {
            get
            {
                // Loaded at most once, because the flag is set before parsing. If the configured
                // text is missing or not a valid URI, the exception is swallowed and every later
                // read returns null without retrying.
                if (!m_WebsiteUrlLoaded)
                {
                    m_WebsiteUrlLoaded = true;
                    try
                    {
                        m_WebsiteUrl = new Uri(DownloadUtils.SeekConfigPropertyValue("WebsiteURL"));
                    }
                    catch (System.Exception)
                    {
                    }
                }
                return m_WebsiteUrl;
            }
        }

        bool m_FileDownloadLocationLoaded = false;
        DirectoryInfo m_FileDownloadLocation = null;
        public DirectoryInfo DownloadPath
        {
            get
            {
                // Unlike WebsiteUrl, a null location is retried on each read, because the test
                // also checks for null. Failures from GetDownloadLocation are swallowed and give
                // null.
                if (!m_FileDownloadLocationLoaded || m_FileDownloadLocation == null)
                {
                    m_FileDownloadLocationLoaded = true;
                    try
                    {
                        m_FileDownloadLocation = DownloadUtils.GetDownloadLocation();
                    }
                    catch
                    {
                    }
                }
                return m_FileDownloadLocation;
            }
            set
            {
                // The new location is saved before the change is raised. Save skips writing when
                // no configuration file is found.
                m_FileDownloadLocation = value;
                this.Save();
                this.FirePropertyChanged(DownloadPathProperty);
            }
        }

        /// <summary>
        /// Writes the current download folder, or an empty string when none is set, to the file
        /// named by SeekGlobalConfigurationFile. It does nothing when that returns null.
        /// </summary>
        public void Save()
        {
            FileInfo fileLocation = DownloadUtils.SeekGlobalConfigurationFile();
            if (fileLocation == null)
            {
                return;
            }

            DownloadUtils.WriteSeekGlobalConfigurationFile(fileLocation, (m_FileDownloadLocation == null) ? string.Empty : m_FileDownloadLocation.FullName);
        }

    }
}
