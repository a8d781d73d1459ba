namespace LocalizeExtension
{
    using System;
    using System.Windows;
    using PrileZa.WPF.Localization;

    /// <summary>
    /// The localized text of a key, for code outside XAML.
    /// </summary>
    public static class LocalizationData
    {
        public static string GetLocalizedString(string key)
        {
            return LocalizedObjectOperation.LocText(key);
        }
    }

    /// <summary>
    /// Localizes WinForms controls.
    /// </summary>
    public static class LocManager
    {
        public static void SetLocString(System.Windows.Forms.Control control, string key)
        {
            control.Text = LocalizedObjectOperation.LocText(key);
        }
    }

    /// <summary>
    /// Keeps, on a localized image, the URI it was loaded from.
    /// </summary>
    public static class ImageSourceValueSerializer
    {
        public static readonly DependencyProperty UriSourceProperty = DependencyProperty.RegisterAttached(
            "UriSource", typeof(Uri), typeof(ImageSourceValueSerializer));
    }
}
