/*
 * Shows the catalogue's home entries in a read-only, single-selection grid and turns user actions
 * on it into calls on the shared SeekHomeViewModel. Enter or a double-click on a row browses into
 * that entry's product list. Opening the context menu first sets the view model's SelectedEntry
 * from the clicked cell, and the menu click then runs the chosen command against that entry.
 * Sorting is done here with a custom comparer. The chosen column and direction are kept so they
 * can be applied again whenever the host switches back to the home view, and icon-size changes
 * from the view model resize the thumbnail column.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Connectivity.Request.VDrive.Command;

using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using elraRo.Client.SeekIntegration.Utils;
using elraRo.Client.SeekIntegration.Commands.CommandData;
using elraRo.Client.SeekIntegration.ViewModels;
using CV = Connect.Client.ClientContract.ViewModels;
using Connect.Client.ClientContract;
using Microsoft.Windows.Controls;
using Connect.Client.Utilities;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridSortingEventArgs = System.Windows.Controls.DataGridSortingEventArgs;

namespace elraRo.Client.SeekIntegration.Controls
{
    public partial class HomeDetailView : UserControl, Connect.Client.ClientContract.IClientView, IDisposable
    {
        #region Fields

        /// <summary>
        /// Source of Entries and ContextMenuCommands for the bindings, and target of every browse,
        /// selection and command call; Dispose sets it to null.
        /// </summary>
        SeekHomeViewModel m_viewModel;
        /// <summary>
        /// Built on the first read of SupportedViewOptions and then reused for the life of the
        /// view.
        /// </summary>
        ViewSupportedViewOptions m_supportedViewOptions;

        public HomeDetailView(SeekHomeViewModel viewModel)
        {
            InitializeComponent();
            m_viewModel = viewModel;

            // ViewTypeChanged is reached through the ViewManager type, so it is a static event and
            // keeps this view alive until Dispose removes the handler.
            ViewManager.ViewTypeChanged += new EventHandler(ViewTypeChangedEventHandler);

            viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);

            this.ViewOnSiteControl.ViewOnSiteUri = new Uri("http://seek.example");
        }

        #region IDisposable

        /// <summary>
        /// Removing a new delegate for the same method and instance detaches the one added in the
        /// constructor. Dispose is meant to be the last call, because handlers that reach
        /// m_viewModel afterwards find it null.
        /// </summary>
        public void Dispose()
        {
            ViewManager.ViewTypeChanged -= new EventHandler(ViewTypeChangedEventHandler);
            this.m_viewModel.PropertyChanged -= new PropertyChangedEventHandler(viewModel_PropertyChanged);

            this.m_viewModel = null;
        }

        #endregion // IDisposable
        #endregion // Fields

        #region IClientView

        public string ViewName
        {
            get { return "AutodeskSeek.SeekHomeDetailView"; }
        }

        public ViewSupportedViewOptions SupportedViewOptions
        {
            get
            {
                // Offers the details and icon views, with columns that can be neither reordered
                // nor resized, and opens in icon view at size 50 with headers and labels on. A
                // size of 50 matches the 70-pixel thumbnail column set in XAML (50 + 20).
                if (this.m_supportedViewOptions == null)
                    this.m_supportedViewOptions = new ViewSupportedViewOptions(
                        true,
                        new ViewIdentifierEnum[] {
                            ViewIdentifierEnum.Details,
                            ViewIdentifierEnum.Icon
                        },
                        null/*supportedGroupOptions*/,
                        false, /*allowReorderColumns*/
                        false, /*allowResizeColumns*/
                        new ViewOptionsSetting { 
                            ViewIconSize = 50,
                            ViewIdentifier = ViewIdentifierEnum.Icon,
                            IsViewColumnHeadersOn = true,
                            IsViewTextLabelsOn = true
                        }
                        );

                return this.m_supportedViewOptions;
            }
        }

        #endregion // IClientView

        #region View event handlers

        /// <summary>
        /// Runs on every view-type change but acts only when the home view becomes current. It
        /// restores the last sort by setting both the column's sort glyph and the collection view's
        /// CustomSort from the stored column and direction. In icon view it then reselects the view
        /// model's selected entry and scrolls to it.
        /// </summary>
        public void ViewTypeChangedEventHandler(object sender, EventArgs e)
        {
            if (ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Home)
                return;

            if (this.sortColumn != null)
            {
                sortColumn.SortDirection = this.currentSortDirection;

                ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(this.MainDataGrid.ItemsSource);
                lcv.CustomSort = new SeekHomeCustomGridSort(currentSortDirection, sortColumn);
            }

            if (ViewManager.CurrentViewIdentifier == ViewIdentifierEnum.Icon)
            {
                // Queued at Loaded priority so that it runs after the pending layout, when the
                // grid has rows to scroll to.
                if (m_viewModel.SelectedEntry != null)
                    this.Dispatcher.BeginInvoke(new DispatcherOperationCallback(ScrollItemsIntoView),
                        DispatcherPriority.Loaded, m_viewModel.SelectedEntry);
            }
        }

        /// <summary>
        /// Only ViewIconSize is handled; every other property name is ignored.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ViewIconSize":
                    SetViewIconSizeFromViewModel(m_viewModel.ViewIconSize, true);
                    break;
            }
        }

        private void SetViewIconSizeFromViewModel(double viewIconSize, bool refreshView)
        {
            // Adds 20 pixels of room around the image, so an icon size of 50 gives a 70-pixel
            // column, the width the XAML starts with.
            ThumbnailDataGridTemplateColumn.Width = viewIconSize + 20.00;
        }
        #endregion // View event handlers

        /// <summary>
        /// Returns null only to fit DispatcherOperationCallback. Setting SelectedItem also raises
        /// SelectionChanged, which writes the item back to the view model.
        /// </summary>
        private object ScrollItemsIntoView(object item)
        {
            this.MainDataGrid.SelectedItem = item;
            this.MainDataGrid.ScrollIntoView(item);
            return null;
        }

        private void MainDataGrid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        // Finds the row holding the element that got the key. If there is no row,
                        // or the row's item is not an Entry, the method returns before e.Handled
                        // is set, so the grid handles the key as usual.
                        DataGridRow row = DependencyDataGridRow(e.OriginalSource as DependencyObject);

                        if (row == null || !(row.DataContext is Entry))
                            return;

                        Entry ent = row.DataContext as Entry;
                        if (ent == null)
                            return;

                        // Browses into the entry with a breadcrumb labelled by its title and aimed
                        // at the Products view, the same call a double-click makes.
                        m_viewModel.DoBrowse(new CV.BreadcrumbData(ent.Title,
                        ent.Link, ent.Title,
                            new SeekBreadcrumb(ent, ViewManager.SeekViewType.Products)), true);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                    // Marking the key handled stops the grid from also acting on Enter after the
                    // browse.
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
                    // A double-click while the right button is held does nothing.
                    if (e.RightButton == MouseButtonState.Pressed)
                        return;

                    Entry entry = GetSelectedEntry(e.OriginalSource as DependencyObject);
                    if (entry == null)
                        return;

                    m_viewModel.DoBrowse(new CV.BreadcrumbData(entry.Title,
                        entry.Link, entry.Title,
                            new SeekBreadcrumb(entry, ViewManager.SeekViewType.Products)), true);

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

        /// <summary>
        /// Walks up the visual tree from the clicked element and returns the first Entry it finds
        /// as the DataContext of a DataGridRow or of a ContentPresenter. It returns null when it
        /// reaches the root without finding one.
        /// </summary>
        private Entry GetSelectedEntry(DependencyObject dep)
        {
            Entry entry = null;

            while (dep != null)
            {
                DataGridRow row = dep as DataGridRow;
                if (row != null &&
                    (row.DataContext is Entry))
                {
                    entry = row.DataContext as Entry;
                    break;
                }

                ContentPresenter cp = dep as ContentPresenter;
                if (cp != null &&
                    (cp.DataContext is Entry))
                {
                    entry = cp.DataContext as Entry;
                    break;
                }

                dep = VisualTreeHelper.GetParent(dep);
            }
            return entry;
        }

        /// <summary>
        /// Returns the nearest DataGridRow at or above dep, or null if there is none; dep itself
        /// may be null.
        /// </summary>
        DataGridRow DependencyDataGridRow(DependencyObject dep)
        {
            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = System.Windows.Media.VisualTreeHelper.GetParent(dep);
            }

            return dep as DataGridRow;
        }

        /// <summary>
        /// Only added items update the view model, so clearing the selection leaves SelectedEntry
        /// as it was; if several items are added, the first is used.
        /// </summary>
        private void MainDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                m_viewModel.SelectedEntry = e.AddedItems[0] as Entry;
            }
        }

        /// <summary>
        /// SelectedEntry is set here, before the menu shows, because SeekHomeContextMenu_Click
        /// reads it. Setting e.Handled keeps the menu closed when the click was not on an entry or
        /// no command applies to it.
        /// </summary>
        private void SeekHomeContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                m_viewModel.SelectedEntry = GetSelectedItem(e.OriginalSource as DependencyObject);
                if (m_viewModel.SelectedEntry == null || !m_viewModel.CalcSeekHomeEntityCommandAvailability())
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
        /// Each MenuItem's Tag is bound to its item from ContextMenuCommands, so the Tag holds the
        /// command itself. The command receives the view model and the entry chosen when the menu
        /// opened, and any exception goes to the global handler.
        /// </summary>
        private void SeekHomeContextMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menu = e.OriginalSource as MenuItem;
                VDriveCommand command = menu.Tag as VDriveCommand;

                command.Execute(new SeekProductListCommandData(m_viewModel, m_viewModel.SelectedEntry));
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        /// <summary>
        /// Resolves the Entry under a right-click through its DataGridCell, whose Content must be a
        /// ContentPresenter showing the Entry. When there is no cell, the grid takes focus and null
        /// is returned.
        /// </summary>
        private Entry GetSelectedItem(DependencyObject obj)
        {
            DataGridCell cell = DependencyDataGridCell(obj);
            if (cell == null)
            {
                // select nothing if clicked on an empty cell
                if (obj is ScrollViewer)
                    this.MainDataGrid.SelectedItem = null;

                this.MainDataGrid.Focus();
                return null;
            }
            if (cell.HasContent == false || cell.Content == null)
                return null;

            ContentPresenter cp = cell.Content as ContentPresenter;
            if (cp == null)
                return null;

            return cp.Content as Entry;
        }

        DataGridCell DependencyDataGridCell(DependencyObject dep)
        {
            while ((dep != null) && !(dep is DataGridCell))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            return dep as DataGridCell;
        }

        /// <summary>
        /// The last sort column and direction, kept so ViewTypeChangedEventHandler can apply them
        /// again; sortColumn stays null until the first sort.
        /// </summary>
        DataGridColumn sortColumn;
        ListSortDirection currentSortDirection;

        /// <summary>
        /// Replaces the grid's own sorting. The direction toggles per column: a column with no
        /// direction or with Descending goes Ascending, and an Ascending one goes Descending, so
        /// repeated clicks give Ascending, Descending, Ascending. The comparer is set as CustomSort
        /// on the default ListCollectionView of Entries.
        /// </summary>
        private void MainDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            DataGridColumn column = e.Column;
            ListSortDirection sortDirection = (column.SortDirection != ListSortDirection.Ascending) ?
                ListSortDirection.Ascending :
                ListSortDirection.Descending;

            column.SortDirection = sortDirection;

            ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(this.MainDataGrid.ItemsSource);
            lcv.CustomSort = new SeekHomeCustomGridSort(sortDirection, column);

            this.sortColumn = column;
            this.currentSortDirection = sortDirection;

            // Marking the event handled stops the grid from running its built-in sort over the
            // custom one.
            e.Handled = true;
        }

    }
}
