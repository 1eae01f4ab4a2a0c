/*
 * Converts a package or feature request state to a check-box boolean for WPF bindings. Only
 * Present is true; going back, true becomes Present and false becomes Absent.
 */
using System;
using System.Windows.Data;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperApplication.ViewModels
{
    [ValueConversion(typeof(RequestState), typeof(bool))]
    public class RequestStateToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value.GetType() == typeof(RequestState))
            {
                return (RequestState)value == RequestState.Present;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value.GetType() == typeof(bool))
            {
                return (bool)value ? RequestState.Present : RequestState.Absent;
            }

            // Any value that is not a bool converts back to None rather than to Absent.
            return RequestState.None;
        }
    }
}
