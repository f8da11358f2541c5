/*
 * Holds process-wide settings as a singleton, filled from the embedded config.xml when Init is
 * called. LoadConfigInfo reads each /root child node in turn and falls back to a default when a
 * node is missing. Until Init runs, the properties keep their initializer values: Logic_step is
 * LogicStep.RELEASE, the flags are false and the strings are null. MakeGameServerURL builds
 * request URLs from the loaded Server_ip, so it depends on Init having run. The second half of the
 * file declares string constants used as data keys.
 */
using System;
using System.Text;
using System.Xml;

using FenroTro.AppLogic.Data;

namespace FenroTro.AppLogic.Common
{
    public class Config : Singleton<Config>
    {
        /// <summary>
        /// Until config.xml is read this holds RELEASE, so Is_release is true and Is_debug is false
        /// before Init.
        /// </summary>
        public int Logic_step { get; private set; } = (int)LogicStep.RELEASE;

        public string Client_version { get; set; }

        public string Server_ip { get; set; }

        public string Url_image_base { get; set; }

        public bool Is_use_encrypt_file { get; private set; }

        public bool Is_use_ad_req_popup { get; private set; }

        /// <summary>
        /// Defined purely as the negation of Is_release, so any Logic_step other than RELEASE
        /// counts as debug.
        /// </summary>
        public bool Is_debug { get { return !Is_release; } }

        public bool Is_release { get { return Logic_step == (int)LogicStep.RELEASE; } }

        // UI 테스트 목적으로 임시 데이터를 제작해서 띄워야 할 때
        public bool Is_enable_ui_test_data { get; private set; } = false;

        /// <summary>
        /// Shorthand for the singleton Instance, used as Config.Get elsewhere.
        /// </summary>
        public static Config Get
        {
            get
            {
                return Instance;
            }
        }

        //============================================================
        // Config Method
        //============================================================

        public static string MakeGameServerURL(string url_after_ip)
        {
            var build = new StringBuilder(Get.Server_ip);
            build.Append(url_after_ip);

            return build.ToString();
        }

        //============================================================
        // Config Interface
        //============================================================

        public bool Init()
        {
            // Success means the file was found and parsed. Bad values inside it raise exceptions
            // from Convert or from the url_server check instead of returning false.
            if (!LoadConfigInfo("config.xml"))
            {
                return false;
            }

            return true;
        }

        public void ShutDown()
        {

        }

        //------------------------------------------------------------
        // Load
        //------------------------------------------------------------

