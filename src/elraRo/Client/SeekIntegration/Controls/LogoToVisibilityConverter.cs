/*
 * One-way binding converter that makes an element visible only when it is given a non-empty
 * string, such as a logo URL. Null, "" or any non-string value gives Collapsed.
 */
using System;
using System.Windows.Data;

using System.Globalization;

using System.Windows;

namespace elraRo.Client.SeekIntegration.Controls
{
    internal class LogoToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string logoUrl = value as string;

            if (string.IsNullOrEmpty(logoUrl))
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
