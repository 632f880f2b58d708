/*
 * Comparer for the product grid. It selects a comparison by the column's header text: the
 * description column sorts by Title, the manufacturer column by Item.Manufacturer, and the
 * file-count column by the number of supported links. Any other column treats all entries as
 * equal.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;

using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Resources = Connect.Client.SeekIntegration.Resources;


namespace elraRo.Client.SeekIntegration.Utils
{
    internal class SeekProductsCustomGridSort : CustomGridSort
    {
        public SeekProductsCustomGridSort(ListSortDirection direction, DataGridColumn column)
            : base(direction, column) {
            }

        protected override void CustomCompare(ListSortDirection direction, DataGridColumn column) 
        {
            int dir = (direction == ListSortDirection.Ascending) ? 1 : -1;

            // The header is cast to string and compared by value, so the column matches only when
            // its header text equals the localized resource string exactly.
            if ((string)column.Header == Resources.Resources.ProductDetailsViewDescriptionColumnName) 
            {
                m_compare = delegate(Entry a, Entry b) 
                {
                    return a.Title.CompareTo(b.Title) * dir;
                };
            }

            else if ((string)column.Header == Resources.Resources.ManufacturerColumnHeader) 
            {
                m_compare = delegate(Entry a, Entry b) 
                {
                    return a.Item.Manufacturer.CompareTo(b.Item.Manufacturer) * dir;
                };
            }

            else if ((string)column.Header == Resources.Resources.NumberOfFilesColumnHeader) 
            {
                m_compare = delegate(Entry a, Entry b) 
                {
                    // Compares counts as numbers. For example, an entry with 2 links sorts before
                    // one with 10 in ascending order, and after it in descending order.
                    return a.SupportedLinks.Count.CompareTo(b.SupportedLinks.Count) * dir;
                };
            }

            else 
            {
                m_compare = delegate(Entry a, Entry b) { return 0; };
            }
        }
    }
}
