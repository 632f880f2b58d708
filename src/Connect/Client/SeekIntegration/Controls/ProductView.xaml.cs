/*
 * Shows one product as three sub-views (description, specs, files), one at a time inside ViewHost,
 * all fed from the first entry of a shared view model. The constructor builds the three sub-views
 * once and subscribes to the ViewManager view-type event and the view model's PropertyChanged.
 * Dispose detaches both handlers. Selecting a list item swaps which sub-view is hosted. A change
 * to Entries rebinds every part to Entries[0]. Switching to the Product view type also refreshes
 * the empty-state placeholders and the hit count.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Connect.Client.SeekIntegration.ViewModels;
using System.ComponentModel;
using Connect.Client.ClientContract;
using Connect.Client.ClientContract.Controls;
using Connect.Client.SeekIntegration.Configuration;
using Connect.Client.SeekIntegration.Resources;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Utils;

namespace Connect.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Interaction logic for ProductView.xaml
    /// </summary>
    public partial class ProductView : UserControl, IClientView, IDisposable
    {
        /// <summary>
        /// The three sub-views are created once and reused; switching tabs only changes which one
        /// ViewHost displays, so their DataContexts persist across switches.
        /// </summary>
        private ProductDescriptionView m_descView;
        private ProductSpecView m_specView;
        private ProductFilesView m_filesView;
        private SeekHomeViewModel m_viewModel;
        private ViewSupportedViewOptions m_supportedViewOptions;

        public ProductView(SeekHomeViewModel viewModel)
        {
            InitializeComponent();
            m_descView = new ProductDescriptionView();
            m_specView = new ProductSpecView();
            m_filesView = new ProductFilesView();

            DescListBoxItem.Content = Connect.Client.SeekIntegration.Resources.Resources.ProductDescriptionButtonText;
            SpecListBoxItem.Content = Connect.Client.SeekIntegration.Resources.Resources.ProductTypesSpecsButtonText;
            FilesListBoxItem.Content = Connect.Client.SeekIntegration.Resources.Resources.ProductFilesButtonText;

            // initial view
            ViewHost.Child = m_descView;

            m_viewModel = viewModel;
            // Both subscriptions are removed in Dispose; while attached, the event sources keep
            // references to this control.
            ViewManager.ViewTypeChanged += new EventHandler(ViewTypeChangedEventHandler);
            m_viewModel.PropertyChanged += new PropertyChangedEventHandler(m_viewModel_PropertyChanged);
        }

        public void Dispose()
        {
            // Removing a newly constructed delegate works because delegate equality compares
            // target and method, so it matches the one added in the constructor.
            ViewManager.ViewTypeChanged -= new EventHandler(ViewTypeChangedEventHandler);
            m_viewModel.PropertyChanged -= new PropertyChangedEventHandler(m_viewModel_PropertyChanged);

            m_descView = null;
            m_specView = null;
            m_filesView = null;
            m_viewModel = null;
        }

        /// <summary>
        /// Runs on every view-type change but acts only for the Product view. It selects the files
        /// tab, which through ListBox_SelectionChanged puts m_filesView into ViewHost. It then
        /// rebinds the sub-views to Entries[0], or to null when Entries is empty.
        /// </summary>
        public void ViewTypeChangedEventHandler(object sender, EventArgs e)
        {
            if (ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Product)
            {
                return;
            }

            FilesListBoxItem.IsSelected = true;

            // These lines read Entries.Count without a null check, so Entries must be non-null
            // when this runs.
            m_descView.DataContext = (m_viewModel.Entries.Count > 0 ? m_viewModel.Entries[0] : null);
            m_specView.DataContext = (m_viewModel.Entries.Count > 0 ? m_viewModel.Entries[0].Item : null);
            m_filesView.DataContext = (m_viewModel.Entries.Count > 0 ? new SeekFileViewModel(m_viewModel.Entries[0].Links, m_viewModel.ContentExplorer) : null);

            // With one entry whose Summary is empty the placeholder is Visible; with no entries it
            // stays Hidden.
            m_descView.NoDescriptionTextBlock.Visibility = (m_viewModel.Entries.Count > 0 && string.IsNullOrEmpty(m_viewModel.Entries[0].Summary) ? Visibility.Visible : Visibility.Hidden);
            // The specs placeholder shows unless there is an entry whose Item has at least one
            // normalized attribute; the list view always takes the opposite visibility.
            m_specView.NoSpecsTextBlock.Visibility = (m_viewModel.Entries.Count > 0 && m_viewModel.Entries[0].Item != null && m_viewModel.Entries[0].Item.NormalizedAttributes.Count > 0 ? Visibility.Hidden : Visibility.Visible);
            m_specView.ProductSpecsListView.Visibility = (m_specView.NoSpecsTextBlock.Visibility == Visibility.Hidden ? Visibility.Visible : Visibility.Hidden);

            // TotalHits is overwritten with the link count only when a file view model was
            // created, so 3 links gives TotalHits 3. With no entries, TotalHits and the files
            // placeholders keep their previous values.
            if (m_filesView.DataContext != null && m_filesView.DataContext is SeekFileViewModel)
            {
                SeekFileViewModel fileViewModel = m_filesView.DataContext as SeekFileViewModel;
                m_viewModel.TotalHits = (fileViewModel.CurrentLinks != null ? fileViewModel.CurrentLinks.Count : 0);

                m_filesView.NoFilesTextBlock.Visibility = (fileViewModel.CurrentLinks != null && fileViewModel.CurrentLinks.Count > 0) ? Visibility.Hidden : Visibility.Visible;
                m_filesView.MainListBox.Visibility = (m_filesView.NoFilesTextBlock.Visibility == Visibility.Hidden ? Visibility.Visible : Visibility.Hidden);
            }
        }

        /// <summary>
        /// Maps the selected item's name to a sub-view; the strings must match the names declared
        /// in the XAML, and an unmatched name leaves the current child in place.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBoxItem targetListBoxItem = (sender as ListBox).SelectedItem as ListBoxItem;

            if (targetListBoxItem == null)
            {
                return;
            }
            switch (targetListBoxItem.Name)
            {
                case "DescListBoxItem":
                    ViewHost.Child = m_descView;
                    break;
                case "SpecListBoxItem":
                    ViewHost.Child = m_specView;
                    break;
                case "FilesListBoxItem":
                    ViewHost.Child = m_filesView;
                    break;
            }
        }

        /// <summary>
        /// A new Entries value rebinds this control, the image border, its tooltip and all three
        /// sub-views to the first entry; here a null or empty Entries yields null DataContexts.
        /// </summary>
        private void m_viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propName = e.PropertyName;

            if (propName == "Entries")
            {
                this.DataContext = (m_viewModel.Entries != null && m_viewModel.Entries.Count > 0 ? m_viewModel.Entries[0] : null);
                
                if (ProductImageBorder != null)
                {
                    ProductImageBorder.DataContext = (m_viewModel.Entries != null && m_viewModel.Entries.Count > 0 ? m_viewModel.Entries[0] : null);

                    // The tooltip's DataContext is set separately because a ToolTip is shown in
                    // its own visual tree and does not inherit its DataContext from the border.
                    if (ProductImageBorder.ToolTip != null)
                    {
                        (ProductImageBorder.ToolTip as ToolTip).DataContext = (m_viewModel.Entries != null && m_viewModel.Entries.Count > 0 ? m_viewModel.Entries[0] : null);
                    }
                }

                m_descView.DataContext = (m_viewModel.Entries != null && m_viewModel.Entries.Count > 0 ? m_viewModel.Entries[0] : null);
                m_specView.DataContext = (m_viewModel.Entries != null && m_viewModel.Entries.Count > 0 ? m_viewModel.Entries[0].Item : null);
                // A new SeekFileViewModel is built on each Entries change, so file state from the
                // previous entry is not carried over.
                m_filesView.DataContext = (m_viewModel.Entries != null && m_viewModel.Entries.Count > 0 ? new SeekFileViewModel(m_viewModel.Entries[0].Links, m_viewModel.ContentExplorer) : null);
            }
            else if (propName == "LastBrowseUrl")
            {
                // A null or empty URL leaves the previous link unchanged; a non-empty one must be
                // an absolute URI, because new Uri(string) throws otherwise.
                if (!string.IsNullOrEmpty(m_viewModel.LastBrowseUrl))
                {
                    ViewOnSiteControl.ViewOnSiteUri = new Uri(m_viewModel.LastBrowseUrl);
                }
            }
        }

        #region IClientView

        public string ViewName
        {
            get { return "AutodeskSeek.ProductView"; }
        }

        public ViewSupportedViewOptions SupportedViewOptions
        {
            get
            {
                // Created on first access and cached; this view turns every option off and passes
                // null for the rest.
                if (m_supportedViewOptions == null)
                {
                    m_supportedViewOptions = new ViewSupportedViewOptions(false, null, null, false, false, null);
                }

                return m_supportedViewOptions;
            }
        }
        #endregion
    }
}
