/*
 * Admin panel for a single Seek content provider: it shows the provider's name, icon, connection
 * state and download folder, and lets the user choose a new download folder or make it a watched
 * VDrive folder. The constructor binds the provider, the first Loaded event fills the controls
 * through InitializeData, and Update repeats that for a replacement provider. VDrive state is read
 * through VDriveRequestManager requests whose results are used right after Execute, and changes
 * end with DownloadPathPingAsync on the provider. SetDownloadPathStatus turns the provider's
 * DownloadPathStatus into which grids and buttons show. OldWindow lets WinForms dialogs use a WPF
 * window handle.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ContentProviderViewModel;
using ContentProviderViewModel.Controls;
using ContentProviderViewModel.Currency;
using ContentProviderViewModel.Utils;
using Connectivity.Request.VDrive.Currency;
using Connectivity.Request.VDrive.Request;
using Connectivity.Request.VDrive;
using Connect.Client.ClientContract.Helpers;
using elraRo.Client.SeekIntegration.Currency;
using elraRo.Client.SeekIntegration.Windows;
using Connect.Client.Utilities;
using SeekResources = Connect.Client.SeekIntegration.Resources.Resources;

namespace elraRo.Client.SeekIntegration.Controls
{
  /// <summary>
  /// Interaction logic for SeekAdminControl.xaml
  /// </summary>
  public partial class SeekAdminControl : UserControl, ContentProviderViewModel.Currency.IContentProviderAdminControl
  {
    #region Member variables
    /// <summary>
    /// The content provider object
    /// </summary>
    private Seek m_Seek;
    
    /// <summary>
    /// The dispatcher pointer
    /// </summary>
    private Dispatcher m_dispatcher;
    #endregion

    #region Constructors/Destructors
    /// <summary>
    /// SetContentProvider runs before InitializeComponent, so a null or non-Seek provider throws
    /// before any XAML is built; filling the controls is left to the Loaded handler.
    /// </summary>
    public SeekAdminControl(ContentProviderAndChildContianer seekData)
    {
      this.SetContentProvider(seekData.Provider);
      this.Loaded += this.SeekAdminControl_Loaded;

      this.InitializeComponent();

      m_dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
    }

    /// <summary>
    /// WPF can raise Loaded again each time the control re-enters a visual tree, so this flag
    /// limits InitializeData to the first time; later refreshes come through Update.
    /// </summary>
    private bool m_isFirstInit = true;
    private void SeekAdminControl_Loaded(object sender, RoutedEventArgs e)
    {
      try
      {
        if (m_isFirstInit)
        {
          m_isFirstInit = false;
          this.InitializeData();
        }
          
        // Unlike the data fill, the retry callback is handed to the failure control on every
        // Loaded event.
        ConnectionFailureCtrl.SetRetryFunction(RetryConnection);
      }
      catch (Exception ex)
      {
        // Any failure during loading is passed to the application-wide handler instead of leaving
        // the event handler.
        AppHelper.GlobalExceptionHandler.Invoke(ex);
      }
    }

    /// <summary>
    /// Retry asks the view model to ping this provider in the admin list and reports true whatever
    /// the ping's outcome.
    /// </summary>
    private bool RetryConnection()
    {
      ContentProviderViewModel.ViewModel.Instance.PingContentProviderInAdminList(m_Seek);

      return true;
    }

    #region IntializeData()
    /// <summary>
    /// Order matters: the text box is filled before SetDownloadPathStatus runs, because that method
    /// offers the watch button or remote-location info only when DownloadLocTextBox.Text is
    /// non-empty. The status grid starts collapsed and is shown only for a provider that is
    /// connecting or has ConnectionStatus.InvalidProvider.
    /// </summary>
    private void InitializeData()
    {
      DownloadLocTextBox.Text = (m_Seek.DownloadPath != null) ? m_Seek.DownloadPath.FullName : string.Empty;
      // A null tooltip on an empty path keeps a blank tooltip from appearing.
      DownloadLocTextBox.ToolTip = (DownloadLocTextBox.Text.Length > 0) ? DownloadLocTextBox.Text : null;

      // Falls back to Name when FriendlyName is null or empty.
      ProviderName.Content = (string.IsNullOrEmpty(m_Seek.FriendlyName) ? m_Seek.Name : m_Seek.FriendlyName);
      ProviderStatusGrid.Visibility = System.Windows.Visibility.Collapsed;

      // May start an asynchronous ping when the stored watch status no longer matches the VDrive;
      // the status drawn next is the one stored at this moment.
      this.InitDownloadPathStatus();

      this.SetDownloadPathStatus();
      
      if (m_Seek.IsConnecting)
      {
         ConnectionFailureCtrl.EnterConnectingMode();
         ProviderStatusGrid.Visibility = System.Windows.Visibility.Visible;
      }
      else if (m_Seek.ConnectionStatus == ConnectionStatus.InvalidProvider )
      {
        ProviderStatusGrid.Visibility = System.Windows.Visibility.Visible;
        // Without a stored exception the generic ConnectionFailed text is shown, and a missing
        // website URL is passed as an empty string.
        ConnectionFailureCtrl.SetData(m_Seek.ConnectionException == null ? SeekResources.ConnectionFailed : m_Seek.ConnectionException.Message,
          m_Seek.ConnectionException, (m_Seek.WebsiteUrl != null) ? m_Seek.WebsiteUrl.ToString() : string.Empty,
          ManageProviderAddFailureDetailControl.SourceTypeEnum.LibertyVD, true); 
      }

      // Get the content source icon and use it as our icon.
      ImageSource imgSrc = ImageUtil.CreateImageFromBitmap(m_Seek.Icon_16).ImageSource;
      this.ContentProviderImage.Source = imgSrc;
    }

    /// <summary>
    /// Initialises the download path status and sets the 
    /// download watch status accordingly
    /// </summary>
    private void InitDownloadPathStatus()
    {
      // Each guard returns without changing anything: an empty path, a status other than
      // WatchedYes or WatchedNo, no watch host, no VDrive for that host in the admin list, or no
      // configuration for that VDrive.
      if (m_Seek.DownloadPath == null || m_Seek.DownloadPath.FullName.Length < 1)
      {
        return;
      }

      if (m_Seek.DownloadPathStatus != Seek.DownloadPathStatusEnum.WatchedNo
        && m_Seek.DownloadPathStatus != Seek.DownloadPathStatusEnum.WatchedYes)
      {
        return;
      }

      string hostComputer = m_Seek.DownloadPathWatchHost;
      if (string.IsNullOrEmpty(hostComputer))
      {
        return;
      }
      
      VDrive vd = ViewModel.Instance.GetVDriveInAdminList(hostComputer);
      if (vd == null)
      {
        return;
      }

      VDriveConfig vdConf = ViewModel.Instance.GetVDriveConfiguration(vd.VDrive, false);
      if (vdConf == null)
      {
        return;
      }

      // Asks whether the download path lies inside the VDrive's managed locations; the result is
      // read directly after Execute returns.
      IsPathManagedInListRequest request = new IsPathManagedInListRequest(m_Seek.DownloadPath.FullName,
        vdConf.ManagedLocations);
      VDriveRequestManager.Instance.Execute(request);

      // Pings when the stored status disagrees with the fresh answer: WatchedYes but the path is
      // not Managed (or the answer is null), WatchedNo but not NotManaged (or null), or WatchedYes
      // and Managed but under a different managed location, compared case-insensitively on
      // LocalPath. For example, stored WatchedYes at C:\Data with a fresh answer Managed at
      // C:\Other makes the compare non-zero and triggers the ping.
      if ((m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.WatchedYes &&
        (request.Result.ManagedPathEnum != ManagedPathEnum.Managed || !request.Result.ManagedPathEnum.HasValue)) ||
        (m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.WatchedNo &&
        (request.Result.ManagedPathEnum != ManagedPathEnum.NotManaged || !request.Result.ManagedPathEnum.HasValue)) ||
        (m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.WatchedYes &&
        (request.Result.ManagedPathEnum == ManagedPathEnum.Managed &&
        string.Compare(request.Result.ManagedLocation.LocalPath, m_Seek.DownloadPathManagedLocation.LocalPath, true) != 0)))
      {
        m_Seek.DownloadPathPingAsync();
        return;
      }
    }

    #endregion

    #region Update()
    /// <summary>
    /// Unlike Loaded, which fills the controls once, Update always refills them; a non-Seek
    /// provider throws before anything is touched and m_Seek keeps its old value.
    /// </summary>
    public void Update(ContentProviderViewModel.Currency.ContentProviderAndChildContianer seekData)
    {
      this.SetContentProvider(seekData.Provider);
      this.InitializeData();
    }
    #endregion

    #region IsContentProvider()
    /// <summary>
    /// The answer follows Seek's own Equals, called on the stored provider.
    /// </summary>
    public bool IsContentProvider(IContentProvider cProv)
    {
      return m_Seek.Equals(cProv);
    }
    #endregion

    #region SetContentProvider()
    /// <summary>
    /// Only a Seek is accepted; null or any other IContentProvider throws with the WrongProvider
    /// text and leaves m_Seek unchanged.
    /// </summary>
    private void SetContentProvider(IContentProvider seek)
    {
      if (seek == null || (seek as Seek) == null)
      {
        throw new Exception(SeekResources.WrongProvider);
      }
      else
      {
        m_Seek = seek as Seek;
      }
    }
    #endregion

    #region Hyperlink_Click()
    /// <summary>
    /// Does nothing without a website URL or when the sender is not a Hyperlink; any failure to
    /// start the URL shows UrlNotFound followed by the URL.
    /// </summary>
    private void Hyperlink_Click(object sender, RoutedEventArgs e)
    {
      if (m_Seek.WebsiteUrl == null)
        return;

      Hyperlink cHlink = sender as Hyperlink;
      if (cHlink != null)
      {
        try
        {
          Process.Start(m_Seek.WebsiteUrl.AbsoluteUri);
        }
        catch (Exception)
        {
          System.Windows.MessageBox.Show(SeekResources.UrlNotFound + m_Seek.WebsiteUrl.ToString());
        }
      }
    }
    #endregion

    #region DownloadLocButton_Click()
    /// <summary>
    /// Lets the user pick a new download folder; a different folder may first bring an offer to
    /// stop watching the current managed folder, then the new path is stored (null for an empty
    /// selection), the view model told and the path pinged. Choosing the same folder, ignoring
    /// case, does nothing.
    /// </summary>
    private void DownloadLocButton_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        string previousLocation = (m_Seek.DownloadPath == null) ? string.Empty : m_Seek.DownloadPath.FullName;
        Button cButton = sender as Button;
        System.Windows.Forms.FolderBrowserDialog ofd = new System.Windows.Forms.FolderBrowserDialog();
        // The WPF window's HWND, wrapped in OldWindow, becomes the owner so the WinForms folder
        // dialog is modal to this window.
        System.Windows.Interop.HwndSource source = System.Windows.PresentationSource.FromVisual(cButton) as System.Windows.Interop.HwndSource;
        System.Windows.Forms.IWin32Window iHandle = new OldWindow(source.Handle);

        ofd.Description = SeekResources.SelectDownloadLocation;
        ofd.RootFolder = Environment.SpecialFolder.Desktop;
        ofd.ShowNewFolderButton = true;
        // The dialog opens at the current folder, or with an empty selection when none is set.
        ofd.SelectedPath = previousLocation;
        System.Windows.Forms.DialogResult result = ofd.ShowDialog(iHandle);

        if (result == System.Windows.Forms.DialogResult.OK)
        {
          string newPath = (ofd.SelectedPath == null) ? string.Empty : ofd.SelectedPath;
          DirectoryInfo dInfo = null;

          try
          {
            // Case-insensitive compare: C:\Data and c:\data count as unchanged, so nothing is
            // saved or pinged.
            if (string.Compare(previousLocation, newPath, true) != 0)
            {
              // An empty selection leaves dInfo null, which clears DownloadPath below.
              if (!string.IsNullOrEmpty(newPath))
              {
                dInfo = new DirectoryInfo(newPath);
              }

              // The offer to stop watching applies only when the current folder is watched and the
              // VDrive status is Personnal.
              if (m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.WatchedYes 
                && m_Seek.VDriveStatus == Seek.VDriveStatusEnum.Personnal)
              {
                // If previous and new paths compare as SamePathSizeDifferent, the managed folder
                // is not compared and no prompt appears.
                ResolveAndComparePathsRequest previousToNewRequest = new ResolveAndComparePathsRequest(previousLocation, newPath);
                VDriveRequestManager.Instance.Execute(previousToNewRequest);
                             
                // see if they are on the same vdrive
                if (previousToNewRequest.Result != ResolveAndComparePathsRequest.ResultEnum.SamePathSizeDifferent)
                {
                  bool bPromptUnManage = false;
                  
                  //see if the new path is on the same vdrive
                  ResolveAndComparePathsRequest managedToNewRequest = new ResolveAndComparePathsRequest(m_Seek.DownloadPathManagedLocation.ResolvedPathExcludingMapping, newPath);
                  VDriveRequestManager.Instance.Execute(managedToNewRequest);
                  // The prompt is offered when the managed folder and the new path compare as
                  // SamePathFirstBigger or SamePathSecondBigger; otherwise the managed folder is
                  // compared with the previous path and a SamePathSizeDifferent result offers it.
                  if (managedToNewRequest.Result == ResolveAndComparePathsRequest.ResultEnum.SamePathFirstBigger || managedToNewRequest.Result == ResolveAndComparePathsRequest.ResultEnum.SamePathSecondBigger)
                  {
                    bPromptUnManage = true;
                  }
                  else
                  {
                    ResolveAndComparePathsRequest managedToPreviousRequest = new ResolveAndComparePathsRequest(m_Seek.DownloadPathManagedLocation.ResolvedPathExcludingMapping, previousLocation);
                    VDriveRequestManager.Instance.Execute(managedToPreviousRequest);

                    if (managedToPreviousRequest.Result == ResolveAndComparePathsRequest.ResultEnum.SamePathSizeDifferent)
                    {
                      bPromptUnManage = true;
                    }
                  }

                  if (bPromptUnManage)
                  {
                    string message = SeekResources.ChangeDownloadLocation;
                    message += Environment.NewLine;
                    message += SeekResources.StopWatchQuestion;
                    // The answer does not stop the change: Yes unmanages the managed folder under
                    // a wait cursor, No leaves it watched, and in both cases the new path is saved
                    // below; an unmanage error is shown and the change still goes on.
                    MessageBoxResult pResult = System.Windows.MessageBox.Show(message, "Remove Watched Folder", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (pResult == MessageBoxResult.Yes)
                    {
                      try
                      {
                        using (new OverrideCursor(Cursors.Wait))
                        {
                          ViewModel.Instance.UnManageVDriveFolder(m_Seek.DownloadPathManagedLocation.ResolvedPathExcludingMapping);
                        }
                      }
                      catch (Exception ex)
                      {
                        System.Windows.MessageBox.Show(ex.Message, SeekResources.RemoveErrorTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                      }
                    }
                  }
                }
              }

              // Saved after any prompt, so the path changes whatever the user answered.
              m_Seek.DownloadPath = dInfo;

              // The view model is told of the change before the new path is pinged.
              ViewModel.Instance.ContentProviderUpdated(m_Seek);
              
              m_Seek.DownloadPathPingAsync();
            }
          }
          catch (Exception ex)
          {
            // Failures while applying the new path go to the global handler; the outer catch
            // covers setting up and showing the dialog.
            AppHelper.GlobalExceptionHandler.Invoke(ex);
          }
        }
      }
      catch (Exception ex)
      {
        AppHelper.GlobalExceptionHandler.Invoke(ex);
      }
    }
    #endregion

    #region DownloadLocTextBox_PreviewTextInput()
    /// <summary>
    /// Every typed character is swallowed, so the box changes only through the folder dialog.
    /// </summary>
    private void DownloadLocTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      e.Handled = true;
    }
    #endregion

    #region DownloadLocTextBox_MouseEnter()
    /// <summary>
    /// On mouse entry, hides the caret in the window that hosts the text box through the Win32
    /// HideCaret call, using the same HwndSource lookup as the folder dialog.
    /// </summary>
    private void DownloadLocTextBox_MouseEnter(object sender, RoutedEventArgs e)
    {
      TextBox textBox = sender as TextBox;
      System.Windows.Interop.HwndSource source = System.Windows.PresentationSource.FromVisual(textBox) as System.Windows.Interop.HwndSource;
      System.Windows.Forms.IWin32Window iHandle = new OldWindow(source.Handle);
      HideCaret(iHandle.Handle);
    }
    /// <summary>
    /// Win32 import; its return value is not checked by the caller.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("User32.dll")]
    private static extern bool HideCaret(IntPtr hWnd);
    #endregion


    #region DetailsLink_Click()
    /// <summary>
    /// Shows details only while the control is loaded and visible, and only for InvalidPath,
    /// UserDoesNotHaveRWPerms or WatchedUnknown; any other status builds an empty message and shows
    /// nothing.
    /// </summary>
    private void DetailsLink_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        if (this.IsLoaded && this.Visibility == Visibility.Visible)
        {
          string message = string.Empty;
          string sBullet = "    -";
          // Five spaces match the width of the five-character bullet "    -", so the
          // OnHostingComputer line lines up under the ServiceRunning text.
          string sIndent = "     ";
          if (m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.InvalidPath
            || m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.UserDoesNotHaveRWPerms)
          {
            message = SeekResources.InvalidLocation;
            message += Environment.NewLine;
            message += Environment.NewLine;
            message += SeekResources.VerifyThat;
            message += Environment.NewLine;
            message += sBullet + SeekResources.ValidLocation + Environment.NewLine;
            message += sBullet + SeekResources.ReadWriteAccess + Environment.NewLine;
            message += sBullet + SeekResources.ConnectedNetwork;
          }
          else if (m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.WatchedUnknown)
          {
            message = SeekResources.CannotConnectToNetwork;
            message += Environment.NewLine;
            message += Environment.NewLine;
            message += SeekResources.VerifyThat;
            message += Environment.NewLine;
            message += sBullet + SeekResources.ServiceRunning + Environment.NewLine;
            message += sIndent + SeekResources.OnHostingComputer + Environment.NewLine;
            message += sBullet + SeekResources.ConnectedNetwork;
          }

          if (message.Length > 0)
          {
            System.Windows.MessageBox.Show(message, SeekResources.StatusDetails, MessageBoxButton.OK, MessageBoxImage.Information);
          }
        }
      }
      catch (Exception ex)
      {
        AppHelper.GlobalExceptionHandler.Invoke(ex);
      }
    }
    #endregion
    #region SetDownloadPathStatus()
    /// <summary>
    /// Checking hides the status and watch controls, shows the checking grid, disables the folder
    /// button and stops there. Any other status re-enables the button, collapses the three result
    /// grids and the details link, shows at most one result grid, then hides the checking grid.
    /// </summary>
    private void SetDownloadPathStatus()
    {
      if (m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.Checking)
      {
        this.StatusGrid.Visibility = System.Windows.Visibility.Hidden;
        this.CheckingStatusGrid.Visibility = System.Windows.Visibility.Visible;
        this.WatchFolderButton.Visibility = System.Windows.Visibility.Hidden;
        this.PublicVDriveInfo.Visibility = System.Windows.Visibility.Hidden;
        DownloadLocButton.IsEnabled = false;
        return;
      }

      DownloadLocButton.IsEnabled = true;

      this.ErrorWatchedGrid.Visibility = System.Windows.Visibility.Collapsed;
      this.YesWatchedGrid.Visibility = System.Windows.Visibility.Collapsed;
      this.NoWatchedGrid.Visibility = System.Windows.Visibility.Collapsed;
      this.DetailsTextBlock.Visibility = System.Windows.Visibility.Collapsed;

      this.StatusGrid.Visibility = System.Windows.Visibility.Visible;

      if (m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.InvalidPath
        || m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.UserDoesNotHaveRWPerms)
      {
        this.ErrorWatchedGrid.Visibility = System.Windows.Visibility.Visible;
      }
      else if (m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.WatchedYes)
      {
        // WatchedYes without a VDrive configuration leaves all three result grids collapsed.
        if (m_Seek.DownloadPathVDriveConfig != null)
        {
          this.YesWatchedGrid.Visibility = System.Windows.Visibility.Visible;
          this.VDriveName.Text = VDrive.GetName(m_Seek.DownloadPathVDriveConfig.Name, m_Seek.DownloadPathVDriveConfig.MachineName);
          ImageSource source = ImageUtil.CreateImageFromBitmap(VDrive.GetIcon_16(m_Seek.DownloadPathVDriveConfig.Access)).ImageSource;
          this.VDriveIcon.Source = source;
          this.WatchFolderName.Text = m_Seek.DownloadPathManagedLocation.Name;
          source = ImageUtil.CreateImageFromBitmap(VDrive.GetChildIcon_16(m_Seek.DownloadPathVDriveConfig.Access)).ImageSource;
          this.WatchFolderIcon.Source = source;
          // The tooltip shows the resolved path including mapping, while the folder label shows
          // the managed location's Name.
          this.WatchedDataFolderPanel.ToolTip = m_Seek.DownloadPathManagedLocation.ResolvedPathIncludingMapping;
        }
      }
      else
      {
        this.NoWatchedGrid.Visibility = System.Windows.Visibility.Visible;
        // WatchedUnknown offers the details link instead of a watch action; DetailsLink_Click
        // explains this status.
        if (m_Seek.DownloadPathStatus == Seek.DownloadPathStatusEnum.WatchedUnknown)
        {
          this.DetailsTextBlock.Visibility = System.Windows.Visibility.Visible;
        }
        else
        {
          // Relies on InitializeData having filled the text box first; with no download path
          // neither the watch button nor the remote info shows.
          if (DownloadLocTextBox.Text != null && DownloadLocTextBox.Text.Length > 0)
          {
            if (m_Seek.VDriveStatus == Seek.VDriveStatusEnum.Personnal)
            {
              this.WatchFolderButton.Visibility = System.Windows.Visibility.Visible;
              this.AddWatchedButtonText.Text = SeekResources.AddWatchFolder;
              // A path with more than one folder gets "...", since WatchFolderButton_Click then
              // opens a dialog to choose which folder to watch.
              if (SelectWatchFolderFromPath.PathFolderCount(m_Seek.DownloadPath) > 1)
              {
                this.AddWatchedButtonText.Text += "...";
              }
            }
            else
            {
              // Non-personal VDrive statuses show an info marker instead of the watch button;
              // PublicLocal gets its own message and every other status the remote-location one.
              string sTooltip = SeekResources.RemoteLocationMessage;
              if (m_Seek.VDriveStatus == Seek.VDriveStatusEnum.PublicLocal)
              {
                sTooltip = SeekResources.PublicServiceMessage;
              }

              this.PublicVDriveInfo.Visibility = System.Windows.Visibility.Visible;
              this.PublicVDriveInfoToolTip.Text = sTooltip;
            }
          }
        }
      }

      CheckingStatusGrid.Visibility = System.Windows.Visibility.Hidden;
    }
    #endregion

    #region WatchFolderButton_Click()
    /// <summary>
    /// Watches the download folder directly when its path has one folder, otherwise through
    /// SelectWatchFolderFromPath; cancelling or a null chosen path stops. The folder is then
    /// managed with the provider's default description, the view model notified and the path
    /// pinged, all under a wait cursor; a failure there shows AddWatchFolderError, while anything
    /// else goes to the global handler.
    /// </summary>
    private void WatchFolderButton_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        if (m_Seek.DownloadPath == null || m_Seek.DownloadPath.FullName.Length < 1)
        {
          return;
        }

        DirectoryInfo dInfo = m_Seek.DownloadPath;
        if (SelectWatchFolderFromPath.PathFolderCount(m_Seek.DownloadPath) > 1)
        {
          SelectWatchFolderFromPath dlg = new SelectWatchFolderFromPath(m_Seek.DownloadPath);
          dlg.Owner = Window.GetWindow(this.WatchFolderButton);
          dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
          if (dlg.ShowDialog() != true)
          {
            return;
          }

          dInfo = dlg.PhysicalPath;
        }

        if (dInfo == null)
        {
          return;
        }
        
        try
        {
          using (new OverrideCursor(Cursors.Wait))
          {
            ViewModel.Instance.ManageVDriveFolder(dInfo.FullName, m_Seek.DownloadPathDefaultDescription, string.Empty);
            ViewModel.Instance.ContentProviderUpdated(m_Seek);
            m_Seek.DownloadPathPingAsync();
          }
        }
        catch (Exception ex)
        {
          System.Windows.MessageBox.Show(ex.Message, SeekResources.AddWatchFolderError, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
      }
      catch (Exception ex)
      {
        AppHelper.GlobalExceptionHandler.Invoke(ex);
      }
    }
    #endregion
    #endregion

  }

  /// <summary>
  /// Wraps a raw window handle as a WinForms IWin32Window so WPF code can pass its HWND as a dialog
  /// owner; it only stores the handle and neither owns nor releases it.
  /// </summary>
  class OldWindow : System.Windows.Forms.IWin32Window
  {
    #region Member variables
    private IntPtr _handle;
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="OldWindow"/> class.
    /// </summary>
    /// <param name="handle">The handle.</param>
    public OldWindow(IntPtr handle)
    {
      _handle = handle;
    }
    #endregion

    #region IWin32Window Members
    /// <summary>
    /// Gets the handle to the window represented by the implementer.
    /// </summary>
    /// <value></value>
    /// <returns>A handle to the window represented by the implementer.</returns>
    public IntPtr Handle
    {
      get { return _handle; }
    }
    #endregion
  }

}
