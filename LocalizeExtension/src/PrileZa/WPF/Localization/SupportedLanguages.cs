/*
 * Holds a static table of the offered languages, keyed by culture name with the display name as
 * value, built once on first use.
 */
namespace PrileZa.WPF.Localization
{
    using System.Collections.Generic;

    public class SupportedLanguages
    {
        #region Public Fields

        public static Dictionary<string, string> Languages;

        #endregion Public Fields

        #region Static Ctors

        static SupportedLanguages()
        {
            Languages = new Dictionary<string, string>();
            // Add throws on a duplicate key, so each culture appears once.
            Languages.Add("nl-NL", "Nederlands");
            Languages.Add("en-US", "English");
        }

        #endregion Static Ctors
    }
}
