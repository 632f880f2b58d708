/*
 * Holds the models for the Seek views: history entries and breadcrumbs, plus a serializable
 * quicklink record. History items and breadcrumbs override equality so that keys differing only in
 * letter case count as the same item. Their hash codes use only the lowercased key, so items that
 * are equal always hash alike.
 */
using System;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using static Connect.Client.SeekIntegration.Utils.ViewManager;

namespace Connect.Client.SeekIntegration.ViewModels
{
    public class SeekHistoryItem
    {
        public SeekHistoryItem(string url, SeekViewType viewType, string title)
        {
            Url = url;
            ViewType = viewType;
            Title = title;
        }

        public string Url { get; private set; }
        public SeekViewType ViewType { get; private set; }
        public string Title { get; private set; }

        /// <summary>
        /// Two items are equal when Url and Title match ignoring case and ViewType matches, so
        /// "Jobs/A" and "jobs/a" with the same title and view type are equal. The exact type check
        /// means a subclass instance never equals a base instance.
        /// </summary>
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
            SeekHistoryItem castedObj = (SeekHistoryItem)obj;

            if ((string.Compare(Url, castedObj.Url, true) != 0) ||
               (string.Compare(Title, castedObj.Title, true) != 0) ||
               (ViewType != castedObj.ViewType))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Items that differ only in Title or ViewType get the same hash but still compare unequal.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Url.ToLower().GetHashCode(); // Lower due to string.Compare with true = ignore case
        }
    }

    public class SeekBreadcrumb
    {
        public SeekBreadcrumb(Entry entry, SeekViewType viewType)
        {
            Entry = entry;
            ViewType = viewType;
        }
        public Entry Entry { get; private set; }
        public SeekViewType ViewType { get; private set; }

        /// <summary>
        /// Only Entry.Id, compared ignoring case, and ViewType decide equality; the other members
        /// of Entry are ignored.
        /// </summary>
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
            SeekBreadcrumb castedObj = (SeekBreadcrumb)obj;

            if ((string.Compare(Entry.Id, castedObj.Entry.Id, true) != 0) ||
                (ViewType != castedObj.ViewType))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return this.Entry.Id.ToLower().GetHashCode(); // Lower due to string.Compare with true = ignore case 
        }
    }

    [Serializable]
    public class SerializableQuicklink
    {
        /// <summary>
        /// The defaults give empty strings rather than null and start the group expanded.
        /// </summary>
        public SerializableQuicklink()
        {
            Title = string.Empty;
            Link = string.Empty;
            GroupIsExpanded = true;
        }

        public SerializableQuicklink(string title, string link, bool groupIsExpanded)
        {
            Title = title;
            Link = link;
            GroupIsExpanded = groupIsExpanded;
        }

        public string Title { get; set; }
        public string Link { get; set; }
        public bool GroupIsExpanded { get; set; }
    }
}
