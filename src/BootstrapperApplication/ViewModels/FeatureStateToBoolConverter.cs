/*
 * Converts between a feature's install state and a check-box boolean for WPF bindings. Local maps
 * to true and every other state to false; going back, true becomes Local and false becomes Absent.
 */
using System;
using System.Windows.Data;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperApplication.ViewModels
{
    [ValueConversion(typeof(FeatureState), typeof(bool))]
    public class FeatureStateToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only an exact boxed FeatureState is converted; values of any other type convert to
            // false.
            if (value.GetType() == typeof(FeatureState))
            {
                return (FeatureState)value == FeatureState.Local;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value.GetType() == typeof(bool))
            {
                return (bool)value ? FeatureState.Local : FeatureState.Absent;
            }

            return FeatureState.Unknown;
        }
    }
}
