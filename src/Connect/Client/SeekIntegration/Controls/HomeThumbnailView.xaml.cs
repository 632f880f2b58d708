/*
 * Shows the catalog's top-level entries in a list box backed by a shared home view model, and
 * turns user actions on that list into browse requests or menu commands. Double-click and Enter
 * walk up the visual tree from the event source to the enclosing ListBoxItem, take its Entry and
 * ask the view model to browse into the Products view, showing a wait cursor during the call.
 * Selection changes and context-menu opening write the chosen entry into the view model's
 * SelectedEntry, which menu commands later read. A static view-type event restores the list
 * selection when the home list view comes back, and Dispose detaches it.
 */
using Connect.Client.ClientContract;
using Connect.Client.ClientContract.ViewModels;
using Connect.Client.ClientFramework.Currency.Interfaces;
using Connect.Client.ProviderFramework;
using Connect.Client.SeekIntegration.Commands.CommandData;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Utils;
using Connect.Client.SeekIntegration.ViewModels;
using Connect.Client.Utilities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
namespace Connect.Client.SeekIntegration.Controls
{
  /// <summary>
  /// Interaction logic for HomeThumbnailView.xaml
  /// </summary>
  public partial class HomeThumbnailView : System.Windows.Controls.UserControl, Connect.Client.ClientContract.IClientView, System.IDisposable
  {
    #region private member vars
    /// <summary>
    /// Shared with the menu commands through SeekProductListCommandData; Dispose sets it to null,
    /// and every handler below dereferences it.
    /// </summary>
    private Connect.Client.SeekIntegration.ViewModels.SeekHomeViewModel m_viewModel;
    /// <summary>
    /// Filled lazily on the first read of SupportedViewOptions and reused afterwards.
    /// </summary>
    private Connect.Client.ClientContract.ViewSupportedViewOptions m_supportedViewOptions;
    #endregion
    public HomeThumbnailView(Connect.Client.SeekIntegration.ViewModels.SeekHomeViewModel viewModel)
    {
      InitializeComponent();
      this.m_viewModel = viewModel;
      // The event is static, so it holds a reference to this control until Dispose removes the
      // handler.
      Connect.Client.SeekIntegration.Utils.ViewManager.ViewTypeChanged += new System.EventHandler(this.ViewTypeChangedEventHandler);
      // ViewOnSiteControl exists only after InitializeComponent has connected the markup, so this
      // line must come after it.
      this.ViewOnSiteControl.ViewOnSiteUri = new System.Uri(Configuration.SeekConfiguration.Instance.RootUrl);
    }
    public void Dispose()
    {
      // A newly built delegate still removes the earlier one, because delegates compare equal by
      // target and method.
      Connect.Client.SeekIntegration.Utils.ViewManager.ViewTypeChanged -= new System.EventHandler(this.ViewTypeChangedEventHandler);
      this.m_viewModel = null;
    }

    public void ViewTypeChangedEventHandler(object sender, System.EventArgs e)
    {
      // View-type changes that leave the home view active are the only ones handled here.
      if (Connect.Client.SeekIntegration.Utils.ViewManager.GetCurrentViewType() != Connect.Client.SeekIntegration.Utils.ViewManager.SeekViewType.Home)
      {
        return;
      }
      // Only in list mode, and only when the view model remembers an entry, is that entry selected
      // again in the list box.
      if (Connect.Client.SeekIntegration.Utils.ViewManager.CurrentViewIdentifier == Connect.Client.ClientContract.ViewIdentifierEnum.Thumbnail && null != this.m_viewModel.SelectedEntry)
      {
        this.MainListBox.SelectedItem = this.m_viewModel.SelectedEntry;
        // Scrolls only when the assignment produced a selection.
        if (this.MainListBox.SelectedItem != null)
        {
          this.MainListBox.ScrollIntoView(this.m_viewModel.SelectedEntry);
        }
      }
    }

