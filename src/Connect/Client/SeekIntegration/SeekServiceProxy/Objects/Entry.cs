/*
 * Holds one catalog search result: identity, text, thumbnails, category, source, links and the
 * product Item, plus UI state for how it is displayed. Most members are plain auto-properties with
 * no change notification. Only ViewIconSize, ViewTextLabelsMaxSize and ViewTextLabels raise
 * property-changed, through the base class's ChangeProperty and under the names in their
 * constants.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Connect.Client.ClientContract;
using Connect.Client.ClientContract.Helpers;
using Connect.Client.SeekIntegration.Resources;

namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public class Entry : NotifyPropertyChangedAbstractBase
    {
        public ObservableCollection<object> Commands { get; set; }
        public ObservableCollection<object> SeekHomeCommands { get; set; }

        public string Id { get; set; }
        public string Summary { get; set; }
        public string Title { get; set; }
        public string ThumbnailLink { get; set; }
        public string BigThumbnailLink { get; set; }
        public Source source { get; set; }
        public Category Category { get; set; }
        public string Link { get; set; }
        public string APILink { get; set; }

        /// <summary>
        /// ProductView builds its files pane from Links, and uses Summary and Item for its
        /// description and specification panes.
        /// </summary>
        public List<Link> Links { get; set; }
        public List<Link> SupportedLinks { get; set; }

        public string Logo { get; set; }
        public int ItemCount { get; set; }
        public Item Item { get; set; }
        public bool IsManufacturerApproved { get; set; }
        public string ViewSourceLink { get; set; }

        /// <summary>
        /// Static, so the first access on any entry creates the image from the Seek_16 resource and
        /// every later entry reuses it.
        /// </summary>
        private static System.Windows.Media.ImageSource m_entityTypeImageSource;
        public System.Windows.Media.ImageSource EntityTypeImageSource
        {
            get
            {
                if (m_entityTypeImageSource == null)
                {
                    m_entityTypeImageSource = ImageUtil.CreateImageFromBitmap(Resources.Resources.Seek_16).ImageSource;
                }
                return m_entityTypeImageSource;
            }
        }

        public GroupInfo Group { get; set; }

        /// <summary>
        /// The notified name is this constant's value, which is what a PropertyChanged handler must
        /// compare against.
        /// </summary>
        public const string ViewIconSizePropertyName = "ViewIconSize";
        private double m_viewIconSize;
        public double ViewIconSize
        {
            get { return m_viewIconSize; }
            set
            {
                this.ChangeProperty<double>(ViewIconSizePropertyName, ref m_viewIconSize, ref value);
            }
        }

        /// <summary>
        /// Listeners for this property receive the string held in this constant as the changed
        /// name.
        /// </summary>
        public const string ViewTextLabelsMaxSizePropertyName = "ViewTextLabelsMaxSize";
        private long m_viewTextLabelsMaxSize;
        public long ViewTextLabelsMaxSize
        {
            get { return m_viewTextLabelsMaxSize; }
            set
            {
                this.ChangeProperty<long>(ViewTextLabelsMaxSizePropertyName, ref m_viewTextLabelsMaxSize, ref value);
            }
        }

        public const string ViewTextLabelsPropertyName = "ViewTextLabels";
        private bool m_viewTextLabels;
        public bool ViewTextLabels
        {
            get { return m_viewTextLabels; }
            set
            {
                this.ChangeProperty<bool>(ViewTextLabelsPropertyName, ref m_viewTextLabels, ref value);
            }
        }
    }
}
