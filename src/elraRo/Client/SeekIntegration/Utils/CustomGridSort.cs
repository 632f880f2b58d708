/*
 * Base class for list sort comparers. The constructor calls CustomCompare, in which a subclass
 * stores a comparison delegate chosen from the sort direction and the column. IComparer.Compare
 * casts both arguments to Entry and forwards them to that delegate.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;

using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;

namespace elraRo.Client.SeekIntegration.Utils
{
    internal abstract class CustomGridSort : IComparer
    {
        public delegate int TwoArgDelegate(Entry arg1, Entry arg2);
        protected TwoArgDelegate m_compare;

        public CustomGridSort(ListSortDirection direction, DataGridColumn column)
        {
            CustomCompare(direction, column);
        }

        protected abstract void CustomCompare(ListSortDirection direction, DataGridColumn column);

        int IComparer.Compare(object x, object y)
        {
            return m_compare((Entry)x, (Entry)y);
        }

    }
}
