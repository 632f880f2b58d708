/*
 * Browses from a product entry down to its files inside the add-in. Execute wraps the selected
 * entry in a SeekBreadcrumb with the Product view type. It packs that into a BreadcrumbData whose
 * display text and path both come from the entry, and passes it to the view model's DoBrowse with
 * true. This matches ExploreSeekHomeEntity except for the view type and for registering against
 * the product entity class.
 */
namespace Connect.Client.SeekIntegration.Commands
{
    using CommandData;
    using ClientContract.ViewModels;
    using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
    using Connect.Client.SeekIntegration.Utils;
    using Connect.Client.SeekIntegration.ViewModels;
    using ProviderFramework.Currency.Interfaces;
    using System.Resources;
    using System.Windows.Input;

    /// <summary>
    /// Explore ProductCommand. This is responsible for exploring a product in seek home and allowing the user to browse down to the files
    /// </summary>
    internal class ExploreProduct : IProviderCommand, ClientFramework.Currency.Interfaces.IContentExplorerCommand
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
            // The cursor is set before the try, so the finally block that clears it covers every
            // exit, including the null-selection return.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                SeekProductListCommandData data = parameter as SeekProductListCommandData;
                if (data == null || data.SelectedEntry == null)
                {
                    return;
                }

                // Browsing into seek - for the breadcrumb path text we show the full path
                // But for the underlying data we want to use the path the user selected for searching in the next view
                data.ViewModel.DoBrowse(new BreadcrumbData(data.SelectedEntry.Title, data.SelectedEntry.Link, data.SelectedEntry.Title, new SeekBreadcrumb(data.SelectedEntry, ViewManager.SeekViewType.Product)), true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        public string DisplayName
        {
            get { return Connect.Client.SeekIntegration.Resources.Resources.ExploreSeekEntityCommandTitle; }
        }

        public string EntityClass
        {
            // Registered for the product entity class, whereas ExploreSeekHomeEntity uses the
            // folder class.
            get { return "seek.product"; }
        }

        public string EntitySubClass
        {
            get { return string.Empty; }
        }
    }
}
