/*
 * Code-behind for a list of file links with multiple selection. Double-clicking a link opens it
 * through the default command registered for "connect.filesystem.file", and dragging with the left
 * button drags the link under the pointer. The context menu runs the chosen command on every
 * selected link. Each handler reads the SeekFileViewModel from DataContext and first writes the
 * affected link or links into its SelectedLink or SelectedLinks, so the commands act on that
 * state. The link under the pointer is found by walking up the visual tree from the event source
 * to the enclosing ListBoxItem.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Connect.Client.ClientFramework.Currency.Interfaces;
using Connect.Client.ProviderFramework;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.ViewModels;
using Connect.Client.SeekIntegration.Utils;

namespace Connect.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Files with multiple selection list
    /// </summary>
    public partial class ProductFilesView : UserControl
    {
        public ProductFilesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any exception raised while resolving or running the command goes to
        /// ContentExplorerSharedApplication.HandleException instead of escaping the event.
        /// </summary>
        private void MainListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                SeekFileViewModel vm = this.DataContext as SeekFileViewModel;
                // SelectedLink is overwritten on every double-click; a click outside any item sets
                // it to null, and nothing runs.
                vm.SelectedLink = GetSelectedLink(e.OriginalSource as DependencyObject);

                if (vm.SelectedLink != null && !string.IsNullOrEmpty(vm.SelectedLink.Href))
                {
                    // A double-click made while the right button is held opens nothing.
                    if (e.RightButton == MouseButtonState.Pressed)
                    {
                        return;
                    }

                    // The link opens only if ViewManager finds a host view control above the
                    // clicked element.
                    ContentPresenter targetControl = ViewManager.FindHostViewControl(e.OriginalSource as DependencyObject);
                    if (null == targetControl)
                    {
                        return;
                    }

                    // If no default command is registered for this key, the double-click does
                    // nothing.
                    IClientCommand browseFileHandler = vm.ContentExplorerApp.CommandManager.GetDefaultCommand("connect.filesystem.file");
                    if (null == browseFileHandler)
                    {
                        return;
                    }

                    // Pass the selected link to the command handler for execution
                    if (vm.SelectedLink != null && browseFileHandler.CanExecute(vm.SelectedLink))
                    {
                        browseFileHandler.Execute(vm.SelectedLink);
                    }
                }
            }
            catch (Exception ex)
            {
                ContentExplorerSharedApplication.HandleException(ex);
            }
        }

        /// <summary>
        /// Runs on every move while the left button is down, so pressing on a link and moving
        /// starts the drag; SelectedLink follows the pointer, and DoDrag is called only when
        /// CanDrag accepts the link.
        /// </summary>
        private void MainListBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && this.DataContext is SeekFileViewModel)
            {
                SeekFileViewModel vm = this.DataContext as SeekFileViewModel;
                vm.SelectedLink = GetSelectedLink(e.OriginalSource as DependencyObject);

                if (null != vm.SelectedLink && vm.ContentExplorerApp.CommandManager.CanDrag(vm.SelectedLink))
                {
                    vm.ContentExplorerApp.CommandManager.DoDrag(vm.SelectedLink);
                }
            }
        }

        #region SeekFileContextMenu
        /// <summary>
        /// Rebuilds SelectedLinks from the list box's current selection so menu commands act on all
        /// selected rows; an item that is not a Link is added as a null entry.
        /// </summary>
        private void SeekFileContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                SeekFileViewModel vm = this.DataContext as SeekFileViewModel;
                vm.SelectedLinks.Clear();
                foreach (object link in this.MainListBox.SelectedItems)
                {
                    vm.SelectedLinks.Add(link as Link);
                }

                ContextMenu theMenu = MainListBox.ContextMenu;
                if (theMenu != null)
                {
                    // Clearing DataContext before assigning the same view model again forces the
                    // menu's bindings to re-evaluate, which assigning an identical value alone
                    // would not do.
                    theMenu.BeginInit();
                    theMenu.DataContext = null;
                    theMenu.DataContext = vm;
                    theMenu.EndInit();
                }

                // Marking the event handled suppresses the menu when nothing is selected or
                // CalcCommandAvailability reports no usable command.
                if (null == vm.SelectedLinks || 0 == vm.SelectedLinks.Count
                    || false == (this.DataContext as SeekFileViewModel).CalcCommandAvailability())
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ContentExplorerSharedApplication.HandleException(ex);
            }
        }

        private void SeekFileContextMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem clickedMenu = e.OriginalSource as MenuItem;
                // Each menu item carries its command in Tag, and the command receives the
                // SelectedLinks collection filled when the menu opened.
                IClientCommand cmd = clickedMenu.Tag as IClientCommand;
                cmd.Execute((this.DataContext as SeekFileViewModel).SelectedLinks);
            }
            catch (Exception ex)
            {
                ContentExplorerSharedApplication.HandleException(ex);
            }
        }

        #endregion

        #region Utilities
        /// <summary>
        /// Returns the Link bound to the list item that contains obj, or null when obj is outside
        /// any item or the item holds other content.
        /// </summary>
        private Link GetSelectedLink(DependencyObject obj)
        {
            ListBoxItem item = DependencyListBoxItem(obj);
            if (null == item || !item.HasContent || item.Content == null)
            {
                return null;
            }

            return item.Content as Link;
        }

        /// <summary>
        /// Climbs visual parents until a ListBoxItem is reached, and returns null once the root is
        /// passed.
        /// </summary>
        private ListBoxItem DependencyListBoxItem(DependencyObject dep)
        {
            while (dep != null && !(dep is ListBoxItem))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            return dep as ListBoxItem;
        }
        #endregion
    }
}
