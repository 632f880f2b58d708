/*
 * Shows a path as a chain of tree nodes, one per folder level under a root node that cannot be
 * selected, and returns in PhysicalPath the path cut off at the level the user picks. Loaded
 * builds the chain and preselects the deepest folder. Selection changes enable OK only for
 * selectable nodes. OK and Enter both go through ProcessOkButton, which rebuilds the path from the
 * chain. The TreeViewItemProps flags carry the per-node marks these handlers share.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Connect.Shared.ResourcesAndLocale;
using ContentProviderViewModel.Utils;
using Connect.Client.Utilities;

namespace elraRo.Client.SeekIntegration.Windows
{
    public partial class SelectWatchFolderFromPath : Window
    {
        /// <summary>
        /// Dispatcher of the thread that built the window, so LoadedCompleted can hop back onto it
        /// from the background worker's thread.
        /// </summary>
        private Dispatcher m_dispatcher;
        private WindowsSettings m_winSettings;

        private delegate void _LoadedCompletedDelegate(object sender, DoWorkEventArgs e);

        public SelectWatchFolderFromPath(DirectoryInfo path)
        {
            PhysicalPath = path;
            this.Loaded += new RoutedEventHandler(SelectWatchFolderFromPath_Loaded);
            this.KeyDown += new KeyEventHandler(SelectWatchFolderFromPath_KeyDown);
            m_winSettings = new WindowsSettings(this, WindowsSettings.WindowsSettingsEnum.Width);
            InitializeComponent();
            m_dispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Holds the input path until the dialog is confirmed, then the picked path, or null when
        /// OK ran without a usable selection.
        /// </summary>
        public DirectoryInfo PhysicalPath { get; private set; }

        /// <summary>
        /// Splits the path the same way Loaded does, so the count matches the selectable nodes:
        /// C:\A\B\C gives remainder A\B\C and 3. A bare root leaves an empty remainder that splits
        /// into one empty string, so it returns 1; null returns 0.
        /// </summary>
        public static int PathFolderCount(DirectoryInfo dirInfo)
        {
            if (dirInfo == null)
            {
                return 0;
            }

            string root = Path.GetPathRoot(dirInfo.FullName);
            string relativePath = dirInfo.FullName.Replace(root, "").Trim(Path.DirectorySeparatorChar);
            string[] folders = relativePath.Split(Path.DirectorySeparatorChar);
            return folders.Length;
        }

        private void SelectWatchFolderFromPath_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.Key)
                {
                    // Enter takes the same route as the OK button, including its check that OK is
                    // enabled.
                    case Key.Return:
                        ProcessOkButton();
                        break;
                    case Key.Escape:
                        DialogResult = false;
                        Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler.Invoke(ex);
            }
        }

        private void SelectWatchFolderFromPath_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string root = Path.GetPathRoot(PhysicalPath.FullName);
                string relativePath = PhysicalPath.FullName.Replace(root, "").Trim(Path.DirectorySeparatorChar);
                string[] folders = relativePath.Split(Path.DirectorySeparatorChar);

                // The root header drops its trailing separator (C:\ becomes C:), so joining
                // headers with one separator rebuilds a valid path; it is marked unselectable so
                // picking it disables OK.
                TreeViewItem parentItem = new TreeViewItem();
                parentItem.Header = root.TrimEnd(Path.DirectorySeparatorChar);
                parentItem.Focusable = false;
                TreeViewItemProps.SetIsRoot(parentItem, true);
                TreeViewItemProps.SetIsSelectable(parentItem, false);
                PathTreeView.Items.Add(parentItem);
                parentItem.IsExpanded = true;

                TreeViewItem lastItem = null;
                // Each folder becomes the only child of the previous node, and ProcessOkButton
                // relies on this when it follows Items[0] downward.
                foreach (string folder in folders)
                {
                    lastItem = new TreeViewItem();
                    lastItem.Header = folder;
                    TreeViewItemProps.SetIsSelectable(lastItem, true);
                    parentItem.Items.Add(lastItem);
                    parentItem = lastItem;
                    parentItem.IsExpanded = true;
                }

                // Selecting the deepest folder fires PathTreeView_Selected, which enables OK, so
                // confirming at once returns the full original path.
                if (lastItem != null)
                {
                    lastItem.IsSelected = true;
                    lastItem.Focus();
                }

                // The worker only calls LoadedCompleted, which marshals back to the UI thread, so
                // the height is read after this handler has returned.
                LocaleAwareBackgroundWorker worker = new LocaleAwareBackgroundWorker();
                worker.WorkerSupportsCancellation = false;
                worker.DoWork += new DoWorkEventHandler(LoadedCompleted);
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler.Invoke(ex);
            }
        }

        private void LoadedCompleted(object sender, DoWorkEventArgs e)
        {
            if (!m_dispatcher.CheckAccess())
            {
                m_dispatcher.Invoke(new _LoadedCompletedDelegate(LoadedCompleted), sender, e);
                return;
            }

            // The height the window sized itself to becomes its minimum, so it cannot be shrunk
            // below that.
            this.MinHeight = this.ActualHeight;
        }

        private void PathTreeView_Collapsed(object sender, RoutedEventArgs e)
        {
            try
            {
                // If a node that cannot be selected, such as the root, is left selected, the
                // selection is cleared so it cannot stand as the picked folder.
                TreeViewItem selectedItem = PathTreeView.SelectedItem as TreeViewItem;
                if (selectedItem == null)
                {
                    return;
                }

                if (!TreeViewItemProps.GetIsSelectable(selectedItem))
                {
                    selectedItem.IsSelected = false;
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler.Invoke(ex);
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessOkButton();
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler.Invoke(ex);
            }
        }

        private void ProcessOkButton()
        {
            // DialogResult is true even when no path results, so callers must also check
            // PhysicalPath for null: there is no selection, the tree is empty or OK is disabled.
            DialogResult = true;
            PhysicalPath = null;

            TreeViewItem selectedItem = PathTreeView.SelectedItem as TreeViewItem;
            if (selectedItem != null && PathTreeView.HasItems && OKButton.IsEnabled)
            {
                string path = string.Empty;
                // Walks the single-child chain from the root, joining headers with one separator
                // and stopping at the selected node or the leaf; with C:, A, B, C and B selected
                // it yields C:\A\B.
                for (TreeViewItem item = PathTreeView.Items[0] as TreeViewItem; item != null; item = item.Items[0] as TreeViewItem)
                {
                    if (path.Length > 0)
                    {
                        path = string.Concat(path, Path.DirectorySeparatorChar);
                    }

                    path = string.Concat(path, item.Header);

                    if (!item.HasItems || item.IsSelected)
                    {
                        break;
                    }
                }

                if (path.Length > 0)
                {
                    PhysicalPath = new DirectoryInfo(path);
                }
            }

            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void PathTreeView_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // OK stays off unless the new selection carries the selectable flag.
                OKButton.IsEnabled = false;
                TreeViewItem selectedItem = PathTreeView.SelectedItem as TreeViewItem;
                if (selectedItem == null)
                {
                    return;
                }

                OKButton.IsEnabled = TreeViewItemProps.GetIsSelectable(selectedItem);
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler.Invoke(ex);
            }
        }
    }

    /// <summary>
    /// Attached flags, false by default. IsSelectable decides whether OK is enabled and whether a
    /// selection survives a collapse.
    /// </summary>
    public static class TreeViewItemProps
    {
        public static readonly DependencyProperty IsSelectableProperty =
            DependencyProperty.RegisterAttached("IsSelectable", typeof(bool), typeof(TreeViewItemProps), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsRootProperty =
            DependencyProperty.RegisterAttached("IsRoot", typeof(bool), typeof(TreeViewItemProps), new UIPropertyMetadata(false));

        public static bool GetIsSelectable(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsSelectableProperty);
        }

        public static void SetIsSelectable(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSelectableProperty, value);
        }

        public static bool GetIsRoot(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsRootProperty);
        }

        public static void SetIsRoot(DependencyObject obj, bool value)
        {
            obj.SetValue(IsRootProperty, value);
        }
    }
}
