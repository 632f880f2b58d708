namespace elraRo.Client.SeekIntegration.ViewModels
{
    using Connect.Client.ClientContract;
    using Connect.Client.ClientContract.Helpers;
    using Connect.Client.ClientContract.ViewModels;
    using elraRo.Client.SeekIntegration.Commands;
    using elraRo.Client.SeekIntegration.SeekServiceProxy;
    using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
    using elraRo.Client.SeekIntegration.Utils;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using SeekViewType = elraRo.Client.SeekIntegration.Utils.ViewManager.SeekViewType;
    using VDriveCommand = Connectivity.Request.VDrive.Command;
    using SeekSearchCondition = Connect.Client.SeekIntegration.SeekServiceProxy.SeekSearchCondition;
    using Resources = Connect.Client.SeekIntegration.Resources;
    using Configuration = Connect.Client.SeekIntegration.Configuration;

    /// <summary>
    /// Represents the view model for Seek product.
    /// </summary>
    public class SeekHomeViewModel : NotifyPropertyChangedAbstractBase, IDisposable
    {
        /// <summary>
        /// Specifies the name of default sort property.
        /// </summary>
        private const string DefaultSortProperty = "CreateDate";

        /// <summary>
        /// Specifies the default sort direction.
        /// </summary>
        private const ListSortDirection DefaultSortDirection = ListSortDirection.Descending;

        /// <summary>
        /// Specifies the name of TotalHits property.
        /// </summary>
        public const string TotalHitsPropertyName = "TotalHits";

        /// <summary>
        /// Specifies the name of Hits property.
        /// </summary>
        public const string HitsPropertyName = "Hits";

        /// <summary>
        /// Specifies the name of entry property.
        /// </summary>
        public const string EntriesPropertyName = "Entries";

        /// <summary>
        /// Specifies the name of SearchScopePath property.
        /// </summary>
        public const string SearchScopePathPropertyName = "SearchScopePath";

        /// <summary>
        /// Specifies the name of automatic paging property.
        /// </summary>
        public const string AutomaticPagingPropertyName = "AutomaticPaging";

        /// <summary>
        /// Specifies the name of search string property.
        /// </summary>
        public const string LastSearchStringPropertyName = "LastSearchString";

        /// <summary>
        /// Specifies the name of last browsed url property.
        /// </summary>
        public const string LastBrowseUrlPropertyName = "LastBrowseUrl";

        /// <summary>
        /// Specifies the name of group by description property.
        /// </summary>
        public const string GroupByDescriptionPropertyName = "GroupByDescription";

        /// <summary>
        /// Specifies the name of view icon size property.
        /// </summary>
        public const string ViewIconSizePropertyName = "ViewIconSize";

        /// <summary>
        /// Specifies the name of view text labels max size property.
        /// </summary>
        public const string ViewTextLabelsMaxSizePropertyName = "ViewTextLabelsMaxSize";

        /// <summary>
        /// Specifies the name of view text labels property.
        /// </summary>
        public const string ViewTextLabelsPropertyName = "ViewTextLabels";

        /// <summary>
        /// Specifies the name of view column headers property.
        /// </summary>
        public const string ViewColumnHeadersPropertyName = "ViewColumnHeaders";

        /// <summary>
        /// Specifies the name of view column header order property.
        /// </summary>
        public const string ViewColumnHeaderOrderPropertyName = "ViewColumnHeaderOrder";

        /// <summary>
        /// Specifies the name of searching property.
        /// </summary>
        public const string SearchingPropertyName = "Searching";

        /// <summary>
        /// Specifies the name of sort description property.
        /// </summary>
        public const string SortDescriptionPropertyName = "SortDescription";

        /// <summary>
        /// Specifies the name of next page action property.
        /// </summary>
        public const string NextPageActionPropertyName = "NextPageAction";

        /// <summary>
        /// Specifies the name of next page action property.
        /// </summary>
        public const string PreviousPageActionPropertyName = "PreviousPageAction";

        /// <summary>
        /// Specifies the name of CurrentPage property.
        /// </summary>
        public const string CurrentPagePropertyName = "CurrentPage";

        /// <summary>
        /// Specifies the name of TotalPages property.
        /// </summary>
        public const string TotalPagesPropertyName = "TotalPages";

        /// <summary>
        /// Specifies the name of LastSearchUrl property.
        /// </summary>
        public const string LastSearchUrlPropertyName = "LastSearchUrl";

        #region Commands

        /// <summary>
        /// Specifies the command manger to do command management.
        /// </summary>
        private static VDriveCommand.VDriveCommandMgr m_commandMgr;

        #endregion

        /// <summary>
        /// If it is true, breadcrumb change event handler will ignore process.
        /// </summary>
        private bool m_ignoreBreadcrumbPathChangedEventHandler;

        /// <summary>
        /// The dispatcher of the main thread.
        /// </summary>
        private readonly Dispatcher m_dispatcher;

        /// <summary>
        /// Specifies the background worker to execute seek query.
        /// </summary>
        private Connect.Shared.ResourcesAndLocale.LocaleAwareBackgroundWorker m_workerSeekQuery;

        /// <summary>
        /// Represents a flag whether IClientView.SupportedViewOptions has been initialize.
        /// </summary>
        private bool m_isViewOptionsInitialzed = false;

        /// <summary>
        /// TotalHits.
        /// </summary>
        private long m_totalHits;

        /// <summary>
        /// Hits.
        /// </summary>
        private long m_hits;

        /// <summary>
        /// Entries.
        /// </summary>
        private ObservableCollectionEx<Entry> m_entries;

        /// <summary>
        /// SearchScopePath.
        /// </summary>
        private BreadcrumbData m_searchScopePath;

        /// <summary>
        /// AutomaticPaging.
        /// </summary>
        private bool m_automaticPaging;

        /// <summary>
        /// ViewIconSize.
        /// </summary>
        private double m_viewIconSize;

        /// <summary>
        /// ViewTextLabelsMaxSize.
        /// </summary>
        private long m_viewTextLabelsMaxSize;

        /// <summary>
        /// ViewTextLabels.
        /// </summary>
        private bool m_viewTextLabels;

        /// <summary>
        /// ViewColumnHeaders.
        /// </summary>
        private bool m_viewColumnHeaders;

        /// <summary>
        /// Specifies the searching value.
        /// </summary>
        private bool m_searching;

        /// <summary>
        /// Action to be run when user clicks [Next Page]
        /// </summary>
        private Action<int, bool> m_nextPageAction;

        /// <summary>
        /// Action to be run when user clicks [Previous Page]
        /// </summary>
        private Action<int, bool> m_previousPageAction;

        /// <summary>
        /// Specifies the current page
        /// </summary>
        private int m_currentPage;

        /// <summary>
        /// Specifies the total pages
        /// </summary>
        private int m_totalPages;

        /// <summary>
        /// Specifies the last search url.
        /// </summary>
        private string m_lastSearchUrl = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="SeekHomeViewModel" /> class.
        /// </summary>
        /// <param name="dispatcher">Specifies the dispatcher of the main thread.</param>
        public SeekHomeViewModel(Dispatcher dispatcher)
        {
            if (m_commandMgr == null)
            {
                m_commandMgr = VDriveCommand.VDriveCommandMgr.Instance;
                this.PopulateCommands();
            }
            else
            {
                this.Commands = this.PopulateCommands(VDriveCommand.VDriveCommandMgr.Instance.GetCommands(VDriveCommand.VDriveCommand.EntityTypeEnum.VDFile, Guid.Empty));
                this.SeekHomeCommands = this.PopulateCommands(VDriveCommand.VDriveCommandMgr.Instance.GetCommands(VDriveCommand.VDriveCommand.EntityTypeEnum.VDFolder, Guid.Empty));
            }

            this.m_dispatcher = dispatcher;
            this.PageNavigatorViewModel = new PageNavigator();
            this.BreadcrumbNavigatorViewModel = new BreadcrumbNavigator();
            this.BreadcrumbNavigatorViewModel.BreadcrumbPathChanged += this.BreadcrumbPathChangedEventHandler;
        }

        /// <summary>
        /// Releases all resources used by this <see cref="SeekHomeViewModel" /> class and underlying unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.CancelSearch(false);
            this.BreadcrumbNavigatorViewModel.BreadcrumbPathChanged -= this.BreadcrumbPathChangedEventHandler;
        }

        /// <summary>
        /// Gets a provider ID which identifies this resource provider.
        /// </summary>
        internal string ProviderId
        {
            get
            {
                return m_providerId.ToString();
            }
        }

        /// <summary>
        /// Specifies the id of the resource provider.
        /// </summary>
        private Guid m_providerId = new Guid("{AF5AEA74-4428-4d79-AB64-0FAA0E566E7B}");

        public string CurrentURL { get; set; }

        /// <summary>
        /// Gets the view model of the Page Navigator.
        /// </summary>
        public PageNavigator PageNavigatorViewModel { get; private set; }

        /// <summary>
        /// Gets the view model of Breadcrumb Navigator.
        /// </summary>
        public BreadcrumbNavigator BreadcrumbNavigatorViewModel { get; private set; }

        /// <summary>
        /// Gets the commands
        /// </summary>
        public ObservableCollection<object> Commands { get; private set; }

        /// <summary>
        /// Gets the commands for Seek Home Entity
        /// </summary>
        public ObservableCollection<object> SeekHomeCommands { get; private set; }

        /// <summary>
        /// Gets or sets the SelectedEntry.
        /// </summary>
        public Entry SelectedEntry { get; set; }

        /// <summary>
        /// Gets or sets the SearchHistory.
        /// </summary>
        private SearchHistory m_searchHistory = new SearchHistory();

        /// <summary>
        /// Gets or sets TotalHits.
        /// </summary>
        public long TotalHits
        {
            get
            {
                return this.m_totalHits;
            }

            set
            {
                ChangeProperty<long>(TotalHitsPropertyName, ref this.m_totalHits, ref value);
            }
        }

        /// <summary>
        /// Gets or sets Hits.
        /// </summary>
        public long Hits
        {
            get
            {
                return this.m_hits;
            }

            set
            {
                ChangeProperty<long>(HitsPropertyName, ref this.m_hits, ref value);
            }
        }

        /// <summary>
        /// Gets or sets Entries.
        /// </summary>
        public ObservableCollectionEx<Entry> Entries
        {
            get
            {
                return this.m_entries;
            }

            set
            {
                foreach (Entry entry in value)
                {
                    entry.ViewIconSize = this.ViewIconSize;
                    entry.ViewTextLabels = this.ViewTextLabels;
                    entry.ViewTextLabelsMaxSize = this.ViewTextLabelsMaxSize;
                    entry.Commands = this.Commands;
                    entry.SeekHomeCommands = this.SeekHomeCommands;
                }

                ChangeProperty<ObservableCollectionEx<Entry>>(EntriesPropertyName, ref this.m_entries, ref value);
            }
        }

        /// <summary>
        /// Gets the default breadcrumb.
        /// </summary>
        private BreadcrumbData m_defaultBreadcrumb = new BreadcrumbData(Resources.Resources.SeekHomeText, Resources.Resources.SeekHomeText, Resources.Resources.SeekHomeText, null);

        /// <summary>
        /// Gets or sets SearchScopePath.
        /// </summary>
        public BreadcrumbData SearchScopePath
        {
            get
            {
                if (!string.IsNullOrEmpty(this.LastSearchString))
                {
                    return this.m_searchScopePath;
                }
                else
                {
                    return this.m_defaultBreadcrumb;
                }
            }

            set
            {
                ChangeProperty<BreadcrumbData>(SearchScopePathPropertyName, ref this.m_searchScopePath, ref value);
            }
        }

        /// <summary>
        /// Gets or sets AutomaticPaging.
        /// </summary>
        public bool AutomaticPaging
        {
            get
            {
                return this.m_automaticPaging;
            }

            set
            {
                ChangeProperty<bool>(AutomaticPagingPropertyName, ref this.m_automaticPaging, ref value);
            }
        }

        /// <summary>
        /// Gets or sets LastSearchString.
        /// </summary>
        private string m_lastSearchString = string.Empty;

        /// <summary>
        /// Gets or sets LastSearchString.
        /// </summary>
        internal string LastSearchString
        {
            get
            {
                return this.m_lastSearchString;
            }

            set
            {
                ChangeProperty<string>(LastSearchStringPropertyName, ref this.m_lastSearchString, ref value);
            }
        }

        /// <summary>
        /// Gets or sets LastBrowseUrl.
        /// </summary>
        private string m_lastBrowseUrl = string.Empty;

        /// <summary>
        /// Gets or sets LastBrowseUrl.
        /// </summary>
        internal string LastBrowseUrl
        {
            get
            {
                return this.m_lastBrowseUrl;
            }

            set
            {
                ChangeProperty<string>(LastBrowseUrlPropertyName, ref this.m_lastBrowseUrl, ref value);
            }
        }

        /// <summary>
        /// Gets or sets GroupByDescription.
        /// </summary>
        private SortDescription m_groupbyDescription = default(SortDescription);

        /// <summary>
        /// Gets or sets GroupByDescription.
        /// </summary>
        public SortDescription GroupByDescription
        {
            get
            {
                return this.m_groupbyDescription;
            }

            set
            {
                SortDescription newValue = this.ConvertContractGroupPropertyName(value);
                ChangeProperty<SortDescription>(GroupByDescriptionPropertyName, ref this.m_groupbyDescription, ref newValue);
            }
        }

        /// <summary>
        /// Gets or sets ViewIconSize.
        /// </summary>
        public double ViewIconSize
        {
            get
            {
                return this.m_viewIconSize;
            }

            set
            {
                var changed = ChangeProperty<double>(ViewIconSizePropertyName, ref this.m_viewIconSize, ref value);
                if (changed)
                {
                    this.OnViewIconSizeChanged();
                }
            }
        }

        /// <summary>
        /// Gets the size limit for when showing labels under an item's icon in Icon View. Item is shown with labels when below the size limit. Defaults to int max.
        /// </summary>
        public long ViewTextLabelsMaxSize
        {
            get
            {
                return this.m_viewTextLabelsMaxSize;
            }

            set
            {
                var changed = ChangeProperty<long>(ViewTextLabelsMaxSizePropertyName, ref this.m_viewTextLabelsMaxSize, ref value);
                if (changed)
                {
                    this.OnViewTextLabelsMaxSizeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether The ViewTextLabels.
        /// </summary>
        public bool ViewTextLabels
        {
            get
            {
                return this.m_viewTextLabels;
            }

            set
            {
                var changed = ChangeProperty<bool>(ViewTextLabelsPropertyName, ref this.m_viewTextLabels, ref value);
                if (changed)
                {
                    this.OnViewTextLabelsChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether The ViewColumnHeaders.
        /// </summary>
        public bool ViewColumnHeaders
        {
            get
            {
                return this.m_viewColumnHeaders;
            }

            set
            {
                ChangeProperty<bool>(ViewColumnHeadersPropertyName, ref this.m_viewColumnHeaders, ref value);
            }
        }

        /// <summary>
        /// Gets or sets ViewColumnHeaderOrder.
        /// </summary>
        private string m_viewColumnHeaderOrder = string.Empty;

        /// <summary>
        /// Gets or sets ViewColumnHeaderOrder.
        /// </summary>
        public string ViewColumnHeaderOrder
        {
            get
            {
                return this.m_viewColumnHeaderOrder;
            }

            set
            {
                ChangeProperty<string>(ViewColumnHeaderOrderPropertyName, ref this.m_viewColumnHeaderOrder, ref value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether The searching.
        /// </summary>
        public bool Searching
        {
            get
            {
                return this.m_searching;
            }

            set
            {
                ChangeProperty<bool>(SearchingPropertyName, ref this.m_searching, ref value);
            }
        }

        /// <summary>
        /// Gets or sets the SortDescription.
        /// </summary>
        private SortDescription m_sortDescription = new SortDescription(DefaultSortProperty, DefaultSortDirection);

        /// <summary>
        /// Gets or sets the SortDescription.
        /// </summary>
        public SortDescription SortDescription
        {
            get
            {
                return this.m_sortDescription;
            }

            set
            {
                ChangeProperty<SortDescription>(SortDescriptionPropertyName, ref this.m_sortDescription, ref value);
            }
        }

        /// <summary>
        /// Gets or sets the Next Page Action
        /// </summary>
        public Action<int, bool> NextPageAction
        {
            get
            {
                return this.m_nextPageAction;
            }

            set
            {
                ChangeProperty<Action<int, bool>>(NextPageActionPropertyName, ref this.m_nextPageAction, ref value);
            }
        }

        /// <summary>
        /// Gets or sets the Next Page Action
        /// </summary>
        public Action<int, bool> PreviousPageAction
        {
            get
            {
                return this.m_previousPageAction;
            }

            set
            {
                ChangeProperty<Action<int, bool>>(PreviousPageActionPropertyName, ref this.m_previousPageAction, ref value);
            }
        }

        /// <summary>
        /// Gets or sets Current Page
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return this.m_currentPage;
            }

            set
            {
                ChangeProperty<int>(CurrentPagePropertyName, ref this.m_currentPage, ref value);
            }
        }

        /// <summary>
        /// Gets or sets Total Pages
        /// </summary>
        public int TotalPages
        {
            get
            {
                return this.m_totalPages;
            }

            set
            {
                ChangeProperty<int>(TotalPagesPropertyName, ref this.m_totalPages, ref value);
            }
        }

        /// <summary>
        /// Gets or sets a value for Last Search Url
        /// </summary>
        public string LastSearchUrl
        {
            get
            {
                return this.m_lastSearchUrl;
            }

            set
            {
                ChangeProperty<string>(LastSearchUrlPropertyName, ref this.m_lastSearchUrl, ref value);
            }
        }

        /// <summary>
        /// Does the browse.
        /// </summary>
        /// <param name="browseToLocation">Specifies the browse location.</param>
        /// <param name="resetGlobalCfg">A value indicating whether to reset global config to default value.</param>
        public void DoBrowse(BreadcrumbData browseToLocation, bool resetGlobalCfg)
        {
            this.CancelSearch(resetGlobalCfg);
            this.LastSearchString = string.Empty;
            this.CurrentPage = 0;
            this.LastSearchUrl = string.Empty;

            SeekBreadcrumb seekBreadcrumb = browseToLocation.Tag as SeekBreadcrumb;
            this.ExecuteSeekQuery(SeekServiceProxy.ResolveApiUrl(seekBreadcrumb.Entry), seekBreadcrumb.Entry.Title, true, seekBreadcrumb.ViewType, false, browseToLocation, false);
            this.LastBrowseUrl = seekBreadcrumb.Entry.Link;
        }

        /// <summary>
        /// Does the paged browse.
        /// </summary>
        /// <param name="url">Specifies the url.</param>
        /// <param name="nextAction">to execute for next action.</param>
        public void DoPagedBrowse(string url, bool nextAction)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                this.CancelSearch(false);
                if (!string.IsNullOrEmpty(url))
                {
                    // find next or perv page
                    this.CurrentPage = nextAction ? this.CurrentPage + 1 : this.CurrentPage - 1;
                    this.UpdatePageHandlers();

                    // append index to url
                    int startIndex = this.CurrentPage * Configuration.SeekConfiguration.Instance.SearchPageSize;
                    url = url + string.Format("&startIndex={0}", startIndex);

                    this.ExecuteSeekQuery(url, string.Empty, false, SeekViewType.Products, false, null, false);
                }
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Does the cancel search.
        /// </summary>
        /// <param name="resetGlobalCfg">A value indicating whether to reset global config to default value.</param>
        public void CancelSearch(bool resetGlobalCfg)
        {
            if (this.m_workerSeekQuery != null)
            {
                this.m_workerSeekQuery.CancelAsync();
                this.m_workerSeekQuery = null;
            }

            this.Searching = false;
            this.TotalHits = -1;
        }

        /// <summary>
        /// Does the top level folder search.
        /// </summary>
        /// <param name="resetGlobalCfg">A value indicating whether to reset global config to default value.</param>
        public void DoTopLevelFolderSearch(bool resetGlobalCfg)
        {
        }

        /// <summary>
        /// Does the search.
        /// </summary>
        /// <param name="searchString">Specifies the search string.</param>
        /// <param name="resetGlobalCfg">A value indicating whether to reset global config to default value.</param>
        public void DoSearch(string searchString, bool resetGlobalCfg)
        {
            this.CancelSearch(resetGlobalCfg);

            this.AutomaticPaging = true;
            this.LastBrowseUrl = string.Empty;
            this.LastSearchString = searchString;
            this.CurrentPage = 0;

            SeekSearchCondition condition = new SeekSearchCondition(string.Empty, searchString);
            string url = SeekServiceProxy.BuildSearchUrl(condition);

            this.ExecuteSeekQuery(url, searchString, true, SeekViewType.Products, true, null, true);
            this.LastSearchUrl = url;
        }

        /// <summary>
        /// Redoes the last search.
        /// </summary>
        public void RedoLastSearch()
        {
        }

        /// <summary>
        /// Clears the search.
        /// </summary>
        /// <param name="resetGlobalCfg">A value indicating whether to reset global config to default value.</param>
        public void ClearSearch(bool resetGlobalCfg)
        {
        }

        /// <summary>
        /// Shows the SEEK home.
        /// </summary>
        /// <param name="addToHistory">A value indicating whether to add the action to history.</param>
        public void ShowSeekHome(bool addToHistory)
        {
            try
            {
                // set the last search string
                this.LastSearchString = string.Empty;
                this.CancelSearch(false);

                // clear the breadcrumbs
                bool tmpIgnoreBreadcrumbPathChangedEventHandler = this.m_ignoreBreadcrumbPathChangedEventHandler;
                this.m_ignoreBreadcrumbPathChangedEventHandler = true;
                try
                {
                    this.BreadcrumbNavigatorViewModel.Clear();
                }
                finally
                {
                    this.m_ignoreBreadcrumbPathChangedEventHandler = tmpIgnoreBreadcrumbPathChangedEventHandler;
                }

                // clear all entries
                if (this.Entries != null)
                {
                    this.Entries.Clear();
                }

                // clear last search url
                this.LastSearchUrl = string.Empty;

                // Do Seek home view
                var seekHomeLink = string.Empty;
                ObservableCollectionEx<Entry> seekHomes = new ObservableCollectionEx<Entry>(SeekServiceProxy.ReadFeed(ref seekHomeLink));

                this.LastBrowseUrl = seekHomeLink;

                // change bindings
                if (!m_isViewOptionsInitialzed)
                {
                    this.m_isViewOptionsInitialzed = true;
                    IClientView seekView = ViewManager.DefaultView as IClientView;
                    if (seekView != null)
                    {
                        ViewSupportedViewOptions supportedViewOptions = seekView.SupportedViewOptions;
                        if (supportedViewOptions != null)
                        {
                            ViewOptionsSetting defaultSetting = supportedViewOptions.DefaultViewOptionsSetting;
                            this.ViewIconSize = defaultSetting.ViewIconSize;
                        }
                    }
                }

                if ((this.m_dispatcher != null) && (Thread.CurrentThread != this.m_dispatcher.Thread))
                {
                    this.m_dispatcher.Invoke(new UpdateSeekQueryPropertiesDelegate(this.UpdateSeekQueryPropertiesOnMainThread), seekHomes, seekHomes.Count, seekHomeLink, string.Empty, addToHistory, SeekViewType.Home);
                }
                else
                {
                    this.UpdateSeekQueryPropertiesOnMainThread(seekHomes, seekHomes.Count, seekHomeLink, string.Empty, addToHistory, SeekViewType.Home);
                }
            }
            catch (Exception ex)
            {
                Connect.Client.Utilities.AppHelper.GlobalExceptionHandler(ex);
            }
        }

        public bool CalcProductCommandAvailability()
        {
            return this.CalcCommandAvailability(this.Commands);
        }

        public bool CalcSeekHomeEntityCommandAvailability()
        {
            return this.CalcCommandAvailability(this.SeekHomeCommands);
        }

        private bool CalcCommandAvailability(ObservableCollection<object> commands)
        {
            if (SelectedEntry == null)
            {
                return false;
            }

            elraRo.Client.SeekIntegration.Commands.CommandData.SeekProductListCommandData data = new elraRo.Client.SeekIntegration.Commands.CommandData.SeekProductListCommandData(this, SelectedEntry);

            foreach (object o in commands)
            {
                VDriveCommand.VDriveCommand command = o as VDriveCommand.VDriveCommand;
                if (command != null)
                {
                    command.MenuEnabled = command.CanExecute(data);
                }
            }
            if (commands.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Specifies the delegate definition for UpdateSeekQueryPropertiesOnMainThread.
        /// </summary>
        /// <param name="entries">Specifies the new Entries value.</param>
        /// <param name="totalHits">Specifies the new total hit value.</param>
        /// <param name="currentUrl">Specifies the current url.</param>
        /// <param name="title">Specifies the title.</param>
        /// <param name="addToHistory">A value indicating whether to add the operation to history.</param>
        /// <param name="viewType">Specifies the seek view type.</param>
        private delegate void UpdateSeekQueryPropertiesDelegate(ObservableCollectionEx<Entry> entries, long totalHits, string currentUrl, string title, bool addToHistory, SeekViewType viewType);

        /// <summary>
        /// Executes the seek query.
        /// </summary>
        /// <param name="url">Specifies the seek query url..</param>
        /// <param name="title">Specifies the title of the search operation.</param>
        /// <param name="addToHistory">A value indicating whether to add this operation to search history.</param>
        /// <param name="viewType">Specifies the seek view type.</param>
        /// <param name="clearBreadcrumbs">A value indicating whether to clear breadcrumb data.</param>
        /// <param name="breadcrumbData">Specifies the breadcrumb data.</param>
        /// <param name="isSearch">A value indicating whether this is for search.</param>
        private void ExecuteSeekQuery(string url, string title, bool addToHistory, SeekViewType viewType, bool clearBreadcrumbs, BreadcrumbData breadcrumbData, bool isSearch)
        {
            this.CancelSearch(false);
            this.Searching = true;

            url = SeekServiceProxy.AppendCountParameter(url);

            this.m_workerSeekQuery = new Connect.Shared.ResourcesAndLocale.LocaleAwareBackgroundWorker();
            this.m_workerSeekQuery.WorkerReportsProgress = false;
            this.m_workerSeekQuery.WorkerSupportsCancellation = true;
            this.m_workerSeekQuery.DoWork += this.m_workerSeekQuery_DoWork;
            this.m_workerSeekQuery.RunWorkerCompleted += this.m_workerSeekQuery_RunWorkerCompleted;
            this.m_workerSeekQuery.RunWorkerAsync(new BackgroundSeekQueryData(url, title, addToHistory, viewType, clearBreadcrumbs, breadcrumbData, isSearch));
        }

        ///  <summary>
        ///  Handles the RunWorkerCompleted event of the m_workerSeekQuery control.
        ///  </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void m_workerSeekQuery_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled == true)
            {
                return;
            }

            this.Searching = false;

            if (e.Result != null && e.Result is Exception)
            {
                Connect.Client.Utilities.AppHelper.GlobalExceptionHandler(e.Result as Exception);
            }
            else if (e.Result != null && e.Result is CompletedSeekQueryData)
            {
                var data = e.Result as CompletedSeekQueryData;
                bool tmpIgnoreBreadcrumbPathChangedEventHandler = this.m_ignoreBreadcrumbPathChangedEventHandler;
                this.m_ignoreBreadcrumbPathChangedEventHandler = true;
                try
                {
                    if (data.ClearBreadcrumbs)
                    {
                        this.BreadcrumbNavigatorViewModel.Clear(false);
                        if (data.IsSearch)
                        {
                            this.LastSearchString = data.Title;
                        }
                    }
                    else if (data.BreadcrumbData != null)
                    {
                        this.BreadcrumbNavigatorViewModel.Append(data.BreadcrumbData);
                    }
                }
                finally
                {
                    this.m_ignoreBreadcrumbPathChangedEventHandler = tmpIgnoreBreadcrumbPathChangedEventHandler;
                }

                this.UpdateSeekQueryPropertiesOnMainThread(new ObservableCollectionEx<Entry>(data.Entries), data.TotalHits, data.CurrentUrl, data.Title, data.AddToHistory, data.ViewType);

                // update button state
                this.UpdatePageHandlers();
            }
        }

        /// <summary>
        /// Handles the DoWork event of the m_workerSeekQuery control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        private void m_workerSeekQuery_DoWork(object sender, DoWorkEventArgs e)
        {
            var backgroundWorker = sender as Connect.Shared.ResourcesAndLocale.LocaleAwareBackgroundWorker;
            try
            {
                var data = e.Argument as BackgroundSeekQueryData;
                if (backgroundWorker == null || backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                var searchResponse = SeekServiceProxy.Search(data.Url);
                if (backgroundWorker == null || backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                e.Result = new CompletedSeekQueryData(new ObservableCollectionEx<Entry>(searchResponse.Entries), searchResponse.TotalResults, data.Url, data.Title, data.AddToHistory, data.ViewType, data.ClearBreadcrumbs, data.BreadcrumbData, data.IsSearch);
            }
            catch (Exception ex)
            {
                if (backgroundWorker == null || backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                e.Result = ex;
            }
        }

        /// <summary>
        /// This method is invoked by m_workerSeekQuery_RunWorkerCompleted to update the defered properties on main thread.
        /// </summary>
        /// <param name="entries">The Entries.</param>
        /// <param name="totalHits">The TotalHits.</param>
        /// <param name="currentUrl">The current URL.</param>
        /// <param name="title">The title.</param>
        /// <param name="addToHistory">The add to history flag.</param>
        /// <param name="viewType">The view type.</param>
        private void UpdateSeekQueryPropertiesOnMainThread(ObservableCollectionEx<Entry> entries, long totalHits, string currentUrl, string title, bool addToHistory, SeekViewType viewType)
        {
            this.Entries = entries;
            this.TotalHits = totalHits;
            this.Hits = entries.Count;
            this.TotalPages = (int)this.TotalHits / Configuration.SeekConfiguration.Instance.SearchPageSize;
            if ((int)this.TotalHits % Configuration.SeekConfiguration.Instance.SearchPageSize != 0)
            {
                this.TotalPages += 1;
            }

            ViewManager.SetCurrentView(viewType, this);

            if (addToHistory)
            {
                this.CurrentURL = currentUrl;
                this.SaveHistory(this.CurrentURL, title, viewType);
            }
        }

        /// <summary>
        /// Sets up the Seek Commands
        /// </summary>
        private void PopulateCommands()
        {
            VDriveCommand.VDriveCommandMgr.Instance.InsertCommand(new ViewProductOnWebSite(), VDriveCommand.VDriveCommand.EntityTypeEnum.VDFile, Guid.Empty, Resources.Resources.ViewOnWebSiteCommandTitle, VDriveCommand.VDriveCommand.CommandAvailability.ListException, false, true);
            VDriveCommand.VDriveCommandMgr.Instance.InsertCommand(new ExploreProduct(), VDriveCommand.VDriveCommand.EntityTypeEnum.VDFile, Guid.Empty, Resources.Resources.ExploreSeekEntityCommandTitle, VDriveCommand.VDriveCommand.CommandAvailability.ListException, true, false);

            VDriveCommand.VDriveCommandMgr.Instance.InsertCommand(new ViewProductsOnWebSite(), VDriveCommand.VDriveCommand.EntityTypeEnum.VDFolder, System.Guid.Empty, Resources.Resources.ViewOnWebSiteCommandTitle, VDriveCommand.VDriveCommand.CommandAvailability.ListException, false, true);
            VDriveCommand.VDriveCommandMgr.Instance.InsertCommand(new ExploreSeekHomeEntity(), VDriveCommand.VDriveCommand.EntityTypeEnum.VDFolder, System.Guid.Empty, Resources.Resources.ExploreSeekEntityCommandTitle, VDriveCommand.VDriveCommand.CommandAvailability.ListException, true, false);

            this.Commands = this.PopulateCommands(VDriveCommand.VDriveCommandMgr.Instance.GetCommands(VDriveCommand.VDriveCommand.EntityTypeEnum.VDFile, Guid.Empty));
            this.SeekHomeCommands = this.PopulateCommands(VDriveCommand.VDriveCommandMgr.Instance.GetCommands(VDriveCommand.VDriveCommand.EntityTypeEnum.VDFolder, Guid.Empty));
        }

        private ObservableCollection<Object> PopulateCommands(List<VDriveCommand.VDriveCommand> requestCommandsList)
        {
            ObservableCollection<Object> commandSet = new ObservableCollection<object>();

            if (requestCommandsList != null && requestCommandsList.Count > 0)
            {
                foreach (VDriveCommand.VDriveCommand cmdDef in requestCommandsList)
                {
                    if (cmdDef.BeforeInsertSeparator)
                    {
                        commandSet.Add(new Separator());
                    }

                    commandSet.Add(cmdDef);
                }
            }

            return commandSet;
        }

        /// <summary>
        /// Breadcrumb path event handler.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">Specifies the event arguments.</param>
        private void BreadcrumbPathChangedEventHandler(object sender, System.EventArgs e)
        {
            this.LastSearchString = string.Empty;

            if (this.BreadcrumbNavigatorViewModel.Current != null)
            {
                this.SearchScopePath = this.BreadcrumbNavigatorViewModel.Current;
            }
            else
            {
                VirtualFileBreadcrumbData breadcrumbData = new VirtualFileBreadcrumbData(string.Empty, VirtualFileBreadcrumbDataType.None, string.Empty, string.Empty);
                this.SearchScopePath = new BreadcrumbData(string.Empty, string.Empty, string.Empty, breadcrumbData);
            }

            if (this.m_ignoreBreadcrumbPathChangedEventHandler)
            {
                return;
            }

            BreadcrumbPathChangedEventArgs args = e as BreadcrumbPathChangedEventArgs;
            if (!args.ReloadData)
            {
                return;
            }

            if (args.BreadcrumbData == null)
            {
                this.ShowSeekHome(true);
            }
            else
            {
                bool tmpIgnoreBreadcrumbPathChangedEventHandler = this.m_ignoreBreadcrumbPathChangedEventHandler;
                this.m_ignoreBreadcrumbPathChangedEventHandler = true;

                try
                {
                    this.DoBrowse(args.BreadcrumbData, args.ResetGlobalCfg);
                }
                finally
                {
                    this.m_ignoreBreadcrumbPathChangedEventHandler = tmpIgnoreBreadcrumbPathChangedEventHandler;
                }
            }
        }

        /// <summary>
        /// Converts the contract group property string into view model group property string.
        /// </summary>
        /// <param name="contractValue">Specifies the contract value which will be used to generate view model value.</param>
        /// <returns>Returns the view model value for input value.</returns>
        private SortDescription ConvertContractGroupPropertyName(SortDescription contractValue)
        {
            string viewModelPropertyName = contractValue.PropertyName;
            switch (contractValue.PropertyName)
            {
                case "bynone":
                    viewModelPropertyName = string.Empty;
                    break;
                default:
                    break;
            }

            return new SortDescription(viewModelPropertyName, contractValue.Direction);
        }

        /// <summary>
        /// LowPriorityTaskHandlerImpl.
        /// </summary>
        internal void LowPriorityTaskHandlerImpl()
        {
        }

        /// <summary>
        /// Handles view icon size changed event.
        /// </summary>
        private void OnViewIconSizeChanged()
        {
            if (this.Entries == null)
            {
                return;
            }

            using (this.Entries.CreateOnCollectionChangedLock())
            {
                for (int i = 0; i < this.Entries.Count; i++)
                {
                    var item = this.Entries[i];
                    item.ViewIconSize = this.ViewIconSize;

                    this.Entries.ReplaceItem(item, item);
                }
            }
        }

        /// <summary>
        /// Handles view text labels max size changed event.
        /// </summary>
        private void OnViewTextLabelsMaxSizeChanged()
        {
            if (this.Entries == null)
            {
                return;
            }

            using (this.Entries.CreateOnCollectionChangedLock())
            {
                for (int i = 0; i < this.Entries.Count; i++)
                {
                    var item = this.Entries[i];
                    item.ViewTextLabelsMaxSize = this.ViewTextLabelsMaxSize;

                    this.Entries.ReplaceItem(item, item);
                }
            }
        }

        /// <summary>
        /// Handles view text labels changed event.
        /// </summary>
        private void OnViewTextLabelsChanged()
        {
            if (this.Entries == null)
            {
                return;
            }

            using (this.Entries.CreateOnCollectionChangedLock())
            {
                for (int i = 0; i < this.Entries.Count; i++)
                {
                    var item = this.Entries[i];
                    item.ViewTextLabels = this.ViewTextLabels;

                    this.Entries.ReplaceItem(item, item);
                }
            }
        }

        /// <summary>
        /// Saves the a search operation into history.
        /// </summary>
        /// <param name="url">Specifies the Url.</param>
        /// <param name="title">Specifies the title.</param>
        /// <param name="viewType">Specifies the seek view type.</param>
        private void SaveHistory(string url, string title, Utils.ViewManager.SeekViewType viewType)
        {
            SearchHistoryItem item = new SearchHistoryItem();

            item.SearchString = this.LastSearchString;
            item.Breadcrumb = new List<IBreadcrumb>(this.BreadcrumbNavigatorViewModel.BreadcrumbCollection);

            var clientView = ViewManager.GetCurrentView() as IClientView;
            var viewOptions = clientView.SupportedViewOptions;
            
            item.Tag = new SeekHistoryItem(url, viewType, title);
            this.SearchHistory.Add(item);
        }

        /// <summary>
        /// Gets or sets the Search History.
        /// </summary>
        public SearchHistory SearchHistory
        {
            get { return this.m_searchHistory; }
            set { this.m_searchHistory = value; }
        }

        /// <summary>
        /// Convert ListSortDirection to string.
        /// </summary>
        /// <param name="sortDesc">Specifies the ListSortDirection value.</param>
        /// <returns>Returns the string value.</returns>
        private static string ListSortDirectionToString(ListSortDirection sortDesc)
        {
            return sortDesc == ListSortDirection.Ascending ? "ascending" : "descending";
        }

        /// <summary>
        /// Can navigate to next page
        /// </summary>
        /// <returns>True if can, False if not</returns>
        private bool CanNavigateToNextPage()
        {
            return this.CurrentPage < this.TotalPages - 1;
        }

        /// <summary>
        /// Can navigate to previous page
        /// </summary>
        /// <returns>True if can, False if not</returns>
        private bool CanNavigateToPreviousPage()
        {
            return this.CurrentPage > 0;
        }

        /// <summary>
        /// Methods that provides delegate to support next page browse action
        /// </summary>
        /// <param name="unused">unused</param>
        /// <param name="isInternal">Specifies whether this operation is internal</param>
        private void NextPageBrowseActionHandler(int unused, bool isInternal)
        {
            this.DoPagedBrowse(string.IsNullOrEmpty(this.LastBrowseUrl) ? this.LastSearchUrl : this.LastBrowseUrl, true);
        }

        /// <summary>
        /// Methods that provides delegate to support previous page browse action
        /// </summary>
        /// <param name="unused">unused</param>
        /// <param name="isInternal">Specifies whether this operation is internal</param>
        private void PreviousPageBrowseActionHandler(int unused, bool isInternal)
        {
            this.DoPagedBrowse(string.IsNullOrEmpty(this.LastBrowseUrl) ? this.LastSearchUrl : this.LastBrowseUrl, false);
        }

        /// <summary>
        /// This method is used to update the page handlers like next page / previous page.
        /// </summary>
        private void UpdatePageHandlers()
        {
            // Update [Next Page] button click handler.
            if (this.CanNavigateToNextPage())
            {
                this.NextPageAction = this.NextPageBrowseActionHandler;
            }
            else
            {
                this.NextPageAction = null;
            }

            // Update [Previous Page] button click handler.
            if (this.CanNavigateToPreviousPage())
            {
                this.PreviousPageAction = this.PreviousPageBrowseActionHandler;
            }
            else
            {
                this.PreviousPageAction = null;
            }
        }

        /// <summary>
        /// Represents the background seek query data.
        /// </summary>
        private class BackgroundSeekQueryData
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="BackgroundSeekQueryData" /> class.
            /// </summary>
            /// <param name="url">Specifies the seek query url.</param>
            /// <param name="title">Specifies the title.</param>
            /// <param name="addToHistory">Specifies a value indicating whether to add this operation to history.</param>
            /// <param name="viewType">Specifies the view type.</param>
            /// <param name="clearBreadcrumbs">Specified whether to clear breadcrumb.</param>
            /// <param name="breadcrumbData">Specifies the breadcrumb data.</param>
            /// <param name="isSearch">A value indicating whether this is for search.</param>
            public BackgroundSeekQueryData(string url, string title, bool addToHistory, SeekViewType viewType, bool clearBreadcrumbs, BreadcrumbData breadcrumbData, bool isSearch)
            {
                this.Url = url;
                this.Title = title;
                this.AddToHistory = addToHistory;
                this.ViewType = viewType;
                this.ClearBreadcrumbs = clearBreadcrumbs;
                this.BreadcrumbData = breadcrumbData;
                this.IsSearch = isSearch;
            }

            /// <summary>
            /// Gets the Url.
            /// </summary>
            public string Url { get; private set; }

            /// <summary>
            /// Gets Title.
            /// </summary>
            public string Title { get; private set; }

            /// <summary>
            /// Gets the AddToHistory.
            /// </summary>
            public bool AddToHistory { get; private set; }

            /// <summary>
            /// Gets the seek view type.
            /// </summary>
            public SeekViewType ViewType { get; private set; }

            /// <summary>
            /// Gets a value indicating whether to clear breadcrumb.
            /// </summary>
            public bool ClearBreadcrumbs { get; private set; }

            /// <summary>
            /// Gets the breadcrumb data.
            /// </summary>
            public BreadcrumbData BreadcrumbData { get; private set; }

            /// <summary>
            /// Gets a value indicating whether this is for search.
            /// </summary>
            public bool IsSearch { get; private set; }
        }

        /// <summary>
        /// Represents a data for a completed seek query.
        /// </summary>
        private class CompletedSeekQueryData
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CompletedSeekQueryData" /> class.
            /// </summary>
            /// <param name="entries">Specifies the entries.</param>
            /// <param name="totalHits">Specifies the total hits count.</param>
            /// <param name="currentUrl">Specifies the url.</param>
            /// <param name="title">Specifies the title.</param>
            /// <param name="addToHistory">Specifies a value indicating whether to add the operation to history.</param>
            /// <param name="viewType">Specifies the seek view type.</param>
            /// <param name="clearBreadcrumbs">Specifies a value indicating whether to clear breadcrumbs.</param>
            /// <param name="breadcrumbData">Specifies the breadcrumb data.</param>
            /// <param name="isSearch">A value indicating whether this is for search.</param>
            public CompletedSeekQueryData(ObservableCollectionEx<Entry> entries, long totalHits, string currentUrl, string title, bool addToHistory, SeekViewType viewType, bool clearBreadcrumbs, BreadcrumbData breadcrumbData, bool isSearch)
            {
                this.ViewType = viewType;
                this.AddToHistory = addToHistory;
                this.Title = title;
                this.CurrentUrl = currentUrl;
                this.TotalHits = totalHits;
                this.Entries = entries;
                this.ClearBreadcrumbs = clearBreadcrumbs;
                this.BreadcrumbData = breadcrumbData;
                this.IsSearch = isSearch;
            }

            /// <summary>
            /// Gets the seek view type.
            /// </summary>
            public SeekViewType ViewType { get; private set; }

            /// <summary>
            /// Gets a value indicating whether to add the operation to history.
            /// </summary>
            public bool AddToHistory { get; private set; }

            /// <summary>
            /// Gets the title.
            /// </summary>
            public string Title { get; private set; }

            /// <summary>
            /// Gets the url.
            /// </summary>
            public string CurrentUrl { get; private set; }

            /// <summary>
            /// Gets the total hits count.
            /// </summary>
            public long TotalHits { get; private set; }

            /// <summary>
            /// Gets the entries.
            /// </summary>
            public ObservableCollectionEx<Entry> Entries { get; private set; }

            /// <summary>
            /// Gets a value indicating whether to clear breadcrumbs.
            /// </summary>
            public bool ClearBreadcrumbs { get; private set; }

            /// <summary>
            /// Gets the breadcrumb data.
            /// </summary>
            public BreadcrumbData BreadcrumbData { get; private set; }

            /// <summary>
            /// Gets a value indicating whether this is for search.
            /// </summary>
            public bool IsSearch { get; private set; }
        }
    }
}
