/*
 * Adapts the Seek view model to the host's client-provider contract and hosts its views in a
 * HostControl. The constructor creates the view model, wires its change events and the
 * ViewManager's view-type event, builds the views and then shows the home view. Search, browse,
 * cancel and view-option calls pass straight to the view model. Hit counts, searching state, scope
 * path, last search string, grouping and view name are copied from view-model notifications so the
 * host can bind to the provider. Features it does not offer report false, null, zero or empty.
 * Dispose must be called to unhook and release the view model and views. After that, members that
 * read the view model or the host control fail or return null.
 */
namespace elraRo.Client.SeekIntegration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Connect.Client.ClientContract;
    using System.Windows.Threading;
    using elraRo.Client.SeekIntegration.ViewModels;
    using System.Windows.Input;
    using Connect.Client.ClientContract.Helpers;
    using Resources = Connect.Client.SeekIntegration.Resources;
    using System.Windows.Media;
    using System.ComponentModel;
    using System.Windows.Controls;
    using elraRo.Client.SeekIntegration.Controls;
    using Connect.Client.ClientContract.ViewModels;
    using elraRo.Client.SeekIntegration.Utils;

    /// <summary>
    /// The copied properties have private setters, so only m_viewModel_PropertyChanged updates
    /// them. Each goes through ChangeProperty, which reports whether the value changed
    /// (GroupByProperty relies on this).
    /// </summary>
    public class SeekClientProvider : NotifyPropertyChangedAbstractBase, IClientProvider, IDisposable
    {
        #region Constructor/Destructor

        /// <summary>
        /// Dispatcher.CurrentDispatcher belongs to the calling thread, so the view model is tied to
        /// whichever thread builds the provider, normally the UI thread. The handler is attached
        /// and the host control created before InitializeViews and ShowSeekHome, so the first
        /// home-view changes are already copied.
        /// </summary>
        public SeekClientProvider(string  iCProvId)
        {
            m_viewModel = new SeekHomeViewModel(Dispatcher.CurrentDispatcher);
            m_iCProvId = iCProvId;
            m_Commands = CreateCommandList();
            m_viewModel.PropertyChanged += new PropertyChangedEventHandler(m_viewModel_PropertyChanged);
            ViewManager.ViewTypeChanged += new EventHandler(ViewTypeChanged);
            m_hostControl = new HostControl();
            ViewManager.InitializeViews(m_viewModel, m_hostControl);
            m_viewModel.ShowSeekHome(true);
        }

        /// <summary>
        /// The handlers are detached first, so changes raised while the views and view model are torn
        /// down do not reach this provider. Views are disposed before the view model they were
        /// given. Removing a freshly built delegate works because delegates compare equal by target
        /// and method.
        /// </summary>
        public void Dispose()
        {
            //SeekClientProvider must be disposed from iVPlus application to free all memory
            
            //cleanup
            m_viewModel.PropertyChanged -= new PropertyChangedEventHandler(m_viewModel_PropertyChanged);
            ViewManager.ViewTypeChanged -= new EventHandler(ViewTypeChanged);
            //clean up views
            ViewManager.DisposeViews();
            //do the last clean up in viewModel
            m_viewModel.Dispose();
            m_viewModel = null;
            m_hostControl = null;
        }

        #endregion

        #region public Name Properties

        public const string SearchScopePathPropertyName = "SearchScopePath";
        /// <summary>
        /// This is set by the host and also overwritten from the view model whenever it reports a
        /// new scope path.
        /// </summary>
        public BreadcrumbData SearchScopePath
        {
            get { return m_searchScopePath; }
            set { ChangeProperty(SearchScopePathPropertyName, ref m_searchScopePath, ref value); }
        }


        /// <summary>
        /// This always returns null, and the setter discards its value.
        /// </summary>
        public NavigateAndSearchContext LastNavigateAndSearchContext
        {
            get { return null; }
            set { }
        }
        public BreadcrumbNavigator BreadcrumbNavigator
        {
            get { return m_viewModel.BreadcrumbNavigatorViewModel; }
        }
        /// <summary>
        /// This is always false, which matches SwitchFrom having nothing to stop.
        /// </summary>
        public bool IsStatisticsEnabled
        {
            get { return false; }
        }

        public const string TotalHitsPropertyName = "TotalHits";
        /// <summary>
        /// This is copied from the view model's TotalHits. Hits below is copied the same way from
        /// the view model's Hits.
        /// </summary>
        public long TotalHits 
        {
            get { return m_totalHits; }
            private set { this.ChangeProperty(TotalHitsPropertyName, ref m_totalHits, ref value); } 
        }

        public const string HitsPropertyName = "Hits";
        public long Hits 
        {
            get { return m_hits; }
            private set { this.ChangeProperty(HitsPropertyName, ref m_hits, ref value); } 
        }

        public const string SearchingPropertyName = "Searching";
        public bool Searching
        {
            get { return m_searching; }
            private set { this.ChangeProperty(SearchingPropertyName, ref m_searching, ref value); } 
        }

        /// <summary>
        /// This always returns 0, and the setter discards its value.
        /// </summary>
        public long QueuedObjectJobCount
        {
            get { return 0; }
            set { }
        }

        public const string GroupByPropertyPropertyName = "GroupByProperty";
        /// <summary>
        /// The value is pushed to the view model only when ChangeProperty reports a change. This
        /// also stops the echo when the view model reports the same converted grouping back.
        /// </summary>
        public SortDescription GroupByProperty
        {
            get { return m_groupByProperty; }
            set 
            {
                if (ChangeProperty(GroupByPropertyPropertyName, ref m_groupByProperty, ref value))
                {
                    this.m_viewModel.GroupByDescription = m_groupByProperty;
                }
            }
        }


        public const string LastSearchStringPropertyName = "LastSearchString";
        public string LastSearchString
        {
            get { return m_lastSearchString; }
            private set { this.ChangeProperty(LastSearchStringPropertyName, ref m_lastSearchString, ref value); }
        }

        public const string CurrentViewNamePropertyName = "CurrentViewName";

        public string CurrentViewName
        {
            get { return m_currentViewName; }
            private set { ChangeProperty(CurrentViewNamePropertyName, ref m_currentViewName, ref value); }
        }

        /// <summary>
        /// This is null when the current view is missing or is not an IClientView.
        /// </summary>
        public ViewSupportedViewOptions CurrentViewSupportedViewOptions
        {
            get
            {
                return ((ViewManager.GetCurrentView() as IClientView) == null) ? null : (ViewManager.GetCurrentView() as IClientView).SupportedViewOptions;
            }
        }
        #endregion

        #region public implementation of IClientProvider
        public override string ToString()
        {
            return this.ProviderTypeShortName;
        }

        /// <summary>
        /// Name and NetworkName return the same resource text.
        /// </summary>
        public string Name
            {
                get { return Resources.Resources.SeekHomeText; }
            }
        /// <summary>
        /// Returns the NetworkName value.
        /// </summary>
        public string NetworkName
            {
                get
                {
                    return Resources.Resources.SeekHomeText;
                }
            }
        
        /// <summary>
        /// Returns the IContentProviderID of the iContentSource.
        /// </summary>
        private String m_iCProvId = String.Empty;
        /// <summary>
        /// This returns the constructor argument unchanged.
        /// </summary>
        public string IContentProviderId
        {
            get { return this.m_iCProvId; }
        }
        private ImageSource m_imageSource = null;
        /// <summary>
        /// The bitmap is converted on first read and cached for every later read. Reads are not
        /// synchronised.
        /// </summary>
        public ImageSource ImageSource
        {
            get
            {
                if (m_imageSource == null)
                    m_imageSource = ImageUtil.CreateImageFromBitmap(Resources.Resources.Seek_16).ImageSource;
                return m_imageSource;
            }
        }
        /// <summary>
        /// This is read live from the view model, so it is unavailable after Dispose.
        /// </summary>
        public string ProviderId
        {
            get { return m_viewModel.ProviderId; }
        }

        /// <summary>
        /// This is built once, and empty, in the constructor. The host always receives the same
        /// list instance.
        /// </summary>
        List<ICommand> m_Commands;
        public List<ICommand> Commands
        {
            get { return m_Commands; }
        }

        private List<ICommand> CreateCommandList()
        {
            return new List<ICommand>();
        }

        /// <summary>
        /// This returns the same HostControl on every call, or null after Dispose.
        /// </summary>
        public System.Windows.Controls.Control GetClientControl()
        {
            return m_hostControl;
        }

        /// <summary>
        /// The getter reads the shared ViewManager state, not a field of this provider.
        /// </summary>
        public ViewIdentifierEnum CurrentView
        {
            get 
            {
                return ViewManager.CurrentViewIdentifier;
            }
            // A request is ignored unless the current view type is Products or Home. Otherwise the
            // identifier is stored, and for lvics or gvics the current view is set again with the
            // same type, so ViewManager can rebuild it for the new identifier. Any other
            // identifier is stored without that rebuild.
            set 
            {
                //can only switch the view inside this provider
                if ((ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Products) &&
                    (ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Home))
                        return;

                ViewManager.CurrentViewIdentifier = value;
                switch (value)
                {
                    case ViewIdentifierEnum.lvics: ViewManager.SetCurrentView(ViewManager.GetCurrentViewType(), this.m_viewModel); break;
                    case ViewIdentifierEnum.gvics: ViewManager.SetCurrentView(ViewManager.GetCurrentViewType(), this.m_viewModel); break;
                    default: break;
                }
            }
            
        }



        private ViewOptionsViewModel m_viewOptions = null;
        /// <summary>
        /// This is created lazily on first read with this provider as its source, then reused.
        /// </summary>
        public ViewOptionsViewModel ViewOptions
        {
            get 
            {
                if (m_viewOptions == null)
                    m_viewOptions = new ViewOptionsViewModel(this);
                return m_viewOptions;
            }
        }

        /// <summary>
        /// This is always null, matching SupportsFiltering returning false.
        /// </summary>
        public FiltersViewModel FilterViewModel
        {
            get { return null; }
        }

        /// <summary>
        /// This and the view settings below keep no local state. They read and write the view model
        /// directly, and the provider raises no change notice for them.
        /// </summary>
        public double ViewIconSize
        {
            get
            {
                return m_viewModel.ViewIconSize;
            }
            set
            {
                m_viewModel.ViewIconSize = value;
            }
        }

        public long ViewTextLabelsMaxSize
        {
            get
            {
                return m_viewModel.ViewTextLabelsMaxSize;
            }
            set
            {
                m_viewModel.ViewTextLabelsMaxSize = value;
            }
        }

        public bool ViewTextLabels
        {
            get
            {
                return m_viewModel.ViewTextLabels;
            }
            set
            {
                m_viewModel.ViewTextLabels = value;
            }
        }
        
        public bool ViewColumnHeaders
        {
            get
            {
                return m_viewModel.ViewColumnHeaders;
            }
            set
            {
                m_viewModel.ViewColumnHeaders = value;
            }
        }

        public string ViewColumnHeaderOrder
        {
            get
            {
                return m_viewModel.ViewColumnHeaderOrder;
            }
            set
            {
                m_viewModel.ViewColumnHeaderOrder = value;
            }
        }


        /// <summary>
        /// This forwards the call and resetGlobalCfg unchanged. The same holds for DoSearch,
        /// DoBrowse and RedoLastSearch.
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
        /// <summary>
        /// Cancel and clear always pass false to the view model's flag.
        /// </summary>
        public void CancelSearch()
        {
            m_viewModel.CancelSearch(false);
        }

        public void ClearSearch()
        {
            m_viewModel.ClearSearch(false);
        }

        /// <summary>
        /// This is always false. DownloadObject is never meant to be reached.
        /// </summary>
        public bool SupportsDownload()
        {
            return false;
        }

        public bool DownloadObject(ProviderObject providerObject)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Each read builds a new delegate bound to the current view model.
        /// </summary>
        public Action LowPriorityTaskHandler
        {
            get
            {
                return m_viewModel.LowPriorityTaskHandlerImpl;
            }
        }


        public string ComposeFavoriteXml() 
        { 
            //seek can't suport this;
            return String.Empty; 
        }

        /// <summary>
        /// The XML and the flag are ignored.
        /// </summary>
        public void RestoreFavorite(String xmlAsString, bool includeSearchAndLocation)
        { 
        }

        public bool SupportsFiltering
        {
            get { return false; }
        }

        public bool SupportsSavedSearches
        {
            get { return false; }
        }

        /// <summary>
        /// ToString returns the same text.
        /// </summary>
        public string ProviderTypeShortName
        {
            get { return "SEEK"; }
        }

        public void SwitchTo(bool resetContext)
        {
            //seek has no context that can be restored
        }

        public void SwitchFrom()
        {
           //seek stats are active all the time
        }

        /// <summary>
        /// History is kept only in the view model.
        /// </summary>
        public SearchHistory SearchHistory
        {
            get { return m_viewModel.SearchHistory; }
            set { m_viewModel.SearchHistory  = value; }
        }
        #endregion

        /// <summary>
        /// This keeps CurrentViewName in step when ViewManager switches view type.
        /// </summary>
        void ViewTypeChanged(object sender, EventArgs e)
        {
            this.UpdateCurrentViewName();
        }

        /// <summary>
        /// The current view is looked up again on each call. A missing or non-IClientView view
        /// gives an empty name.
        /// </summary>
        void UpdateCurrentViewName()
        {
            if ((ViewManager.GetCurrentView() as IClientView) != null)
                CurrentViewName = (ViewManager.GetCurrentView() as IClientView).ViewName;
            else
                CurrentViewName = String.Empty;
        }

        /// <summary>
        /// Matching is done by the provider's own constants, so a view-model property is copied
        /// only when its name equals one of them. GroupByDescription is the exception, because the
        /// provider names that property GroupByProperty. Names that are not listed are ignored.
        /// Each assignment raises this provider's own notice through the private setters.
        /// </summary>
        void m_viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SeekHomeViewModel vm = sender as SeekHomeViewModel;

            switch (e.PropertyName)
            {
                case SearchScopePathPropertyName: this.SearchScopePath = vm.SearchScopePath; break;
                case SearchingPropertyName: this.Searching = vm.Searching; break;
                case TotalHitsPropertyName: this.TotalHits = vm.TotalHits; break;
                case HitsPropertyName: this.Hits = vm.Hits; break;
                case "GroupByDescription": this.GroupByProperty = ConvertViewModelGroupPropertyName(vm.GroupByDescription); break;
                case LastSearchStringPropertyName: this.LastSearchString = vm.LastSearchString; break;
                case CurrentViewNamePropertyName: UpdateCurrentViewName(); break;
            }
        }

        /// <summary>
        /// The view model's empty property name (no grouping) becomes "bynone"; any other name and
        /// the direction are kept. For example, ("", Descending) becomes ("bynone", Descending).
        /// </summary>
        SortDescription ConvertViewModelGroupPropertyName(SortDescription viewModelValue)
        {
            string propertyName = viewModelValue.PropertyName;
            if (string.IsNullOrEmpty(propertyName))
            {
                propertyName = "bynone";
            }

            return new SortDescription(propertyName, viewModelValue.Direction);
        }

        #region private fields
        /// <summary>
        /// Both fields are set to null by Dispose.
        /// </summary>
        SeekHomeViewModel m_viewModel = null;
        HostControl m_hostControl = null;
        #endregion

        #region private Name Properties
        BreadcrumbData m_searchScopePath = null;

        long m_totalHits = 0;
        long m_hits = 0;
        bool m_searching = false;
        /// <summary>
        /// The default SortDescription has a null property name and Ascending direction until the
        /// first grouping change arrives.
        /// </summary>
        SortDescription m_groupByProperty = new SortDescription();
        string m_lastSearchString = string.Empty;
        string m_currentViewName = String.Empty;
        #endregion
    }
}
