/*
 * Keeps one static set of SEEK views and switches which one a HostControl displays.
 * InitializeViews must run first; it builds all five views on one shared view model and stores the
 * host. SetCurrentView picks a view from the requested view type and from CurrentViewIdentifier
 * (thumbnail or details), puts it in the host, remembers it and raises ViewTypeChanged.
 * DisposeViews releases the views and clears the static references.
 */
using System;
using System.Windows.Controls;
using Connect.Client.SeekIntegration.ViewModels;
using System.Windows;
using Connect.Client.SeekIntegration.Resources;
using Connect.Client.SeekIntegration.Controls;
using Connect.Client.ClientContract;
using System.Windows.Media;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;

namespace Connect.Client.SeekIntegration.Utils
{
    public class ViewManager
    {
        public enum SeekViewType
        {
            Unknown,
            Home,
            Products,
            Product
        }

        /// <summary>
        /// Chooses the thumbnail or details layout for the Home and Products views. InitializeViews
        /// resets it to Details.
        /// </summary>
        public static ViewIdentifierEnum CurrentViewIdentifier { get; set; }
        /// <summary>
        /// A public delegate field, not an event, so any code can replace or invoke it. Handlers
        /// receive a null sender and null args.
        /// </summary>
        public static EventHandler ViewTypeChanged;
        static HomeThumbnailView m_homeThumbnailViewControl = null;
        static HomeDetailView m_homeDetailViewControl = null;
        static ProductsThumbnailView m_productsThumbnailViewControl = null;
        static ProductView m_productViewControl = null;
        static ProductsDetailView m_productsDetailView = null;
        static UserControl m_currentView = null;
        static HostControl m_hostControl = null;

        public static void InitializeViews(SeekHomeViewModel viewModel, HostControl hostControl)
        {
            m_homeThumbnailViewControl = new HomeThumbnailView(viewModel);
            m_homeThumbnailViewControl.DataContext = viewModel;
            m_homeDetailViewControl = new HomeDetailView(viewModel);
            m_homeDetailViewControl.DataContext = viewModel;
            m_productsThumbnailViewControl = new ProductsThumbnailView(viewModel);
            m_productsThumbnailViewControl.DataContext = viewModel;
            m_productViewControl = new ProductView(viewModel);
            // The single-product view is bound to the first entry, or to null when there are no
            // entries.
            m_productViewControl.DataContext = viewModel.Entries != null && viewModel.Entries.Count > 0 ? viewModel.Entries[0] : null;
            m_productsDetailView = new ProductsDetailView(viewModel);
            m_productsDetailView.DataContext = viewModel;
            m_hostControl = hostControl;
            CurrentViewIdentifier = ViewIdentifierEnum.Details;
        }

        /// <summary>
        /// Throws NullReferenceException if called before InitializeViews or twice. ViewTypeChanged
        /// subscribers and CurrentViewIdentifier are left as they are.
        /// </summary>
        public static void DisposeViews()
        {
            m_homeThumbnailViewControl.Dispose();
            m_homeThumbnailViewControl = null;
            m_homeDetailViewControl.Dispose();
            m_homeDetailViewControl = null;
            m_productsThumbnailViewControl.Dispose();
            m_productsThumbnailViewControl = null;
            m_productViewControl.Dispose();
            m_productViewControl = null;
            m_productsDetailView.Dispose();
            m_productsDetailView = null;
            m_currentView = null;
            m_hostControl = null;
        }

        public static void SetCurrentView(SeekViewType type, SeekHomeViewModel viewModel)
        {
            UserControl view = null;
            switch (type)
            {
                case SeekViewType.Home:
                    // If CurrentViewIdentifier is neither Thumbnail nor Details, view stays null
                    // and the DataContext assignment throws.
                    if (CurrentViewIdentifier == ViewIdentifierEnum.Thumbnail)
                        view = m_homeThumbnailViewControl;
                    else if (CurrentViewIdentifier == ViewIdentifierEnum.Details)
                        view = m_homeDetailViewControl;
                    view.DataContext = viewModel;
                    break;
                case SeekViewType.Products:
                    if (CurrentViewIdentifier == ViewIdentifierEnum.Thumbnail)
                        view = m_productsThumbnailViewControl;
                    else if (CurrentViewIdentifier == ViewIdentifierEnum.Details)
                        view = m_productsDetailView;
                    view.DataContext = viewModel;
                    break;
                case SeekViewType.Product:
                    view = m_productViewControl;
                    // Unlike InitializeViews, this does not check Entries for null.
                    view.DataContext = viewModel.Entries.Count > 0 ? viewModel.Entries[0] : null;
                    break;
                default:
                    throw new ArgumentException(string.Format(Resources.Resources.UnexpectedViewTypeErrorMessage, type.ToString()));
            }

            // The host is updated before m_currentView and the notification, so handlers see the
            // new view through GetCurrentView and GetCurrentViewType.
            SetViewHost(view);
            m_currentView = view;
            NotifyViewTypeChanged();
        }

        public static UserControl GetCurrentView()
        {
            // Before the first SetCurrentView this returns the home detail view, which is null
            // until InitializeViews has run.
            return m_currentView != null ? m_currentView : DefaultView;
        }

        public static UserControl DefaultView
        {
            get
            {
                return m_homeDetailViewControl;
            }
        }

        public static SeekViewType GetCurrentViewType()
        {
            // Decided by the runtime type of the stored view; no stored view gives Unknown.
            if (m_currentView is HomeThumbnailView || m_currentView is HomeDetailView)
                return SeekViewType.Home;
            else if (m_currentView is ProductsThumbnailView || m_currentView is ProductsDetailView)
                return SeekViewType.Products;
            else if (m_currentView is ProductView)
                return SeekViewType.Product;
            else
                return SeekViewType.Unknown;
        }

        public static ContentPresenter FindHostViewControl(DependencyObject depObj)
        {
            // The walk starts at depObj itself, so a ContentPresenter passed in is returned as is.
            // Null is returned if no ancestor is a ContentPresenter.
            while (depObj != null && !(depObj is ContentPresenter))
                depObj = VisualTreeHelper.GetParent(depObj);
            return depObj as ContentPresenter;
        }

        static void SetViewHost(UserControl newControl)
        {
            // m_hostControl is null before InitializeViews and after DisposeViews.
            m_hostControl.Content = newControl;
        }

        static void NotifyViewTypeChanged()
        {
            if (ViewTypeChanged != null)
            {
                ViewTypeChanged(null, null);
            }
        }
    }
}
