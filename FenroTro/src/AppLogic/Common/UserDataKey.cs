/*
 * Names the user-data tables and their columns. Most tables have an int ID beside their string
 * name. The IDs are grouped by their leading digits: 11xx for user tables, 12xx game, 13xx
 * recommendation, 14xx interest, 15xx rating, 16xx search, 17xx unrated, 18xx news and 900x
 * comments. All of the IDs are distinct. Columns are matched by these exact strings, so code
 * should use the constants rather than retyped literals. Several columns in different tables share
 * a value such as "game_no" or "rating".
 */
namespace FenroTro.AppLogic.Common
{
    public class UserDataKey
    {
		/// <summary>
		/// The ID and the name string describe the same table. Changing one without the other
		/// leaves them out of step.
		/// </summary>
		public const int ID_TB_USER = 1101;
		public const string TB_USER = "tb_user";
		public const string TB_USER_COL_USER_NO = "user_no";
		public const string TB_USER_COL_ID = "id";
		public const string TB_USER_COL_NICK_NAME = "nickname";
		public const string TB_USER_COL_BIRTH_DATE = "birth_date";
		public const string TB_USER_COL_INTRODUCE = "introduce";
		public const string TB_USER_COL_URL_PROFILE_IMG = "url_profile_img";
		public const string TB_USER_COL_REGIST_DATE = "regist_date";
		public const string TB_USER_COL_RATING_CNT = "rating_cnt";
		public const string TB_USER_COL_INTEREST_CNT = "interest_cnt";
		public const string TB_USER_COL_LIKE_CNT = "like_cnt";
		public const string TB_USER_COL_COMMENT_CNT = "comment_cnt";
		/// <summary>
		/// The column name is the only information here; the class says nothing about where this
		/// value is stored.
		/// </summary>
		public const string TB_USER_COL_FOLLOWER_CNT = "follower_cnt"; // 내데이터
		public const string TB_USER_COL_FOLLOWING_CNT = "following_cnt"; // 내데이터
		public const string TB_USER_COL_RECOMMEND_STEP = "recommend_step";

		/// <summary>
		/// These general column names have the same values as the matching per-table constants, for
		/// example TB_USER_RATING_COL_RATING is also "rating".
		/// </summary>
		public const string TB_COL_NO = "no";
		public const string TB_COL_RATING = "rating";
		public const string TB_COL_CNT = "cnt";

		/// <summary>
		/// The ID comes right after ID_TB_USER (1101), following the 11xx numbering of the user
		/// tables.
		/// </summary>
		public const int ID_TB_USER_RATING = 1102;
		public const string TB_USER_RATING = "tb_user_rating"; // 다른 사람의 데이터
		public const string TB_USER_RATING_COL_RATING = "rating";
		public const string TB_USER_RATING_COL_CNT = "cnt";

		public const int ID_TB_USER_RATING_STATUS = 1103;
		/// <summary>
		/// This table has a category column next to no, rating and cnt, so a row is picked by
		/// category and no together.
		/// </summary>
		public const string TB_USER_RATING_STATUS = "tb_user_rating_status"; // 유저데이터 추가
		public const string TB_USER_RATING_STATUS_COL_CATEGORY = "category";
		public const string TB_USER_RATING_STATUS_COL_NO = "no";
		public const string TB_USER_RATING_STATUS_COL_RATING = "rating";
		public const string TB_USER_RATING_STATUS_COL_CNT = "cnt";

        /// <summary>
        /// Like tb_user, this table has a rating_cnt column. The rating_total column is kept
        /// separately.
        /// </summary>
        public const int ID_TB_USER_TAG = 1104;
        public const string TB_USER_TAG = "tb_user_tag";
		public const string TB_USER_TAG_COL_TAG_NO = "tag_no";
		public const string TB_USER_TAG_COL_RATING_TOTAL = "rating_total";
		public const string TB_USER_TAG_COL_RATING_CNT = "rating_cnt";
		public const string TB_USER_TAG_COL_TAG_NAME = "tag_name";

