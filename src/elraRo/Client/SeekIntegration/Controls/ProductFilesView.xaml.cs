/*
 * Code-behind for a list of file links whose DataContext is a SeekFileViewModel. Each mouse or
 * menu handler first walks up the visual tree from the event's original source to the enclosing
 * ListBoxItem, takes its Link content and stores it in SelectedLink, so later steps and menu
 * commands act on the link under the pointer. A double-click runs the default VDrive file command
 * on that link. Moving the mouse with the left button down hands it to the manager's drag
 * callback. The context menu handlers decide whether the menu may open and then run the command
 * held in the clicked item's Tag.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using elraRo.Client.SeekIntegration.ViewModels;
using Connectivity.Request.VDrive.Command;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Resources;
using System.Windows;
using System.Windows.Input;
using elraRo.Client.SeekIntegration.Utils;
using Connect.Client.Utilities;
using SeekFileViewModel = Connect.Client.SeekIntegration.ViewModels.SeekFileViewModel;

namespace elraRo.Client.SeekIntegration.Controls {
    /// <summary>
    /// Interaction logic for ProductFilesView.xaml
    /// </summary>
    public partial class ProductFilesView : UserControl {
        public ProductFilesView() {
            InitializeComponent();
            // The empty-list message comes from the shared resource strings and is set in code
            // after the markup is loaded.
            NoFilesTextBlock.Text = Connect.Client.SeekIntegration.Resources.Resources.NoFiles;
        }

        void MainListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            try {
                SeekFileViewModel seekFileViewModel = DataContext as SeekFileViewModel;
                // SelectedLink is overwritten on every double-click and becomes null when the
                // click lands outside any item, so the checks below only ever see the link under
                // the pointer.
                seekFileViewModel.SelectedLink = GetSelectedLink(e.OriginalSource as DependencyObject);

                if (seekFileViewModel.SelectedLink != null && !String.IsNullOrEmpty(seekFileViewModel.SelectedLink.Href)) {
                    // A double-click made while the right button is held does nothing further,
                    // although SelectedLink has already been updated above.
                    if (e.RightButton == MouseButtonState.Pressed) {
                        return;
                    }
                    // The command only runs when ViewManager finds a host view above the clicked
                    // element; the presenter itself is not used after this check.
                    ContentPresenter rootContentPresenter = ViewManager.FindHostViewControl(e.OriginalSource as DependencyObject);
                    if (rootContentPresenter == null) {
                        return;
                    }

                    // The default file command is looked up on the VDriveCommandMgr singleton at
                    // each double-click; when none is registered, the click is ignored.
                    VDriveCommand command = VDriveCommandMgr.Instance.GetDefaultCommand(VDriveCommand.EntityTypeEnum.File);
                    if (command == null) {
                        return;
                    }
                    if (seekFileViewModel.SelectedLink != null && command.CanExecute(seekFileViewModel.SelectedLink)) {
                        command.Execute(seekFileViewModel.SelectedLink);
                    }
                }
            } catch (Exception ex) {
                // Any exception from the steps above goes to the application-wide handler instead
                // of leaving the event handler.
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        void MainListBox_MouseMove(object sender, MouseEventArgs e) {
            // The type test makes the cast on the next line non-null; this runs on every mouse
            // move while the left button is down.
            if (e.LeftButton == MouseButtonState.Pressed && DataContext is SeekFileViewModel) {
                SeekFileViewModel seekFileViewModel = DataContext as SeekFileViewModel;
                seekFileViewModel.SelectedLink = GetSelectedLink(e.OriginalSource as DependencyObject);

                if (seekFileViewModel.SelectedLink != null && !String.IsNullOrEmpty(seekFileViewModel.SelectedLink.Href)) {
                    // DoFileDragDrop is an optional callback and is skipped when none is set.
                    if (VDriveCommandMgr.Instance.DoFileDragDrop != null) {
                        VDriveCommandMgr.Instance.DoFileDragDrop(seekFileViewModel.SelectedLink);
                    }
                }
            }
        }

        void SeekFileContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e) {
            try {
                SeekFileViewModel seekFileViewModel = DataContext as SeekFileViewModel;
                seekFileViewModel.SelectedLink = this.GetSelectedLink(e.OriginalSource as DependencyObject);
                // Marking the event handled stops the menu from opening when no link is under the
                // pointer or the view model reports no available command.
                if (seekFileViewModel.SelectedLink == null || !seekFileViewModel.CalcCommandAvailability()) {
                    e.Handled = true;
                }
            } catch (Exception ex) {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        void SeekFileContextMenu_Click(object sender, RoutedEventArgs e) {
            try {
                MenuItem handledClick = e.OriginalSource as MenuItem;
                // Each menu item carries its VDriveCommand in Tag, and the command runs against
                // the SelectedLink stored when the menu opened.
                VDriveCommand vdriveCommand = handledClick.Tag as VDriveCommand;
                vdriveCommand.Execute((DataContext as SeekFileViewModel).SelectedLink);
            } catch (Exception ex) {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        /// <summary>
        /// Returns the Link bound to the ListBoxItem that contains obj, or null when obj is outside
        /// every item, the item has no content, or its content is not a Link.
        /// </summary>
        private Link GetSelectedLink(DependencyObject obj) {
            ListBoxItem item = DependencyListBoxItem(obj);
            if (item == null || !item.HasContent || item.Content == null) {
                return null;
            }
            return item.Content as Link ;
        }

        /// <summary>
        /// Climbs parents until it reaches a ListBoxItem or the root; for example, a TextBlock
        /// inside an item template yields that item, while a click on empty list space yields null.
        /// </summary>
        private ListBoxItem DependencyListBoxItem(DependencyObject dep) {
            while ((dep != null) && !(dep is ListBoxItem)) {
                dep = VisualTreeHelper.GetParent(dep);
            }
            return dep as ListBoxItem;
        }
    }
}
