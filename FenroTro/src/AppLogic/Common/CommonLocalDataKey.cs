/*
 * Key strings under which the app stores values locally: login id and password, search words,
 * favorites, language setting, and comments by number.
 */
namespace FenroTro.AppLogic.Common
{
    public class CommonLocalDataKey
    {
        public const string LOGIN_ACCOUNT_ID = "login_account_id";
        public const string LOGIN_ACCOUNT_PW = "login_account_pw";
        public const string RAMEN_COMMENT_BY_GAME_NO = "ramen_comment_b_g_n";
        public const string RECENT_SEARCH_WORD = "recent_search_word";
        public const string FAVORITES_RAMEN_LIST = "favorites_ramen_list";
        public const string LANGUAGE_IN_SETTINGS = "language_in_settings";

        public CommonLocalDataKey() {}
    }
}