		public const int ID_TB_FOLLOWER = 1105;
		/// <summary>
		/// The stored strings for this table and its follower column are spelled exactly as written
		/// here. Lookups must use that exact spelling.
		/// </summary>
		public const string TB_FOLLOWER = "tb_follwer";
		public const string TB_FOLLOWER_COL_FOLLOWER_USER_NO = "follwer_user_no";
		public const string TB_FOLLOWER_COL_REG_DATE = "reg_date";

		public const int ID_TB_USER_FAVORITE_GENRE = 1106;
		public const string TB_USER_FAVORITE_GENRE = "tb_user_favorite_genre";
        /// <summary>
        /// A genre column paired with a value column; the value meaning isn't shown here.
        /// </summary>
        public const string TB_USER_FAVORITE_GENRE_COL_GENRE = "genre";
        public const string TB_USER_FAVORITE_GENRE_COL_VALUE = "value";

		/// <summary>
		/// The ID is the last in the 11xx group.
		/// </summary>
		public const int ID_TB_USER_SIMILARITY = 1107;
		public const string TB_USER_SIMILARITY = "tb_user_similarity";
		public const string TB_USER_SIMILARITY_COL_SIMILAR_USER_NO = "similar_user_no";
		public const string TB_USER_SIMILARITY_COL_SIMILARITY = "similarity";

		/// <summary>
		/// Game tables start the 12xx range.
		/// </summary>
		public const int ID_TB_GAME_DETAIL = 1201;
		public const string TB_GAME_DETAIL = "tb_game_detail";
		public const string TB_GAME_DETAIL_COL_GAME_NO = "game_no";
		public const string TB_GAME_DETAIL_COL_GAME_NAME = "game_name";
		public const string TB_GAME_DETAIL_COL_ICON_URL = "icon_url";
		public const string TB_GAME_DETAIL_COL_RATING_TOTAL = "rating_total";
		public const string TB_GAME_DETAIL_COL_RATING_CNT = "rating_cnt";
		public const string TB_GAME_DETAIL_COL_GENRE = "genre";
		public const string TB_GAME_DETAIL_COL_COMPANY_NAME = "company_name";
		public const string TB_GAME_DETAIL_COL_AVAILABLE_CLASS = "available_class";
		public const string TB_GAME_DETAIL_COL_RELEASE_DATE = "release_date";
		public const string TB_GAME_DETAIL_COL_DESCRIPTION = "description";
		/// <summary>
		/// The value "comment_cnt_in_gd" differs from tb_user's "comment_cnt", so the two comment
		/// counts have different column names.
		/// </summary>
		public const string TB_GAME_DETAIL_COL_COMMENT_CNT = "comment_cnt_in_gd";

		public const int ID_TB_GAME_RATING = 1202;
		public const string TB_GAME_RATING = "tb_game_rating";
		public const string TB_GAME_RATING_COL_GAME_NO = "game_no";
		public const string TB_GAME_RATING_COL_RATING = "rating";
		public const string TB_GAME_RATING_COL_CNT = "cnt";

		/// <summary>
		/// The three recommendation tables take IDs 1301 to 1303.
		/// </summary>
		public const int ID_TB_RMD = 1301;
		public const string TB_RMD = "tb_recommendation";
		public const string TB_RMD_COL_GAME_NO = "game_no";
		public const string TB_RMD_COL_GAME_NAME = "game_name";
		public const string TB_RMD_COL_ICON_URL = "icon_url";
		public const string TB_RMD_COL_GENRE = "genre";
		public const string TB_RMD_COL_AVAILABLE_CLASS = "available_class";
		public const string TB_RMD_COL_COMPANY_NAME = "company_name";
		public const string TB_RMD_COL_PLATFORM_NO = "platform_no";
		/// <summary>
		/// tb_recommendation orders its rows with an "order" column, while
		/// tb_recommendation_by_favorite_genre uses "rank".
		/// </summary>
		public const string TB_RMD_COL_ORDER = "order";

