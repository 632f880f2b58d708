/*
 * Bundles the view model and the entry picked in the context menu, so that a command's Execute
 * receives both as one argument. The two values are fixed when the object is constructed.
 */
using Connectivity.Request.VDrive.Command;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using elraRo.Client.SeekIntegration.Utils;
using elraRo.Client.SeekIntegration.ViewModels;

namespace elraRo.Client.SeekIntegration.Commands.CommandData
{
    class SeekProductListCommandData
    {
        public SeekProductListCommandData(SeekHomeViewModel viewModel, Entry selectedEntry)
        {
            ViewModel = viewModel;
            SelectedEntry = selectedEntry;
        }

        public SeekHomeViewModel ViewModel { get; private set; }
        public Entry SelectedEntry { get; private set; }
    }
}
