/*
 * Opens the catalogue's product listing in the system browser, starting from the selected entry's
 * link. Execute passes the link through SeekServiceProxy.CleanseSeekUrl. It hands the resulting
 * URL to Process.Start only if it parses as an absolute http or https address; anything else is
 * ignored without a message. The wait cursor is shown for the duration and restored in finally.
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
    /// ViewProductsOnWebSite Command.
    /// For opening up on the web site the product view page with the current browsed application selected
    /// </summary>
    internal class ViewProductsOnWebSite : IProviderCommand, ClientFramework.Currency.Interfaces.IContentExplorerCommand
    {
        public bool CanExecute(object parameter)
        {
            // A missing data object or a missing selected entry both disable the command; the view
            // model is not consulted.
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

                // Going to the root page so clean up the url to the root page
                string url = SeekServiceProxy.SeekServiceProxy.CleanseSeekUrl(data.SelectedEntry.Link);
                // The scheme check limits Process.Start, which opens whatever the shell associates
                // with the string, to web pages. A file path or a mailto: address returns here
                // without starting anything.
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri) ||
                    (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                {
                    return;
                }

                Process.Start(url);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        public string DisplayName
        {
            get { return Connect.Client.SeekIntegration.Resources.Resources.ViewOnWebSiteCommandTitle; }
        }

        public string EntityClass
        {
            // Registered for the folder entity class, like ExploreSeekHomeEntity.
            get { return "connect.filesystem.folder"; }
        }

        public string EntitySubClass
        {
            get { return string.Empty; }
        }
    }
}
