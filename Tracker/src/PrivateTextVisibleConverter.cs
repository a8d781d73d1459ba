/*
 * WPF binding converter that ignores its input and shows the element for any tracker mode other
 * than Registered, Moderator, Administrator and DEV.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Configuration;

namespace Tracker
{
    public class PrivateTextVisibleConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {            
            try
            {
                if (AppSettings.TrackerMode != AppSettings.Mode.Registered && AppSettings.TrackerMode != AppSettings.Mode.Moderator && AppSettings.TrackerMode != AppSettings.Mode.Administrator && AppSettings.TrackerMode != AppSettings.Mode.DEV)
                    return Visibility.Visible;
            }
            catch
            {
            }
                
            // Reached for those four modes, and also when reading AppSettings.TrackerMode throws.
            return Visibility.Collapsed;            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
