/*
 * Pairs an Entry with the view type it is shown in. Two breadcrumbs are equal when they have the
 * same runtime type, Entry Ids that match ignoring case, and the same view type. The hash uses the
 * lowercased Id, so equal breadcrumbs always hash the same, while ViewType only affects equality.
 */
using System;

using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using elraRo.Client.SeekIntegration.Utils;
using elraRo.Client.SeekIntegration.ViewModels;


namespace elraRo.Client.SeekIntegration.ViewModels
{
    public class SeekBreadcrumb
    {
        public SeekBreadcrumb(Entry entry, ViewManager.SeekViewType viewType)
        {
            Entry = entry;
            ViewType = viewType;
        }

        public Entry Entry { get; private set; }
        public ViewManager.SeekViewType ViewType { get; private set; }

        public override bool Equals(object obj)
        {

            if (obj == null)
            {
                return false;
            }

            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            SeekBreadcrumb compareSeekBreadcrumb = obj as SeekBreadcrumb;

            // For example, the Ids "ABC" and "abc" with the same view type make the two
            // breadcrumbs equal.
            if (String.Compare(this.Entry.Id, compareSeekBreadcrumb.Entry.Id, true) != 0 || this.ViewType != compareSeekBreadcrumb.ViewType)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return Entry.Id.ToLower().GetHashCode();
        }
    }
}
