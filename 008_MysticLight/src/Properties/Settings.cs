/*
 * Holds the main window's width and height as user-scoped doubles, read and written by setting
 * name through the ApplicationSettingsBase indexer.
 */
using System.Configuration;

namespace Mystic_Light.Properties
{
    /// <summary>
    /// The user's settings: the main window's last size.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one shared instance so that threads can use it safely together.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// While no value is stored, the string "0" converts to the double 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double WindowHeight { get => (double)this["WindowHeight"]; set => this["WindowHeight"] = value; }

        [UserScopedSetting, DefaultSettingValue("0")]
        public double WindowWidth { get => (double)this["WindowWidth"]; set => this["WindowWidth"] = value; }
    }
}
