/*
 * Hosts one catalog product as three panes (description, specifications, files) that are swapped
 * inside ViewHost, along with the product image and a link to the product's web page. The panes
 * are created once and afterwards only swapped or rebound, never rebuilt. Data arrives two ways.
 * The shared SeekHomeViewModel raises PropertyChanged when Entries or LastBrowseUrl change, and
 * the static ViewManager.ViewTypeChanged event fires whenever the active view switches. Only the
 * first entry of Entries is ever shown. Dispose must be called to detach both handlers, because
 * the static event otherwise keeps this control reachable.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using elraRo.Client.SeekIntegration.Utils;
using elraRo.Client.SeekIntegration.ViewModels;
using Connect.Client.ClientContract;
using SeekFileViewModel = Connect.Client.SeekIntegration.ViewModels.SeekFileViewModel;

namespace elraRo.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Interaction logic for ProductView.xaml
    /// </summary>
    public partial class ProductView : UserControl, IClientView, IDisposable
    {
        /// <summary>
        /// Pane instances are reused for the control's lifetime; changing tabs only changes which
        /// one is ViewHost.Child.
        /// </summary>
        private ProductDescriptionView m_descView;
        private ProductSpecView m_specView;
        private ProductFilesView m_filesView;
        private SeekHomeViewModel m_viewModel;
        private ViewSupportedViewOptions m_supportedViewOptions;

        /// <summary>
        /// The panes are built before any data exists, so they have no DataContext until the view
        /// model reports entries or the product view is activated. The description pane is shown
        /// first even though no tab is selected yet.
        /// </summary>
        public ProductView(SeekHomeViewModel viewModel)
        {
            InitializeComponent();

            m_descView = new ProductDescriptionView();
            m_specView = new ProductSpecView();
            m_filesView = new ProductFilesView();

            DescListBoxItem.Content = Connect.Client.SeekIntegration.Resources.Resources.ProductDescriptionButtonText;
            SpecListBoxItem.Content = Connect.Client.SeekIntegration.Resources.Resources.ProductTypesSpecsButtonText;
            FilesListBoxItem.Content = Connect.Client.SeekIntegration.Resources.Resources.ProductFilesButtonText;

            ViewHost.Child = m_descView;

            m_viewModel = viewModel;

            ViewManager.ViewTypeChanged += new EventHandler(ViewTypeChangedEventHandler);

            // listen to view model property changed, make sure view is notified by view model after 
            // users doing search
            m_viewModel.PropertyChanged += m_viewModel_PropertyChanged;
        }

        /// <summary>
        /// Removing a handler with a new delegate works because delegates to the same method and
        /// target compare equal. The pane and view model fields are null afterwards.
        /// </summary>
        public void Dispose()
        {
            ViewManager.ViewTypeChanged -= new EventHandler(ViewTypeChangedEventHandler);
            //stop listening to view model after view model is not needed
            m_viewModel.PropertyChanged -= m_viewModel_PropertyChanged;

            m_descView = null;
            m_specView = null;
            m_filesView = null;
            m_viewModel = null;
        }

        public void ViewTypeChangedEventHandler(object sender, EventArgs e)
        {
            // Runs on every view switch but acts only when the product view has just become
            // current. It resets to the description tab and rebinds all panes from Entries[0].
            if (ViewManager.GetCurrentViewType() == ViewManager.SeekViewType.Product)
            {
                // Selecting this item raises ListBox_SelectionChanged, which puts the description
                // pane back into ViewHost.
                DescListBoxItem.IsSelected = true;

                // Description binds to the whole entry, specs to its Item, and files to a wrapper
                // over its Links. With no entries (null or empty) every pane gets null.
                bool hasEntries = m_viewModel.Entries != null && m_viewModel.Entries.Count > 0;
                m_descView.DataContext = hasEntries ?
                    m_viewModel.Entries[0] : null;

                m_specView.DataContext = hasEntries ?
                    m_viewModel.Entries[0].Item : null;

                m_filesView.DataContext = hasEntries ?
                    new SeekFileViewModel(m_viewModel.Entries[0].Links) : null;

                // The no-description message appears only when an entry exists and its Summary is
                // null or empty; with no entries it stays hidden.
                m_descView.NoDescriptionTextBlock.Visibility = (hasEntries && string.IsNullOrEmpty(m_viewModel.Entries[0].Summary)) ?
                    Visibility.Visible : Visibility.Hidden;

                // to make sure the "no specs" message only displayed after spec data loaded
                m_specView.NoSpecsTextBlock.Visibility = hasEntries && m_viewModel.Entries[0].Item != null &&
                    m_viewModel.Entries[0].Item.NormalizedAttributes.Count > 0 ? Visibility.Hidden : Visibility.Visible;

                // Example: one entry whose Item has 3 NormalizedAttributes hides the message and
                // shows the list. A null Item or zero attributes does the reverse.
                m_specView.ProductSpecsListView.Visibility = m_specView.NoSpecsTextBlock.Visibility == Visibility.Hidden ?
                    Visibility.Visible : Visibility.Hidden;

                // The files pane holds the SeekFileViewModel built just above. Its link count is
                // copied to the shared view model's TotalHits, and the file list and the empty
                // message are kept mutually exclusive.
                if (m_filesView.DataContext != null && m_filesView.DataContext is SeekFileViewModel)
                {
                    SeekFileViewModel fileViewModel = m_filesView.DataContext as SeekFileViewModel;
                    m_viewModel.TotalHits = (fileViewModel.CurrentLinks != null) ? fileViewModel.CurrentLinks.Count : 0;
                    m_filesView.NoFilesTextBlock.Visibility = (fileViewModel.CurrentLinks != null && fileViewModel.CurrentLinks.Count > 0) ? Visibility.Hidden : Visibility.Visible;
                    m_filesView.MainListBox.Visibility = m_filesView.NoFilesTextBlock.Visibility == Visibility.Hidden ?
                            Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Routes on the x:Name of the selected ListBoxItem, so renaming an item in the XAML
            // needs the matching case here. A null selection leaves the current pane in place.
            ListBoxItem selectedItem = (sender as ListBox).SelectedItem as ListBoxItem;
            if (selectedItem == null) return;
            switch (selectedItem.Name)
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

        private void m_viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Entries":
                    {
                        // Null and empty Entries both count as no product.
                        bool hasEntries = m_viewModel.Entries != null && m_viewModel.Entries.Count > 0;

                        this.DataContext = hasEntries ? m_viewModel.Entries[0] : null;

                        if (ProductImageBorder != null)
                        {
                            // The image border and its tooltip are each given the same entry
                            // explicitly.
                            ProductImageBorder.DataContext = hasEntries ? m_viewModel.Entries[0] : null;

                            if (ProductImageBorder.ToolTip != null)
                                (ProductImageBorder.ToolTip as ToolTip).DataContext = hasEntries ? m_viewModel.Entries[0] : null;
                        }

                        // Rebinds the panes the same way ViewTypeChangedEventHandler does but
                        // leaves the empty-state messages as they were; those are recalculated
                        // only when the product view is activated.
                        m_descView.DataContext = hasEntries ? m_viewModel.Entries[0] : null;
                        m_specView.DataContext = hasEntries ? m_viewModel.Entries[0].Item : null;
                        m_filesView.DataContext = hasEntries ? new SeekFileViewModel(m_viewModel.Entries[0].Links) : null;
                    }
                    break;
                case "LastBrowseUrl":
                    // A null or empty URL keeps the previous link. A string that is not an
                    // absolute URI makes the Uri constructor throw.
                    if (!string.IsNullOrEmpty(m_viewModel.LastBrowseUrl))
                        ViewOnSiteControl.ViewOnSiteUri = new Uri(m_viewModel.LastBrowseUrl);
                    break;
            }
        }

        public string ViewName
        {
            get { return "AutodeskSeek.ProductView"; }
        }

        public ViewSupportedViewOptions SupportedViewOptions
        {
            get
            {
                // Created on first access and reused afterwards.
                if (m_supportedViewOptions == null)
                    m_supportedViewOptions = new ViewSupportedViewOptions(false, null, null, false, false, null);

                return m_supportedViewOptions;
            }
        }
    }
}
