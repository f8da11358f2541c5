namespace FenroTro.AppLogic.Common
{
    public class ResPathData
    {
        // resource image
        public const string RES_PATH_ICON_ALARM_CLOCK = "resource://FenroTro.AppRes.image.icon.icon_alarm_clock.png";
        public const string RES_PATH_ICON_POT = "resource://FenroTro.AppRes.image.icon.icon_pot.png";

        public const string RES_PATH_ICON_RAMEN_DEFAULT = "resource://FenroTro.AppRes.image.icon.icon_ramen_default.png";

        /// <summary>
        /// Prefix for building image paths at runtime from the folder, the maker and series
        /// prefixes, and an extension.
        /// </summary>
        public const string RES_PATH_PREFIX = "resource://";

        public const string RES_PATH_ICON_RAMEN_FOLDER = "FenroTro.AppRes.image.icon_ramen";
        public const string RES_PREFIX_COMPANY_FOLDER = "com_";
        public const string RES_PREFIX_SERIES_FOLDER = "s_";
        public const string RES_PREFIX_ICON_RAMEN = "icon_";

        public const string RES_EXT_JPG_ICON_RAMEN = ".jpg";
        public const string RES_EXT_PNG_ICON_RAMEN = ".png";

    }
}