        private bool LoadConfigInfo(string info_file_path)
        {
            if (info_file_path.IsNullorEmpty())
            {
                return false;
            }

            // Loaded from an embedded resource, not from disk. The false argument is passed
            // through to Util.LoadXmlFromEmbeddedResource.
            XmlDocument xml_doc = Util.LoadXmlFromEmbeddedResource(info_file_path, false);
            if (xml_doc == null)
            {
                return false;
            }

            //------------------------------------------------------------
            // logic_step
            //------------------------------------------------------------
            XmlNode xml_node_logic_step = xml_doc.SelectSingleNode("/root/logic_step");
            if (xml_node_logic_step != null)
            {
                // Convert.ToInt32 throws FormatException for non-numeric text, which escapes Init.
                Logic_step = Convert.ToInt32(xml_node_logic_step.InnerText);
                // Zero or negative values are raised to 1. For example, 0 or -3 both become 1.
                if (Logic_step <= 0)
                {
                    Logic_step = 1; // logic_step 은 1이 최저치
                }
            }

            //------------------------------------------------------------
            // client_version
            //------------------------------------------------------------
            XmlNode xml_node_client_ver = xml_doc.SelectSingleNode("/root/client_version");
            if (xml_node_client_ver != null)
            {
                Client_version = xml_node_client_ver.InnerText.ToString();
            }
            else
            {
                // A missing node gives "0.0", not null.
                Client_version = "0.0";
            }

            //------------------------------------------------------------
            // url_server
            //------------------------------------------------------------
            XmlNode xml_node_url_server = xml_doc.SelectSingleNode("/root/url_server");
            if (xml_node_url_server != null)
            {
                Server_ip = xml_node_url_server.InnerText.ToString();

                // At step 1 or lower the server address must begin with "http", otherwise loading
                // throws. Substring also throws for values shorter than four characters, so those
                // fail here as well. This check relies on logic_step having been read above.
                if (Logic_step <= 1 &&
                    Server_ip.Substring(0, 4) != "http")
                {
                    throw new Exception("ㅁㄴㅇㄻㄴㅇㄹㅁㄴㅇㄹ");
                }
            }
            else
            {
                // A missing url_server node leaves Server_ip empty, so MakeGameServerURL then
                // returns only the suffix.
                Server_ip = "";
            }

            //------------------------------------------------------------
            // url_image_base
            //------------------------------------------------------------
            XmlNode xml_node_url_img_base = xml_doc.SelectSingleNode("/root/url_image_base");
            if (xml_node_url_img_base != null)
            {
                Url_image_base = xml_node_url_img_base.InnerText.ToString();
            }
            else
            {
                Url_image_base = "";
            }

            //------------------------------------------------------------
            // use_encrypt_file
            //------------------------------------------------------------
            XmlNode xml_node_use_encrypt = xml_doc.SelectSingleNode("/root/use_encrypt_file");
            if (xml_node_use_encrypt != null)
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case and throws
                // FormatException for other text such as "1".
                Is_use_encrypt_file = Convert.ToBoolean(xml_node_use_encrypt.InnerText);
            }
            else
            {
                Is_use_encrypt_file = true; // 널일때는 디폴트로 true (암호화 한다)
            }

            //------------------------------------------------------------
            // is_use_ad_req_popup
            //------------------------------------------------------------
            XmlNode xml_node_is_use_ad_req_popup = xml_doc.SelectSingleNode("/root/is_use_ad_req_popup");
            if (xml_node_is_use_ad_req_popup != null)
            {
                Is_use_ad_req_popup = Convert.ToBoolean(xml_node_is_use_ad_req_popup.InnerText);
            }
            else
            {
                // A missing node turns the ad request popup on by default.
                Is_use_ad_req_popup = true;
            }

            //------------------------------------------------------------
            // is_enable_ui_test_data
            //------------------------------------------------------------
            XmlNode xml_node_is_enable_ui_test_data = xml_doc.SelectSingleNode("/root/is_enable_ui_test_data");
            if (xml_node_is_enable_ui_test_data != null)
            {
                // A missing node leaves the flag at its initializer value of false.
                Is_enable_ui_test_data = Convert.ToBoolean(xml_node_is_enable_ui_test_data.InnerText);
            }

