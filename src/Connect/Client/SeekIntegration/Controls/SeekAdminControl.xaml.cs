/*
 * Shows a provider's download folder and icon, lets the user pick a new folder, and reports
 * connection or path problems in a status grid. The Loaded event registers the retry callback and
 * runs InitializeData once. Later runs come from retries or from the provider raising
 * PropertyChanged for DownloadPath. InitializeData fills the text box, hides the error grid and
 * starts a background worker. The worker checks the URI, and the path only if the URI check
 * passes, then hands back to the UI thread to show or hide the grid. The details link turns the
 * current status into an explanatory message.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using Connect.Client.ClientContract.Helpers;
using Connect.Client.ProviderFramework;
using Connect.Client.SeekIntegration.Currency;
using Connect.Client.SeekIntegration.Resources;
using Connect.Client.SeekIntegration.SeekServiceProxy;
using Connect.Client.SeekIntegration.ViewModels;
using Connect.Shared.ResourcesAndLocale;
using MessageBox = System.Windows.MessageBox;
using Size = System.Windows.Size;
using UserControl = System.Windows.Controls.UserControl;

namespace Connect.Client.SeekIntegration.Controls {
	/// <summary>
	///     Interaction logic for SeekAdminControl.xaml
	/// </summary>
	public partial class SeekAdminControl : UserControl {
		/// <summary>
		/// Native call that hides the text caret of the given window. It is used when the mouse
		/// enters the download text box.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "HideCaret")]
		private static extern bool HideCaret(IntPtr hWnd);

		/// <summary>
		/// View model built from the provider passed to the constructor. Every handler reads its
		/// status, download path, connection exception and URLs.
		/// </summary>
		private SeekAdminViewModel m_Seek;
		/// <summary>
		/// Dispatcher of the thread that built the control. ErrorCheckingAsync_Internal compares
		/// against it to tell whether it is running on the worker thread or the UI thread.
		/// </summary>
		private Dispatcher m_dispatcher;
		/// <summary>
		/// Loaded can fire again each time the control is put back in the visual tree. This flag
		/// limits the status reset and the first InitializeData call to the first load.
		/// </summary>
		private bool m_isFirstInit = true;

		public SeekAdminControl(SeekClientProvider provider) {
			m_Seek = new SeekAdminViewModel(provider);
			Loaded += new RoutedEventHandler(SeekAdminControl_Loaded);
			// XAML bindings resolve against the provider itself, not against m_Seek.
			DataContext = provider;

			InitializeComponent();

			this.m_dispatcher = Dispatcher.CurrentDispatcher;

			// Lets a download path change rerun the status checks without reloading the control.
			m_Seek.Provider.PropertyChanged += Provider_PropertyChanged;
		}

		void Provider_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			switch (e.PropertyName) {
				// A new download path re-reads the text box and starts the checks again.
				case "DownloadPath":
					RetryConnection();
					break;
				default:
					break;
			}
		}

		private void SeekAdminControl_Loaded(object sender, RoutedEventArgs e) {
			try
			{
				// Registered on every load, before the first-init test.
				ConnectionFailureCtrl.SetRetryFunction(RetryConnection);

				if (this.m_isFirstInit)
				{
					m_Seek.SeekAdminStatus = SeekStatusEnum.None;
					this.m_isFirstInit = false;
					this.InitializeData();
				}
			}
			catch (Exception exception)
			{
				ContentExplorerSharedApplication.HandleException(exception);
			}
		}

		/// <summary>
		/// Always returns true, because InitializeData only starts the checks on a worker. The
		/// result does not say whether the connection succeeded.
		/// </summary>
		private bool RetryConnection() {
			this.InitializeData();
			return true;
		}

		private void InitializeData() {
			DownloadLocTextBox.Text = (m_Seek.DownloadPath != null) ? m_Seek.DownloadPath.FullName : string.Empty;
			// With no path the tooltip is cleared rather than left as an empty string.
			DownloadLocTextBox.ToolTip = (DownloadLocTextBox.Text.Length > 0) ? DownloadLocTextBox.Text : null;

			// Clears any earlier error display before the new checks start; the worker shows the
			// grid again if the status is not None.
			SetDisplayVisibility();

			Exception exception;
			ContentProviderImage.Source = ImageUtil.CreateImageFromBitmap(m_Seek.Icon_16, out exception);

			// Runs ErrorCheckingAsync_Internal off the UI thread so slow URI or path checks do not
			// block the interface; it cannot be cancelled.
			var bw = new LocaleAwareBackgroundWorker {WorkerSupportsCancellation = false};
			bw.DoWork += ErrorCheckingAsync_Internal;
			bw.RunWorkerAsync(DateTime.UtcNow);
		}


		/// <summary>
		/// Matches the DoWork handler signature, so Dispatcher.Invoke can call the same method
		/// again on the UI thread.
		/// </summary>
		private delegate void _ErrorCheckingInternalDelegate(Object sender, DoWorkEventArgs e);

		/// <summary>
		/// Runs in two passes. On the worker, CheckAccess is false, so it runs the checks and calls
		/// itself through the dispatcher. Invoke blocks the worker until the UI pass finishes. On
		/// the UI thread it reads the resulting status and updates the controls.
		/// </summary>
		private void ErrorCheckingAsync_Internal(Object sender, DoWorkEventArgs e) {
			if (!m_dispatcher.CheckAccess()) {
				if (this.m_Seek.CheckSeekUriStatus())
				{
					m_Seek.CheckSeekPathStatus();
				}

				object[] args = {sender, e};
				m_dispatcher.Invoke(new _ErrorCheckingInternalDelegate(ErrorCheckingAsync_Internal), args);
				return;
			}

			// Any status other than None shows the grid and disables folder selection.
			// ConnectionFailureCtrl receives the connection exception's message and the exception
			// itself.
			if (m_Seek.SeekAdminStatus != SeekStatusEnum.None) {
				ProviderStatusGrid.Visibility = Visibility.Visible;

				DownloadLocButton.IsEnabled = false;

				ConnectionFailureCtrl.SetData(this.m_Seek.ConnectionException.Message, this.m_Seek.ConnectionException, "", true);
				return;
			}

			SetDisplayVisibility();
		}

		private void SetDisplayVisibility() {
			ProviderStatusGrid.Visibility = Visibility.Collapsed;

			DownloadLocButton.IsEnabled = true;
		}

		private void Hyperlink_Click(object sender, RoutedEventArgs e) {
			if (m_Seek.WebsiteUrl == null) {
				return;
			}

			// The click only opens the site when it comes from a Hyperlink. A failed launch shows
			// the UrlNotFound text followed by the URL.
			var link = sender as Hyperlink;
			if (link != null) {
				try {
					System.Diagnostics.Process.Start(m_Seek.WebsiteUrl.AbsoluteUri);
				}
				catch (Exception) {
					MessageBox.Show(Connect.Client.SeekIntegration.Resources.Resources.UrlNotFound + m_Seek.WebsiteUrl);
				}
			}
		}

		/// <summary>
		/// Opens a folder browser owned by the window hosting the button, starting at the current
		/// path. Exceptions from building DirectoryInfo or from the DownloadPath setter mark the
		/// status InvalidPath. So do exceptions from anything else in the handler, which are also
		/// passed to the shared handler.
		/// </summary>
		private void DownloadLocButton_Click(object sender, RoutedEventArgs e) {
			try {
				string selectedStr = (m_Seek.DownloadPath == null) ? string.Empty : m_Seek.DownloadPath.FullName;
				var button = sender as System.Windows.Controls.Button;
				var dialog = new FolderBrowserDialog();

				var source = PresentationSource.FromVisual(button) as HwndSource;

				// FolderBrowserDialog needs an IWin32Window owner, so the WPF window's handle is
				// wrapped.
				System.Windows.Forms.IWin32Window ownerWindow = new OldWindow(source.Handle);

				dialog.Description = Connect.Client.SeekIntegration.Resources.Resources.SelectDownloadLocation;
				dialog.RootFolder = Environment.SpecialFolder.Desktop;
				dialog.ShowNewFolderButton = true;
				dialog.SelectedPath = selectedStr;

				System.Windows.Forms.DialogResult result = dialog.ShowDialog(ownerWindow);

				if (result == System.Windows.Forms.DialogResult.OK) {
					string newStr = (dialog.SelectedPath == null) ? string.Empty : dialog.SelectedPath;
					DirectoryInfo newDownloadPath = null;
					try {
						// The comparison ignores case, so picking "C:\Data" when the path is
						// "c:\data" gives 0 and leaves DownloadPath unchanged. An empty selection
						// sets DownloadPath to null.
						if (string.Compare(selectedStr, newStr, true) != 0) {
							if (!String.IsNullOrEmpty(newStr)) {
								newDownloadPath = new DirectoryInfo(newStr);
							}
							m_Seek.DownloadPath = newDownloadPath;
						}
					}
					catch {
						m_Seek.SeekAdminStatus = SeekStatusEnum.InvalidPath;
					}
				}
			}
			catch (Exception ex) {
				m_Seek.SeekAdminStatus = SeekStatusEnum.InvalidPath;
				ContentExplorerSharedApplication.HandleException(ex);
			}
		}

		private void DownloadLocTextBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e) {
			e.Handled = true; // We want to block text input in the text box.  
		}

		private void DownloadLocTextBox_MouseEnter(object sender, RoutedEventArgs e) {
			var txtbox = sender as System.Windows.Controls.TextBox;

			// The handle is that of the window hosting the text box, so HideCaret acts on that
			// window.
			var source = PresentationSource.FromVisual(txtbox) as HwndSource;

			System.Windows.Forms.IWin32Window window = new OldWindow(source.Handle);
			HideCaret(window.Handle);
		}

		private void DetailsLink_Click(object sender, RoutedEventArgs e) {
			try {
				// This Click event would be triggered even when we have deselected a content provider after it had an error. 
				// So we need to check if this UserControl is Visible and Loaded before we bring this message up.
				if (this.IsLoaded && this.Visibility == Visibility.Visible) {
					// lead1 starts a bullet line and lead2 indents a continuation line under the
					// bullet before it.
					string errorMsg = string.Empty;
					string lead1 = "    -";
					string lead2 = "     ";

					if (m_Seek.SeekAdminStatus == SeekStatusEnum.InvalidPath) {
						errorMsg = Connect.Client.SeekIntegration.Resources.Resources.InvalidLocation;
						errorMsg += Environment.NewLine + Environment.NewLine;
						errorMsg += Connect.Client.SeekIntegration.Resources.Resources.VerifyThat;
						errorMsg += Environment.NewLine;
						errorMsg += lead1 + Connect.Client.SeekIntegration.Resources.Resources.ValidLocation + Environment.NewLine;
						errorMsg += lead1 + Connect.Client.SeekIntegration.Resources.Resources.ReadWriteAccess + Environment.NewLine;
						errorMsg += lead1 + Connect.Client.SeekIntegration.Resources.Resources.ConnectedNetwork;
					}
					else if (m_Seek.SeekAdminStatus == SeekStatusEnum.InvalidURI) {
						errorMsg = Connect.Client.SeekIntegration.Resources.Resources.UrlNotFound;
						errorMsg += Environment.NewLine + Environment.NewLine;
						errorMsg += Connect.Client.SeekIntegration.Resources.Resources.VerifyThat;
						errorMsg += Environment.NewLine;
						errorMsg += lead1 + Connect.Client.SeekIntegration.Resources.Resources.ConnectedNetwork;
					}
					else if (m_Seek.SeekAdminStatus == SeekStatusEnum.WatchedUnknown)
					{
						errorMsg = Connect.Client.SeekIntegration.Resources.Resources.CannotConnectToNetwork;
						errorMsg += Environment.NewLine + Environment.NewLine;
						errorMsg += Connect.Client.SeekIntegration.Resources.Resources.VerifyThat;
						errorMsg += Environment.NewLine;
						errorMsg += lead1 + Connect.Client.SeekIntegration.Resources.Resources.ServiceRunning + Environment.NewLine;
						errorMsg += lead2 + Connect.Client.SeekIntegration.Resources.Resources.OnHostingComputer + Environment.NewLine;
						errorMsg += lead1 + Connect.Client.SeekIntegration.Resources.Resources.ConnectedNetwork;
					}

					// Statuses other than the three handled above leave the message empty, so no
					// box is shown.
					if (errorMsg.Length > 0) {
						MessageBox.Show(errorMsg, Connect.Client.SeekIntegration.Resources.Resources.StatusDetails, MessageBoxButton.OK, MessageBoxImage.Information);
					}
				}
			}
			catch (Exception ex) {
				ContentExplorerSharedApplication.HandleException(ex);
			}
		}
	}

	/// <summary>
	/// Wraps a raw window handle as a WinForms IWin32Window so WinForms dialogs can be owned by WPF
	/// windows. Handle is implemented explicitly, so callers must use an IWin32Window-typed
	/// reference to read it.
	/// </summary>
	internal class OldWindow : System.Windows.Forms.IWin32Window {
		private IntPtr _handle;

		public OldWindow(IntPtr handle) {
			_handle = handle;
		}

		#region IWin32Window Members

		IntPtr System.Windows.Forms.IWin32Window.Handle {
			get { return _handle; }
		}

		#endregion
	}
}
