using System;
using System.Windows;
using System.Windows.Data;
using Connect.Client.SeekIntegration.Configuration;

namespace elraRo.Client.SeekIntegration.ViewModels {
    /// <summary>
    /// Converts the IsManufacturerApproved setting of a product into a corresponding 
    /// visibility of the product.
    /// </summary>
    public class IsManufacturerApprovedPropertyToVisibilityValueConverter : IMultiValueConverter {
        /// <summary>
        /// If the approval value is true and the view icon size is at least 75, returns
        /// Visibility.Visible; otherwise, returns Visibility.Collapsed.
        /// </summary>
        /// <param name="values">The approval value and the view icon size</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            Visibility visibility = Visibility.Collapsed;
            try {
                bool isApproved = bool.Parse(values[0].ToString());
                double viewIconSize = (double)values[1];
                if (isApproved && (viewIconSize>=75)) {
                    visibility = Visibility.Visible;
                } else {
                    visibility = Visibility.Collapsed;
                }
            }
            catch (Exception) { }
            return visibility;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }


    }
}
