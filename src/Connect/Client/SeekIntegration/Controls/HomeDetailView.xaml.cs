/*
 * A WPF data grid for the Seek home list. It opens an entry when the user presses Enter or
 * double-clicks, by asking the view model to browse to it, keeps the view model's SelectedEntry in
 * step with grid selection and context-menu clicks, and applies a custom sort that it remembers.
 * The constructor subscribes to ViewManager.ViewTypeChanged and to the view model's
 * PropertyChanged, and Dispose removes both handlers. When the view type returns to Home, the
 * stored sort is reapplied and the selected entry is scrolled into view. SeekConfiguration must be
 * initialized before construction, because its Instance getter throws otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Connect.Client.ClientContract;
using Connect.Client.ClientContract.ViewModels;
using Connect.Client.ClientFramework.Currency.Interfaces;
using Connect.Client.ProviderFramework;
using Connect.Client.SeekIntegration.Commands.CommandData;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Utils;
using Connect.Client.SeekIntegration.ViewModels;

namespace Connect.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Interaction logic for HomeDetailView.xaml
    /// </summary>
    public partial class HomeDetailView : IClientView, IDisposable
    {
        /// <summary>
        /// Set to null by Dispose, so no handler that reads it should run after disposal.
        /// </summary>
        SeekHomeViewModel m_viewModel;
        private ViewSupportedViewOptions m_supportedViewOptions;
        /// <summary>
        /// The last column and direction chosen in MainDataGrid_Sorting. The column stays null
        /// until the user first sorts, and until then ViewTypeChangedEventHandler skips reapplying
        /// a sort.
        /// </summary>
        private  DataGridColumn sortColumn;
        private  ListSortDirection currentSortDirection;

        public HomeDetailView(SeekHomeViewModel viewModel)
        {
            InitializeComponent();
            m_viewModel = viewModel;
            ViewManager.ViewTypeChanged += ViewTypeChangedEventHandler;
            viewModel.PropertyChanged += viewModel_PropertyChanged;
            // RootUrl comes from the configuration file or the built-in default. The Uri
            // constructor throws if the value is not a valid absolute URI.
            ViewOnSiteControl.ViewOnSiteUri = new Uri(Configuration.SeekConfiguration.Instance.RootUrl);
        }

        #region IClientView Members

        public string ViewName
        {
            get { return "AutodeskSeek.SeekHomeDetailView"; }
        }

        public ViewSupportedViewOptions SupportedViewOptions
        {
            get
            {
                // Built on first access and cached, so every caller gets the same instance.
                if (m_supportedViewOptions == null)
                {
                    ViewOptionsSetting defaultViewOptions = new ViewOptionsSetting()
                    {
                        ViewIconSize = 50.0,
                        ViewIdentifier = ViewIdentifierEnum.Details,
                        IsViewColumnHeadersOn = true,
                        IsViewTextLabelsOn = true
                    };
                    m_supportedViewOptions = new ViewSupportedViewOptions(true,
                        new ViewIdentifierEnum[] { default(ViewIdentifierEnum), ViewIdentifierEnum.Details},
                        null,
                        true,
                        false,
                        defaultViewOptions);
                }
                return m_supportedViewOptions;
            }
        }

        public void ViewTypeChangedEventHandler(object sender, System.EventArgs e)
        {
            // Does nothing unless the current Seek view is Home, so switching to other views
            // leaves this grid untouched.
            if (ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Home)
                return;
            if (sortColumn != null)
            {
                // Restores both the column's header arrow and the item ordering from the stored
                // column and direction.
                sortColumn.SortDirection = currentSortDirection;
                // The cast requires the default view of ItemsSource to be a ListCollectionView,
                // because only that type exposes CustomSort.
                ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(MainDataGrid.ItemsSource);
                view.CustomSort = new SeekHomeCustomGridSort(currentSortDirection, sortColumn);
            }
            if (ViewManager.CurrentViewIdentifier == ViewIdentifierEnum.Details && m_viewModel.SelectedEntry != null)
            {
                // Deferred to Loaded priority so the grid has laid out its rows before the entry
                // is selected and scrolled to.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new System.Windows.Threading.DispatcherOperationCallback(ScrollItemsIntoView), m_viewModel.SelectedEntry);
            }

        }

        public void Dispose()
        {
            ViewManager.ViewTypeChanged -= ViewTypeChangedEventHandler;
            m_viewModel.PropertyChanged -= viewModel_PropertyChanged;
            m_viewModel = null;
        }

        #endregion

        #region view model related

        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only ViewIconSize is handled, and other property names are ignored.
                case "ViewIconSize":
                    this.SetViewIconSizeFromViewModel(m_viewModel.ViewIconSize, true);
                    break;
            }
        }

        private void SetViewIconSizeFromViewModel(double viewIconSize, bool refreshView)
        {
            // Leaves 20 units beyond the icon, so an icon size of 50 gives a column width of 70.
            ThumbnailDataGridTemplateColumn.Width = viewIconSize + 20;

        }
        #endregion

        #region IClientView Helper function

        private object ScrollItemsIntoView(object item)
        {
            MainDataGrid.SelectedItem = item;
            MainDataGrid.ScrollIntoView(item);
            // Returns null only to satisfy the DispatcherOperationCallback signature.
            return null;
        }

        #endregion 

        #region Event Handlers

        private void MainDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // If no Entry row is found, the method returns before e.Handled is set, so the
                // grid's default Enter handling still runs.
                if (e.Key == Key.Return)
                {
                    // The finally clears the wait cursor even when DoBrowse throws, and the outer
                    // catch then passes the exception to HandleException.
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        DataGridRow row = DependencyDataGridRow(e.OriginalSource as DependencyObject);
                        if (row == null || !(row.DataContext is Entry))
                            return;
                        Entry entry = row.DataContext as Entry;
                        if (entry == null)
                            return;
                        // Same browse call as the double-click handler: opens the entry as a
                        // breadcrumb aimed at the Products view type.
                        m_viewModel.DoBrowse(new BreadcrumbData(entry.Title, entry.Link, entry.Title,
                                    new SeekBreadcrumb(entry, ViewManager.SeekViewType.Products)), resetGlobalCfg: true);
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
                    // Double-clicks made while the right button is pressed are ignored.
                    if (e.RightButton == MouseButtonState.Pressed)
                        return;
                    Entry entry = GetSelectedEntry(e.OriginalSource as DependencyObject);
                    if (entry == null)
                        return;
                    m_viewModel.DoBrowse(new BreadcrumbData(entry.Title, entry.Link, entry.Title, new SeekBreadcrumb(entry, ViewManager.SeekViewType.Products)), resetGlobalCfg: true);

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
        /// Walks up the visual tree from the clicked element. It stops at the first DataGridRow or
        /// ContentPresenter whose DataContext is an Entry, and returns null if it reaches the root
        /// first.
        /// </summary>
        private Entry GetSelectedEntry(DependencyObject dep)
        {
            Entry entry = null;
            while (dep != null)
            {
                DataGridRow row = dep as DataGridRow;
                if (row != null && row.DataContext is Entry)
                {
                    entry = row.DataContext as Entry;
                    break;
                }
                //Thumbnail 
                ContentPresenter cellContent = dep as ContentPresenter;
                if (cellContent != null && cellContent.DataContext is Entry)
                {
                    entry = cellContent.DataContext as Entry;
                    break;
                }
                dep = VisualTreeHelper.GetParent(dep);
            }

            return entry;
        }

        /// <summary>
        /// Returns the nearest DataGridRow that is the element itself or one of its ancestors, or
        /// null if there is none.
        /// </summary>
        private DataGridRow DependencyDataGridRow(DependencyObject dep)
        {
            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            return dep as DataGridRow;
        }

        private void MainDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Uses only the first added item. A pure deselection adds no items and leaves
            // SelectedEntry unchanged.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                m_viewModel.SelectedEntry = e.AddedItems[0] as Entry;
            }
        }

        private void SeekHomeContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                // Sets the entry under the pointer before the menu opens. Setting e.Handled to
                // true cancels the menu when there is no entry or the view model reports no
                // available commands.
                m_viewModel.SelectedEntry = GetSelectedItem(e.OriginalSource as DependencyObject);
                if (m_viewModel.SelectedEntry == null || !m_viewModel.CalcSeekHomeEntityCommandAvailability())
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ContentExplorerSharedApplication.HandleException(ex);
            }
        }

        // handle context menu click by executing the command attached to the menu item
        private void SeekHomeContextMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the source is not a MenuItem or its Tag is not an IClientCommand, the
                // resulting exception goes to HandleException.
                MenuItem menu = e.OriginalSource as MenuItem;
                IClientCommand command = menu.Tag as IClientCommand;
                
                command.Execute(new SeekProductListCommandData(m_viewModel, m_viewModel.SelectedEntry));
            }
            catch (Exception ex)
            {
                ContentExplorerSharedApplication.HandleException(ex);
            }
        }

        private Entry GetSelectedItem(DependencyObject obj)
        {
            // Clicking outside any cell yields null. A click on the ScrollViewer, the empty grid
            // area, also clears the grid's selection.
            DataGridCell cell = DependencyDataGridCell(obj);
            if (cell == null)
            {
                if (obj is ScrollViewer)
                {
                    MainDataGrid.SelectedItem = null;
                }
                MainDataGrid.Focus();
                return null;
            }
            // For a cell, returns the Entry held by the cell's ContentPresenter, and null
            // otherwise.
            if (!cell.HasContent || cell.Content == null)
                return null;
            ContentPresenter content = cell.Content as ContentPresenter;
            if (content != null)
            {
                return content.Content as Entry;
            }
            return null;
        }



        /// <summary>
        /// Same upward walk as DependencyDataGridRow, but it stops at a DataGridCell.
        /// </summary>
        private DataGridCell DependencyDataGridCell(DependencyObject dep)
        {
            while ((dep != null) && !(dep is DataGridCell))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            return dep as DataGridCell;
        }

        private void MainDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            DataGridColumn sortColumn = e.Column;
            // Anything other than Ascending, including an unsorted column, becomes Ascending, and
            // Ascending becomes Descending. So the first click sorts ascending, the second
            // descending, and the third ascending again.
            ListSortDirection currentSortDirection = sortColumn.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            sortColumn.SortDirection = currentSortDirection;
            ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(MainDataGrid.ItemsSource);
            view.CustomSort = new SeekHomeCustomGridSort(currentSortDirection, sortColumn);
            // These locals hide the fields. Copying them back here is what lets
            // ViewTypeChangedEventHandler reapply this sort later.
            this.sortColumn = sortColumn;
            this.currentSortDirection = currentSortDirection;
            // Marking the event handled stops the grid's built-in sort, so only
            // SeekHomeCustomGridSort orders the rows.
            e.Handled = true;
        }

        #endregion
    }
}
