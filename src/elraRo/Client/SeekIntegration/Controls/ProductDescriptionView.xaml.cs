/*
 * Code-behind for the product description panel. It fills the no-description text from resources,
 * and when the hyperlink is clicked it opens the bound entry's source link with the system's
 * default handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;


namespace elraRo.Client.SeekIntegration.Controls
{
    public partial class ProductDescriptionView : UserControl
    {
        public ProductDescriptionView()
        {
            InitializeComponent();
            // InitializeComponent must run first, since it creates NoDescriptionTextBlock.
            NoDescriptionTextBlock.Text = Connect.Client.SeekIntegration.Resources.Resources.NoDescription;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var productDataContext = this.DataContext as Entry;
                if (productDataContext != null)
                {
                    if (!string.IsNullOrEmpty(productDataContext.ViewSourceLink))
                    {
                        Uri sourceUri;
                        // Only absolute http or https links are opened. A relative path, or a
                        // "file:" or "mailto:" link, is ignored without notice.
                        if (Uri.TryCreate(productDataContext.ViewSourceLink, UriKind.Absolute, out sourceUri) &&
                            (sourceUri.Scheme == Uri.UriSchemeHttp || sourceUri.Scheme == Uri.UriSchemeHttps))
                        {
                            System.Diagnostics.Process.Start(sourceUri.AbsoluteUri);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Connect.Client.Utilities.AppHelper.GlobalExceptionHandler(ex);
            }
        }
    }
}
