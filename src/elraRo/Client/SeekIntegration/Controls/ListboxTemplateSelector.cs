/*
 * Picks a list item template by the entry's icon size, looking the key up from the container's
 * resources. Containers that are not a FrameworkElement fall back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;

using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;

namespace elraRo.Client.SeekIntegration.Controls
{
    public class ListboxTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var curItem = item as Entry;
            var dataTemplateKey = "EntryTemplate";
            var zoomLevel = 16;
            // Only a size of exactly 16 switches templates. For example, 16 gives the key
            // "ExtraSmallEntryTemplate", and 50 keeps "EntryTemplate".
            if (curItem.ViewIconSize == zoomLevel)
            {
                dataTemplateKey = "ExtraSmall" + dataTemplateKey;
            }

            DataTemplate dataTemplate = null;
            if (container is FrameworkElement)
            {
                dataTemplate = (container as FrameworkElement).FindResource(dataTemplateKey) as DataTemplate;
            }
            else 
            {
                return base.SelectTemplate(item, container);
            }
            return dataTemplate;
        }
    }
}
