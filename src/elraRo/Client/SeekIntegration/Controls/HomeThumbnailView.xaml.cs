/*
 * Code-behind for the catalog home list. It turns Enter, double-click and context-menu commands on
 * an entry into browse requests on the shared SeekHomeViewModel. Each handler finds the entry by
 * walking up the visual tree from the event source to its ListBoxItem, then builds BreadcrumbData
 * and calls DoBrowse. The selected entry lives in the view model, so the list selection, the
 * context menu and the view-type change handler all read and write the same value. The constructor
 * subscribes to the static ViewManager.ViewTypeChanged event, and Dispose must be called to
 * release that subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Connect.Client.ClientContract;
using Connect.Client.ClientContract.ViewModels;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using elraRo.Client.SeekIntegration.Utils;
using elraRo.Client.SeekIntegration.ViewModels;
using Connect.Client.Utilities;

namespace elraRo.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Represents a view that displays the list of catalog entries as thumbnails
    /// </summary>
    public partial class HomeThumbnailView : IClientView, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Shared with the commands the context menu runs. Dispose sets it to null.
        /// </summary>
        SeekHomeViewModel m_viewModel = null;
        /// <summary>
        /// Built on the first read of SupportedViewOptions and reused after that.
        /// </summary>
        ViewSupportedViewOptions m_supportedViewOptions = null;
        #endregion

        #region Constructor

        public HomeThumbnailView(SeekHomeViewModel viewModel)
        {
            InitializeComponent();
            m_viewModel = viewModel;
            // The static event keeps this view reachable until Dispose unsubscribes.
            ViewManager.ViewTypeChanged += ViewTypeChangedEventHandler;
            ViewOnSiteControl.ViewOnSiteUri = new Uri("http://seek.autodesk.com");
        }

        #endregion Constructor


        public void Dispose()
        {
            ViewManager.ViewTypeChanged -= ViewTypeChangedEventHandler;
            m_viewModel = null;
        }

        /// <summary>
        /// Runs on every view type change but acts only in the Home view in Thumbnail mode, where
        /// it puts the view model's entry back as the list selection.
        /// </summary>
        public void ViewTypeChangedEventHandler(object sender, EventArgs e)
        {
            if (ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Home)
                return;
            if (ViewManager.CurrentViewIdentifier == ViewIdentifierEnum.Thumbnail && m_viewModel.SelectedEntry != null)
            {
                // Setting SelectedItem raises SelectionChanged, which writes the same entry back
                // into the view model.
                MainListBox.SelectedItem = m_viewModel.SelectedEntry;
                // Scrolling is skipped when the list box ends up with no selection.
                if (MainListBox.SelectedItem != null)
                {
                    MainListBox.ScrollIntoView(m_viewModel.SelectedEntry);
                }
            }
        }
        #region Private Methods

        private void MainListBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    // The finally block below resets the wait cursor, even on the early returns.
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        DependencyObject dep = e.OriginalSource as DependencyObject;
                        System.Windows.Controls.ListBoxItem item = DependencyListBoxItem(dep);
                        // An early return here leaves e.Handled false, so a Return pressed outside
                        // an entry still bubbles up to the container.
                        if (item == null)
                            return;

                        Entry entry = item.DataContext as Entry;
                        if (entry == null)
                            return;

                        // Browsing targets the Products view type, the same as the double-click
                        // path.
                        BreadcrumbData data = new BreadcrumbData(entry.Title, entry.Link, entry.Title,
                            new SeekBreadcrumb(entry, ViewManager.SeekViewType.Products));
                        m_viewModel.DoBrowse(data, true);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }

                    //PURPOSE: Block the Return key from bubbling up to container.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        private void MainListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                
                Mouse.OverrideCursor = Cursors.Wait;
                try
                {
                    // A double-click with the right button held does nothing. The cursor was
                    // already set, and the finally block restores it.
                    if (e.RightButton == MouseButtonState.Pressed)
                    {
                        return;
                    }
                    DependencyObject dep = e.OriginalSource as DependencyObject;
                    System.Windows.Controls.ListBoxItem item = DependencyListBoxItem(dep);
                    if (item == null)
                        return;

                    Entry entry = item.DataContext as Entry;
                    if (entry == null)
                        return;

                    BreadcrumbData data = new BreadcrumbData(entry.Title, entry.Link, entry.Title,
                        new SeekBreadcrumb(entry, ViewManager.SeekViewType.Products));
                    m_viewModel.DoBrowse(data, true);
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

        #endregion Events

        private void MainListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is used. A pure deselection has no added items and leaves
            // the view model's entry as it was.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                m_viewModel.SelectedEntry = e.AddedItems[0] as Entry;
            }
        }

        private void SeekHomeContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                // The entry comes from the item under the right-click rather than from the list
                // selection, so the menu acts on the item actually clicked.
                m_viewModel.SelectedEntry = GetSelectedItem(e.OriginalSource as DependencyObject);

                // This will allow me to control read write conditions on the selected entity.                
                if (m_viewModel.SelectedEntry == null || !m_viewModel.CalcSeekHomeEntityCommandAvailability())
                {
                    // Marking the event handled cancels the menu when there is no entry or the
                    // view model reports that no commands are available.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        private void SeekHomeContextMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var item = e.OriginalSource as System.Windows.Controls.MenuItem;

                // The menu item's Tag carries the command. It runs with the entry chosen in
                // ContextMenuOpening, so that handler must have run first.
                Connectivity.Request.VDrive.Command.VDriveCommand command = item.Tag as Connectivity.Request.VDrive.Command.VDriveCommand;
                command.Execute(new elraRo.Client.SeekIntegration.Commands.CommandData.SeekProductListCommandData(m_viewModel, m_viewModel.SelectedEntry));
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        private Entry GetSelectedItem(DependencyObject obj)
        {
            System.Windows.Controls.ListBoxItem item = DependencyListBoxItem(obj);
            // Uses Content, which for generated containers is the data item itself.
            if (item != null && item.HasContent && item.Content != null)
            {
                return item.Content as Entry;
            }
            return null;
        }

        private System.Windows.Controls.ListBoxItem DependencyListBoxItem(DependencyObject dep)
        {
            // Climbs visual parents until it reaches a ListBoxItem or the top of the tree. A null
            // result means the event did not come from inside an item.
            while ((dep != null) && !(dep is System.Windows.Controls.ListBoxItem))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            return (dep as System.Windows.Controls.ListBoxItem);
        }


        #region IClientView Members

        public string ViewName
        {
            get
            {
                return "AutodeskSeek.SeekHomeThumbnailView";
            }
        }

        public ViewSupportedViewOptions SupportedViewOptions
        {
            get
            {
                if (m_supportedViewOptions == null)
                {
                    // Defaults are Details layout, icon size 50, no column headers and text labels
                    // on. Size 50 is one of the sizes SeekHomeIconSizeConverter has its own image
                    // for.
                    ViewOptionsSetting viewOptionsSetting = new ViewOptionsSetting()
                    {
                        ViewIconSize = 50d,
                        ViewIdentifier = ViewIdentifierEnum.Details,
                        IsViewColumnHeadersOn = false,
                        IsViewTextLabelsOn = true
                    };
                    // Thumbnail and Details are the two layouts offered. Thanks to the null check
                    // above, this object is built only once per view.
                    m_supportedViewOptions = new ViewSupportedViewOptions(true,
                        new ViewIdentifierEnum[] { ViewIdentifierEnum.Thumbnail, ViewIdentifierEnum.Details }, null, false,
                        false, viewOptionsSetting);
                }
                return m_supportedViewOptions;
            }
        }

        #endregion
    }
}
