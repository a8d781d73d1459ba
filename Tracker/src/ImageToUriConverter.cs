using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Tracker
{
    /// <summary>
    /// Converts an image into a URI
    /// Used to select which image to set when using LocalizeExtension image override
    /// </summary>
    public class ImageToUriConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapSource bitmapSource = value as BitmapSource;
            // Any value that is not a BitmapSource gives null.
            if (bitmapSource == null)
                return null;

            // Returns the URI recorded on the bitmap through the attached UriSourceProperty, not
            // the image itself.
            return bitmapSource.GetValue(LocalizeExtension.ImageSourceValueSerializer.UriSourceProperty);            
        }

        /// <summary>
        /// One-way only: this always returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
