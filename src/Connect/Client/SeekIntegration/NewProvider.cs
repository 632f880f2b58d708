/*
 * Implements the host's IProvider on top of one SeekClientProvider, forwarding searches,
 * navigation and entity calls to it. It exposes the provider's panels as the configuration,
 * results, status and view-option views. Nothing works until InitializeUsingSettings or
 * InitializeNew has run Init, which builds the provider and the views around it and hooks the
 * events. Uninitialize unhooks them and disposes the provider. Changes to the search text, the
 * searching flag, the breadcrumb collection and the ViewManager view type become PropertyChanged
 * notifications of this object.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Connect.Client.ClientContract;
using Connect.Client.ClientContract.ViewModels;
using Connect.Client.ClientFramework.Currency.Interfaces;
using Connect.Client.ClientFramework.Currency.Entities;
using Connect.Client.ProviderFramework.Currency.FrameworkInterfaces;
using Connect.Client.ProviderFramework.Currency.Interfaces;
using Connect.Client.SeekIntegration.Controls;
using Connect.Client.SeekIntegration.Utils;
// Networks - Currency provider
namespace Connect.Client.SeekIntegration
{
    // This is the real implementation of IProvider adapting to SeekClientProvider
    public class NewProvider : IProvider
    {
        private IContentExplorerProviderApplication _caApp;
        private SeekClientProvider _clientProvider;
        private IViewOptionsView vo;         // generic View options, for tabs other than product tab)
        /// <summary>
        /// Swapped between vo and null by ViewTypeChangedEventHandler, and starts as vo after Init.
        /// </summary>
        private IViewOptionsView currentVO;  // current View options
        private IConfigurationView cv;
        private IStatusView sv;
        /// <summary>
        /// Guards Activate so the home page is shown only on the first activation.
        /// </summary>
        private bool m_completedFirstActivation = false;
        private bool _searching = false;
        private IResultsView rv;
        public NewProvider()
        {
        }

        /// <summary>
        /// Relays only the search text and searching state from the client provider; other
        /// properties are ignored here.
        /// </summary>
        private void ClientProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case SeekClientProvider.LastSearchStringPropertyName:
                    LastSearchString = _clientProvider.LastSearchString;
                    break;
                case SeekClientProvider.SearchingPropertyName:
                    IsSearching = _clientProvider.Searching;
                    break;
            }
        }
        public string Name
        {
            get { return Connect.Client.SeekIntegration.Resources.Resources.SeekHomeText; }
        }

        public System.Windows.Media.ImageSource ProviderIcon
        {
            get { return _clientProvider.ImageSource; }
        }

        #region initial healthcheck
        public void InitializeUsingSettings(IContentExplorerProviderApplication app)
        {
            Init(app);
        }
        #endregion

        #region create new Network
        public void InitializeNew(IContentExplorerProviderApplication app, out bool wasCancelled)
        {
            // Creating a new instance needs no input, so it never reports cancellation.
            Init(app);
            wasCancelled = false;
        }
        #endregion

        private void Init(IContentExplorerProviderApplication app)
        {
            // The settings manager is handed to DownloadUtils before the provider is built. The
            // provider has to exist before the views, which all take it, and before Breadcrumbs is
            // subscribed, since that getter reads through the provider's breadcrumb navigator.
            _caApp = app;
            DownloadUtils.SettingsManager = app.SettingsManager;
            _clientProvider = new SeekClientProvider("SEEK", app);
            rv = new SeekUI(_clientProvider);
            cv = new SeekProviderConfigView(_clientProvider);
            _clientProvider.PropertyChanged += ClientProvider_PropertyChanged;
            vo = new NewProviderViewOptionsView(_clientProvider);
            sv = new NewProviderStatusView(_clientProvider);
            currentVO = vo;
            ViewManager.ViewTypeChanged += ViewTypeChangedEventHandler;
            this.Breadcrumbs.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Breadcrumbs_CollectionChanged);
        }

        private void Breadcrumbs_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // this is a 'wrong' way - but a bit of an enigma to find a way to tell them that the collection's changed
            CurrentSearchScopeName = CurrentSearchScopeName;
        }

        public void ViewTypeChangedEventHandler(object sender, EventArgs e)
        {
            // The product view type gets no view-options panel (null), and all other view types
            // share vo. The notification tells the host to re-read ViewOptionsView.
            this.currentVO = ViewManager.GetCurrentViewType() == ViewManager.SeekViewType.Product ? null : vo; // special case for product control
            FirePropertyChanged("ViewOptionsView");
        }

        // unhook events etc
        public void Uninitialize()
        {
            // Handlers are removed before _clientProvider is cleared, because reading Breadcrumbs
            // goes through _clientProvider. After this, members that use _clientProvider cannot be
            // used until Init runs again.
            _clientProvider.PropertyChanged -= ClientProvider_PropertyChanged;
            ViewManager.ViewTypeChanged -= ViewTypeChangedEventHandler;
            this.Breadcrumbs.CollectionChanged -= Breadcrumbs_CollectionChanged;
            _clientProvider.Dispose();
            _clientProvider = null;
        }

        public void DoSearch(string searchString)
        {
            _clientProvider.DoSearch(searchString, false);
        }

        public void CancelSearch()
        {
            _clientProvider.CancelSearch();
        }

        public void NavigateToRoot()
        {
            // Unlike DoSearch, which passes false, root navigation asks the client provider to
            // reset its global configuration.
            _clientProvider.DoTopLevelFolderSearch(true);
        }

        public bool IsSearching
        {
            get { return _searching; }
            private set
            {
                // Raises IsSearching on every assignment, even when the value is unchanged.
                _searching = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSearching"));
                }
            }
        }

        public string LastSearchString
        {
            // The getter reads straight from the client provider, so the setter keeps no value and
            // only raises the notification.
            get { return _clientProvider.LastSearchString; }
            private set
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("LastSearchString"));
                }
            }
        }

        public IEntity ConvertToEntity(object providerObject)
        {
            return _clientProvider.ConvertToEntity(providerObject);
        }

        public void PhysicalizeEntity(IEntity entity, out bool wasCancelled)
        {
            _clientProvider.PhysicalizeEntity(entity, out wasCancelled);
        }

        #region views

        public IConfigurationView ConfigurationView
        {
            get { return cv; }
        }

        public IResultsView ResultsView
        {
            get { return rv; }
        }

        public IFilterView FilterView
        {
            // No filter panel is offered.
            get { return null; }
        }

        public IViewOptionsView ViewOptionsView
        {
            get { return currentVO; }
        }

        // for now off the breadcrumbnavigator since it implements INotifyCollectionChanged
        public ObservableCollection<IBreadcrumb> Breadcrumbs
        {
            get { return _clientProvider.BreadcrumbNavigator.BreadcrumbCollection; } // class implements INotify... since the breadcrumbnavigator has it -cast
        }

        // implement a functin to use a breadcrumb in the list to navigate to
        public void NavigateTo(IBreadcrumb bc)
        {
            // A breadcrumb that is not a BreadcrumbData is passed on as null.
            _clientProvider.BreadcrumbNavigator.Current = bc as BreadcrumbData;
        }

        public IStatusView StatusView
        {
            get { return this.sv; }
        }

        #endregion

        public string CurrentSearchScopeName
        {
            // The getter returns a fixed text, and the setter ignores its value and only raises
            // the change notification.
            get { return "Autodesk Seek"; }
            set
            {
                FirePropertyChanged("CurrentSearchScopeName");
            }
        }

        #region Deactivate

        public void Deactivate()
        {
            // non-op
        }
        #endregion

        #region activate

        public void Activate()
        {
            // Later activations do nothing, so returning to this provider keeps the current
            // results.
            if (!m_completedFirstActivation)
            {
                m_completedFirstActivation = true;
                _clientProvider.Activate();
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        void FirePropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// A localized type name, separate from Name.
        /// </summary>
        public string TypeName { get { return Connect.Client.SeekIntegration.Resources.Resources.ProviderTypeName; } }

    }
}