		/// <summary>
		/// This table uses the TB_RMG_ prefix while the other recommendation tables use TB_RMD_.
		/// The stored name is "tb_recommendation_reason".
		/// </summary>
		public const int ID_TB_RMG_REASON = 1302;
		public const string TB_RMG_REASON = "tb_recommendation_reason";
		public const string TB_RMG_REASON_COL_GAME_NO = "game_no";
		public const string TB_RMG_REASON_COL_CATEGORY = "category";
		public const string TB_RMG_REASON_COL_NO = "no";
		public const string TB_RMG_REASON_COL_DATA_1 = "data1";
		public const string TB_RMG_REASON_COL_DATA_2 = "data2";
		/// <summary>
		/// Besides data1 and data2, this table has two detail columns, and both belong to data1.
		/// </summary>
		public const string TB_RMG_REASON_COL_DATA_1_DETAIL_1 = "data1_detail_1";
		public const string TB_RMG_REASON_COL_DATA_1_DETAIL_2 = "data1_detail_2";

		public const int ID_TB_RMD_BY_FAVORITE_GENRE = 1303;
		public const string TB_RMD_BY_FAVORITE_GENRE = "tb_recommendation_by_favorite_genre";
		public const string TB_RMD_BY_FAVORITE_GENRE_COL_GAME_NO = "game_no";
		public const string TB_RMD_BY_FAVORITE_GENRE_COL_GAME_NAME = "game_name";
		public const string TB_RMD_BY_FAVORITE_GENRE_COL_ICON_URL = "icon_url";
		public const string TB_RMD_BY_FAVORITE_GENRE_COL_GENRE = "genre";
		public const string TB_RMD_BY_FAVORITE_GENRE_COL_AVAILABLE_CLASS = "available_class";
		public const string TB_RMD_BY_FAVORITE_GENRE_COL_COMPANY_NAME = "company_name";
		public const string TB_RMD_BY_FAVORITE_GENRE_COL_PLATFORM_NO = "platform_no";
		public const string TB_RMD_BY_FAVORITE_GENRE_COL_RANK = "rank";

		/// <summary>
		/// Interest rows carry a registration date and an is_interest column.
		/// </summary>
		public const int ID_TB_INTEREST = 1401;
		public const string TB_INTEREST = "tb_interest";
		public const string TB_INTEREST_COL_GAME_NO = "game_no";
		public const string TB_INTEREST_COL_INTEREST_REG_DATE = "interest_reg_date";
		public const string TB_INTEREST_COL_IS_INTEREST = "is_interest";

        /// <summary>
        /// The ID follows 1401 for tb_interest. The table has only game_no, game_name and icon_url.
        /// </summary>
        public const int ID_TB_INTEREST_GAME_SIMPLE_DATA = 1402;
        public const string TB_INTEREST_GAME_SIMPLE_DATA = "tb_interest_game_simple_data";
        public const string TB_INTEREST_GAME_SIMPLE_DATA_COL_GAME_NO = "game_no";
        public const string TB_INTEREST_GAME_SIMPLE_DATA_COL_GAME_NAME = "game_name";
        public const string TB_INTEREST_GAME_SIMPLE_DATA_COL_ICON_URL = "icon_url";
        
		/// <summary>
		/// The rating table, and its simple-data table at 1502, both use game_no.
		/// </summary>
		public const int ID_TB_RATING = 1501;
		public const string TB_RATING = "tb_rating";
		public const string TB_RATING_COL_GAME_NO = "game_no";
		public const string TB_RATING_COL_RATING = "rating";
		public const string TB_RATING_COL_RATING_REG_DATE = "rating_reg_date";

		public const int ID_TB_RATING_GAME_SIMPLE_DATA = 1502;
		public const string TB_RATING_GAME_SIMPLE_DATA = "tb_rating_game_simple_data";
		public const string TB_RATING_GAME_SIMPLE_DATA_COL_GAME_NO = "game_no";
		public const string TB_RATING_GAME_SIMPLE_DATA_COL_GAME_NAME = "game_name";
		public const string TB_RATING_GAME_SIMPLE_DATA_COL_ICON_URL = "icon_url";

		/// <summary>
		/// The ID 1511 leaves a gap after 1502, unlike the other groups, which count up by one.
		/// </summary>
		public const int ID_TB_PREDICTED = 1511;
        public const string TB_PREDICTED = "tb_predicted";
        public const string TB_PREDICTED_COL_GAME_NO = "game_no";
        public const string TB_PREDICTED_COL_PREDICTED_RATING = "predicted_rating";

