/*
 * Holds the table and column name strings for the ramen data tables, plus the names of a few other
 * tables, as compile-time constants. Code that reads those tables refers to these names instead of
 * typing the literals itself. Some column names are defined twice with the same value, once in a
 * general group and once under the ramen table, so either constant matches the same column.
 */
namespace FenroTro.AppLogic.Common
{
    public class CDBKey
    {
        /// <summary>
        /// Column names used by more than one table. A column is found by exactly these strings, so
        /// changing a value changes which column every user of the constant reads.
        /// </summary>
        public const string T_COL_ID = "id";
        public const string T_COL_NO = "no";
        public const string T_COL_TEXT = "text";
        /// <summary>
        /// The value ends in an underscore. Appending LRConst.LANGUAGE_ID_KOR ("kor") to it gives
        /// "text_kor", the same string as T_COL_TEXT_KOR.
        /// </summary>
        public const string T_COL_TEXT_UNDER_BAR = "text_";
        public const string T_COL_TEXT_KOR = "text_kor";
        public const string T_COL_TEXT_ID = "text_id";
        public const string T_COL_COUNT = "count";
        public const string T_COL_DATA = "data";
        public const string T_COL_NAME = "name";
        public const string T_COL_NAME_UNDER_BAR = "name_";
        /// <summary>
        /// Like the other names ending in "_", this holds only the start of a column name and is
        /// not a complete column name.
        /// </summary>
        public const string T_COL_ABB_NAME_UNDER_BAR = "abbreviation_name_";

        // ramen ....................................
        public const string TABLE_RAMEN = "ramen";
        /// <summary>
        /// T_R_COL_NAME and T_R_COL_NAME_UNDER_BAR hold the same strings as T_COL_NAME and
        /// T_COL_NAME_UNDER_BAR, so each pair compares equal.
        /// </summary>
        public const string T_R_COL_NAME = "name";
        public const string T_R_COL_NAME_UNDER_BAR = "name_";
        public const string T_R_COL_COMPANY_NO = "company_no";
        public const string T_R_COL_VIEW_ORDER = "view_order";
        public const string T_R_COL_ICON = "icon";
        public const string T_R_COL_SERIES = "series";
        public const string T_R_COL_WATER = "water";
        public const string T_R_COL_COOKING_TIME = "cooking_time";
        public const string T_R_COL_CALORIE = "calorie";
        public const string T_R_COL_WEIGHT = "weight";
        public const string T_R_COL_PRODUCT_TYPE = "product_type";
        public const string T_R_COL_IS_SOUP = "is_soup";
        public const string T_R_COL_COOK_TYPE = "cook_type";
        public const string T_R_COL_SPICY_TYPE = "spicy_type";
        public const string T_R_COL_ICON_LINK_TYPE = "icon_link_type";
        public const string T_R_COL_BARCORD = "barcord";
        public const string T_R_COL_RELEASE_TYPE = "release_type";
        public const string T_R_COL_ICON_RES_TYPE = "icon_res_type";

        // ------------------------------------------
        public const string TABLE_RAMEN_SERIES = "ramen_series";
        public const string TABLE_COMPANY = "company";
        public const string TABLE_CONSTANT = "constant";
        public const string TABLE_TEXT = "text";
        public const string TABLE_COUNTRY = "country";

        /// <summary>
        /// A table name followed by its own column names, prefixed T_A_R_D_. The ramen-only columns
        /// use the T_R_ prefix instead.
        /// </summary>
        public const string TABLE_ANALYSIS_RATING_DISTRIBUTION = "analysis_rating_distribution";
        public const string T_A_R_D_COL_AVERAGE_RATING = "average_rating";
        public const string T_A_R_D_COL_STANDARD_DEVIATION = "standard_deviation";
               
        /// <summary>
        /// Every member is const, so an instance holds no data. The members are read through the
        /// class name.
        /// </summary>
        public CDBKey() {}
    }
}