            return true;
        }
    }


    public class DataKeyConst
    {
    }


    //============================================================
    // Key - Common Key Data
    //============================================================

    public class CommonDataKey
    {
        /// <summary>
        /// Compile-time string constants, so each use site takes the literal at build time. Two
        /// constants with the same text would refer to the same key.
        /// </summary>
        public const string ACCOUNT_ID = "account_id";
        public const string ACCOUNT_PW = "account_pw";
        public const string NICK_NAME = "nick_name";
        public const string LR_VERSION = "lr_version";
        public const string RESULT_CHECK_ENTRY = "result_check_entry";
        public const string ACCESS_TOKEN = "access_token";
        public const string TOKEN_EXPIRATION = "token_expiration";
        public const string CURRENT_TIME = "current_time";

        //===== user info ==================================================
        public const string MY_USER_NO = "my_user_no";
        public const string USER_NO = "user_no";
        public const string USER_NICK_NAME = "user_nick_name";
        public const string USER_INTRODUCE = "user_introduce";
        public const string USER_FAVORITE_GENRE_LIST = "user_favorite_genre_list";
        public const string USER_FAVORITE_VALUE_LIST = "user_favorite_value_list";

        public const string USER_RECOMMEND_STEP = "user_recommend_step";
        public const string USER_RAMEN_RATING_COUNT = "user_game_rating_count";

        //===== recommend ==================================================
        public const string REFRESH_IN_RECOMMEND = "refresh_in_recommend";

        public const string MOST_SIMILAR_USER_NO = "most_similar_user_no";

        public const string RECOMMEND_STEP_IN_RMD_GAME = "recommend_step_in_rmd_game";
        public const string SIMILAR_USER_NO_IN_RMD_GAME = "similar_user_no_in_rmd_game";
        public const string PAGE_NO_IN_RMD_BY_FAVORITE_GENRE = "page_no_in_rmd_by_favorite_genre";
        
        //===== interest ==================================================
        public const string USER_NO_IN_INTEREST = "user_no_in_interest";
        public const string PAGE_NO_IN_INTEREST = "page_no_in_interest";
        public const string SORT_TYPE_IN_INTEREST = "sort_type_in_interest";

        public const string INTEREST_GAME_NO = "interest_game_no";
        public const string IS_INTEREST = "is_interest";
        
        //===== rating ==================================================
        public const string USER_NO_IN_RATING = "user_no_in_rating";
        public const string PAGE_NO_IN_RATING = "page_no_in_rating";
        public const string SORT_TYPE_IN_RATING = "sort_type_in_rating";

        public const string RATING_GAME_NO = "rating_game_no";
        public const string RATING_GAME_GRADE = "rating_game_grade";
        public const string PREV_RATING_GAME_NO = "prev_rating_game_no";
        public const string PREV_RATING_GAME_GRADE = "prev_rating_game_grade";
        
        //===== unrated game ==================================================
        public const string USER_RMD_STEP_IN_PREDICTED_RATING = "user_rmd_step_in_predicted_rating";
        public const string USER_NO_IN_PREDICTED_RATING = "user_no_in_predicted_rating";

        public const string LIST_GAME_NO_IN_PREDICTED_RATING = "list_game_no_in_predicted_rating";
        
        //===== search game ==================================================
        public const string SEARCH_GAME_NAME = "search_game_name";

        //===== cache data ==================================================
        public const string PAGE_NO_IN_UNRATED_GAMES = "page_no_in_unrated_games";

        public const string USER_NO_IN_RATING_RECENT = "user_no_in_rating_recent";

        public const string USER_NO_IN_INTEREST_RECENT = "user_no_in_interest_recent";

        //===== detail game ==================================================
        public const string DETAIL_GAME_NO = "detail_game_no";

        //===== comment ==================================================
        public const string COMMENT_GAME_NO = "comment_game_no";
        public const string COMMENT_PAGE_NO = "comment_page_no";
        public const string COMMENT_SORT_TYPE = "comment_sort_type";
        public const string COMMENT_PAGE_SIZE = "comment_page_size";

        public const string COMMENT_NO = "comment_no";

        public const string GAME_NO_IN_MY_COMMENT = "game_no_in_my_comment";
        public const string COMMENT_NO_IN_MY_COMMENT = "comment_no_in_my_comment";
        public const string CONTENTS_IN_MY_COMMENT = "contents_in_my_comment";

        public const string COMMENT_NO_IN_CMT_LIKE = "comment_no_in_cmt_like";
        public const string IS_LIKE_IN_CMT_LIKE = "is_like_in_cmt_like";

        public const string USER_NO_IN_CMT_ON_USER = "user_no_in_comment_one_user";
        public const string PAGE_NO_IN_CMT_ON_USER = "page_no_in_comment_one_user";
        public const string SORT_TYPE_IN_CMT_ON_USER = "sort_type_in_comment_one_user";
        public const string PAGE_SIZE_IN_CMT_ON_USER = "page_size_in_comment_one_user";

        /// <summary>
        /// Key for a nickname change request value.
        /// </summary>
        public const string REQ_SET_NICK_NAME = "req_set_nick_name";
    }
}
