/*
 * Opens the selected catalog entry in the user's web browser. The entry's Link is rewritten from
 * the configured search API address to the search website address, then passed through
 * CleanseSeekUrl and started as a process.
 */
using System;
using System.Windows.Input;
using elraRo.Client.SeekIntegration;
using elraRo.Client.SeekIntegration.Commands;
using System.Windows;
using elraRo.Client.SeekIntegration.SeekServiceProxy;
using elraRo.Client.SeekIntegration.ViewModels;
using elraRo.Client.SeekIntegration.Utils;
using Connect.Client.SeekIntegration.Configuration;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using System.Diagnostics;

namespace elraRo.Client.SeekIntegration.Commands
{
    class ViewProductsOnWebSite : ICommand
    {
        /// <summary>
        /// Enabled only when the parameter is a SeekProductListCommandData that has a
        /// SelectedEntry.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            CommandData.SeekProductListCommandData commandData;

            if ((commandData = (parameter as CommandData.SeekProductListCommandData)) == null || 
                commandData.SelectedEntry ==null)
                return false;

            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // The wait cursor covers the whole call. The finally block clears the override even on
            // the early return or if starting the process throws.
            if (Mouse.OverrideCursor != Cursors.Wait)
                Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                CommandData.SeekProductListCommandData commandData;

                if ((commandData = (parameter as CommandData.SeekProductListCommandData)) == null ||
                    commandData.SelectedEntry == null)
                    return;

                // Every occurrence of SearchApiUrl in Link is replaced; a Link that does not
                // contain it passes through unchanged.
                string websiteLink = commandData.SelectedEntry.Link.Replace(SeekConfiguration.Instance.SearchApiUrl, SeekConfiguration.Instance.SearchWebUrl);

                Process.Start(SeekServiceProxy.SeekServiceProxy.CleanseSeekUrl(websiteLink));
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
    }
}
