using System;

namespace FenroTro.AppLogic.Common
{
    /// <summary>
    /// JSON keys for the server protocol. The nested comments show where each key sits in the
    /// sync_array_user_data tree.
    /// </summary>
    public class JsonKey
    {
        // server -> client
        // get only
        public const string GAME_SERVER_USER_NO = "user_no";
        public const string GAME_SERVER_TICKET = "ticket";
        
        public const string CLIENT_REQUEST_DATA = "data";

        // server -> client
        // get only
        public const string SERVER_RESPONSE_STATUS = "status";
        public const string ERROR_CODE = "error_code";
        public const string ERROR_MSG = "error_message";
        public const string RESPONSE_TIME = "response_time";
        
        public const string SYNC_ARRAY_USER_DATA = "sync_array_user_data";
        // sync_array_user_data
        public const string USER_NO = "user_no";

        //           sync_array_user_data
        //               ㄴ [table_array]
        public const string TABLE_ARRAY = "table_array";
        //            ㄴ [clear_user_data]
        public const string CLEAR_USER_DATA = "clear_user_data";

        //           sync_array_user_data
        //               ㄴ [table_array]
        //                    ㄴ [table_no]
        public const string TABLE_NO = "table_no";
        //                  ㄴ [clear_table]
        public const string CLEAR_TABLE = "clear_table";
        //                   ㄴ[record_array]
        public const string RECORD_ARRAY = "record_array";

        //           sync_array_user_data
        //               ㄴ [table_array]
        //                     ㄴ [table_no]
        //                     ㄴ [clear_table]
        //                     ㄴ[record_array]
        //                          ㄴ [key]
        public const string KEY = "key";
        //                          ㄴ [delete_record]
        public const string DELETE_RECORD = "delete_record";
        //                          ㄴ [modify_record_column_array]
        public const string MODIFY_RECORD_COLUMN_ARRAY = "modify_record_column_array";

        // 			  sync_array_user_data
        // 					   ㄴ [table_array]
        // 							ㄴ [table_no]
        // 							ㄴ [clear_table]
        // 							ㄴ[record_array]
        // 							   ㄴ [key]
        // 							   ㄴ [delete_record]
        // 							   ㄴ [modify_record_column_array]
        // 									 ㄴ [column_no]
        public const string COLUMN_NO = "column_no";
        // 									 ㄴ [value]
        public const string VALUE = "value";

        // 			  sync_array_user_data
        // 					   ㄴ [table_array]
        // 							ㄴ [table_no]
        // 							ㄴ [clear_table]
        // 							ㄴ[record_array]
        // 							   ㄴ [key]
        // 							   ㄴ [delete_record]
        // 							   ㄴ[add_record_array]
        // 									ㄴ[modifier]      
        public const string ADD_RECORD_ARRAY = "add_record_array";
        /// <summary>
        /// Its value is one of the ModifierKey strings.
        /// </summary>
        public const string MODIFIER = "modifier";

        // sync_array_common_data
        // sync_array_user_data
        public const string SYNC_COMMON_DATA = "sync_common_data";
    }

    public class ConstHttp
    {
        //*********************************
        // http 송수신.
        //*********************************
        // http 결과 응답이 최대 16 메가 바이트 까지.
        public const Int64 HTTP_CLIENT_MAX_RES_CONTENT_BYTE_SIZE = 16000000;

        // http 송수신 초과 시간 50초.
        public const int HTTP_CLIENT_TIME_OUT_SECOND = 50;
    }

    public class DataSign
    {
        public const string AND = "&";
        public const string EQUAL = "=";
        public const string QUESTION = "?";
        public const string UNDER_BAR = "_";
        public const string PLUS = "+";
        public const string MINUS = "-";
        public const string SLASH = "/";
        public const string DOUBLE_SLASH = "//";
        public const string NEW_LINE = "\n";
        public const string SPACE_1 = " ";
        public const string COMMA = ",";
        public const string POINT = ".";
		public const string MILLILITER = "ml";

        public const char CHAR_COMMA = ',';
        public const char CHAR_AMPERSAND = '&';
		/// <summary>
		/// Full-width ampersand U+FF06, used so that '&amp;' in text cannot be read as a query
		/// separator; the server must use the same character.
		/// </summary>
		public const char UNICODE_CHAR_AMPERSAND_SOURCE_CODE = '＆'; // 서버와 클라 사이의 일치를 위해, source code로 변경
    }

    public class DataFormat
    {
        /// <summary>
        /// Shows at most one decimal place, e.g. 7.25 shows as "7.3" (rounded) and 8.0 as "8".
        /// </summary>
        public const string RATING = "{0:0.#}";
        public const string UI_DATE_TIME = "yyyy.MM.dd";
    }
}
