/*
 * Hosts a link that opens ViewOnSiteUri with the default handler after passing its original string
 * through CleanseSeekUrl. A null or empty URI makes the click do nothing, and launch failures go
 * to the shared exception handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Connect.Client.ProviderFramework;
using Connect.Client.SeekIntegration.SeekServiceProxy;

namespace Connect.Client.SeekIntegration.Controls {
	/// <summary>
	///     Interaction logic for ViewOnSite.xaml
	/// </summary>
	public partial class ViewOnSite : UserControl {
		public ViewOnSite() {
			InitializeComponent();
		}

		/// <summary>
		/// Set by the creator of the control; while it is null, clicking the link does nothing.
		/// </summary>
		public Uri ViewOnSiteUri { get; set; }

		private void ViewOnSiteLink_Click(object sender, RoutedEventArgs e) {
			try {
				if (ViewOnSiteUri != null && !string.IsNullOrEmpty(ViewOnSiteUri.OriginalString)) {
					System.Diagnostics.Process.Start(SeekServiceProxy.SeekServiceProxy.CleanseSeekUrl(ViewOnSiteUri.OriginalString));
				}
			}
			catch (Exception ex) {
				ContentExplorerSharedApplication.HandleException(ex);
			}
		}
	}
}
