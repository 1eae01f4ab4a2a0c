/*
 * Makes a bound element Visible when the source value is non-null and Collapsed when it is null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BootstrapperApplication.ViewModels
{
    public class NotNullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (value != null) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null for every input.
            return null;
        }
    }
}
