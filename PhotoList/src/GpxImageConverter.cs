using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace EvleRix.Controls.PhotoList
{
    /// <summary>
    /// Shows a list item's GpxImage (a System.Drawing image) in WPF; the copy keeps no hold on the
    /// file, so the item can still be rotated, commented or deleted.
    /// </summary>
    public class GpxImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            GpxImage image = value as GpxImage;
            if (image == null || image.Image == null)
                return null;
            using (MemoryStream stream = new MemoryStream())
            {
                image.Image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
