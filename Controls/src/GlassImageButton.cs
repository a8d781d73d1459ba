/*
 * Gives every GlassImageButton a template built in code: a Border that carries the button's own
 * background, border brush, thickness and padding, around a horizontal row made of the ImageSource
 * picture followed by the content. The template arrives through the overridden default Style, so
 * an instance that sets its own Style loses it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Tracker.Controls
{
    /// <summary>
    /// A button that shows an image before its content.
    /// </summary>
    public class GlassImageButton : Button
    {
        /// <summary>
        /// Within this class, ImageSource is used only through the template's binding to the Image.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(GlassImageButton));

        static GlassImageButton()
        {
            FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
            image.SetValue(Image.SourceProperty, new TemplateBindingExtension(ImageSourceProperty));
            // Uniform scales the picture to fit while keeping its aspect ratio.
            image.SetValue(Image.StretchProperty, Stretch.Uniform);
            FrameworkElementFactory content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.AppendChild(image);
            panel.AppendChild(content);
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            // Template bindings make the Border follow later changes to the button's properties,
            // so setting Background on an instance still takes effect.
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));
            border.AppendChild(panel);

            Style style = new Style(typeof(GlassImageButton));
            style.Setters.Add(new Setter(TemplateProperty, new ControlTemplate(typeof(GlassImageButton)) { VisualTree = border }));
            // Overriding the Style default for this type applies the style with no resource
            // lookup, and Button's default chrome is replaced.
            StyleProperty.OverrideMetadata(typeof(GlassImageButton), new FrameworkPropertyMetadata(style));
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }
    }
}
