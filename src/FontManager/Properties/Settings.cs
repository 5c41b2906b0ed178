using System.Configuration;

namespace FontManager.Properties
{
    /// <summary>
    /// Application settings: which optional parts of the program are offered.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings _defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return _defaultInstance; }
        }

        /// <summary>
        /// Shows the export menu.
        /// </summary>
        [ApplicationScopedSetting()]
        [DefaultSettingValue("True")]
        public bool internalExport
        {
            get { return ((bool)(this["internalExport"])); }
        }

        /// <summary>
        /// Offers the 5x8 size in the font wizard.
        /// </summary>
        [ApplicationScopedSetting()]
        [DefaultSettingValue("True")]
        public bool Font5x8
        {
            get { return ((bool)(this["Font5x8"])); }
        }
    }
}
