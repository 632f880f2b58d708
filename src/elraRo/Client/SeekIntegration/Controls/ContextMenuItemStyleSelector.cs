/*
 * Picks a context-menu item style by the item's type: command items get
 * CommandsContextMenuItemStyle and separators get SeparatorStyle. Any other item gets null, which
 * keeps the default style. The resource lookup casts the container to FrameworkElement.
 */
using System.Windows;
using System.Windows.Controls;

namespace elraRo.Client.SeekIntegration.Controls
{
    class ContextMenuItemStyleSelector : StyleSelector
    {
        public override System.Windows.Style SelectStyle(object item, DependencyObject container)
        {
            if (item is Connectivity.Request.VDrive.Command.VDriveCommand)
            {
                return ((FrameworkElement)container).FindResource("CommandsContextMenuItemStyle") as Style;
            }
            else if (item is Separator)
            {
                return ((FrameworkElement)container).FindResource("SeparatorStyle") as Style;
            }
            return null;
        }
    }
}
