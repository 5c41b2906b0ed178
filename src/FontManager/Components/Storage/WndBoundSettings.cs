/*
 * Persists a window's size and position per user as doubles through ApplicationSettingsBase,
 * defaulting to 800 by 600 at left 100 and top 100. Each value is written to the settings indexer
 * under its property name and stored only when Save is called.
 */
using System.Configuration;

namespace FontManager.Components.Storage
{
    internal class WndBoundSettings : ApplicationSettingsBase
    {
        [UserScopedSetting()]
        [DefaultSettingValue("800")]
        public double WindowWidth
        {
            get { return ((double)(this["WindowWidth"])); }
            set { this["WindowWidth"] = (double)value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("600")]
        public double WindowHeight
        {
            get { return ((double)(this["WindowHeight"])); }
            set { this["WindowHeight"] = (double)value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("100")]
        public double WindowTop
        {
            get { return ((double)(this["WindowTop"])); }
            set { this["WindowTop"] = (double)value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("100")]
        public double WindowLeft
        {
            get { return ((double)(this["WindowLeft"])); }
            set { this["WindowLeft"] = (double)value; }
        }
    }
}
