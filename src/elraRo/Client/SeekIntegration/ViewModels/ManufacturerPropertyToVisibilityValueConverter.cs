/*
 * Shows an element only when the first bound value is a non-empty manufacturer string and the
 * second, the icon size, is at least 75.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace elraRo.Client.SeekIntegration.ViewModels {
    public class ManufacturerPropertyToVisibilityValueConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            Visibility visibility = Visibility.Collapsed;
            try {
                // A failed cast or a missing value is caught and leaves Collapsed; for example
                // ("X", 50.0) collapses and ("X", 75.0) shows.
                string manufacturer = (string)values[0];
                double viewIconSize = (double)values[1];
                if (!string.IsNullOrEmpty(manufacturer) && viewIconSize >= 75) {
                    visibility = Visibility.Visible;
                } else {
                    visibility = Visibility.Collapsed;
                }
            }
            catch (Exception) { }
            return visibility;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            // The conversion works in one direction only.
            throw new NotSupportedException();
        }
    }
}