		/// <summary>
		/// The search results table; its game_no, game_name, icon_url and genre columns share names
		/// with other game tables.
		/// </summary>
		public const int ID_TB_SEARCH_GAME = 1601;
		public const string TB_SEARCH_GAME = "tb_search_game";
		public const string TB_SEARCH_GAME_COL_GAME_NO = "game_no";
		public const string TB_SEARCH_GAME_COL_GAME_NAME = "game_name";
		public const string TB_SEARCH_GAME_COL_ICON_URL = "icon_url";
		public const string TB_SEARCH_GAME_COL_GENRE = "genre";
		public const string TB_SEARCH_GAME_COL_COMPANY_NAME = "company_name";

		/// <summary>
		/// The unrated-game table has the same four columns as the search table except
		/// company_name.
		/// </summary>
		public const int ID_TB_UNRATED_GAME = 1701;
		public const string TB_UNRATED_GAME = "tb_unrated_game";
		public const string TB_UNRATED_GAME_COL_GAME_NO = "game_no";
		public const string TB_UNRATED_GAME_COL_GAME_NAME = "game_name";
		public const string TB_UNRATED_GAME_COL_ICON_URL = "icon_url";
		public const string TB_UNRATED_GAME_COL_GENRE = "genre";

		/// <summary>
		/// News rows are keyed by news_no.
		/// </summary>
		public const int ID_TB_NEWS = 1801;
		public const string TB_NEWS = "tb_news";
		public const string TB_NEWS_COL_NEWS_NO = "news_no";
		public const string TB_NEWS_COL_HEAD_LINE = "head_line";
		public const string TB_NEWS_COL_ICON_URL = "icon_url";
		public const string TB_NEWS_COL_REG_DATE = "reg_date";

		/// <summary>
		/// Unlike every other table here, tb_news_friend has a name but no ID constant.
		/// </summary>
		public const string TB_NEWS_FRIEND = "tb_news_friend";

		/// <summary>
		/// Comment tables use the 900x range, apart from the other groups.
		/// </summary>
		public const int ID_TB_MY_CMT_SIMPLE_DATA = 9001;
		public const string TB_MY_CMT_SIMPLE_DATA = "tb_my_comment_simple_data";
		public const string TB_MY_CMT_SIMPLE_DATA_COL_GAME_NO = "game_no";
		public const string TB_MY_CMT_SIMPLE_DATA_COL_COMMENT_NO = "comment_no";
		public const string TB_MY_CMT_SIMPLE_DATA_COL_CONTENTS = "contents";

		/// <summary>
		/// A comment row has its own comment_no, the game_no it belongs to, and the author's
		/// user_no and nick name.
		/// </summary>
		public const int ID_TB_COMMENT = 9002;
		public const string TB_COMMENT = "tb_comment";
		public const string TB_COMMENT_COL_COMMENT_NO = "comment_no";
		public const string TB_COMMENT_COL_GAME_NO = "game_no";
		public const string TB_COMMENT_COL_USER_NO = "user_no";
		public const string TB_COMMENT_COL_USER_NICK_NAME = "user_nick_name";
		public const string TB_COMMENT_COL_RATING = "rating";
		public const string TB_COMMENT_COL_CONTENTS = "contents";
		/// <summary>
		/// The value "like_cnt_in_cmt" differs from tb_user's "like_cnt", so the two like counts
		/// have different column names.
		/// </summary>
		public const string TB_COMMENT_COL_LIKE_CNT = "like_cnt_in_cmt";
		public const string TB_COMMENT_COL_REPLY_CNT = "reply_cnt";
		public const string TB_COMMENT_COL_REG_DATE = "reg_date";

		/// <summary>
		/// tb_comment_like has comment_no, a registration date and is_like, and no user_no column.
		/// </summary>
		public const int ID_TB_COMMENT_LIKE = 9003;
		public const string TB_COMMENT_LIKE = "tb_comment_like";
		public const string TB_COMMENT_LIKE_COL_COMMENT_NO = "comment_no";
		public const string TB_COMMENT_LIKE_COL_REG_DATE = "reg_date";
		public const string TB_COMMENT_LIKE_COL_IS_LIKE = "is_like";
        
        /// <summary>
        /// All members are const, so an instance carries no state.
        /// </summary>
        public UserDataKey() {}
    }
}