    private void MainListBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      try
      {
        // Other keys pass through untouched.
        if (e.Key == System.Windows.Input.Key.Return)
        {
          System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
          try
          {
            System.Windows.Controls.ListBoxItem listBoxItem = this.DependencyListBoxItem(e.OriginalSource as System.Windows.DependencyObject);
            if (null == listBoxItem)
            {
              // Early returns still reset the cursor in the finally block, but they skip
              // e.Handled, so Enter away from an item keeps routing.
              return;
            }
            Connect.Client.SeekIntegration.SeekServiceProxy.Objects.Entry entry = listBoxItem.DataContext as Connect.Client.SeekIntegration.SeekServiceProxy.Objects.Entry;
            if (null == entry)
            {
              return;
            }
            // The double-click handler makes the same call, so both gestures lead to the same
            // Products breadcrumb for the entry.
            this.m_viewModel.DoBrowse(new Connect.Client.ClientContract.ViewModels.BreadcrumbData(entry.Title, entry.Link, entry.Title, new Connect.Client.SeekIntegration.ViewModels.SeekBreadcrumb(entry, Connect.Client.SeekIntegration.Utils.ViewManager.SeekViewType.Products)), true);
          }
          finally
          {
            // Runs even when DoBrowse throws, so the wait cursor is never left on; the outer catch
            // then passes the exception to HandleException.
            System.Windows.Input.Mouse.OverrideCursor = null;
          }
          e.Handled = true;
        }
      }
      catch (System.Exception exception)
      {
        Connect.Client.ProviderFramework.ContentExplorerSharedApplication.HandleException(exception);
      }
    }

