/*
 * Command that opens a selected catalog entry. Execute builds a breadcrumb for the entry with the
 * Product view type and passes it to the command data's view model through DoBrowse, showing a
 * wait cursor while it runs.
 */
using System;
using System.Windows.Input;
using Connect.Client.ClientContract.ViewModels;
using elraRo.Client.SeekIntegration.Controls;
using elraRo.Client.SeekIntegration.Commands.CommandData;
using elraRo.Client.SeekIntegration.Utils;
using elraRo.Client.SeekIntegration.ViewModels;

namespace elraRo.Client.SeekIntegration.Commands
{
    /// <summary>
    /// This will provide the interface to explore the product
    /// </summary>
    internal class ExploreProduct : ICommand
    {
        public bool CanExecute(object parameter)
        {
            SeekProductListCommandData commandData = parameter as SeekProductListCommandData;

            // The command is enabled only for SeekProductListCommandData that carries a selected
            // entry.
            if (commandData == null || commandData.SelectedEntry == null)
            {
                return false;
            }
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            try
            {
                SeekProductListCommandData commandData = parameter as SeekProductListCommandData;

                // Execute repeats the check because a caller may invoke it without asking
                // CanExecute. The finally block still clears the wait cursor on this return.
                if (commandData == null || commandData.SelectedEntry == null)
                {
                    return;
                }

                // Product, singular, differs from the Products view type the home list uses when
                // it opens an entry.
                BreadcrumbData data = new BreadcrumbData(commandData.SelectedEntry.Title,
                                                        commandData.SelectedEntry.Link,
                                                        commandData.SelectedEntry.Title,
                                                        new SeekBreadcrumb(commandData.SelectedEntry, ViewType));
                commandData.ViewModel.DoBrowse(data, true);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        /// <summary>The view the entry opens in: the product view.</summary>
        protected virtual ViewManager.SeekViewType ViewType
        {
            get { return ViewManager.SeekViewType.Product; }
        }
    }
}
