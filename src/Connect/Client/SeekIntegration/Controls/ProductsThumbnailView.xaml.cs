using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Connect.Client.SeekIntegration.ViewModels;
using System.ComponentModel;
using Connect.Client.ClientContract;
using Connect.Client.ClientContract.Controls;
using Connect.Client.ClientFramework.Currency.Interfaces;
using Connect.Client.ProviderFramework;
using Connect.Client.SeekIntegration.Commands.CommandData;
using Connect.Client.SeekIntegration.Utils;
using Connect.Client.SeekIntegration.Configuration;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Resources;
using Connect.Client.ClientContract.ViewModels;

namespace Connect.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Interaction logic for ProductsThumbnailView.xaml
    /// </summary>
    public partial class ProductsThumbnailView : UserControl, IClientView, IDisposable
    {
        private SeekHomeViewModel m_viewModel;
        private ViewSupportedViewOptions m_supportedViewOptions;

        public ProductsThumbnailView(SeekHomeViewModel viewModel)
        {
            InitializeComponent();
            m_viewModel = viewModel;

            ContextMenuItemStyleSelector.CommandsContextMenuItemStyle = this.TryFindResource("CommandsContextMenuItemStyle") as Style;
            ContextMenuItemStyleSelector.SeparatorStyle = this.TryFindResource("SeparatorStyle") as Style;

            ViewManager.ViewTypeChanged += new EventHandler(ViewTypeChangedEventHandler);
            viewModel.PropertyChanged += viewModel_PropertyChanged;
        }

        public void Dispose()
        {
            ViewManager.ViewTypeChanged -= new EventHandler(ViewTypeChangedEventHandler);
            m_viewModel.PropertyChanged -= viewModel_PropertyChanged;
            m_viewModel = null;
        }

        public void ViewTypeChangedEventHandler(object sender, EventArgs e)
        {
            if (ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Products)
            {
                return;
            }

            MyPageNavigator.DataContext = m_viewModel.PageNavigatorViewModel;
            ResetPageNavigatorVisibility();
            ResetPageNavigatorDisplayInfo();

            if (ViewManager.CurrentViewIdentifier == ViewIdentifierEnum.Thumbnail)
            {
                if (m_viewModel.SelectedEntry != null)
                {
                    MainListBox.SelectedItem = m_viewModel.SelectedEntry;
                    if (MainListBox.SelectedItem != null)
                    {
                        MainListBox.ScrollIntoView(m_viewModel.SelectedEntry);
                    }
                }
            }
        }

        // on key down the detail view is shown
        void MainListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    // Change the cursor to show that a long operation is start.
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        // Find the targeted ListBoxItem (the one the user clicked on)
                        ListBoxItem item = DependencyListBoxItem(e.OriginalSource as DependencyObject);

                        // Should never happen, but lets be defensive.
                        if (item == null)
                        {
                            return;
                        }

                        // The DataContext of the ListBoxItem is referring to one of our entries.
                        Entry entry = item.DataContext as Entry;

                        // Same as above, lets be defensive and add the check.
                        if (entry == null)
                        {
                            return;
                        }

                        // Handle the event, browse
                        m_viewModel.DoBrowse(new BreadcrumbData(entry.Title, entry.Link, entry.Title, new SeekBreadcrumb(entry, ViewManager.SeekViewType.Product)), true);
                    }
                    finally
                    {
                        // Restore the cursor.
                        Mouse.OverrideCursor = null;
                    }

                    // The event was handled, no need for anybody else to touch it.
                    e.Handled = true;
                }
            }
            catch (Exception exc)
            {
                ContentExplorerSharedApplication.HandleException(exc);
            }
        }

        void MainListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Change the cursor to show that a long operation is start.
                Mouse.OverrideCursor = Cursors.Wait;
                try
                {
                    // make sure that the double click was not a context menu invocation
                    if (e.RightButton == MouseButtonState.Pressed)
                    {
                        return;
                    }

                    // Find the targeted ListBoxItem (the one the user clicked on)
                    ListBoxItem item = DependencyListBoxItem(e.OriginalSource as DependencyObject);

                    // Should never happen, but lets be defensive.
                    if (item == null)
                    {
                        return;
                    }

                    // The DataContext of the ListBoxItem is referring to one of our entries.
                    Entry entry = item.DataContext as Entry;

                    // Same as above, lets be defensive and add the check.
                    if (entry == null)
                    {
                        return;
                    }

                    // Handle the event, browse
                    m_viewModel.DoBrowse(new BreadcrumbData(entry.Title, entry.Link, entry.Title, new SeekBreadcrumb(entry, ViewManager.SeekViewType.Product)), true);
                }
                finally
                {
                    // Restore the cursor.
                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception exc)
            {
                ContentExplorerSharedApplication.HandleException(exc);
            }
        }

        void MainListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                m_viewModel.SelectedEntry = e.AddedItems[0] as Entry;
            }
        }

        // watch for viewModel changes
        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Hits":
                    ResetPageNavigatorVisibility();
                    break;

                case "TotalHits":
                    if (m_viewModel.TotalHits == 0)
                    {
                        NoProductsTextBlock.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        NoProductsTextBlock.Visibility = Visibility.Hidden;
                    }
                    break;

                case "NextPageAction":
                    m_viewModel.PageNavigatorViewModel.NextPageAction = m_viewModel.NextPageAction;
                    break;

                case "PreviousPageAction":
                    m_viewModel.PageNavigatorViewModel.PreviousPageAction = m_viewModel.PreviousPageAction;
                    break;

                case "CurrentPage":
                    ResetPageNavigatorDisplayInfo();

                    // Update the "View On Site" link
                    string extendedUrl = "&startIndex=" + (m_viewModel.CurrentPage * SeekConfiguration.Instance.SearchPageSize);
                    if (!string.IsNullOrEmpty(m_viewModel.LastBrowseUrl))
                    {
                        ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastBrowseUrl + extendedUrl);
                    }
                    else if (!string.IsNullOrEmpty(m_viewModel.LastSearchUrl))
                    {
                        ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastSearchUrl + extendedUrl);
                    }

                    break;

                case "TotalPages":
                    ResetPageNavigatorDisplayInfo();
                    break;

                case "LastBrowseUrl":
                    if (!string.IsNullOrEmpty(m_viewModel.LastBrowseUrl))
                    {
                        ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastBrowseUrl);
                    }

                    break;

                case "LastSearchUrl":
                    if (!string.IsNullOrEmpty(m_viewModel.LastSearchUrl))
                    {
                        ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastSearchUrl);
                    }

                    break;
                case "ViewIconSize":
                    MainListBox.ItemTemplateSelector = new ListboxTemplateSelector();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Make the target for the context menu to be the actual one. (right click does not change the selected item in a ListBox).
        /// </summary>
        private void SeekProductContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                m_viewModel.SelectedEntry = GetSelectedProduct(e.OriginalSource as DependencyObject);

                // Cancel the event in case no command was updated.
                if (m_viewModel.SelectedEntry == null || !m_viewModel.CalcProductCommandAvailability())
                {
                    e.Handled = true;
                }
            }
            catch (Exception exc)
            {
                ContentExplorerSharedApplication.HandleException(exc);
            }
        }

        // Handle any click in the menu.
        private void SeekProductContextMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem item = e.OriginalSource as MenuItem;
                IClientCommand cmd = item.Tag as IClientCommand;
                cmd.Execute(new SeekProductListCommandData(m_viewModel, m_viewModel.SelectedEntry));
            }
            catch (Exception exc)
            {
                ContentExplorerSharedApplication.HandleException(exc);
            }
        }

        #region Private helper methods
        private Uri GetViewOnSiteUri(string url)
        {
            // We change the Uri to have it point to the right host.
            return new Uri(url.Replace(SeekConfiguration.Instance.SearchApiUrl, SeekConfiguration.Instance.SearchWebUrl));
        }

        private void ResetPageNavigatorDisplayInfo()
        {
            // we always show the correct page no, regardless of the total page no, because the total no of pages is floating, but we refetch it at each paging operation
            // so if a user in on the last page, he might miss 10 hits
            m_viewModel.PageNavigatorViewModel.CurrentPageDisplayInfo = String.Format(Connect.Client.SeekIntegration.Resources.Resources.PageNofM, m_viewModel.CurrentPage + 1, m_viewModel.TotalPages);
        }

        private void ResetPageNavigatorVisibility()
        {
            if (m_viewModel.TotalHits > SeekConfiguration.Instance.SearchPageSize)
            {
                MyPageNavigator.Visibility = Visibility.Visible;
            }
            else
            {
                MyPageNavigator.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Return the product of the first ListBoxItem in the parent tree
        /// </summary>
        /// <param name="obj"> The obj to look from</param>
        /// <returns></returns>
        private Entry GetSelectedProduct(DependencyObject obj)
        {
            ListBoxItem listBoxItem = DependencyListBoxItem(obj);
            if (listBoxItem != null && listBoxItem.HasContent && listBoxItem.Content != null)
            {
                return listBoxItem.Content as Entry;
            }

            return null;
        }

        private ListBoxItem DependencyListBoxItem(DependencyObject dep)
        {
            while ((dep != null) && !(dep is ListBoxItem))
            {
                dep = System.Windows.Media.VisualTreeHelper.GetParent(dep);
            }
            return dep as ListBoxItem;
        }
        #endregion

        #region IClientView

        public string ViewName
        {
            get { return "AutodeskSeek.ProductsThumbnailView"; }
        }

        public ViewSupportedViewOptions SupportedViewOptions
        {
            get
            {
                if (m_supportedViewOptions == null)
                {
                    ViewOptionsSetting defaultViewOptions = new ViewOptionsSetting
                    {
                        ViewIconSize = 50,
                        ViewIdentifier = ViewIdentifierEnum.Thumbnail,
                        IsViewColumnHeadersOn = false,
                        IsViewTextLabelsOn = true
                    };

                    m_supportedViewOptions =
                        new ViewSupportedViewOptions(true,
                                                    new ViewIdentifierEnum[]
                                                        {
                                                            ViewIdentifierEnum.Details,
                                                            ViewIdentifierEnum.Thumbnail
                                                        },
                                                    null,
                                                    true,
                                                    false,
                                                    defaultViewOptions);
                }

                return m_supportedViewOptions;
            }
        }

        #endregion IClientView
    }

    public class ListboxTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            Entry entry = item as Entry;
            string styleKey = "EntryTemplate";
            double smallIcon = 16;

            if (entry.ViewIconSize == smallIcon)
            {
                styleKey = "ExtraSmall" + styleKey;
            }

            return container is FrameworkElement ? (container as FrameworkElement).FindResource(styleKey) as DataTemplate : base.SelectTemplate(item, container);
        }
    }

    // !Trick! : dynamically apply the styles
    internal class ContextMenuItemStyleSelector : StyleSelector
    {
        public static Style CommandsContextMenuItemStyle;
        public static Style SeparatorStyle;

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is IClientCommand)
            {
                return CommandsContextMenuItemStyle;
            }
            else if (item is Separator)
            {
                return SeparatorStyle;
            }

            return null;
        }
    }
}
