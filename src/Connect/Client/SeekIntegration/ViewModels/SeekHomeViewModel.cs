/*
 * Drives a browsing view over the Seek service proxy. It builds a home page of quick links and
 * product libraries, runs browse, search and paged queries on a background worker, and publishes
 * results through change-notifying properties for binding. Every query starts in ExecuteSeekQuery,
 * which first cancels the previous worker. DoWork builds a CompletedSeekQueryData off the UI
 * thread, and RunWorkerCompleted then applies breadcrumbs, entries, hit and page counts, the view
 * and history, in that order. The m_ignoreBreadcrumbPathChangedEventHandler flag is raised around
 * breadcrumb changes the class makes itself, so the breadcrumb handler does not start a second
 * query. Quick links are fetched at construction and cached as XML in user settings, which the
 * home page reads back.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;

using Connect.Client.ClientContract;
using Connect.Client.ClientContract.Helpers;
using Connect.Client.ClientContract.ViewModels;
using Connect.Client.ClientFramework.Currency.Consts;
using Connect.Client.ClientFramework.Currency.Interfaces;
using Connect.Client.ProviderFramework;
using Connect.Client.ProviderFramework.Currency.FrameworkInterfaces;
using Connect.Client.ProviderFramework.Currency.Interfaces;
using Connect.Client.SeekIntegration.Commands;
using Connect.Client.SeekIntegration.Commands.CommandData;
using Connect.Client.SeekIntegration.Configuration;
using Connect.Client.SeekIntegration.SeekServiceProxy;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Utils;
using Connect.Client.Utilities;
using Connect.Shared.ResourcesAndLocale;
using System.Security;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Connect.Client.SeekIntegration.ViewModels
{
    public class SeekHomeViewModel : NotifyPropertyChangedAbstractBase, IDisposable
    {
        /// <summary>
        /// Default sort applied to m_sortDescription: CreateDate, newest first.
        /// </summary>
        private const string DefaultSortProperty = "CreateDate";        
        private const ListSortDirection DefaultSortDirection = ListSortDirection.Descending;
        /// <summary>
        /// User-scope settings key holding the quick link list as XML; LoadQuicklinksFromCache
        /// reads it and SaveQuicklinksToCache writes it.
        /// </summary>
        private static string SERIALIZED_QUICKLINKS = "SEEK_QUICKLINKS";        
        /// <summary>
        /// Host application that supplies the command manager, the settings manager and history
        /// recording. The constructor assigns it before PopulateCommands, which depends on it.
        /// </summary>
        internal IContentExplorerProviderApplication ContentExplorer;
        
        /// <summary>
        /// Property names passed to ChangeProperty and FirePropertyChanged; each must match its
        /// property's name for bindings to update.
        /// </summary>
        public const string TotalHitsPropertyName = "TotalHits"; 
        public const string HitsPropertyName = "Hits"; 
        public const string EntriesPropertyName = "Entries"; 
        public const string SearchScopePathPropertyName = "SearchScopePath"; 
        public const string LastSearchStringPropertyName = "LastSearchString";
        public const string LastBrowseUrlPropertyName = "LastBrowseUrl";
        public const string GroupByDescriptionPropertyName = "GroupByDescription"; 
        public const string CanDisableTextLabelsPropertyName = "CanDisableTextLabels";
        public const string ViewIconSizePropertyName = "ViewIconSize";
        public const string ViewTextLabelsMaxSizePropertyName = "ViewTextLabelsMaxSize";
        public const string ViewTextLabelsPropertyName = "ViewTextLabels";
        public const string ViewColumnHeadersPropertyName = "ViewColumnHeaders";
        public const string ViewColumnHeaderOrderPropertyName = "ViewColumnHeaderOrder";
        public const string SearchingPropertyName = "Searching";
        public const string SortDescriptionPropertyName = "SortDescription";
        public const string NextPageActionPropertyName = "NextPageAction";
        public const string PreviousPageActionPropertyName = "PreviousPageAction";
        public const string CurrentPagePropertyName = "CurrentPage";
        public const string TotalPagesPropertyName = "TotalPages";
        public const string LastSearchUrlPropertyName = "LastSearchUrl";

        /// <summary>
        /// Raised while this class changes the breadcrumb trail itself.
        /// BreadcrumbPathChangedEventHandler still updates SearchScopePath but returns before
        /// starting a browse. Callers save and restore the previous value rather than writing
        /// false, so nested scopes keep the outer setting.
        /// </summary>
        private bool m_ignoreBreadcrumbPathChangedEventHandler;
        /// <summary>
        /// UI dispatcher; ShowSeekHome marshals its property updates through it when called from
        /// another thread.
        /// </summary>
        private Dispatcher m_dispatcher;
        /// <summary>
        /// Worker for the latest query. It is null once CancelSearch runs, and each
        /// ExecuteSeekQuery replaces it with a fresh worker.
        /// </summary>
        private LocaleAwareBackgroundWorker m_workerSeekQuery;
        /// <summary>
        /// Set on the first ShowSeekHome, so the default view's icon size is applied only once and
        /// later visits keep the current size.
        /// </summary>
        private bool m_isViewOptionsInitialzed;

        private long m_totalHits;
        private long m_hits;
        private ObservableCollectionEx<Entry> m_entries;        
        private BreadcrumbData m_searchScopePath;
        private double m_viewIconSize;
        private long m_viewTextLabelsMaxSize;
        private bool m_viewTextLabels;
        private bool m_viewColumnHeaders; 
        private bool m_searching;
        private Action<int, bool> m_nextPageAction;
        private Action<int, bool> m_previousPageAction;        
        /// <summary>
        /// Zero-based page index; DoPagedBrowse multiplies it by the configured page size to get
        /// the startIndex parameter.
        /// </summary>
        private int m_currentPage;
        /// <summary>
        /// Page count derived from TotalHits in UpdateSeekQueryPropertiesOnMainThread;
        /// CanNavigateToNextPage compares against it.
        /// </summary>
        private int m_totalPages;
        
        public PageNavigator PageNavigatorViewModel { get; private set; }

        public List<List<IClientCommand>> Commands { get; private set; }
        public List<List<IClientCommand>> SeekHomeCommands { get; private set; }

        /// <summary>
        /// Visited locations; SaveHistory appends one item for each query run with addToHistory
        /// set.
        /// </summary>
        private SearchHistory m_searchHistory = new SearchHistory();

        /// <summary>
        /// Home breadcrumb returned by SearchScopePath whenever no search string is set.
        /// </summary>
        private BreadcrumbData m_defaultBreadcrumb = new BreadcrumbData(Resources.Resources.SeekHomeText,                                                                        
            Resources.Resources.SeekHomeText,
            Resources.Resources.SeekHomeText,
            null);

        private string m_lastSearchString = string.Empty;
        private string m_lastBrowseUrl = string.Empty;
        /// <summary>
        /// default(SortDescription) leaves results ungrouped until the view sets a grouping.
        /// </summary>
        private SortDescription m_groupbyDescription = default(SortDescription);
        private string m_viewColumnHeaderOrder = string.Empty;

        private SortDescription m_sortDescription = new SortDescription(DefaultSortProperty, DefaultSortDirection);

        private string m_lastSearchUrl = string.Empty;

        /// <summary>
        /// Matches UpdateSeekQueryPropertiesOnMainThread so ShowSeekHome can pass it to
        /// Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateSeekQueryPropertiesDelegate(ObservableCollectionEx<Entry> entries, long totalHits, string currentUrl, string title, bool addToHistory, ViewManager.SeekViewType viewType);

        /// <summary>
        /// Worker argument carrying one request's inputs. DoWork copies them unchanged into the
        /// completed result, so the completion handler knows how to apply the response.
        /// </summary>
        private class BackgroundSeekQueryData
        {
            public BackgroundSeekQueryData(string url, string title, bool addToHistory, ViewManager.SeekViewType viewType, bool clearBreadcrumbs, BreadcrumbData breadcrumbData, bool isSearch)
            {
                this.Url = url;
                this.Title = title;
                this.AddToHistory = addToHistory;
                this.ViewType = viewType;
                this.ClearBreadcrumbs = clearBreadcrumbs;
                this.BreadcrumbData = breadcrumbData;
                this.IsSearch = isSearch;
            }

            public string Url { get; private set; }
            public string Title { get; private set; }
            public bool AddToHistory { get; private set; }
            public ViewManager.SeekViewType ViewType { get; private set; }
            public bool ClearBreadcrumbs { get; private set; }
            public BreadcrumbData BreadcrumbData { get; private set; }
            public bool IsSearch { get; private set; }
        }

        /// <summary>
        /// DoWork's result: the request inputs plus the returned entries and total count, unpacked
        /// by m_workerSeekQuery_RunWorkerCompleted.
        /// </summary>
        private class CompletedSeekQueryData
        {
            public CompletedSeekQueryData(ObservableCollectionEx<Entry> entries, long totalHits, string currentUrl, string title,
                bool addToHistory, ViewManager.SeekViewType viewType, bool clearBreadcrumbs, BreadcrumbData breadcrumbData, bool isSearch)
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

            public ViewManager.SeekViewType ViewType { get; private set; }
            public bool AddToHistory { get; private set; }
            public string Title { get; private set; }
            public string CurrentUrl { get; private set; }
            public long TotalHits { get; private set; }
            public ObservableCollectionEx<Entry> Entries { get; private set; }
            public bool ClearBreadcrumbs { get; private set; }
            public BreadcrumbData BreadcrumbData { get; private set; }
            public bool IsSearch { get; private set; }
        }
                      
        /// <summary>
        /// Commands are registered first, and the breadcrumb handler is subscribed (Dispose removes
        /// it). Quick link loading then starts in the background without blocking construction, so
        /// the first home page may still show cached or configured links.
        /// </summary>
        public SeekHomeViewModel(Dispatcher dispatcher, IContentExplorerProviderApplication ceApp)
        {
            this.ContentExplorer = ceApp;
            PopulateCommands();
            this.m_dispatcher = dispatcher;
            this.PageNavigatorViewModel = new PageNavigator();
            this.BreadcrumbNavigatorViewModel = new BreadcrumbNavigator();
            this.BreadcrumbNavigatorViewModel.BreadcrumbPathChanged += this.BreadcrumbPathChangedEventHandler;

            LocaleAwareBackgroundWorker loadQuicklinksWorker = new LocaleAwareBackgroundWorker();
            loadQuicklinksWorker.WorkerReportsProgress = false;
            loadQuicklinksWorker.WorkerSupportsCancellation = false;
            loadQuicklinksWorker.DoWork += new DoWorkEventHandler(LoadQuicklinks_DoWork);
            loadQuicklinksWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadQuicklinks_RunWorkerCompleted);
            loadQuicklinksWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Cancellation is not requested for this worker, and an exception result is only logged,
        /// leaving any existing cache in place. A returned list replaces the cache.
        /// SaveQuicklinksToCache skips an empty list, so an empty reply keeps the old links.
        /// </summary>
        private void LoadQuicklinks_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                return;
            }

            if (e.Result != null && e.Result is Exception)
            {
                ClientLog.LogException((Exception)e.Result);
                return;
            }
            else if (e.Result != null && e.Result is List<Entry>)
            {
                SaveQuicklinksToCache((List<Entry>)e.Result);
            }
        }

        /// <summary>
        /// The exception is stored as the result instead of being thrown, so the completed handler
        /// can tell failure from success by the result's type.
        /// </summary>
        private void LoadQuicklinks_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = SeekServiceProxy.SeekServiceProxy.LoadQuicklinksFromSeek();
            }
            catch (Exception ex)
            {
                e.Result = ex;
            }
        }

        /// <summary>
        /// Cancels any running query, detaches the breadcrumb handler and removes the provider
        /// commands that PopulateCommands registered.
        /// </summary>
        public void Dispose()
        {
            this.CancelSearch(false);
            this.BreadcrumbNavigatorViewModel.BreadcrumbPathChanged -= this.BreadcrumbPathChangedEventHandler;

            
            this.ContentExplorer.CommandManager.RemoveProvider();
        }

        /// <summary>
        /// Fixed identifier for this provider.
        /// </summary>
        public static string ProviderId
        {
            get
            {
                return "SEEK";
            }
        }

        public String CurrentURL { get; set; }

        public BreadcrumbNavigator BreadcrumbNavigatorViewModel { get; private set; }

        public Entry SelectedEntry
        {
            get;
            set;
        }

        public long TotalHits
        {
            get { return m_totalHits; }
            set { ChangeProperty(TotalHitsPropertyName, ref m_totalHits, ref value); }
        }

        public long Hits
        {
            get { return m_hits; }
            set { ChangeProperty(HitsPropertyName, ref m_hits, ref value); }
        }

        /// <summary>
        /// Before the change is published, each incoming entry gets the current icon size, label
        /// settings and both command menus, so new results match the display options already
        /// chosen. The value is enumerated, so it must not be null.
        /// </summary>
        public ObservableCollectionEx<Entry> Entries
        {
            get { return m_entries; }
            set
            {
                foreach (Entry entry in value)
                {
                    entry.ViewIconSize = ViewIconSize;
                    entry.ViewTextLabels = ViewTextLabels;
                    entry.ViewTextLabelsMaxSize = ViewTextLabelsMaxSize;
                    entry.Commands = SeekFileViewModel.ToMenuItems(this.Commands);
                    entry.SeekHomeCommands = SeekFileViewModel.ToMenuItems(SeekHomeCommands);
                }

                ChangeProperty(EntriesPropertyName, ref m_entries, ref value);
            }
        }

        /// <summary>
        /// The stored breadcrumb is returned only while a search string is set. Otherwise the home
        /// breadcrumb is shown, even if a breadcrumb was stored.
        /// </summary>
        public BreadcrumbData SearchScopePath
        {
            get
            {
                if (!string.IsNullOrEmpty(LastSearchString))
                {
                    return m_searchScopePath;
                }

                return m_defaultBreadcrumb;
            }
            set { ChangeProperty(SearchScopePathPropertyName, ref m_searchScopePath, ref value); }
        }

        internal string LastSearchString
        {
            get { return m_lastSearchString; }
            set { ChangeProperty(LastSearchStringPropertyName, ref m_lastSearchString, ref value); }
        }

        internal string LastBrowseUrl
        {
            get { return m_lastBrowseUrl; }
            set { ChangeProperty(LastBrowseUrlPropertyName, ref m_lastBrowseUrl, ref value); }
        }

        /// <summary>
        /// Stored after conversion, so "bynone" from the contract becomes an empty property name.
        /// </summary>
        public SortDescription GroupByDescription
        {
            get { return m_groupbyDescription; }
            set
            {
                SortDescription convertedValue = ConvertContractGroupPropertyName(value);
                ChangeProperty(GroupByDescriptionPropertyName, ref m_groupbyDescription, ref convertedValue);
            }
        }

        /// <summary>
        /// The setter does nothing unless the current view type is Products or Home. Thumbnail and
        /// Details also re-apply the view and refresh CanDisableTextLabels; any other value is only
        /// stored in ViewManager.
        /// </summary>
        public ViewIdentifierEnum CurrentView
        {
            get { return ViewManager.CurrentViewIdentifier; }
            set
            {
                if (ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Products && ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Home)
                {
                    return;
                }

                ViewManager.CurrentViewIdentifier = value;

                switch (value)
                {
                    case ViewIdentifierEnum.Thumbnail:
                    case ViewIdentifierEnum.Details:
                        ViewManager.SetCurrentView(ViewManager.GetCurrentViewType(), this);
                        FirePropertyChanged(CanDisableTextLabelsPropertyName);
                        break;
                }
            }
        }

        public bool CanDisableTextLabels
        {
            // True only in thumbnail view at an icon size other than 16. For example, a size of 16
            // gives false and 32 gives true.
            get { return CurrentView == ViewIdentifierEnum.Thumbnail && ViewIconSize != 16d; }
        }

        public double ViewIconSize
        {
            get { return m_viewIconSize; }
            set
            {
                // Runs only when ChangeProperty reports a change. It then pushes the size to the
                // loaded entries and re-raises CanDisableTextLabels, which depends on the icon
                // size.
                if (ChangeProperty(ViewIconSizePropertyName, ref m_viewIconSize, ref value))
                {
                    OnViewIconSizeChanged();
                    FirePropertyChanged(CanDisableTextLabelsPropertyName);
                }
            }
        }

        public long ViewTextLabelsMaxSize
        {
            get { return m_viewTextLabelsMaxSize; }
            set
            {
                // On a change, the new maximum is copied to every loaded entry.
                if (ChangeProperty(ViewTextLabelsMaxSizePropertyName, ref m_viewTextLabelsMaxSize, ref value))
                {
                    OnViewTextLabelsMaxSizeChanged();
                }
            }
        }

        public bool ViewTextLabels
        {
            get { return m_viewTextLabels; }
            set
            {
                // On a change, the new label setting is copied to every loaded entry.
                if (ChangeProperty(ViewTextLabelsPropertyName, ref m_viewTextLabels, ref value))
                {
                    OnViewTextLabelsChanged();
                }
            }
        }

        public bool ViewColumnHeaders
        {
            get { return m_viewColumnHeaders; }
            set { ChangeProperty(ViewColumnHeadersPropertyName, ref m_viewColumnHeaders, ref value); }
        }

        public string ViewColumnHeaderOrder
        {
            get { return m_viewColumnHeaderOrder; }
            set { ChangeProperty(ViewColumnHeaderOrderPropertyName, ref m_viewColumnHeaderOrder, ref value); }
        }

        public bool Searching
        {
            get { return m_searching; }
            set { ChangeProperty(SearchingPropertyName, ref m_searching, ref value); }
        }

        public SortDescription SortDescription
        {
            get { return m_sortDescription; }
            set { ChangeProperty(SortDescriptionPropertyName, ref m_sortDescription, ref value); }
        }

        public Action<int, bool> NextPageAction
        {
            get { return m_nextPageAction; }
            set { ChangeProperty(NextPageActionPropertyName, ref m_nextPageAction, ref value); }
        }

        public Action<int, bool> PreviousPageAction
        {
            get { return m_previousPageAction; }
            set { ChangeProperty(PreviousPageActionPropertyName, ref m_previousPageAction, ref value); }
        }

        public int CurrentPage
        {
            get { return m_currentPage; }
            set { ChangeProperty(CurrentPagePropertyName, ref m_currentPage, ref value); }
        }

        public int TotalPages
        {
            get { return m_totalPages; }
            set { ChangeProperty(TotalPagesPropertyName, ref m_totalPages, ref value); }
        }

        public string LastSearchUrl
        {
            get { return m_lastSearchUrl; }
            set { ChangeProperty(LastSearchUrlPropertyName, ref m_lastSearchUrl, ref value); }
        }

        /// <summary>
        /// Replacing the history raises no change notification.
        /// </summary>
        public SearchHistory SearchHistory
        {
            get { return m_searchHistory; }
            set { m_searchHistory = value; }
        }

        /// <summary>
        /// Single entry point for service queries. Cancelling first means only the newest worker
        /// can apply a result; older ones finish as cancelled and are ignored. The flags passed
        /// here travel through the worker and decide, at completion, how breadcrumbs, the search
        /// string and history change.
        /// </summary>
        private void ExecuteSeekQuery(string url, string title, bool addToHistory, ViewManager.SeekViewType viewType, bool clearBreadcrumbs, BreadcrumbData breadcrumbData, bool isSearch)
        {
            CancelSearch(false);
            this.Searching = true;

            // The count parameter is added before the URL enters the worker data, so CurrentURL
            // and history items hold the URL with the count included.
            url = SeekServiceProxy.SeekServiceProxy.AppendCountParameter(url);

            // Each query gets its own worker, because a cancelled worker may still be running its
            // blocking call when the next one starts.
            m_workerSeekQuery = new LocaleAwareBackgroundWorker();
            m_workerSeekQuery.WorkerReportsProgress = false;
            m_workerSeekQuery.WorkerSupportsCancellation = true;
            m_workerSeekQuery.DoWork += this.m_workerSeekQuery_DoWork;
            m_workerSeekQuery.RunWorkerCompleted += this.m_workerSeekQuery_RunWorkerCompleted;
            m_workerSeekQuery.RunWorkerAsync(new BackgroundSeekQueryData(url, title, addToHistory, viewType, clearBreadcrumbs, breadcrumbData, isSearch));
        }

        private void m_workerSeekQuery_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Win7 Defect 514745 # 43
            // A canceled task was canceled by CancelSearch, which has set Searching to false already,
            // and a newer query may be running
            if (e.Cancelled)
            {
                return;
            }

            // Set Searching to false when task is done
            this.Searching = false;

            // A failed query goes to the shared exception handler and leaves the previous entries
            // displayed.
            if (e.Result != null && e.Result is Exception)
            {
                // log exception in ContentExplorerSharedApplication
                ContentExplorerSharedApplication.HandleException((Exception)e.Result);
                return;                
            }
            else if (e.Result != null && e.Result is CompletedSeekQueryData)
            {
                CompletedSeekQueryData seekResult = e.Result as CompletedSeekQueryData;

                {
                    // bool to prevent breadcrumb event handler running on background thread DE21313
                    var previousValue = m_ignoreBreadcrumbPathChangedEventHandler;
                    m_ignoreBreadcrumbPathChangedEventHandler = true;

                    try
                    {
                        // A search resets the trail and records its title as the search string. A
                        // browse appends its own breadcrumb. A paged query, which passes no
                        // breadcrumb and no clear flag, leaves the trail unchanged.
                        if (seekResult.ClearBreadcrumbs)
                        {
                            // reset breadcrumbs
                            this.BreadcrumbNavigatorViewModel.Clear(false);

                            if (seekResult.IsSearch)
                            {
                                this.LastSearchString = seekResult.Title;
                            }
                        }
                        else if (seekResult.BreadcrumbData != null)
                        {
                            // single breadcrumb specified
                            this.BreadcrumbNavigatorViewModel.Append(seekResult.BreadcrumbData);
                        }
                    }
                    finally
                    {
                        // restore m_ignoreBreadcrumbPathChangedEventHandler to previous value
                        m_ignoreBreadcrumbPathChangedEventHandler = previousValue;
                    }
                }

                // Runs after the breadcrumb update because SaveHistory copies the current
                // breadcrumb trail into the history item.
                UpdateSeekQueryPropertiesOnMainThread(new ObservableCollectionEx<Entry>(seekResult.Entries), seekResult.TotalHits, seekResult.CurrentUrl, seekResult.Title, seekResult.AddToHistory, seekResult.ViewType);
                // Recomputed here because TotalPages was just set from the new hit count.
                UpdatePageHandlers();
                this.ContentExplorer.RecordHistory();
            }            
        }

        /// <summary>
        /// Cancellation is checked both before and after the blocking Search call, so a query
        /// cancelled meanwhile ends as cancelled and produces no result. An exception raised after
        /// cancellation was requested is also reported as cancellation.
        /// </summary>
        private void m_workerSeekQuery_DoWork(object sender, DoWorkEventArgs e)
        {
            LocaleAwareBackgroundWorker seekQueryWorker = sender as LocaleAwareBackgroundWorker;

            try
            {
                BackgroundSeekQueryData data = e.Argument as BackgroundSeekQueryData;

                if (seekQueryWorker == null || seekQueryWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // Blocking call; CancelAsync only sets CancellationPending and does not interrupt
                // it.
                SearchResponse searchResponse = SeekServiceProxy.SeekServiceProxy.Search(data.Url);

                if (seekQueryWorker == null || seekQueryWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                e.Result = new CompletedSeekQueryData(
                    new ObservableCollectionEx<Entry>(searchResponse.Entries),
                    searchResponse.TotalResults,
                    data.Url, 
                    data.Title, 
                    data.AddToHistory, 
                    data.ViewType,
                    data.ClearBreadcrumbs,
                    data.BreadcrumbData,
                    data.IsSearch);                                
            }
            catch (Exception ex)
            {
                // Work around to not throw exception if thread was aborted intentionally by calling Cancel, VS defect 143419
                if (seekQueryWorker == null || seekQueryWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // handle other exception as in resultAvailable
                e.Result = ex;
            }
        }


        /// <summary>
        /// Applies a result set and derives TotalPages as the rounded-up quotient of hits over page
        /// size. With a page size of 20: 45 hits gives 45/20 = 2 plus 1 for the remainder of 5, so
        /// 3 pages; 40 hits gives exactly 2; 0 hits gives 0.
        /// </summary>
        private void UpdateSeekQueryPropertiesOnMainThread(ObservableCollectionEx<Entry> entries, long totalHits, string currentUrl, string title, bool addToHistory, ViewManager.SeekViewType viewType)
        {
            this.Entries = entries;
            this.TotalHits = totalHits;
            this.Hits = entries.Count;
            
            TotalPages = (int)TotalHits / SeekConfiguration.Instance.SearchPageSize;
            TotalPages = ((int)TotalHits % SeekConfiguration.Instance.SearchPageSize == 0) ? TotalPages : TotalPages + 1;

            // Switches the view after Entries is replaced, so the view binds to the new
            // collection.
            ViewManager.SetCurrentView(viewType, this);

            // Only history-adding queries move CurrentURL, so paged queries leave it at the first
            // page's URL.
            if (addToHistory)
            {
                this.CurrentURL = currentUrl;                
                SaveHistory(CurrentURL, title, viewType);
            }
        }

        /// <summary>
        /// Registers the provider commands with the host, then reads them back grouped by context.
        /// Commands serves product entries and SeekHomeCommands serves home entries; Entries
        /// attaches both to every entry as menus.
        /// </summary>
        private void PopulateCommands()
        {
            ContentExplorer.CommandManager.AddProviderCommand(new DownloadFiles(), false, CommandGroup.Secondary);
            ContentExplorer.CommandManager.AddProviderCommand(new ExploreSeekHomeEntity(), true, CommandGroup.Primary);
            ContentExplorer.CommandManager.AddProviderCommand(new ViewProductsOnWebSite(), false, CommandGroup.Secondary);
            ContentExplorer.CommandManager.AddProviderCommand(new ExploreProduct(), true, CommandGroup.Primary);
            ContentExplorer.CommandManager.AddProviderCommand(new DownloadAllFiles(), false, CommandGroup.Primary);
            ContentExplorer.CommandManager.AddProviderCommand(new ViewProductOnWebSite(), false, CommandGroup.Secondary);

            this.Commands = ContentExplorer.CommandManager.GetCommands("seek.product");
            SeekHomeCommands = ContentExplorer.CommandManager.GetCommands("connect.filesystem.folder");
            ContentExplorer.CommandManager.PromoteWellKnownHostCommandToDefault("connect.filesystem.file", string.Empty, "Open");
        }

        /// Cancel any searches in progress, null out the worker object, and set Searching to false.
        /// This method is running on main thread and accessing the worker object guaranteeing thread synchronization.
        /// The Worker object must be nulled out so the UI can disabe the CancelSearch button.
        public void CancelSearch(bool resetGlobalCfg)
        {           
            // CancelAsync only requests a stop. Clearing the field lets the next query start a new
            // worker and marks that no query is active. TotalHits of -1 marks the count as unknown
            // until a result arrives.
            if (m_workerSeekQuery != null)
            {
                m_workerSeekQuery.CancelAsync();
                m_workerSeekQuery = null;
            }

            this.Searching = false;
            this.TotalHits = -1;            
        }

        /// Called when the breadcrumb path has changed
        /// Sender
        /// Empty event args
        private void BreadcrumbPathChangedEventHandler(object sender, EventArgs e)
        {
            // Any trail change ends the current search, so SearchScopePath falls back to the home
            // breadcrumb even though a new value is stored below.
            this.LastSearchString = string.Empty;

            if (this.BreadcrumbNavigatorViewModel.Current != null)
            {
                this.SearchScopePath = this.BreadcrumbNavigatorViewModel.Current;
            }
            else
            {
                // Placeholder scope with empty text and no type, used when the trail has no
                // current item.
                VirtualFileBreadcrumbData breadcrumbData = new VirtualFileBreadcrumbData(string.Empty, VirtualFileBreadcrumbDataType.None, string.Empty, string.Empty);
                this.SearchScopePath = new BreadcrumbData(string.Empty, string.Empty, string.Empty, breadcrumbData);
            }

            // The state updates above run for every change; only the reload below is skipped for
            // changes this class made itself.
            if (m_ignoreBreadcrumbPathChangedEventHandler)
            {
                return;
            }

            // Expects the event arguments to be BreadcrumbPathChangedEventArgs.
            BreadcrumbPathChangedEventArgs args = e as BreadcrumbPathChangedEventArgs;
            if (!args.ReloadData)
            {
                return;
            }

            // A reload with no breadcrumb means the user returned to the root, so the home page is
            // rebuilt.
            if (args.BreadcrumbData == null)
            {
                this.ShowSeekHome(true);
                return;
            }

            // bool to prevent breadcrumb event handler running on background thread DE21313
            var previousValue = m_ignoreBreadcrumbPathChangedEventHandler;
            // Raised during DoBrowse so breadcrumb changes it causes do not re-enter this handler
            // and start a second browse.
            m_ignoreBreadcrumbPathChangedEventHandler = true;

            try
            {
                this.DoBrowse(args.BreadcrumbData, args.ResetGlobalCfg);
            }
            finally
            {
                // restore m_ignoreBreadcrumbPathChangedEventHandler to previous value
                m_ignoreBreadcrumbPathChangedEventHandler = previousValue;
            }
        }

        /// <summary>
        /// Browses to a breadcrumb location. It clears search state and resets paging to page 0,
        /// then resolves the API URL from the breadcrumb's entry. The query runs with that
        /// breadcrumb, so completion appends it to the trail and records history.
        /// </summary>
        public void DoBrowse(BreadcrumbData browseToLocation, bool resetGlobalCfg)
        {
            CancelSearch(resetGlobalCfg);
            this.LastSearchString = string.Empty;
            this.CurrentPage = 0;
            this.LastSearchUrl = string.Empty;

            // The breadcrumb's Tag must be a SeekBreadcrumb carrying the entry and view type.
            SeekBreadcrumb seekBreadcrumb = browseToLocation.Tag as SeekBreadcrumb;
            string apiUrl = SeekServiceProxy.SeekServiceProxy.ResolveApiUrl(seekBreadcrumb.Entry);
            ExecuteSeekQuery(apiUrl, seekBreadcrumb.Entry.Title, true, seekBreadcrumb.ViewType, false, browseToLocation, false);
            // Later pages of a browsed list query what page 1 queried; a product keeps its web page.
            this.LastBrowseUrl = seekBreadcrumb.ViewType == ViewManager.SeekViewType.Product ? seekBreadcrumb.Entry.Link : apiUrl;
        }

        /// <summary>
        /// Moves one page and queries it. The url comes from LastBrowseUrl or LastSearchUrl, which
        /// have no startIndex, so each call adds one afresh with "&amp;", and the url must already
        /// have a query string. With a page size of 20, going next from page 0 gives page 1 and
        /// startIndex=20.
        /// </summary>
        public void DoPagedBrowse(string url, bool nextAction)
        {
            // The wait cursor covers only the synchronous part; the query itself continues on the
            // worker after the cursor resets.
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                CancelSearch(false);

                // With an empty url, the running query is cancelled but the page stays put.
                if (!string.IsNullOrEmpty(url))
                {
                    this.CurrentPage = nextAction ? this.CurrentPage + 1 : this.CurrentPage - 1;
                    // Uses the old TotalPages until the new result arrives, at which point
                    // completion recomputes both actions.
                    UpdatePageHandlers();

                    int startIndex = this.CurrentPage * SeekConfiguration.Instance.SearchPageSize;
                    url = url + "&startIndex=" + startIndex.ToString();
                    // Page requests skip history and leave the breadcrumb trail as it is, and
                    // always display as a product list.
                    ExecuteSeekQuery(url, string.Empty, false, ViewManager.SeekViewType.Products, false, null, false);
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// A top-level search just returns to the home page.
        /// </summary>
        public void DoTopLevelFolderSearch(bool resetGlobalCfg)
        {
            ShowSeekHome(true);
        }

        /// <summary>
        /// Clearing LastBrowseUrl makes the paging handlers fall back to LastSearchUrl. The
        /// clear-breadcrumbs and search flags make completion reset the trail and store the search
        /// string.
        /// </summary>
        public void DoSearch(string searchString, bool resetGlobalCfg)
        {
            CancelSearch(resetGlobalCfg);
            this.LastBrowseUrl = string.Empty;
            this.LastSearchString = searchString;
            this.CurrentPage = 0;

            string searchUrl = SeekServiceProxy.SeekServiceProxy.BuildSearchUrl(new SeekSearchCondition(string.Empty, searchString));
            ExecuteSeekQuery(searchUrl, searchString, true, ViewManager.SeekViewType.Products, true, null, true);
            this.LastSearchUrl = searchUrl;
        }

        public void RedoLastSearch()
        {
        }

        public void ClearSearch(bool resetGlobalCfg)
        {
        }

        /// <summary>
        /// Builds the home page synchronously from cached or configured links, without a worker.
        /// Breadcrumbs are cleared with the flag raised, so the handler does not reload. Updates
        /// are marshalled to the dispatcher when off the UI thread, and any exception goes to the
        /// shared handler.
        /// </summary>
        public void ShowSeekHome(bool addToHistory)
        {
            try
            {
                this.LastSearchString = string.Empty;
                CancelSearch(false);

                var previousValue = m_ignoreBreadcrumbPathChangedEventHandler;
                m_ignoreBreadcrumbPathChangedEventHandler = true;

                try
                {
                    this.BreadcrumbNavigatorViewModel.Clear();
                }
                finally
                {
                    m_ignoreBreadcrumbPathChangedEventHandler = previousValue;
                }

                // The old collection is emptied in place before being replaced, which clears any
                // view still bound to it.
                if (this.Entries != null)
                {
                    this.Entries.Clear();
                }

                this.LastSearchUrl = string.Empty;
                // Both paging URLs end up empty, so a paging action on the home page only cancels;
                // page count comes from the home entry count, for example 5 entries on 20-item
                // pages give 1 page and no next action.
                ObservableCollectionEx<Entry> homeEntries = new ObservableCollectionEx<Entry>(LoadSeekHome());
                this.LastBrowseUrl = string.Empty;

                if (!m_isViewOptionsInitialzed)
                {
                    m_isViewOptionsInitialzed = true;

                    // Only the icon size is taken from the default view's default options.
                    IClientView defaultView = ViewManager.DefaultView as IClientView;
                    if (defaultView != null)
                    {
                        ViewSupportedViewOptions supportedViewOptions = defaultView.SupportedViewOptions;
                        if (supportedViewOptions != null)
                        {
                            ViewOptionsSetting defaultSetting = supportedViewOptions.DefaultViewOptionsSetting;
                            this.ViewIconSize = defaultSetting.ViewIconSize;
                        }
                    }
                }

                // Dispatcher.Invoke is synchronous, so the properties are updated before
                // RecordHistory below runs.
                if (m_dispatcher != null && Thread.CurrentThread != m_dispatcher.Thread)
                {
                    UpdateSeekQueryPropertiesDelegate updateDelegate = new UpdateSeekQueryPropertiesDelegate(UpdateSeekQueryPropertiesOnMainThread);
                    m_dispatcher.Invoke(updateDelegate, new object[] { homeEntries, homeEntries.Count, string.Empty, string.Empty, addToHistory, ViewManager.SeekViewType.Home });
                }
                else
                {
                    UpdateSeekQueryPropertiesOnMainThread(homeEntries, homeEntries.Count, string.Empty, string.Empty, addToHistory, ViewManager.SeekViewType.Home);
                }

                this.ContentExplorer.RecordHistory();
            }
            catch (Exception ex)
            {
                ContentExplorerSharedApplication.HandleException(ex);
            }
        }

        /// <summary>
        /// Refreshes the product commands for the selected entry; false when nothing is selected.
        /// </summary>
        public bool CalcProductCommandAvailability()
        {
            return CalcCommandAvailability(this.Commands);
        }

        /// <summary>
        /// Same as above for commands that apply to home entries.
        /// </summary>
        public bool CalcSeekHomeEntityCommandAvailability()
        {
            return CalcCommandAvailability(SeekHomeCommands);
        }

        /// <summary>
        /// Cached quick links come first. A failed or empty cache falls back to the configured
        /// quick links, which are then cached. Configured product libraries are always appended
        /// after them and are never cached. Each configured value becomes a search URL.
        /// </summary>
        private List<Entry> LoadSeekHome()
        {
            List<Entry> entries = new List<Entry>();

            try
            {
                // If this throws, entries keeps the empty list created above, which leads to the
                // configured fallback.
                entries = LoadQuicklinksFromCache();
            }
            catch (Exception ex)
            {
                ClientLog.LogException(ex);
            }

            if (entries.Count == 0)
            {
                foreach (KeyValuePair<string, string> quicklink in SeekConfiguration.Instance.QuickLinks)
                {
                    entries.Add(new Entry()
                    {
                        Title = quicklink.Key,
                        Link = SeekServiceProxy.SeekServiceProxy.BuildSearchUrl(new SeekSearchCondition(string.Empty, quicklink.Value)),
                        Group = new GroupInfo(GroupInfo.QuickLinks, Resources.Resources.QuicklinksDisplayName)
                    });
                }

                SaveQuicklinksToCache(entries);
            }

            foreach (KeyValuePair<string, string> productLibrary in SeekConfiguration.Instance.ProductLibaries)
            {
                entries.Add(new Entry()
                {
                    Title = productLibrary.Key,
                    Link = SeekServiceProxy.SeekServiceProxy.BuildSearchUrl(new SeekSearchCondition(string.Empty, productLibrary.Value)),
                    Group = new GroupInfo(GroupInfo.ProductLibraries, Resources.Resources.ProductLibrariesDisplayName)
                });
            }

            return entries;
        }

        /// <summary>
        /// DTD processing is prohibited and no resolver is set, so the stored string is parsed as
        /// plain XML without external references. Every restored entry is placed in the quick links
        /// group with its saved expanded state; an empty setting yields an empty list.
        /// </summary>
        private List<Entry> LoadQuicklinksFromCache()
        {
            List<Entry> quicklinks = new List<Entry>();
            string serializedQuicklinks = ContentExplorer.SettingsManager.GetValue(SettingScope.User, SERIALIZED_QUICKLINKS);

            if (!string.IsNullOrEmpty(serializedQuicklinks))
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

                using (StringReader stringReader = new StringReader(serializedQuicklinks))
                using (XmlReader xmlReader = XmlReader.Create(stringReader, readerSettings))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<SerializableQuicklink>));
                    List<SerializableQuicklink> cachedQuicklinks = (List<SerializableQuicklink>)serializer.Deserialize(xmlReader);

                    if (cachedQuicklinks != null)
                    {
                        foreach (SerializableQuicklink cachedQuicklink in cachedQuicklinks)
                        {
                            Entry entry = new Entry()
                            {
                                Title = cachedQuicklink.Title,
                                Link = cachedQuicklink.Link,
                                Group = new GroupInfo(GroupInfo.QuickLinks, Resources.Resources.QuicklinksDisplayName)
                            };
                            entry.Group.IsExpanded = cachedQuicklink.GroupIsExpanded;
                            quicklinks.Add(entry);
                        }
                    }
                }
            }

            return quicklinks;
        }

        /// <summary>
        /// Null or empty lists are not written, so an empty input never wipes the cache. Only
        /// title, link and group expansion are stored. Each entry must have a Group.
        /// </summary>
        private void SaveQuicklinksToCache(List<Entry> quicklinks)
        {
            if (quicklinks == null || quicklinks.Count == 0)
            {
                return;
            }

            List<SerializableQuicklink> serializableQuicklinks = new List<SerializableQuicklink>();
            foreach (Entry quicklink in quicklinks)
            {
                serializableQuicklinks.Add(new SerializableQuicklink(quicklink.Title, quicklink.Link, quicklink.Group.IsExpanded));
            }

            using (StringWriter writer = new StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<SerializableQuicklink>));
                serializer.Serialize(writer, serializableQuicklinks);
                ContentExplorer.SettingsManager.SetValue(SettingScope.User, SERIALIZED_QUICKLINKS, writer.ToString());
            }
        }

        /// <summary>
        /// Returns false with no selection. Otherwise it calls CanExecute on every command with the
        /// current selection, then returns true whenever at least one command group exists,
        /// whatever the individual results. For example, one group with two commands gives two
        /// calls and true.
        /// </summary>
        private bool CalcCommandAvailability(List<List<IClientCommand>> commands)
        {
            if (this.SelectedEntry == null)
            {
                return false;
            }

            SeekProductListCommandData commandData = new SeekProductListCommandData(this, this.SelectedEntry);
            foreach (List<IClientCommand> commandList in commands)
            {
                UpdateCommandEnabledState(commandList, commandData);
            }

            if (commands.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The CanExecute results are not used here; the method only makes the call for each
        /// command.
        /// </summary>
        private void UpdateCommandEnabledState(List<IClientCommand> commands, SeekProductListCommandData data)
        {
            foreach (IClientCommand command in commands)
            {
                command.CanExecute(data);
            }
        }

        /// <summary>
        /// Maps the contract's "bynone" to an empty property name and keeps the direction; other
        /// names pass through unchanged.
        /// </summary>
        private SortDescription ConvertContractGroupPropertyName(SortDescription contractValue)
        {
            string propertyName = contractValue.PropertyName;

            if (contractValue.PropertyName == "bynone")
            {
                propertyName = string.Empty;
            }

            return new SortDescription(propertyName, contractValue.Direction);
        }

        internal void LowPriorityTaskHandlerImpl()
        {
        }

        /// <summary>
        /// Returns when nothing is loaded. Otherwise it updates every entry's icon size inside the
        /// collection's change lock, replacing each entry with itself so the collection reports a
        /// replacement for it. The two handlers below follow the same pattern.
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
                    Entry entry = this.Entries[i];
                    entry.ViewIconSize = this.ViewIconSize;
                    this.Entries.ReplaceItem(entry, entry);
                }
            }
        }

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
                    Entry entry = this.Entries[i];
                    entry.ViewTextLabelsMaxSize = this.ViewTextLabelsMaxSize;
                    this.Entries.ReplaceItem(entry, entry);
                }
            }
        }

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
                    Entry entry = this.Entries[i];
                    entry.ViewTextLabels = this.ViewTextLabels;
                    this.Entries.ReplaceItem(entry, entry);
                }
            }
        }

        /// <summary>
        /// Records the current search string, a copy of the breadcrumb trail (later trail changes
        /// do not alter it), and a tag holding the URL, view type and title.
        /// </summary>
        private void SaveHistory(string url, string title, ViewManager.SeekViewType viewType)
        {
            SearchHistoryItem historyItem = new SearchHistoryItem();
            historyItem.SearchString = this.LastSearchString;
            historyItem.Breadcrumb = new List<IBreadcrumb>(this.BreadcrumbNavigatorViewModel.BreadcrumbCollection);

            IClientView currentView = ViewManager.GetCurrentView() as IClientView;
            ViewSupportedViewOptions supportedViewOptions = currentView.SupportedViewOptions;

            historyItem.Tag = new SeekHistoryItem(url, viewType, title);
            m_searchHistory.Add(historyItem);
        }

        /// <summary>
        /// Any direction other than Ascending maps to "descending".
        /// </summary>
        private static string ListSortDirectionToString(ListSortDirection sortDesc)
        {
            if (sortDesc != ListSortDirection.Ascending)
            {
                return "descending";
            }

            return "ascending";
        }

        /// <summary>
        /// For example, with 3 pages, pages 0 and 1 can go next and page 2 cannot. With 0 pages the
        /// test is 0 &lt; -1, which is false.
        /// </summary>
        private bool CanNavigateToNextPage()
        {
            return this.CurrentPage < this.TotalPages - 1;
        }

        private bool CanNavigateToPreviousPage()
        {
            return this.CurrentPage > 0;
        }

        /// <summary>
        /// Prefers the browse URL; after a search it is empty, so the search URL is paged instead.
        /// </summary>
        private void NextPageBrowseActionHandler(int unused, bool isInternal)
        {
            DoPagedBrowse(string.IsNullOrEmpty(this.LastBrowseUrl) ? this.LastSearchUrl : this.LastBrowseUrl, true);
        }

        private void PreviousPageBrowseActionHandler(int unused, bool isInternal)
        {
            DoPagedBrowse(string.IsNullOrEmpty(this.LastBrowseUrl) ? this.LastSearchUrl : this.LastBrowseUrl, false);
        }

        /// <summary>
        /// Publishes a handler for each direction, or null when no page exists that way, so bound
        /// controls can tell whether each direction is available.
        /// </summary>
        private void UpdatePageHandlers()
        {
            if (CanNavigateToNextPage())
            {
                this.NextPageAction = new Action<int, bool>(NextPageBrowseActionHandler);
            }
            else
            {
                this.NextPageAction = null;
            }

            if (CanNavigateToPreviousPage())
            {
                this.PreviousPageAction = new Action<int, bool>(PreviousPageBrowseActionHandler);
            }
            else
            {
                this.PreviousPageAction = null;
            }
        }
    }
}
