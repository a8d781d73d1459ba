namespace PrileZa.WPF.Localization
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Markup;

    /// <summary>
    /// XAML markup extension {Loc key}: the localized text of the key.
    /// </summary>
    public class LocExtension : MarkupExtension
    {
        public LocExtension(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return LocalizedObjectOperation.LocText(Key);
        }
    }

    /// <summary>
    /// Attached property with the two-letter code of the language the text is shown in, inherited
    /// down the element tree, so styles can trigger on it.
    /// </summary>
    public static class LocalizeDynamic
    {
        public static readonly DependencyProperty LanguageProperty = DependencyProperty.RegisterAttached(
            "Language", typeof(string), typeof(LocalizeDynamic),
            new FrameworkPropertyMetadata(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetLanguage(DependencyObject element)
        {
            return (string)element.GetValue(LanguageProperty);
        }

        public static void SetLanguage(DependencyObject element, string value)
        {
            element.SetValue(LanguageProperty, value);
        }
    }
}
