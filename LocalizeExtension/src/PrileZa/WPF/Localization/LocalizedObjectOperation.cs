namespace PrileZa.WPF.Localization
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Looks up localized text in a resource table of a named assembly, for the current UI culture.
    /// </summary>
    public static class LocalizedObjectOperation
    {
        private static readonly Dictionary<string, ResourceManager> managers = new Dictionary<string, ResourceManager>();

        /// <summary>
        /// The text of the key in this assembly's own Resources table, with "\n" as a line break.
        /// </summary>
        public static string LocText(string key)
        {
            return TrackerExtension.LocText(key);
        }

        /// <summary>
        /// The text of the key in the table "assembly.Resources.resource"; a key the table lacks gives
        /// the key itself, so the screen shows what is missing instead of failing.
        /// </summary>
        public static string GetString(string assembly, string resource, string key)
        {
            string baseName = assembly + ".Resources." + resource;
            ResourceManager manager;
            lock (managers)
                if (!managers.TryGetValue(baseName, out manager))
                    managers[baseName] = manager = new ResourceManager(baseName, Assembly.Load(assembly));
            return manager.GetString(key, CultureInfo.CurrentUICulture) ?? key;
        }
    }
}
