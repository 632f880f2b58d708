/*
 * Opens the selected product's own page in the system browser. Unlike ViewProductsOnWebSite,
 * Execute uses data.SelectedEntry.Link exactly as stored. It starts that link only when it parses
 * as an absolute http or https URI; other links are dropped without a message.
 */
namespace Connect.Client.SeekIntegration.Commands
{
    using CommandData;
    using Connect.Client.SeekIntegration;
    using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
    using ProviderFramework.Currency.Interfaces;
    using System;
    using System.Diagnostics;
    using System.Windows.Input;

    /// <summary>
    /// ViewProductOnWebSite Command.
    /// For opening up on the web site the product view page with the current browsed application selected
    /// </summary>
    internal class ViewProductOnWebSite : IProviderCommand, ClientFramework.Currency.Interfaces.IContentExplorerCommand
    {
        public bool CanExecute(object parameter)
        {
            SeekProductListCommandData data = parameter as SeekProductListCommandData;
            if (data == null || data.SelectedEntry == null)
            {
                return false;
            }

            return true;
        }

        public void Execute(object parameter)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                SeekProductListCommandData data = parameter as SeekProductListCommandData;
                if (data == null || data.SelectedEntry == null)
                {
                    return;
                }

                Uri uri;
                // A relative link such as "/products/1" fails the absolute parse, and an absolute
                // link with another scheme fails the scheme test. Both cases leave without
                // starting a process.
                if (!Uri.TryCreate(data.SelectedEntry.Link, UriKind.Absolute, out uri) ||
                    (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                {
                    return;
                }

                Process.Start(data.SelectedEntry.Link);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        public string DisplayName
        {
            // Uses the same display title as ViewProductsOnWebSite; the entity class tells the two
            // commands apart.
            get { return Connect.Client.SeekIntegration.Resources.Resources.ViewOnWebSiteCommandTitle; }
        }

        public string EntityClass
        {
            get { return "seek.product"; }
        }

        public string EntitySubClass
        {
            get { return string.Empty; }
        }
    }
}
