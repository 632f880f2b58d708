/*
 * Code-behind for the products grid in detail view. It displays a SeekHomeViewModel's results and
 * keeps a page navigator and a view-on-site link in step with the view model's paging and URL
 * properties. It opens a product on Enter or double-click. The constructor subscribes to
 * ViewManager.ViewTypeChanged and the view model's PropertyChanged, and Dispose removes both
 * handlers. The sort column and direction the user picks are remembered and reapplied when the
 * products view becomes current again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Connect.Client.ClientContract;
using Connect.Client.ClientFramework.Currency.Interfaces;
using Connect.Client.ClientContract.ViewModels;
using Connect.Client.ProviderFramework;
using Connect.Client.SeekIntegration.Commands.CommandData;
using Connect.Client.SeekIntegration.Configuration;
using Connect.Client.SeekIntegration.Resources;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Utils;
using Connect.Client.SeekIntegration.ViewModels;
using System.ComponentModel;

namespace Connect.Client.SeekIntegration.Controls
{
    /// <summary>
    /// The DataGrid control to display search results in detail view.
    /// </summary>
    public partial class ProductsDetailView : UserControl, IClientView, IDisposable
    {
        /// <summary>
        /// Set in the constructor and cleared by Dispose; handlers use it without null checks, so
        /// they must not run after Dispose.
        /// </summary>
        private SeekHomeViewModel m_viewModel;
        /// <summary>
        /// Built lazily on the first read of SupportedViewOptions.
        /// </summary>
        private ViewSupportedViewOptions m_supportedViewOptions;

        /// <summary>
        /// The last column sorted and its direction; sortColumn stays null until the first sort,
        /// and ViewTypeChangedEventHandler then reapplies both.
        /// </summary>
        private DataGridColumn sortColumn;
        private ListSortDirection currentSortDirection;

        public ProductsDetailView(SeekHomeViewModel viewModel)
        {
            this.InitializeComponent();
            m_viewModel = viewModel;

            // ViewTypeChanged is reached through the type name, so this subscription keeps the
            // control referenced until Dispose removes it.
            ViewManager.ViewTypeChanged += this.ViewTypeChangedEventHandler;
            viewModel.PropertyChanged += this.viewModel_PropertyChanged;
        }

        public void Dispose()
        {
            ViewManager.ViewTypeChanged -= this.ViewTypeChangedEventHandler;
            m_viewModel.PropertyChanged -= this.viewModel_PropertyChanged;
            m_viewModel = null;
        }

        /// <summary>
        /// Acts only when the products view is current: it rebinds the page navigator, refreshes
        /// its visibility and its "page N of M" text, reapplies any remembered sort, and in Details
        /// mode scrolls the selected entry into view.
        /// </summary>
        public void ViewTypeChangedEventHandler(object sender, EventArgs e)
        {
            if (ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Products)
            {
                return;
            }

            this.MyPageNavigator.DataContext = m_viewModel.PageNavigatorViewModel;

            this.ResetPageNavigatorVisibility();
            this.ResetPageNavigatorDisplayInfo();
            if (null != sortColumn)
            {
                sortColumn.SortDirection = currentSortDirection;
                // The cast relies on the default view of ItemsSource being a ListCollectionView,
                // which WPF creates for IList sources.
                var view = (ListCollectionView)CollectionViewSource.GetDefaultView(MainDataGrid.ItemsSource);
                view.CustomSort = new Utils.SeekProductsCustomGridSort(currentSortDirection, sortColumn);
            }

            if (Connect.Client.ClientContract.ViewIdentifierEnum.Details == ViewManager.CurrentViewIdentifier && this.m_viewModel.SelectedEntry != null)
            {
                // Scrolling is deferred to Loaded priority so the grid has generated its rows
                // after the view switch before ScrollIntoView runs.
                this.Dispatcher.BeginInvoke(new System.Windows.Threading.DispatcherOperationCallback(this.ScrollItemsIntoView), System.Windows.Threading.DispatcherPriority.Loaded, new object[] { this.m_viewModel.SelectedEntry });
            }
        }

        /// <summary>
        /// Selects and scrolls to the entry, ignoring any failure; the null return only satisfies
        /// DispatcherOperationCallback.
        /// </summary>
        private object ScrollItemsIntoView(object item)
        {
            try
            {
                this.MainDataGrid.SelectedItem = item;
                this.MainDataGrid.ScrollIntoView(item);
            }
            catch { }

            return null;
        }


        private void ResetPageNavigatorDisplayInfo()
        {
            // CurrentPage is zero-based, so page index 0 of 3 pages is shown as page 1 of 3
            // through the PageNofM format.
            m_viewModel.PageNavigatorViewModel.CurrentPageDisplayInfo = string.Format(Connect.Client.SeekIntegration.Resources.Resources.PageNofM, m_viewModel.CurrentPage + 1, m_viewModel.TotalPages);
        }

        private void ResetPageNavigatorVisibility()
        {
            // Example: with a page size of 20, 20 hits hide the navigator and 21 hits show it.
            if (m_viewModel.TotalHits > SeekConfiguration.Instance.SearchPageSize)
            {
                this.MyPageNavigator.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.MyPageNavigator.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        #region event handler
        private void MainDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter on a row opens that product just as a double-click does, and the key is
                // marked handled so the grid does not also act on it.
                if (e.Key == Key.Return)
                {
                    // The wait cursor is cleared in finally, so it is reset on the early returns
                    // and when DoBrowse throws.
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {

                        DataGridRow row = DependencyDataGridRow(e.OriginalSource as DependencyObject);
                        if (row == null || !(row.DataContext is Entry))
                        {
                            // An early return leaves e.Handled false, so the grid still processes
                            // the key.
                            return;
                        }
                        Entry entry = row.DataContext as Entry;
                        if (entry == null)
                        {
                            return;
                        }

                        // The breadcrumb uses the entry title for both labels, carries the entry
                        // link, and wraps the entry in a SeekBreadcrumb that targets the
                        // single-product view.
                        this.m_viewModel.DoBrowse(new BreadcrumbData(entry.Title, entry.Link, entry.Title, new SeekBreadcrumb(entry, Connect.Client.SeekIntegration.Utils.ViewManager.SeekViewType.Product)), true);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }

                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ContentExplorerSharedApplication.HandleException(ex);
            }
        }

        private void MainDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                try
                {
                    // A double-click made while the right button is held opens nothing.
                    if (e.RightButton == MouseButtonState.Pressed)
                    {
                        return;
                    }

                    // Unlike the Enter path, this lookup also accepts a ContentPresenter whose
                    // DataContext is an Entry.
                    Entry selectedEntry = GetSelectedEntry(e.OriginalSource as DependencyObject);

                    if (selectedEntry == null)
                    {
                        return;
                    }

                    this.m_viewModel.DoBrowse(new BreadcrumbData(selectedEntry.Title, selectedEntry.Link, selectedEntry.Title, new SeekBreadcrumb(selectedEntry, Connect.Client.SeekIntegration.Utils.ViewManager.SeekViewType.Product)), true);
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception ex)
            {
                ContentExplorerSharedApplication.HandleException(ex);
            }
        }

        /// <summary>
        /// Climbs visual parents until a DataGridRow is reached, and returns null once the root is
        /// passed.
        /// </summary>
        private DataGridRow DependencyDataGridRow(DependencyObject dep)
        {
            while (dep != null && !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            return dep as DataGridRow;
        }

        /// <summary>
        /// Walks up from dep and returns the first Entry found as the DataContext of a DataGridRow
        /// or a ContentPresenter, whichever comes first; it returns null once the root is passed.
        /// </summary>
        private Entry GetSelectedEntry(DependencyObject dep)
        {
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
            // Only the first newly added item is kept; a change that only removes items leaves
            // SelectedEntry unchanged.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                this.m_viewModel.SelectedEntry = e.AddedItems[0] as Entry;
            }
        }

        /// <summary>
        /// Mirrors view-model changes onto the view. The navigator actions are copied to
        /// PageNavigatorViewModel, paging properties refresh the navigator text and visibility, and
        /// URL properties recompute the view-on-site link.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Hits":
                    this.ResetPageNavigatorVisibility();
                    break;
                case "NextPageAction":
                    m_viewModel.PageNavigatorViewModel.NextPageAction = m_viewModel.NextPageAction;
                    break;
                case "PreviousPageAction":
                    m_viewModel.PageNavigatorViewModel.PreviousPageAction = m_viewModel.PreviousPageAction;
                    break;
                case "CurrentPage":
                    this.ResetPageNavigatorDisplayInfo();
                    // Example: page index 2 with a page size of 20 appends "&startIndex=40"; the
                    // browse URL is preferred over the search URL.
                    string tmpUrlSuffix = "&startIndex=" + (m_viewModel.CurrentPage * SeekConfiguration.Instance.SearchPageSize).ToString();
                    if (!string.IsNullOrEmpty(m_viewModel.LastBrowseUrl))
                    {
                        this.ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastBrowseUrl + tmpUrlSuffix);
                    }
                    else if (!string.IsNullOrEmpty(m_viewModel.LastSearchUrl))
                    {
                        this.ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastSearchUrl + tmpUrlSuffix);
                    }
                    break;
                case "TotalPages":
                    this.ResetPageNavigatorDisplayInfo();
                    break;
                case "ViewIconSize":
                    SetViewIconSizeFromViewModel(m_viewModel.ViewIconSize, true);
                    break;
                case "LastBrowseUrl":
                    // An empty URL leaves the previous view-on-site link in place.
                    if (!string.IsNullOrEmpty(m_viewModel.LastBrowseUrl))
                    {
                        this.ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastBrowseUrl);
                    }
                    break;
                case "LastSearchUrl":
                    if (!string.IsNullOrEmpty(m_viewModel.LastSearchUrl))
                    {
                        this.ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastSearchUrl);
                    }
                    break;
                case "TotalHits":
                    if (m_viewModel.TotalHits == 0)
                    {
                        this.NoProductsTextBlock.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        // Hidden rather than Collapsed keeps the text block's layout space while
                        // there are results.
                        this.NoProductsTextBlock.Visibility = System.Windows.Visibility.Hidden;
                    }
                    break;
            }
        }

        private void SetViewIconSizeFromViewModel(double viewIconSize, bool refreshView)
        {
            // Example: an icon size of 50 gives a thumbnail column 70 wide.
            this.ThumbnailDataGridTemplateColumn.Width = viewIconSize + 20;
        }

        private void ProductDetailViewControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies the icon size present at load, since PropertyChanged reports only later
            // changes.
            SetViewIconSizeFromViewModel(m_viewModel.ViewIconSize, true);
        }
        #endregion

        #region IClientView
        public string ViewName
        {
            get
            {
                return "AutodeskSeek.ProductDetailView";
            }
        }

        public ViewSupportedViewOptions SupportedViewOptions
        {
            get
            {
                // Created once and then cached; its defaults are Details view, 50-pixel icons, and
                // column headers and text labels turned on.
                if (null == m_supportedViewOptions)
                {
                    ViewOptionsSetting defaultViewSetting = new ViewOptionsSetting();
                    defaultViewSetting.ViewIconSize = 50;
                    defaultViewSetting.ViewIdentifier = ViewIdentifierEnum.Details;
                    defaultViewSetting.IsViewColumnHeadersOn = true;
                    defaultViewSetting.IsViewTextLabelsOn = true;

                    m_supportedViewOptions = new ViewSupportedViewOptions(true, new ViewIdentifierEnum[] { default(ViewIdentifierEnum), ViewIdentifierEnum.Details }, null, true, false, defaultViewSetting);
                }
                return m_supportedViewOptions;
            }
        }
        #endregion

        #region SeekProductContextMenu
        /// <summary>
        /// Stores the entry under the pointer as SelectedEntry, and suppresses the menu when there
        /// is none or CalcProductCommandAvailability returns false.
        /// </summary>
        private void SeekProductContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                this.m_viewModel.SelectedEntry = this.GetSelectedProduct(e.OriginalSource as DependencyObject);
                if (null == this.m_viewModel.SelectedEntry || false == this.m_viewModel.CalcProductCommandAvailability())
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ContentExplorerSharedApplication.HandleException(ex);
            }
        }

        private Entry GetSelectedProduct(DependencyObject obj)
        {
            // When the source is not inside a cell, a source that is the ScrollViewer itself
            // clears the selection; in both of these cases the grid takes focus and null is
            // returned.
            DataGridCell cell = DependencyDataGridCell(obj);
            if (null == cell)
            {
                if (obj is ScrollViewer)
                {
                    this.MainDataGrid.SelectedItem = null;
                }
                this.MainDataGrid.Focus();
                return null;
            }

            if (!cell.HasContent || cell.Content == null)
            {
                return null;
            }

            // Only a cell whose content is a ContentPresenter yields an entry; other cell content
            // returns null.
            ContentPresenter presenter = cell.Content as ContentPresenter;
            if (null != presenter)
            {
                return presenter.Content as Entry;
            }
            return null;
        }

        private DataGridCell DependencyDataGridCell(DependencyObject dep)
        {
            while (dep != null && !(dep is DataGridCell))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            return dep as DataGridCell;
        }

        private void SeekProductContextMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem clickedMenu = e.OriginalSource as MenuItem;
                IClientCommand cmd = clickedMenu.Tag as IClientCommand;

                // The command receives the view model together with the entry chosen when the menu
                // opened.
                cmd.Execute(new SeekProductListCommandData(this.m_viewModel, this.m_viewModel.SelectedEntry));
            }
            catch (Exception ex)
            {
                ContentExplorerSharedApplication.HandleException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Replaces the configured API base URL with the web base URL; a URL without the API base
        /// is kept as is, and a result that is not an absolute URI makes the Uri constructor throw.
        /// </summary>
        private static Uri GetViewOnSiteUri(string url)
        {
            return new Uri(url.Replace(Connect.Client.SeekIntegration.Configuration.SeekConfiguration.Instance.SearchApiUrl, Connect.Client.SeekIntegration.Configuration.SeekConfiguration.Instance.SearchWebUrl));
        }

        /// <summary>
        /// Toggles the clicked column: an unsorted or descending column becomes ascending, and an
        /// ascending one becomes descending. It applies SeekProductsCustomGridSort and remembers
        /// the column and direction for ViewTypeChangedEventHandler. It marks the event handled so
        /// the grid's built-in sort does not run.
        /// </summary>
        private void MainDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            DataGridColumn column = e.Column;
            ListSortDirection newSortDirection = column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            column.SortDirection = newSortDirection;

            var view = (ListCollectionView)CollectionViewSource.GetDefaultView(MainDataGrid.ItemsSource);
            view.CustomSort = new Utils.SeekProductsCustomGridSort(newSortDirection, column);
            sortColumn = column;
            currentSortDirection = newSortDirection;
            e.Handled = true;
        }
    }
}
