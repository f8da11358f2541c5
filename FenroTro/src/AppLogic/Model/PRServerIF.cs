/*
 * Plain data models for server exchanges. A request holds a string-keyed dictionary. A response
 * holds an error code and message, a response time, and common and per-user sync data. A set of
 * sync models describes record, table and user-data changes, grouped under three abstract bases.
 * The only logic is SetErrorCode, which always stores the code but replaces the message only for a
 * non-success code with a non-empty message.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using FenroTro.AppLogic.Common;

namespace FenroTro.AppLogic.Model
{
    public class PRServerRequestModel
    {
        public Dictionary<string,object> data { get; set; }

        /// <summary>
        /// Creates the dictionary up front so a new request can take entries without a null check;
        /// the public setter can still replace it.
        /// </summary>
        public PRServerRequestModel()
        {
            data = new Dictionary<string, object>();
        }

        public bool IsEmpty()
        {
            return data.IsNullorEmpty();
        }
    }
        
    public class PRServerResponseModel
    {
        /// <summary>
        /// Starts as an empty string, so a response that never gets a message returns "" rather
        /// than null.
        /// </summary>
        public string error_message = "";
				public int error_code;
        public DateTime response_time;
		public Dictionary<string, object> sync_common_data;
		public List<object> sync_array_user_data;

        /// <summary>
        /// A default-built response counts as success and keeps the empty message.
        /// </summary>
        public PRServerResponseModel()
        {
            SetErrorCode(ErrorServerCode.NO_ERROR);
        }
        public PRServerResponseModel(int error_code, string error_message = null)
        {
            SetErrorCode(error_code, error_message);
        }
        public void SetErrorCode(int error_code, string error_message = null)
        {
            this.error_code = error_code;

            // A success code never changes the message: SetErrorCode(NO_ERROR, "x") keeps whatever
            // message was there.
            if (error_code == ErrorServerCode.NO_ERROR)
            {
                return;
            }

            // A null or empty message keeps the earlier one, so SetErrorCode(5) after
            // SetErrorCode(3, "a") leaves code 5 with message "a".
            if (!string.IsNullOrEmpty(error_message))
            {
                this.error_message = error_message;
            }
        }
    }

    /// <summary>
    /// The protected constructor means only the derived sync models can be created.
    /// </summary>
    public abstract class SyncUserDataBaseModel
    {
        protected SyncUserDataBaseModel()
        {

        }
    }

    public abstract class SyncTableBaseModel
    {
        protected SyncTableBaseModel()
        {
        }

    };
    public abstract class SyncRecordBaseModel
    {
        protected SyncRecordBaseModel()
        {
        }
    };

    public class SyncRecordAddModel : SyncRecordBaseModel
    {
        public List<object> key;
        public List<object> add_record_array;
        public string modifier;
    }

    public class SyncRecordDeleteModel : SyncRecordBaseModel
    {
        public List<object> key;
        public int delete_record;
    }

    public class SyncRecordModifyModel : SyncRecordBaseModel
    {
        // column name과 column value가 있는 형태
        public List<object> key;
        /// <summary>
        /// Columns are keyed by int number in this dictionary.
        /// </summary>
        public Dictionary<int, object> modify_record_column_array;
        public string modifier;
    }

    public class SyncTableClearModel : SyncTableBaseModel
    {
        public int table_no;
        public int clear_table;
    };

    public class SyncTableUpdateModel : SyncTableBaseModel
    {
        public int table_no;
        public List<object> record_array;
        public string modifier;
    };

    public class SyncUserDataClearModel : SyncUserDataBaseModel
    {
        // 테이블 레코드 전부 삭제 oper : 2, user_no

        public uint user_no;
        public int clear_user_data;
    };
    public class SyncUserDataUpdateModel : SyncUserDataBaseModel
    {
        public uint user_no;
        public List<object> table_array;

    };
}