    private void MainListBox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      try
      {
        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        try
        {
          // A double-click made while the right button is held browses nowhere.
          if (e.RightButton == System.Windows.Input.MouseButtonState.Pressed)
          {
            return;
          }
          System.Windows.Controls.ListBoxItem listBoxItem = this.DependencyListBoxItem(e.OriginalSource as System.Windows.DependencyObject);
          if (null == listBoxItem)
          {
            return;
          }
          Connect.Client.SeekIntegration.SeekServiceProxy.Objects.Entry entry = listBoxItem.DataContext as Connect.Client.SeekIntegration.SeekServiceProxy.Objects.Entry;
          if (null == entry)
          {
            return;
          }
          this.m_viewModel.DoBrowse(new Connect.Client.ClientContract.ViewModels.BreadcrumbData(entry.Title, entry.Link, entry.Title, new Connect.Client.SeekIntegration.ViewModels.SeekBreadcrumb(entry, Connect.Client.SeekIntegration.Utils.ViewManager.SeekViewType.Products)), true);
        }
        finally
        {
          System.Windows.Input.Mouse.OverrideCursor = null;
        }
      }
      catch (System.Exception exception)
      {
        Connect.Client.ProviderFramework.ContentExplorerSharedApplication.HandleException(exception);
      }
    }

    private void MainListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      // Only the first added item counts; a pure deselection has no added items and leaves
      // SelectedEntry unchanged.
      if (e.AddedItems != null && e.AddedItems.Count > 0)
      {
        // An item that is not an Entry sets SelectedEntry to null through the 'as' cast.
        this.m_viewModel.SelectedEntry = (e.AddedItems[0] as Connect.Client.SeekIntegration.SeekServiceProxy.Objects.Entry);
      }
    }

    private void SeekHomeContextMenu_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
    {
      try
      {
        // The entry comes from the element under the pointer rather than the list's current
        // selection, because a right-click may not have selected anything.
        this.m_viewModel.SelectedEntry = this.GetSelectedItem(e.OriginalSource as System.Windows.DependencyObject);
        if (this.m_viewModel.SelectedEntry == null || !this.m_viewModel.CalcSeekHomeEntityCommandAvailability())
        {
          // Marking the event handled cancels the menu, so it appears only for an entry whose
          // commands the view model reports as available.
          e.Handled = true;
        }
      }
      catch (System.Exception exception)
      {
        Connect.Client.ProviderFramework.ContentExplorerSharedApplication.HandleException(exception);
      }
    }

    private void SeekHomeContextMenu_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      try
      {
        System.Windows.Controls.MenuItem menuItem = e.OriginalSource as System.Windows.Controls.MenuItem;
        // Each menu item carries its command in Tag; it runs against the entry recorded when the
        // menu opened.
        Connect.Client.ClientFramework.Currency.Interfaces.IClientCommand clientCommand = menuItem.Tag as Connect.Client.ClientFramework.Currency.Interfaces.IClientCommand;
        clientCommand.Execute(new Connect.Client.SeekIntegration.Commands.CommandData.SeekProductListCommandData(this.m_viewModel, this.m_viewModel.SelectedEntry));
      }
      catch (System.Exception exception)
      {
        Connect.Client.ProviderFramework.ContentExplorerSharedApplication.HandleException(exception);
      }
    }

    /// <summary>
    /// Returns null when the source has no enclosing ListBoxItem, the item has no content, or the
    /// content is not an Entry.
    /// </summary>
    private Connect.Client.SeekIntegration.SeekServiceProxy.Objects.Entry GetSelectedItem(System.Windows.DependencyObject obj)
    {
      System.Windows.Controls.ListBoxItem listBoxItem = this.DependencyListBoxItem(obj);
      if (null == listBoxItem || !listBoxItem.HasContent || listBoxItem.Content == null)
      {
        return null;
      }
      return listBoxItem.Content as Connect.Client.SeekIntegration.SeekServiceProxy.Objects.Entry;
    }

    private System.Windows.Controls.ListBoxItem DependencyListBoxItem(System.Windows.DependencyObject dep)
    {
      // Climbs visual parents until a ListBoxItem or the root is reached; at the root GetParent
      // returns null and the loop stops.
      while (null != dep && !(dep is System.Windows.Controls.ListBoxItem))
      {
        dep = System.Windows.Media.VisualTreeHelper.GetParent(dep);
      }
      return dep as System.Windows.Controls.ListBoxItem;
    }
    public string ViewName
    {
      get
      {
        // Fixed name that identifies this view to the host.
        return "AutodeskSeek.SeekHomeThumbnailView";
      }
    }
    public ViewSupportedViewOptions SupportedViewOptions
    {
      get
      {
        if (null == this.m_supportedViewOptions)
        {
          // Default layout: thumbnails at icon size 50 with text labels and no column headers.
          ViewOptionsSetting defaultViewOptionsSetting = new ViewOptionsSetting
                                                    {
                                                        ViewIconSize = 50, 
                                                        ViewIdentifier = ViewIdentifierEnum.Thumbnail, 
                                                        IsViewColumnHeadersOn = false, 
                                                        IsViewTextLabelsOn = true
                                                    };
          // Offers list and thumbnail modes only.
          this.m_supportedViewOptions = new ViewSupportedViewOptions(true,
            new ViewIdentifierEnum[]
          {
            ViewIdentifierEnum.Details,
            ViewIdentifierEnum.Thumbnail
          }, null, true, false, defaultViewOptionsSetting);
        }
        return this.m_supportedViewOptions;
      }
    }
  }

  /// <summary>
  /// Maps a numeric icon size to the pack URI string of a folder image.
  /// </summary>
  public class SeekHomeIconSizeConverter : System.Windows.Data.IValueConverter
  {
    public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      string iconSize = "100";
      // The bound value must be a boxed double; unboxing any other type throws. Only the exact
      // values 16, 32, 50 and 75 get their own image; 60, 100 or 200 all fall through to the 100
      // image.
      double viewIconSize = (double)value;
      if (viewIconSize.Equals(16.0))
      {
        iconSize = "16";
      }
      else if (viewIconSize.Equals(32.0))
      {
        iconSize = "32";
      }
      else if (viewIconSize.Equals(50.0))
      {
        iconSize = "50";
      }
      else if (viewIconSize.Equals(75.0))
      {
        iconSize = "75";
      }
      else
      {
        iconSize = "100";
      }
      // Returns the string form of the URI, not the Uri object.
      return new System.Uri("pack://application:,,,/Connect.Client.ContentServiceClient;component/Resources/Images/Folder_" + iconSize + ".png").OriginalString;
    }
    public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // One-way binding only; nothing converts back.
      return null;
    }
  }
}
