/*
 * Downloads every file of the selected product whose link type appears in the configured supported
 * file types. Execute builds a lower-cased lookup from
 * SeekConfiguration.Instance.SupportedFileTypes and keeps the matching links of
 * data.SelectedEntry. It then hands them to the shared DownloadProgress in one batch. Any
 * exception is logged rather than thrown.
 */
namespace Connect.Client.SeekIntegration.Commands
{
    using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
    using Connect.Client.SeekIntegration.Configuration;
    using ClientContract.ViewModels;
    using ClientContract.ViewModels.DownloadProgress;
    using CommandData;
    using ProviderFramework.Currency.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using Utilities;

    /// <summary>
    /// Download all of an application's data files
    /// </summary>
    internal class DownloadAllFiles : IProviderCommand, ClientFramework.Currency.Interfaces.IContentExplorerCommand
    {
        public bool CanExecute(object parameter)
        {
            // Only the presence of a selected entry is checked here; its links and the
            // configuration are not read until Execute.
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

                // Keys are lower-cased here and link types are lower-cased below, so matching
                // ignores case: a configured "DWG" accepts a link of type "dwg". A repeated type
                // simply overwrites the same key.
                Dictionary<string, bool> supportedFileTypeMap = new Dictionary<string, bool>();
                foreach (var fileType in SeekConfiguration.Instance.SupportedFileTypes)
                {
                    supportedFileTypeMap[fileType.ToLower()] = true; // Doesn't matter what type we just need a key
                }

                List<DownloadItem> items = new List<DownloadItem>();
                // Links of unsupported types are skipped. If none match, an empty list is still
                // passed on to DownloadProgress.
                foreach (Link link in data.SelectedEntry.Links)
                {
                    if (supportedFileTypeMap.ContainsKey(link.Type.ToLower()))
                    {
                        items.Add(new DownloadItem(link.Href, link.DownloadPath));
                    }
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
            get { return Connect.Client.SeekIntegration.Resources.Resources.DownloadAllFilesCommandTitle; }
        }

        public string EntityClass
        {
            // Shares this entity class with ViewProductOnWebSite and ExploreProduct.
            get { return "seek.product"; }
        }

        public string EntitySubClass
        {
            get { return string.Empty; }
        }
    }
}
