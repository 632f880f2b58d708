/*
 * Keeps one shared instance of each catalog view and decides which one the host control displays.
 * InitializeViews must run first: it creates every view around a single SeekHomeViewModel and
 * stores the host. SetCurrentView then picks a view from the requested kind plus
 * CurrentViewIdentifier (thumbnail or details), rebinds it, places it in the host and raises
 * ViewTypeChanged. All state is static, so there is one set of views per process. DisposeViews
 * disposes every view and clears the references.
 */
using System;
using System.Windows.Controls;
using elraRo.Client.SeekIntegration.Controls;
using System.Windows;
using Connect.Client.ClientContract;
using elraRo.Client.SeekIntegration.ViewModels;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Resources = Connect.Client.SeekIntegration.Resources;
using System.Windows.Media;


namespace elraRo.Client.SeekIntegration.Utils
{
    public class ViewManager
    {
        /// <summary>
        /// GetCurrentViewType returns Unknown when no known view is current, and SetCurrentView
        /// rejects it.
        /// </summary>
        public enum SeekViewType
        {
            Unknown,
            Home,
            Products,
            Product
        }

        // Event to indicate changes in the current view.
        public static EventHandler ViewTypeChanged;

        // Keep track of an active current view.
        public static ViewIdentifierEnum CurrentViewIdentifier  { get; set; }

        // Keep track of the views.
        private static HomeThumbnailView m_homeThumbnailViewControl = null;
        private static HomeDetailView m_homeDetailViewControl = null;
        private static ProductsThumbnailView m_productsThumbnailViewControl = null;
        private static ProductView m_productViewControl = null;
        private static ProductsDetailView m_productsDetailView = null;
        /// <summary>
        /// Holds the view last placed in the host; GetCurrentViewType derives the kind from its
        /// runtime type.
        /// </summary>
        private static UserControl m_currentView = null;

        // The host control that displays the current view.
        private static HostControl m_hostControl = null;


        /// <summary>
        /// The product view gets the first entry as its DataContext, or null when Entries is null
        /// or empty. Every other view gets the whole view model.
        /// </summary>
        public static void InitializeViews(SeekHomeViewModel viewModel, HostControl hostControl)
        {
            m_homeThumbnailViewControl = new HomeThumbnailView(viewModel);
            m_homeThumbnailViewControl.DataContext = viewModel;

            m_homeDetailViewControl = new HomeDetailView(viewModel);
            m_homeDetailViewControl.DataContext = viewModel;

            m_productsThumbnailViewControl = new ProductsThumbnailView(viewModel);
            m_productsThumbnailViewControl.DataContext = viewModel;

            m_productViewControl = new ProductView(viewModel);
            m_productViewControl.DataContext = (viewModel.Entries == null || viewModel.Entries.Count == 0) ? null : viewModel.Entries[0];

            m_productsDetailView = new ProductsDetailView(viewModel);
            m_productsDetailView.DataContext = viewModel;

            m_hostControl = hostControl;
        }

        /// <summary>
        /// Assumes InitializeViews ran. Each view is disposed so that it can detach its handlers;
        /// ProductView, for example, removes its ViewTypeChanged handler and its view-model
        /// subscription.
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

        // Provides the ability do change the current detail view and assigns it a viewmodel
        public static void SetCurrentView(SeekViewType type, SeekHomeViewModel viewModel)
        {
            UserControl newControl = null;

            // Home and Products choose the thumbnail or details instance from
            // CurrentViewIdentifier; Product has a single instance.
            switch (type)
            {
                case SeekViewType.Home:
                {
                    if (CurrentViewIdentifier == ViewIdentifierEnum.Thumbnail)
                        newControl = m_homeThumbnailViewControl;
                    else if (CurrentViewIdentifier == ViewIdentifierEnum.Details)
                        newControl = m_homeDetailViewControl;

                    newControl.DataContext = viewModel;
                }
                break;
                case SeekViewType.Products:
                {
                    if (CurrentViewIdentifier == ViewIdentifierEnum.Thumbnail)
                        newControl = m_productsThumbnailViewControl;
                    else if (CurrentViewIdentifier == ViewIdentifierEnum.Details)
                        newControl = m_productsDetailView;

                    newControl.DataContext = viewModel;
                }
                break;
                case SeekViewType.Product:
                {
                    newControl = m_productViewControl;
                    // The product view binds to the first entry only. Entries is read here without
                    // a null check, so it must be non-null when switching to Product.
                    newControl.DataContext = (viewModel.Entries.Count == 0) ? null : viewModel.Entries[0];
                }
                break;
                default:
                    // Unknown, or any other value, throws with a localized message that includes
                    // the type name.
                    throw new ArgumentException(string.Format(Resources.Resources.UnexpectedViewTypeErrorMessage, type.ToString()));
            }
            // Order matters. The host shows the new control and m_currentView is updated before
            // listeners are notified, so a handler calling GetCurrentViewType already sees the new
            // kind, which ProductView relies on.
            SetViewHost(newControl);

            m_currentView = newControl;

            NotifyViewTypeChanged();
        }

        // Get the current view.
        public static UserControl GetCurrentView()
        {
            return m_currentView;
        }

        // Return the default view.
        public static UserControl DefaultView
        {
            get { return m_homeThumbnailViewControl; }
        }

        // Provide a way to determine the current view.
        public static SeekViewType GetCurrentViewType()
        {
            // Thumbnail and details variants map to the same kind. Before any view is set, or
            // after DisposeViews, the result is Unknown.
            if (m_currentView is HomeThumbnailView || m_currentView is HomeDetailView)
                return SeekViewType.Home;
            else if (m_currentView is ProductsThumbnailView || m_currentView is ProductsDetailView)
                return SeekViewType.Products;
            else if (m_currentView is ProductView)
                return SeekViewType.Product;
            else
                return SeekViewType.Unknown;
        }

        /// <summary>
        /// Finds the nearest ContentPresenter at or above the given object in the visual tree.
        /// </summary>
        public static ContentPresenter FindHostViewControl(DependencyObject depObj)
        {
            // Walks up VisualTreeHelper parents. It returns the object itself if it is a
            // ContentPresenter, and null once the root is passed without finding one.
            while (depObj != null && !(depObj is ContentPresenter))
            {
                depObj = VisualTreeHelper.GetParent(depObj);
            }

            return depObj as ContentPresenter;
        }

        // Allow the view to be changed.
        private static void SetViewHost(UserControl newControl)
        {
            m_hostControl.Content = newControl;
        }

        private static void NotifyViewTypeChanged()
        {
            // Raised with a null sender and null arguments, so listeners must call
            // GetCurrentViewType rather than read the event data.
            if (ViewTypeChanged != null)
                ViewTypeChanged(null, null);
        }
    }
}
