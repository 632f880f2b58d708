/*
 * Code-behind for the product list. It mirrors the state of SeekHomeViewModel into a page
 * navigator, a no-results message and a view-on-site link by listening to PropertyChanged. It
 * turns Enter, double-click and context-menu actions on a list item into calls on the view model.
 * Each item lookup walks up the visual tree from the event source to the enclosing ListBoxItem and
 * then reads the Entry from that item. The constructor subscribes to the static
 * ViewManager.ViewTypeChanged event, so Dispose has to be called to detach that handler and the
 * view-model handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

using Connect.Client.Utilities;
using elraRo.Client.SeekIntegration.Commands.CommandData;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using elraRo.Client.SeekIntegration.Utils;
using Connect.Client.SeekIntegration.Configuration;
using elraRo.Client.SeekIntegration.ViewModels;
using Connect.Client.ClientContract;
using Connect.Client.ClientContract.ViewModels;

namespace elraRo.Client.SeekIntegration.Controls
{
    public partial class ProductsThumbnailView : UserControl, IClientView, IDisposable
    {
        /// <summary>
        /// Shared by every handler in this view. Dispose sets it to null.
        /// </summary>
        SeekHomeViewModel m_viewModel;
        /// <summary>
        /// Cache that is built on the first read of SupportedViewOptions.
        /// </summary>
        ViewSupportedViewOptions m_supportedViewOptions;
        public ProductsThumbnailView(SeekHomeViewModel viewModel)
        {
            InitializeComponent();

            m_viewModel = viewModel;

            // A handler on a static event keeps this view reachable until Dispose removes it.
            ViewManager.ViewTypeChanged += new EventHandler(ViewTypeChangedEventHandler);
            viewModel.PropertyChanged += viewModel_PropertyChanged;
        }

        /// <summary>
        /// Undoes both subscriptions made in the constructor and then drops the view model
        /// reference.
        /// </summary>
        public void Dispose()
        {
            ViewManager.ViewTypeChanged -= ViewTypeChangedEventHandler;
            m_viewModel.PropertyChanged -= viewModel_PropertyChanged;
            m_viewModel = null;
        }

        /// <summary>
        /// Acts only when the current view type is Products. It rebinds the page navigator,
        /// refreshes the navigator's visibility and its page text, and in ListDetails mode restores
        /// the view model's selection in the list.
        /// </summary>
        public void ViewTypeChangedEventHandler(object sender, EventArgs e)
        {
            if (ViewManager.GetCurrentViewType() != ViewManager.SeekViewType.Products)
            {
                return;
            }
            MyPageNavigator.DataContext = m_viewModel.PageNavigatorViewModel;
            ResetPageNavigatorVisibility();
            ResetPageNavigatorDisplayInfo();  

            if (ViewManager.CurrentViewIdentifier == ViewIdentifierEnum.ListDetails && m_viewModel.SelectedEntry != null)
            {
                MainListBox.SelectedItem = m_viewModel.SelectedEntry;
                // Scrolls only if the assignment actually selected something, meaning the entry
                // was found among the list's items.
                if(MainListBox.SelectedItem != null)
                 MainListBox.ScrollIntoView(m_viewModel.SelectedEntry);
            }
        }

        /// <summary>
        /// The Enter key opens the product under the focused element. The wait cursor is cleared in
        /// the finally block even on an early return. When no item or entry is found, the key stays
        /// unhandled.
        /// </summary>
        private void MainListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        ListBoxItem curItem = DependencyListBoxItem(e.OriginalSource as DependencyObject);

                        if (curItem == null)
                        {
                            return;
                        }

                        Entry curProduct = curItem.DataContext as Entry;
                        
                        if (curProduct == null) 
                        {
                            return;
                        }

                        // Browses to a Product breadcrumb for the entry. The entry's Title is
                        // passed as both the first and the third argument.
                        m_viewModel.DoBrowse(new BreadcrumbData(curProduct.Title, curProduct.Link, curProduct.Title, new SeekBreadcrumb(curProduct, ViewManager.SeekViewType.Product)), true);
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
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        /// <summary>
        /// Behaves the same as the Enter handler, but ignores double-clicks made while the right
        /// button is pressed. The cursor is set before that check, so the finally block resets it
        /// on every path.
        /// </summary>
        private void MainListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                try
                {
                    if (e.RightButton == MouseButtonState.Pressed)
                    {
                        return;
                    }

                    ListBoxItem curItem = DependencyListBoxItem(e.OriginalSource as DependencyObject);
                    if (curItem == null)
                    {
                        return;
                    }

                    Entry curProduct = curItem.DataContext as Entry;
                    if (curProduct == null)
                    {
                        return;
                    }

                    m_viewModel.DoBrowse(new BreadcrumbData(curProduct.Title, curProduct.Link, curProduct.Title, new SeekBreadcrumb(curProduct, ViewManager.SeekViewType.Product)), true);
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

        private void MainListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a newly added item is pushed to the view model. A change that only removes
            // items leaves SelectedEntry as it was.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                m_viewModel.SelectedEntry = e.AddedItems[0] as Entry;
            }
        }

        #region event handlers
        /// <summary>
        /// Maps each view-model property name to the UI refresh that depends on it. Names not
        /// listed here are ignored.
        /// </summary>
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
                        // Hidden, unlike Collapsed, keeps the message's layout space.
                        NoProductsTextBlock.Visibility = Visibility.Hidden;
                    }
                    break;
                case "AutomaticPaging":
                    ResetPageNavigatorVisibility();
                    break;
                case "NextPageAction":
                    // Forwards the paging delegates from the main view model to the navigator's
                    // own view model.
                    m_viewModel.PageNavigatorViewModel.NextPageAction = m_viewModel.NextPageAction;
                    break;
                case "PreviousPageAction":
                    m_viewModel.PageNavigatorViewModel.PreviousPageAction = m_viewModel.PreviousPageAction;
                    break;
                case "CurrentPage":
                    ResetPageNavigatorDisplayInfo();
                    // The page offset is the page number multiplied by the page size. For example,
                    // CurrentPage 2 with a page size of 20 gives "&startIndex=40". The offset is
                    // appended to the last browse URL if that is set, and otherwise to the last
                    // search URL.
                    var addedPageString = "&startIndex=" + (m_viewModel.CurrentPage * SeekConfiguration.Instance.SearchPageSize).ToString();
                    if (!String.IsNullOrEmpty(m_viewModel.LastBrowseUrl))
                    {
                        ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastBrowseUrl + addedPageString);
                    }
                    else if (!String.IsNullOrEmpty(m_viewModel.LastSearchUrl))
                    {
                        ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastSearchUrl + addedPageString);
                    }
                    break;
                case "TotalPages":
                    ResetPageNavigatorDisplayInfo();
                    break;
                case "LastBrowseUrl":
                    if (!String.IsNullOrEmpty(m_viewModel.LastBrowseUrl))
                    {
                        ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastBrowseUrl);
                    }
                    break;
                case "LastSearchUrl":
                    if (!String.IsNullOrEmpty(m_viewModel.LastSearchUrl))
                    {
                        ViewOnSiteControl.ViewOnSiteUri = GetViewOnSiteUri(m_viewModel.LastSearchUrl);
                    }
                    break;
                case "ViewIconSize":
                    // Assigning a new selector instance makes the list run template selection
                    // again, so entries switch between the size-16 template and the regular one.
                    MainListBox.ItemTemplateSelector = new ListboxTemplateSelector();
                    break;

            }
        }

        /// <summary>
        /// Before the menu opens, it records the entry under the pointer as SelectedEntry. The same
        /// value is then used by the Click handler below.
        /// </summary>
        private void SeekProductContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                m_viewModel.SelectedEntry = GetSelectedProduct(e.OriginalSource as DependencyObject);

                //If there is no product selected or there's no avaliable command to execute, do not display the context menu at all
                if (m_viewModel.SelectedEntry == null || !m_viewModel.CalcProductCommandAvailability())
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        // On context menu command click
        private void SeekProductContextMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var curMenuItem = e.OriginalSource as MenuItem;
                var curCommand = curMenuItem.Tag as Connectivity.Request.VDrive.Command.VDriveCommand;
                // Runs the command that was stored in the clicked menu item's Tag, passing the
                // view model and the entry chosen when the menu opened.
                curCommand.Execute(new SeekProductListCommandData(m_viewModel, m_viewModel.SelectedEntry));
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }
        #endregion


        #region helper methods

        /// <summary>
        /// Converts an API URL into the matching website URL by replacing every occurrence of
        /// SearchApiUrl with SearchWebUrl. A URL that does not contain SearchApiUrl is passed
        /// through unchanged.
        /// </summary>
        System.Uri GetViewOnSiteUri(string url)
        {
            return new System.Uri(url.Replace(SeekConfiguration.Instance.SearchApiUrl, SeekConfiguration.Instance.SearchWebUrl));
        }

        void ResetPageNavigatorDisplayInfo()
        {
            // CurrentPage is zero-based, so 1 is added for display. For example, CurrentPage 0 and
            // TotalPages 5 are formatted as 1 and 5.
            m_viewModel.PageNavigatorViewModel.CurrentPageDisplayInfo = String.Format(Connect.Client.SeekIntegration.Resources.Resources.PageNofM, m_viewModel.CurrentPage + 1, m_viewModel.TotalPages);
        
        }
        void ResetPageNavigatorVisibility()
        {
            // The navigator is shown only when the hits do not fit on one page. With a page size
            // of 20, 20 hits collapse it and 21 hits show it.
            MyPageNavigator.Visibility = m_viewModel.TotalHits > SeekConfiguration.Instance.SearchPageSize 
                                            ? Visibility.Visible 
                                            : Visibility.Collapsed;
        }

        /// <summary>
        /// Unlike the key and mouse handlers, this reads the Entry from the item's Content rather
        /// than its DataContext. It returns null when the source is not inside a ListBoxItem.
        /// </summary>
        private Entry GetSelectedProduct(DependencyObject obj)
        {
            var selectedItem = DependencyListBoxItem(obj);

            if (selectedItem == null || !selectedItem.HasContent || selectedItem.Content == null)
            {
                return null;
            }

            return selectedItem.Content as Entry;
        }

        /// <summary>
        /// Walks up the visual parents until it reaches a ListBoxItem or runs out of parents. It
        /// returns null for a click on empty list space.
        /// </summary>
        private ListBoxItem DependencyListBoxItem(DependencyObject dep)
        {
            while ((dep != null) && !(dep is ListBoxItem))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            return dep as ListBoxItem;
        }

        #endregion

        public string ViewName
        {
            get { return "AutodeskSeek.ProductsThumbnailView"; }
        }

        /// <summary>
        /// Built once and then reused. The default is ThumbnailNoText with icon size 50, text
        /// labels on and column headers off. Of the view identifiers, only ListDetails and
        /// ThumbnailNoText are offered.
        /// </summary>
        public ViewSupportedViewOptions SupportedViewOptions
        {
            get
            {
                if (m_supportedViewOptions == null)
                {
                    var defaultViewOptions = new ViewOptionsSetting() { ViewIconSize = 50, ViewIdentifier = ViewIdentifierEnum.ThumbnailNoText, IsViewColumnHeadersOn = false, IsViewTextLabelsOn = true };
                    m_supportedViewOptions = new ViewSupportedViewOptions(true, new ViewIdentifierEnum[] { ViewIdentifierEnum.ListDetails, ViewIdentifierEnum.ThumbnailNoText }, null, true, false, defaultViewOptions);
                }

                return m_supportedViewOptions;
            }
        }
    }
}
