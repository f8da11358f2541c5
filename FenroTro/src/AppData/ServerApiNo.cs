/*
 * Integer numbers that identify server API calls, grouped in blocks: development account calls at
 * 1 and 2, and account and user calls from 1000. Ramen detail, recommendation, interest, rating,
 * search, unrated, news and taste-analysis calls follow in the 1200 to 1900 blocks, and comment
 * calls sit at 9000.
 */
namespace FenroTro.AppData
{
    public class ServerApiNo//서버와 연결을 원활하게 해주기 위해 만든 다리
    {
        /// <summary>
        /// Zero is kept as the invalid number, so every real call number is at least 1.
        /// </summary>
        public const int INVALID_NO = 0;

        public const int DEV_CREATE_ACCOUNT = 1;
        public const int DEV_LOGIN = 2;

        public const int CHECK_ENTRY = 1000;
        public const int CREATE_ACCOUNT = 1001;
        public const int LOGIN = 1002;
        public const int GET_USER_INFO = 1101;
        public const int SET_USER_PROFILE = 1102;
        public const int SET_USER_FAVORITE_GENRE = 1103;
        public const int GET_USER_MOST_SIMILAR_USER = 1104;
        public const int SET_USER_MOST_SIMILAR_USER = 1105;

        public const int GET_RAMEN_DETAIL = 1201;
        public const int GET_RAMEN_RECOMMENDATION = 1301;
        public const int GET_RAMEN_RMD_BY_FAVORITE_GENRE = 1303;
        public const int GET_RAMEN_RMD_BY_RMD_STEP = 1304;

        public const int GET_RAMEN_INTEREST = 1401;
        public const int SET_RAMEN_INTEREST = 1402;
        public const int GET_RAMEN_INTEREST_RECENT = 1403;

        /// <summary>
        /// Test call placed at 1500, directly below the rating calls numbered 1501 to 1511.
        /// </summary>
        public const int GET_TEST_RAMEN_PREDICTED_RATING_ALL = 1500;

        public const int GET_RAMEN_RATING = 1501;
        public const int SET_RAMEN_RATING = 1502;
        public const int GET_RAMEN_RATING_RECENT = 1503;
        public const int GET_RAMEN_PREDICTED_RATING = 1511;

        public const int GET_RAMEN_SEARCH = 1601;

        public const int GET_RAMEN_UNRATED = 1701;

        public const int GET_NEWS_DATA = 1801;
        public const int GET_NEWS_FRIEND_DATA = 1802;

        public const int GET_USER_TASTE_ANALYSIS = 1901;

        /// <summary>
        /// Comment operations use their own 9000 block, apart from the ramen and user ranges.
        /// </summary>
        public const int GET_COMMENT_LIST = 9001;
        public const int SET_COMMENT = 9002;
        public const int DEL_COMMENT = 9003;
        public const int GET_COMMENT = 9004;
        public const int SET_COMMENT_LIKE = 9005;
        public const int GET_COMMENT_LIST_ONE_USER = 9006;
        public const int GET_COMMENT_LIKE_LIST_ONE_USER = 9007;
    }
}
