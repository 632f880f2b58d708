/*
 * Value converter that collapses an element when its bound value is a null or empty string and
 * shows it otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
namespace Connect.Client.SeekIntegration.Controls
{
    internal class LogoToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string link = value as string;
            // A value that is not a string also becomes null through the cast and counts as empty.
            if (string.IsNullOrEmpty(link))
            {
                return System.Windows.Visibility.Collapsed;
            }
            return System.Windows.Visibility.Visible;
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: converting back always throws.
            throw new System.NotImplementedException();
        }
    }
}
