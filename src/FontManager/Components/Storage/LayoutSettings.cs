/*
 * Keeps user-scoped layout choices through ApplicationSettingsBase: whether ShowDefaultTB and
 * ShowFontTB are shown, their band and index positions, and the interface language. Each property
 * reads and writes the settings indexer by its own name, and values are stored only when Save is
 * called.
 */
using System.Configuration;

namespace FontManager.Components.Storage
{
    internal class LayoutSettings : ApplicationSettingsBase
    {
        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool ShowDefaultTB
        {
            get { return ((bool)(this["ShowDefaultTB"])); }
            set { this["ShowDefaultTB"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool ShowFontTB
        {
            get { return ((bool)(this["ShowFontTB"])); }
            set { this["ShowFontTB"] = value; }
        }


        /// <summary>
        /// DefaultTB starts in band 0 and FontTB in band 1, both at index 0.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("0")]
        public int DefaultTBBand
        {
            get { return ((int)(this["DefaultTBBand"])); }
            set { this["DefaultTBBand"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0")]
        public int DefaultTBBandIndex
        {
            get { return ((int)(this["DefaultTBBandIndex"])); }
            set { this["DefaultTBBandIndex"] = value; }
        }



        [UserScopedSetting()]
        [DefaultSettingValue("1")]
        public int FontTBBand
        {
            get { return ((int)(this["FontTBBand"])); }
            set { this["FontTBBand"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0")]
        public int FontTBBandIndex
        {
            get { return ((int)(this["FontTBBandIndex"])); }
            set { this["FontTBBandIndex"] = value; }
        }


        /// <summary>
        /// The default "auto" is converted to UILang, so that enum needs a member with that name.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("auto")]
        public UILang Language
        {
            get { return ((UILang)(this["Language"])); }
            set { this["Language"] = value; }
        }
    }
}
