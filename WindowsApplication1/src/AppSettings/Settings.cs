/*
 * Holds six per-user window geometry values for three windows, each a Size or Point read and
 * written by name through the ApplicationSettingsBase indexer. Callers reach them through Default.
 * A value set here is written to the user's settings store only when Save is called on that
 * instance.
 */
using System.Configuration;
using System.Drawing;

namespace WindowsApplication1.AppSettings
{
    /// <summary>
    /// The places and sizes of the monitor and table windows, kept between runs.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance so that reads and writes through Default are
        /// serialized across threads. Every caller shares this one object.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Until a stored value exists, the default string is converted to the property type, so
        /// this starts as 520 wide and 400 high.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("520, 400")]
        public Size DevMntLastSize
        {
            get { return (Size)this["DevMntLastSize"]; }
            set { this["DevMntLastSize"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("40, 40")]
        public Point DevMntLastPosition
        {
            get { return (Point)this["DevMntLastPosition"]; }
            set { this["DevMntLastPosition"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("720, 420")]
        public Size ViewBitLastSize
        {
            get { return (Size)this["ViewBitLastSize"]; }
            set { this["ViewBitLastSize"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("60, 60")]
        public Point ViewBitLastPosition
        {
            get { return (Point)this["ViewBitLastPosition"]; }
            set { this["ViewBitLastPosition"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("640, 420")]
        public Size ViewRegLastSize
        {
            get { return (Size)this["ViewRegLastSize"]; }
            set { this["ViewRegLastSize"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("80, 80")]
        public Point ViewRegLastPosition
        {
            get { return (Point)this["ViewRegLastPosition"]; }
            set { this["ViewRegLastPosition"] = value; }
        }
    }
}
