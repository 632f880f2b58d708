/*
 * Command that browses into a selected home entry (a quick link or a product library). Execute
 * builds a breadcrumb for the entry with the Products view type and passes it to the command
 * data's view model through DoBrowse, showing a wait cursor while it runs.
 */
using System;
using System.Windows.Input;
using Connect.Client.ClientContract.ViewModels;
using elraRo.Client.SeekIntegration.Commands.CommandData;
using elraRo.Client.SeekIntegration.Utils;
using elraRo.Client.SeekIntegration.ViewModels;

namespace elraRo.Client.SeekIntegration.Commands
{
    /// <summary>
    /// This will provide the interface to explore a home entry's products
    /// </summary>
    internal class ExploreSeekHomeEntity : ICommand
    {
        public bool CanExecute(object parameter)
        {
            SeekProductListCommandData commandData = parameter as SeekProductListCommandData;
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
                if (commandData == null || commandData.SelectedEntry == null)
                {
                    return;
                }

                BreadcrumbData data = new BreadcrumbData(commandData.SelectedEntry.Title,
                                                        commandData.SelectedEntry.Link,
                                                        commandData.SelectedEntry.Title,
                                                        new SeekBreadcrumb(commandData.SelectedEntry, ViewManager.SeekViewType.Products));
                commandData.ViewModel.DoBrowse(data, true);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }
    }
}
