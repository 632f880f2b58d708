/*
 * Code-behind for a data grid of product entries, driven by the SeekHomeViewModel passed to the
 * constructor. It listens to ViewManager view-type changes and to the view model's
 * PropertyChanged, and keeps the page navigator, the no-products text, the thumbnail column width
 * and the view-on-site link in step with the model. A double-click or Enter on a row browses into
 * that product through DoBrowse with a breadcrumb. The context menu handlers set SelectedEntry and
 * run the command in the clicked item's Tag. Sorting uses a custom comparer whose column and
 * direction are kept in fields and applied again when the Products view is shown. Dispose detaches
 * both subscriptions and clears the view model reference.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Connect.Client.ClientContract;
using elraRo.Client.SeekIntegration.ViewModels;
using elraRo.Client.SeekIntegration.SeekServiceProxy;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Resources;
using Connect.Client.Utilities;
using elraRo.Client.SeekIntegration.Commands.CommandData;
using Connect.Client.SeekIntegration.Configuration;
using Microsoft.Windows.Controls;
using System.ComponentModel;
using elraRo.Client.SeekIntegration.Utils;
using Connectivity.Request.VDrive.Command;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridSortingEventArgs = System.Windows.Controls.DataGridSortingEventArgs;

namespace elraRo.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Interaction logic for ProductsDetailView.xaml
    /// </summary>
    public partial class ProductsDetailView : UserControl, IClientView, IDisposable
    {
        /// <summary>
        /// Set once in the constructor and cleared by Dispose.
        /// </summary>
        private SeekHomeViewModel m_viewModel;
        /// <summary>
        /// Built lazily on the first read of SupportedViewOptions.
        /// </summary>
        private ViewSupportedViewOptions m_supportedViewOptions;

        public ProductsDetailView(SeekHomeViewModel viewModel)
        {
            this.InitializeComponent();
            this.m_viewModel = viewModel;
            // The event is reached through the type rather than an instance, so this subscription
            // lasts until Dispose removes it.
            ViewManager.ViewTypeChanged += ViewTypeChangedEventHandler;
            viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);
        }

        public void Dispose()
        {
            ViewManager.ViewTypeChanged -= ViewTypeChangedEventHandler;
            // Removing a freshly created delegate works because delegates compare equal by target
            // and method.
            this.m_viewModel.PropertyChanged -= new PropertyChangedEventHandler(viewModel_PropertyChanged);
            this.m_viewModel = null;
        }

        public void ViewTypeChangedEventHandler(object sender, EventArgs e)
        {
            // View changes to any view type other than Products are ignored.
            if (ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Products)
            {
                return;
            }
            // The navigator is bound again to the view model's navigator each time the Products
            // view is shown, and its visibility and page text are then recomputed.
            MyPageNavigator.DataContext = this.m_viewModel.PageNavigatorViewModel;
            this.ResetPageNavigatorVisibility();
            this.ResetPageNavigatorDisplayInfo();
            // When a sort was chosen earlier in MainDataGrid_Sorting, its direction and comparer
            // are set again on the column and on the grid's default collection view.
            if (sortColumn != null)
            {
                sortColumn.SortDirection = currentSortDirection;
                ListCollectionView collectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(this.MainDataGrid.ItemsSource);
                collectionView.CustomSort = new SeekProductsCustomGridSort(currentSortDirection, sortColumn);
            }
            if (ViewManager.CurrentViewIdentifier == ViewIdentifierEnum.Details && m_viewModel.SelectedEntry != null)
            {
                // Scrolling is queued at Loaded priority, so it runs after the dispatcher's
                // pending data-binding and render work for the newly shown grid.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
                    new DispatcherOperationCallback(this.ScrollItemsIntoView),
                    m_viewModel.SelectedEntry);
            }
        }

        #region Private Methods
        /// <summary>
        /// Selects the entry and brings it into view; it is called only through the dispatcher
        /// callback queued in ViewTypeChangedEventHandler.
        /// </summary>
        private object ScrollItemsIntoView(object item)
        {
            MainDataGrid.SelectedItem = item;
            MainDataGrid.ScrollIntoView(item);
            return null;   // just because my delegate returns object
        }

        private void ResetPageNavigatorDisplayInfo()
        {
            // CurrentPage is zero-based, so page index 0 out of 5 pages is formatted as page 1 of
            // 5 through the PageNofM resource.
            m_viewModel.PageNavigatorViewModel.CurrentPageDisplayInfo =
                string.Format(Connect.Client.SeekIntegration.Resources.Resources.PageNofM, m_viewModel.CurrentPage + 1, m_viewModel.TotalPages);
        }

        private void ResetPageNavigatorVisibility()
        {
            // The navigator shows only when the hits exceed one page; with a page size of 20, 20
            // hits hide it and 21 hits show it.
            if (this.m_viewModel.TotalHits > SeekConfiguration.Instance.SearchPageSize)
                this.MyPageNavigator.Visibility = Visibility.Visible;
            else
                this.MyPageNavigator.Visibility = Visibility.Collapsed;
        }

        private void MainDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    // The wait cursor covers the browse, and the inner finally restores it even
                    // after an early return or an exception.
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {

                        DataGridRow row = DependencyDataGridRow(e.OriginalSource as DependencyObject);
                        // Enter pressed outside a row bound to an Entry returns before Handled is
                        // set, so the grid's own Enter handling still runs.
                        if (row == null || !(row.DataContext is Entry))
                        {
                            return;
                        }

                        Entry entry = row.DataContext as Entry;
                        if (entry == null)
                        {
                            return;
                        }
                        // The product title and link form the breadcrumb, with a SeekBreadcrumb
                        // recording the entry and the Product view type; the same call is made
                        // from the double-click handler.
                        m_viewModel.DoBrowse(new Connect.Client.ClientContract.ViewModels.BreadcrumbData(entry.Title, entry.Link,
                            entry.Title, new SeekBreadcrumb(entry, ViewManager.SeekViewType.Product)), true);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                    // The key is marked handled only after a browse attempt, so the grid's own
                    // Enter handling does not also run.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        private void MainDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                try
                {
                    // A double-click made while the right button is held is ignored.
                    if (e.RightButton == MouseButtonState.Pressed)
                    {
                        return;
                    }
                    // Unlike the Enter path, this lookup also accepts a ContentPresenter bound to
                    // an Entry, not only a DataGridRow.
                    Entry entry = this.GetSelectedEntry(e.OriginalSource as DependencyObject);
                    if (entry == null)
                    {
                        return;
                    }
                    m_viewModel.DoBrowse(new Connect.Client.ClientContract.ViewModels.BreadcrumbData(entry.Title, entry.Link,
                        entry.Title, new SeekBreadcrumb(entry, ViewManager.SeekViewType.Product)),true);
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        private DataGridRow DependencyDataGridRow(DependencyObject dep)
        {
            // Climbs parents until it reaches a DataGridRow or the root, and returns null if it
            // reaches the root.
            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            return dep as DataGridRow;
        }

        private Entry GetSelectedEntry(DependencyObject dep)
        {
            // Checks ancestors from the nearest outward and stops at the first DataGridRow or
            // ContentPresenter whose DataContext is an Entry; returns null when the walk reaches
            // the root without a match.
            Entry selectedEntry = null;
            while (dep != null)
            {

                DataGridRow dataGridRow = dep as DataGridRow;
                if (dataGridRow != null && dataGridRow.DataContext is Entry)
                {
                    selectedEntry = dataGridRow.DataContext as Entry;
                    break;
                }

                ContentPresenter contentPresenter = dep as ContentPresenter;
                if (contentPresenter != null && contentPresenter.DataContext is Entry)
                {
                    selectedEntry = contentPresenter.DataContext as Entry;
                    break;
                }
                dep = VisualTreeHelper.GetParent(dep);
            }
            return selectedEntry;
        }

        private void MainDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly added item is stored; a change that only removes items leaves
            // SelectedEntry as it was.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                this.m_viewModel.SelectedEntry = e.AddedItems[0] as Entry;
            }
        }

        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as literal strings, so a renamed view model property
            // would silently stop updating this view.
            switch (e.PropertyName)
            {
                case "Hits":
                    // Both Hits and AutomaticPaging recompute the navigator visibility, which
                    // reads TotalHits.
                    this.ResetPageNavigatorVisibility();
                    break;

                case "AutomaticPaging":
                    this.ResetPageNavigatorVisibility();
                    break;

                case "NextPageAction":
                    // The paging actions are copied onto the navigator's view model whenever the
                    // home view model replaces them.
                    this.m_viewModel.PageNavigatorViewModel.NextPageAction = this.m_viewModel.NextPageAction;
                    break;

                case "PreviousPageAction":
                    this.m_viewModel.PageNavigatorViewModel.PreviousPageAction = this.m_viewModel.PreviousPageAction;
                    break;

                case "CurrentPage":
                    this.ResetPageNavigatorDisplayInfo();
                    // The link follows the current page: with a page size of 20 and CurrentPage 2,
                    // "&startIndex=40" is appended to the last browse URL, or to the last search
                    // URL when no browse URL is set.
                    string extensionUrl = "&startIndex=" + (this.m_viewModel.CurrentPage * SeekConfiguration.Instance.SearchPageSize).ToString();                    
                    if (!string.IsNullOrEmpty(m_viewModel.LastBrowseUrl))
                        this.ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastBrowseUrl + extensionUrl);
                    else if (!string.IsNullOrEmpty(m_viewModel.LastSearchUrl))
                        this.ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastSearchUrl + extensionUrl);
                    break;

                case "TotalPages":
                    this.ResetPageNavigatorDisplayInfo();
                    break;

                case "ViewIconSize":
                    this.SetViewIconSizeFromViewModel(this.m_viewModel.ViewIconSize, true);
                    break;

                case "LastBrowseUrl":
                    // The browse and search URL cases each overwrite the link, so whichever URL
                    // changed last decides the view-on-site target.
                    if (!string.IsNullOrEmpty(m_viewModel.LastBrowseUrl))
                        this.ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastBrowseUrl);
                    break;

                case "LastSearchUrl":
                    if (!string.IsNullOrEmpty(m_viewModel.LastSearchUrl))
                        this.ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastSearchUrl);
                    break;

                case "TotalHits":
                    // Hidden, not Collapsed, keeps the text block's layout space reserved when
                    // products are present.
                    if (this.m_viewModel.TotalHits == 0)
                        this.NoProductsTextBlock.Visibility = Visibility.Visible;
                    else
                        this.NoProductsTextBlock.Visibility = Visibility.Hidden;
                    break;

            }
        }

        private void SetViewIconSizeFromViewModel(double viewIconSize, bool refreshView)
        {
            // The column is 20 wider than the icon, so the default icon size of 50 gives a width
            // of 70.
            this.ThumbnailDataGridTemplateColumn.Width = viewIconSize + 20;
        }

        private void ProductDetailViewControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies the icon size that is current at load time; later changes arrive through the
            // ViewIconSize notification.
            this.SetViewIconSizeFromViewModel(this.m_viewModel.ViewIconSize, true);
        }

        void SeekProductContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                // SelectedEntry is replaced each time the menu opens and becomes null when the
                // pointer is not over a cell.
                this.m_viewModel.SelectedEntry = this.GetSelectedProduct(e.OriginalSource as DependencyObject);
                if (this.m_viewModel.SelectedEntry == null || !m_viewModel.CalcProductCommandAvailability())
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        /// <summary>
        /// Returns the Entry shown by the ContentPresenter of the DataGridCell that contains obj.
        /// When no cell is found, the grid receives focus and null is returned; if the source is a
        /// ScrollViewer, as on empty grid space, the grid selection is cleared first.
        /// </summary>
        private Entry GetSelectedProduct(DependencyObject obj)
        {
            DataGridCell dataGridCell = DependencyDataGridCell(obj);
            if (dataGridCell == null)
            {
                if (obj is ScrollViewer)
                {
                    this.MainDataGrid.SelectedItem = null;
                }
                MainDataGrid.Focus();
                return null;
            }
            if (!dataGridCell.HasContent || dataGridCell.Content == null)
            {
                return null;
            }
            ContentPresenter contentPresenter = dataGridCell.Content as ContentPresenter;
            if (contentPresenter != null)
            {
                return contentPresenter.Content as Entry;
            }
            return null;
        }

        private DataGridCell DependencyDataGridCell(DependencyObject dep)
        {
            // Climbs parents until it reaches a DataGridCell or the root.
            while ((dep != null) && !(dep is DataGridCell))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            return dep as DataGridCell;
        }

        void SeekProductContextMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem handledClick = e.OriginalSource as MenuItem;
                VDriveCommand vdriveCommand = handledClick.Tag as VDriveCommand;
                // The command receives both the view model and the SelectedEntry stored when the
                // menu opened, wrapped in SeekProductListCommandData.
                vdriveCommand.Execute(new SeekProductListCommandData(m_viewModel, this.m_viewModel.SelectedEntry));
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }
        #endregion Private Methods


        #region Public Properties
        public string ViewName
        {
            get
            {
                // A fixed identifier string for this view.
                return "AutodeskSeek.ProductDetailView";
            }
        }

        public ViewSupportedViewOptions SupportedViewOptions
        {
            get
            {
                // These defaults are built on every read, but they are only used by the first
                // read, which creates the cached options.
                var defaultViewOptions = new ViewOptionsSetting()
                {
                    ViewIconSize = 50,
                    ViewIdentifier = ViewIdentifierEnum.Details,
                    IsViewColumnHeadersOn = true,
                    IsViewTextLabelsOn = true,
                };
                if (m_supportedViewOptions == null)
                {
                    m_supportedViewOptions = new ViewSupportedViewOptions(true,
                        new[] { default(ViewIdentifierEnum), ViewIdentifierEnum.Details }, null, false, false, defaultViewOptions);
                }
                return m_supportedViewOptions;
            }
        }
        #endregion Public Properties

        private Uri GetViewOnSiteUri(string url)
        {
            // Turns an API URL into a web URL by replacing the configured SearchApiUrl text with
            // SearchWebUrl; a URL without that text is left unchanged. The Uri constructor throws
            // if the result is not an absolute URI.
            return new Uri(url.Replace(SeekConfiguration.Instance.SearchApiUrl, SeekConfiguration.Instance.SearchWebUrl));
        }

        private void MainDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            DataGridColumn column = e.Column;

            // Toggle sort direction between ascending and descending with each click on column
            ListSortDirection newDir = column.SortDirection == null || column.SortDirection != ListSortDirection.Ascending ?
                ListSortDirection.Ascending : ListSortDirection.Descending;
            // Any state other than Ascending, including unsorted, becomes Ascending, so the first
            // click sorts ascending and the second sorts descending.
            column.SortDirection = newDir;

            ListCollectionView collectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(this.MainDataGrid.ItemsSource);
            // The custom comparer replaces the grid's default sort, and Handled on the last line
            // stops the grid from sorting on its own.
            collectionView.CustomSort = new SeekProductsCustomGridSort(newDir, column);

            //Track the last selected sorted column
            sortColumn = column;
            // The column and direction kept here are read by ViewTypeChangedEventHandler to
            // restore the sort.
            currentSortDirection = newDir;
            e.Handled = true;
        }


        //Track the last selected sorting column
        private System.Windows.Controls.DataGridColumn sortColumn;

        //Track the last global sorting direction
        private ListSortDirection currentSortDirection;
    }
}
