/*
 * Command that browses into a selected home entry (a quick link or a product library): the same as
 * ExploreProduct, but the entry opens in the Products view.
 */
using elraRo.Client.SeekIntegration.Utils;

namespace elraRo.Client.SeekIntegration.Commands
{
    /// <summary>
    /// This will provide the interface to explore a home entry's products
    /// </summary>
    internal class ExploreSeekHomeEntity : ExploreProduct
    {
        protected override ViewManager.SeekViewType ViewType
        {
            get { return ViewManager.SeekViewType.Products; }
        }
    }
}
