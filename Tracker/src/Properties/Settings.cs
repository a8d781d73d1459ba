/*
 * Holds two application-scoped settings, each read by key through one shared instance and falling
 * back to its default value when the config file gives none. The update check reads both: one
 * decides whether it runs at all, the other gives the service address.
 */
namespace Tracker.Properties {
    
    
    /// <summary>
    ///   The program's application settings (app.config, applicationSettings).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that access to its values is serialized across
        /// threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// When this is false, UpdateCheck.Run skips the service call and returns null.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CatchWebExceptions {
            get {
                return ((bool)(this["CatchWebExceptions"]));
            }
        }
        
        /// <summary>
        /// Application-scoped, so it has no setter; the update check assigns it to the service
        /// client's Url before calling.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8731/TrackerServices.asmx")]
        public string Tracker_Tracker_TrackerServices {
            get {
                return ((string)(this["Tracker_Tracker_TrackerServices"]));
            }
        }
    }
}
