// Stand-in for the desktop client host's contract (assembly Connect.Client.Contract), which can't be had
// here: only the types and members the plug-in calls, written from its calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Connect.Client.ClientContract.ViewModels;

namespace Connect.Client.ClientContract
{
    public abstract class NotifyPropertyChangedAbstractBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool ChangeProperty<T>(string propertyName, ref T field, ref T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            FirePropertyChanged(propertyName);
            return true;
        }

        protected void FirePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public enum ViewIdentifierEnum { Thumbnail, Details, Icon, ListDetails, ThumbnailNoText, lvics, gvics }

    public class ViewOptionsSetting
    {
        public double ViewIconSize { get; set; }
        public ViewIdentifierEnum ViewIdentifier { get; set; }
        public bool IsViewColumnHeadersOn { get; set; }
        public bool IsViewTextLabelsOn { get; set; }
    }

    public class ViewSupportedViewOptions
    {
        public ViewSupportedViewOptions(bool supportsIconSize, ViewIdentifierEnum[] viewIdentifiers, object groups,
            bool supportsColumnHeaders, bool supportsTextLabels, ViewOptionsSetting defaultViewOptionsSetting)
        {
            ViewIdentifiers = viewIdentifiers ?? new ViewIdentifierEnum[0];
            DefaultViewOptionsSetting = defaultViewOptionsSetting;
        }

        public ViewIdentifierEnum[] ViewIdentifiers { get; private set; }
        public ViewOptionsSetting DefaultViewOptionsSetting { get; private set; }
    }

    public interface IClientView
    {
        string ViewName { get; }
        ViewSupportedViewOptions SupportedViewOptions { get; }
    }

    public interface IViewOptions
    {
        bool CanDisableTextLabels { get; }
        bool CanHideColumnHeaders { get; }
        double ViewIconSize { get; set; }
        long ViewTextLabelsMaxSize { get; set; }
        bool ViewTextLabels { get; set; }
        bool ViewColumnHeaders { get; set; }
        string ViewColumnHeaderOrder { get; set; }
        ViewIdentifierEnum CurrentView { get; set; }
    }

    /// <summary>What the host reads of a client provider.</summary>
    public interface IClientProvider : INotifyPropertyChanged
    {
        long TotalHits { get; }
        ViewOptionsViewModel ViewOptions { get; }
    }

    /// <summary>The host's record of a search and navigation; the plug-in only passes it on.</summary>
    public class NavigateAndSearchContext { }

    /// <summary>An object of a provider that the host downloads; the older provider only names it.</summary>
    public class ProviderObject { }

    /// <summary>View model of the host's view options panel: icon sizes and the view switch.</summary>
    public class ViewOptionsViewModel : NotifyPropertyChangedAbstractBase
    {
        private readonly IViewOptions m_options;

        public ViewOptionsViewModel(object options)
        {
            m_options = options as IViewOptions;
            ViewIconSizeChoices = new List<double> { 16, 32, 50, 75, 100 };
        }

        public List<double> ViewIconSizeChoices { get; private set; }

        public double ViewIconSize
        {
            get { return m_options == null ? 50 : m_options.ViewIconSize; }
            set
            {
                if (m_options != null)
                    m_options.ViewIconSize = value;
                FirePropertyChanged("ViewIconSize");
            }
        }

        /// <summary>The current view of the provider (its CurrentView property), switched by the panel.</summary>
        public ViewIdentifierEnum CurrentView
        {
            get { return m_options == null ? default(ViewIdentifierEnum) : m_options.CurrentView; }
            set
            {
                if (m_options != null)
                    m_options.CurrentView = value;
                FirePropertyChanged("CurrentView");
            }
        }
    }
}

namespace Connect.Client.ClientContract.ViewModels
{
    /// <summary>View model of the host's filter panel; the older provider only names it.</summary>
    public class FiltersViewModel { }
}

namespace Connect.Client.ClientContract.Helpers
{
    public class ImageResult
    {
        public ImageSource ImageSource { get; set; }
        public Exception Exception { get; set; }
    }

    public static class ImageUtil
    {
        public static ImageSource CreateImageFromBitmap(Bitmap bitmap, out Exception exception)
        {
            ImageResult result = CreateImageFromBitmap(bitmap);
            exception = result.Exception;
            return result.ImageSource;
        }

        public static ImageResult CreateImageFromBitmap(Bitmap bitmap)
        {
            var result = new ImageResult();
            try
            {
                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    stream.Position = 0;
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                    image.Freeze();
                    result.ImageSource = image;
                }
            }
            catch (Exception ex)
            {
                result.Exception = ex;
            }
            return result;
        }
    }
}
