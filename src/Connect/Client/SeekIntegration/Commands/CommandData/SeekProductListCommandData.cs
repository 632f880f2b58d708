/*
 * Carries the two things a Seek command needs to act on a selection: the home view model that can
 * browse further, and the catalogue entry the user picked. Both are fixed when the object is
 * constructed.
 */
namespace Connect.Client.SeekIntegration.Commands.CommandData
{
    using System.Windows;

    using Connect.Client.SeekIntegration;
    using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
    using Connect.Client.SeekIntegration.ViewModels;
    using ClientContract.ViewModels;

    internal class SeekProductListCommandData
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
