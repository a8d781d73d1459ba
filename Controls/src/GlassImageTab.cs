/*
 * Tab whose header becomes a 32-pixel-high image each time Image is set to an address, and whose
 * background starts as the shared blue glass brush.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Tracker.Controls
{
    /// <summary>
    /// A tab whose header shows an image, given by its address.
    /// </summary>
    public class GlassImageTab : TabItem
    {
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(string), typeof(GlassImageTab),
            new FrameworkPropertyMetadata(null, OnImageChanged));

        public GlassImageTab()
        {
            // All tabs get the same cached brush instance from Colors.
            Background = Colors.GlassBrush(Colors.GlassColor.Blue);
        }

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null or empty string clears the header; any other string goes through Uri, which
            // throws on text that is neither a valid relative nor a valid absolute URI.
            string uri = (string)e.NewValue;
            ((GlassImageTab)d).Header = string.IsNullOrEmpty(uri) ? null
                : new System.Windows.Controls.Image { Source = new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute)), Height = 32 };
        }
    }
}
