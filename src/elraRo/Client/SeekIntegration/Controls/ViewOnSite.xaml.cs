/*
 * A WPF user control that, when its link is clicked, passes the assigned ViewOnSiteUri through
 * CleanseSeekUrl and starts a process with the result. Any exception goes to
 * GlobalExceptionHandler instead of escaping the click handler.
 */
using elraRo.Client.SeekIntegration.SeekServiceProxy;
using static Connect.Client.Utilities.AppHelper;

using System;
using System.Windows;
using System.Windows.Controls;

namespace elraRo.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Interaction logic for ViewOnSite.xaml
    /// </summary>
    public partial class ViewOnSite : UserControl
    {
        public ViewOnSite()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The hosting code sets this before a click. While it is null or its OriginalString is
        /// empty, a click does nothing.
        /// </summary>
        public Uri ViewOnSiteUri { get; set; }

        private void ViewOnSiteLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ViewOnSiteUri != null && !string.IsNullOrEmpty(ViewOnSiteUri.OriginalString))
                {
                    string uriString = ViewOnSiteUri.OriginalString;
                    string seekUrl = SeekServiceProxy.SeekServiceProxy.CleanseSeekUrl(uriString);
                    System.Diagnostics.Process.Start(seekUrl);
                }
            }
            catch (System.Exception ex)
            {
                GlobalExceptionHandler.Invoke(ex);
            }
        }
    }
}
