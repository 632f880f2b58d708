using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
namespace Connect.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Interaction logic for ProductDescriptionView.xaml
    /// </summary>
    public partial class ProductDescriptionView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        public ProductDescriptionView()
        {
            this.InitializeComponent();
            this.NoDescriptionTextBlock.Text = Connect.Client.SeekIntegration.Resources.Resources.NoDescription;
        }
        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Connect.Client.SeekIntegration.SeekServiceProxy.Objects.Entry entry = this.DataContext as Connect.Client.SeekIntegration.SeekServiceProxy.Objects.Entry;
                System.Uri sourceUri;
                if (null != entry && !string.IsNullOrEmpty(entry.ViewSourceLink)
                    && System.Uri.TryCreate(entry.ViewSourceLink, System.UriKind.Absolute, out sourceUri)
                    && (sourceUri.Scheme == System.Uri.UriSchemeHttp || sourceUri.Scheme == System.Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(sourceUri.AbsoluteUri);
                }
            }
            catch (System.Exception exception)
            {
                Connect.Client.ProviderFramework.ContentExplorerSharedApplication.HandleException(exception);
            }
        }
    }
}
