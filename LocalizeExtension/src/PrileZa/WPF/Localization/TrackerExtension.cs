/*
 * Fetches localized strings through LocalizedObjectOperation.GetString and turns each literal
 * backslash-n sequence into the platform newline.
 */
namespace PrileZa.WPF.Localization
{
    using System;

    internal class TrackerExtension
    {
        #region Private Methods

        internal static string LocText(string assembly, string resource, string key)
        {
            return LocalizedObjectOperation.GetString(assembly, resource, key).Replace("\\n", Environment.NewLine);
        }

        /// <summary>
        /// Defaults the assembly to LocalizeExtension and the resource to Resources.
        /// </summary>
        internal static string LocText(string key)
        {
            return LocalizedObjectOperation.GetString("LocalizeExtension", "Resources", key).Replace("\\n", Environment.NewLine);
        }

        #endregion Private Methods
    }
}
