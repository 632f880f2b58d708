/*
 * Picks a folder image for an icon size by exact match against 16, 32, 50 and 75, falls back to
 * the 100 image for any other size, and returns the image's pack URI as a string. ConvertBack does
 * no conversion and returns null.
 */
using System;
using System.Windows.Data;

namespace elraRo.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Converter that takes an icon size and returns the path of the matching folder image.
    /// </summary>
    public class SeekHomeIconSizeConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts the icon size provided to the folder image path used in the controls.
        /// </summary>
        /// <param name="value">The icon size.</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>The pack path of the folder image.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string iconSize = "100";

            // The value must be a boxed double, since an int or a string makes the cast throw.
            // Equals is exact, so 32.0 gives "32" but 32.5 falls through to "100".
            if (((double)value).Equals(16d))
                iconSize = "16";
            else if (((double)value).Equals(32d))
                iconSize = "32";
            else if (((double)value).Equals(50d))
                iconSize = "50";
            else if (((double)value).Equals(75d))
                iconSize = "75";
            else
                iconSize = "100";

            // Constructing the Uri throws if the text is not a valid URI, and OriginalString then
            // returns it unchanged. For example, size 50 gives
            // ".../Resources/Images/Folder_50.png".
            return new Uri(@"pack://application:,,,/Connect.Client.HomeView;component/Resources/Images/Folder_" + iconSize + @".png").OriginalString;
        }

        /// <summary>
        /// This will not do any conversion. Instead will return null.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

}
