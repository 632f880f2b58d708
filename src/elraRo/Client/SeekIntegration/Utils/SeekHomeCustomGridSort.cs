/*
 * Comparer for the home grid. It selects a comparison by matching the column's header text against
 * localized resource strings.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;

using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Resources = Connect.Client.SeekIntegration.Resources;

namespace elraRo.Client.SeekIntegration.Utils
{
    internal class SeekHomeCustomGridSort : CustomGridSort
    {
        public SeekHomeCustomGridSort(ListSortDirection direction, DataGridColumn column)
            : base(direction, column)
        {
        }

        protected override void CustomCompare(ListSortDirection direction, DataGridColumn column)
        {
            // The direction factor flips the sign of each comparison. For example, a CompareTo
            // result of 1 becomes -1 when sorting descending.
            int dir = (direction == ListSortDirection.Ascending) ? 1 : -1;

            if ((string)column.Header == Resources.Resources.SeekHomeTitleColumnText)
            {
                // The Title column sorts by Title using string CompareTo.
                m_compare = delegate(Entry a, Entry b)
                {
                    return a.Title.CompareTo(b.Title) * dir;
                };
            }

            else if ((string)column.Header == Resources.Resources.SeekHomeCategoryColumnText)
            {
                // The Category column sorts by the display name of each entry's Group.
                m_compare = delegate(Entry a, Entry b)
                {
                    return a.Group.DisplayName.CompareTo(b.Group.DisplayName) * dir;
                };
            }

            else
            {
                // Every other column treats all pairs of entries as equal.
                m_compare = delegate(Entry a, Entry b) { return 0; };
            }
        }
    }
}
