/*
 * Multi-binding converter that shows an element only when an approval flag is true and the bound
 * icon size is at least 75. Otherwise it returns Collapsed, and it also returns Collapsed when
 * either input is missing or of an unexpected type.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Connect.Client.ProviderFramework;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using System.Windows.Resources;

namespace Connect.Client.SeekIntegration.Controls
{
    public class IsManufacturerApprovedPropertyToVisibilityValueConverter : IMultiValueConverter
    {
        #region IMultiValueConverter
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;
            try
            {
                // The first value is turned to text and parsed, so a bool or the strings
                // "True"/"False" in any case are accepted; anything else throws, and the empty
                // catch keeps Collapsed.
                bool isManufacturerApproved = bool.Parse(values[0].ToString());
                // The unboxing cast needs a boxed double; a boxed int throws and leaves Collapsed.
                double viewIconSize = (double)values[1];


                // Example: approved with size 50 gives Collapsed, and approved with size 75 gives
                // Visible.
                if (isManufacturerApproved && viewIconSize >= 75)
                {
                    visibility = Visibility.Visible;
                }
                else
                {
                    visibility = Visibility.Collapsed;
                }
            }
            catch (Exception)
            {
            }

            return visibility;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
