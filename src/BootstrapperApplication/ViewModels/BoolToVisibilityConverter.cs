/*
 * Converts between bool and WPF Visibility for bindings: true maps to Visible, while false or any
 * value that is not a bool maps to Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BootstrapperApplication.ViewModels
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value.GetType() == typeof(bool))
            {
                return ((bool)value) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }

            return System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Visible converts back to true; Hidden, Collapsed or a value of any other type
            // gives false.
            if (value.GetType() == typeof(Visibility))
            {
                return ((Visibility)value) == System.Windows.Visibility.Visible;
            }

            return false;
        }
    }
}
