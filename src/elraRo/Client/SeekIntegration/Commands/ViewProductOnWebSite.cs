 /*
  * A command that opens the selected catalogue entry's link with the system's default handler, but
  * only when the link is an absolute http or https address.
  */
 using System;
using System.Diagnostics;
using System.Windows.Input;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using elraRo.Client.SeekIntegration.Commands.CommandData;
using System.Windows;
using elraRo.Client.SeekIntegration.Utils;

namespace elraRo.Client.SeekIntegration.Commands
{
    class ViewProductOnWebSite : ICommand
    {
        #region ICommand

        /// <summary>
        /// Available whenever the argument carries a selected entry; the link itself is checked
        /// only in Execute.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            SeekProductListCommandData commandData = parameter as SeekProductListCommandData;
            if (commandData == null || commandData.SelectedEntry == null)
                return false;

            return true;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Checks the argument again, since Execute can be called without CanExecute, and silently
        /// ignores links that are not absolute web addresses. The wait cursor is cleared in finally
        /// on every path.
        /// </summary>
        public void Execute(object parameter)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                SeekProductListCommandData commandData = parameter as SeekProductListCommandData;
                if (commandData == null || commandData.SelectedEntry == null)
                    return;

                Uri productUri;
                if (!TryGetWebUri(commandData.SelectedEntry.Link, out productUri))
                    return;

                Process.Start(productUri.AbsoluteUri);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #endregion // ICommand

        private static bool TryGetWebUri(string link, out Uri uri)
        {
            if (!Uri.TryCreate(link, UriKind.Absolute, out uri))
                return false;

            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }
    }
}
