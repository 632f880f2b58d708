/*
 * Browses into a selected catalogue entry inside the add-in rather than on a web page. Execute
 * builds a BreadcrumbData from the entry's title and link and attaches a SeekBreadcrumb that
 * carries the entry with the Products view type. It then asks the view model to DoBrowse to that
 * breadcrumb. The wait cursor is restored in finally, including on the early return for a missing
 * selection.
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
    /// Explore All Seek Products command
    /// </summary>
    internal class ExploreSeekHomeEntity : IProviderCommand, ClientFramework.Currency.Interfaces.IContentExplorerCommand
    {
        public bool CanExecute(object parameter)
        {
            SeekProductListCommandData data = parameter as SeekProductListCommandData;
            // Both the data object and its entry must exist; the view model itself is not checked
            // before DoBrowse is called on it.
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

                // Browsing into seek - for the breadcrumb path text we show the full path
                // But for the underlying data we want to use the path the user selected for searching in the next view
                data.ViewModel.DoBrowse(new BreadcrumbData(data.SelectedEntry.Title, data.SelectedEntry.Link,data.SelectedEntry.Title, new SeekBreadcrumb(data.SelectedEntry, ViewManager.SeekViewType.Products)), true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        public string DisplayName
        {
            // Shares its display title with ExploreProduct; the two differ only in entity class
            // and in the view type given to SeekBreadcrumb.
            get { return Connect.Client.SeekIntegration.Resources.Resources.ExploreSeekEntityCommandTitle; }
        }

        public string EntityClass
        {
            get { return "connect.filesystem.folder"; }
        }

        public string EntitySubClass
        {
            get { return string.Empty; }
        }
    }
}
