/*
 * Starts downloads for a given list of links. Execute turns each Link's Href and DownloadPath into
 * a DownloadItem and passes the whole batch to the shared DownloadProgress instance in one call.
 * CanExecute and Execute apply the same check, so a parameter that is not a non-empty List<Link>
 * is refused up front and ignored if executed anyway.
 */
namespace Connect.Client.SeekIntegration.Commands
{
    using Connect.Client.SeekIntegration;
    using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
    using ClientContract.ViewModels;
    using ClientContract.ViewModels.DownloadProgress;
    using ProviderFramework.Currency.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using Utilities;

    /// <summary>
    /// Downloads an Application's data files
    /// </summary>
    internal class DownloadFiles : IProviderCommand, ClientFramework.Currency.Interfaces.IContentExplorerCommand
    {
        public bool CanExecute(object parameter)
        {
            // The as cast yields null for any other parameter type, so the null test also rejects
            // wrong types.
            List<Link> links = parameter as List<Link>;
            return links != null && links.Count > 0;
        }

        public void Execute(object parameter)
        {
            // The wait cursor is cleared in the finally block, so it is reset after the early
            // return and after a logged exception alike.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                List<Link> links = parameter as List<Link>;
                if (links == null || links.Count == 0)
                {
                    return;
                }

                List<DownloadItem> items = new List<DownloadItem>();
                foreach (Link link in links)
                {
                    items.Add(new DownloadItem(link.Href, link.DownloadPath));
                }

                DownloadProgress.Instance.DownloadFiles(items);
            }
            catch (Exception ex)
            {
                ClientLog.LogException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        public string DisplayName
        {
            get { return Connect.Client.SeekIntegration.Resources.Resources.DownloadFileCommandTitle; }
        }

        public string EntityClass
        {
            get { return "connect.filesystem.file"; }
        }

        public string EntitySubClass
        {
            get { return string.Empty; }
        }
    }
}
