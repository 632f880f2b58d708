/*
 * A navigation history record holding a URL, a view type and a title. Two records are equal when
 * their URLs and titles match ignoring case and their view types are the same. The hash is built
 * only from the lowercased URL, which keeps it consistent with Equals because equal records share
 * their URL apart from case.
 */
using System;

using elraRo.Client.SeekIntegration.Utils;


namespace elraRo.Client.SeekIntegration.ViewModels
{
    public class SeekHistoryItem
    {
        public SeekHistoryItem(string url, ViewManager.SeekViewType viewType, string title)
        {
            Url = url;
            ViewType = viewType;
            Title = title;
        }

        public string Url { get; private set; }
        public ViewManager.SeekViewType ViewType { get; private set; }
        public string Title { get; private set; }

        public override bool Equals(object obj) {

            if (obj == null) {
                return false;
            }

            if (this.GetType() != obj.GetType()) {
                return false;
            }

            SeekHistoryItem compareSeekHistoryItem = obj as SeekHistoryItem;

            // For example, records that differ only in the case of their URL or title still count
            // as the same.
            if (String.Compare(this.Url, compareSeekHistoryItem.Url, true) != 0 || String.Compare(this.Title, compareSeekHistoryItem.Title, true) != 0 || this.ViewType != compareSeekHistoryItem.ViewType) {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return Url.ToLower().GetHashCode();
        }

    }
}
