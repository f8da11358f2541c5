using FenroTro.AppData;
using System;

namespace FenroTro.AppLogic.Common
{
    /// <summary>
    /// Default values for fields before data is loaded.
    /// </summary>
    public class InitDataValue // initial
    {
        // 초기값.
        public const string EMPTY_STRING_VALUE = "";         // 문자열 초기화 기본값.            
        /// <summary>
        /// DateTime.MinValue marks a date that has not been set.
        /// </summary>
        public static readonly DateTime INIT_DATE_TIME_VALUE = DateTime.MinValue; // 시간 초기화 기본값.
        public const decimal INIT_DECIMAL = 0.0m;            // decimal 초기화 기본값.
        public const int INIT_INT_VALUE = 0;                 // int 초기화 기본값.
        public const uint INIT_UINT_VALUE = 0;               // uint 초기화 기본값.
        public const long INIT_LONG_VALUE = 0;               // long 초기화 기본값.
        public const ulong INIT_ULONG_VALUE = 0;             // ulong 초기화 기본값.
        public const float INIT_FLOAT_VALUE = 0.0f;          // float 초기화 기본값.
        public const double INIT_DOUBLE_VALUE = 0.0;         // double 초기화 기본값.
        public const bool INIT_BOOL_VALUE = false;           // bool 초기화 기본값.        
    }

    /// <summary>
    /// Sentinel values for "no valid value". Indices use -1, while ramen, company, user, page and
    /// series numbers use 0, so real numbers must start at 1.
    /// </summary>
    public class InvalidDataValue // invalid
    {
        // 유효하지 않는 값.
        public const int INVALID_INDEX = -1;                    // 인덱스 기본값.
        public const int INVALID_INT_VALUE = -1;                // 유효하지 않은 int 값.
        public const int INVALID_SERVER_API_NO = -1;            // 유효하지 않은 서버 API 번호.
        public const uint INVALID_RAMEN_NO = 0;           // 유효하지 않은 라면 번호.
        public const uint INVALID_COMPANY_NO = 0;         // 유효하지 않은 회사 번호.
        public const uint INVALID_USER_NO = 0;            // 유효하지 않은 로컬 유저 번호.
        public const long INVALID_COMMENT_NO = 0;         // 유효하지 않은 코맨트 번호.
        public const uint INVALID_PAGE_NO = 0;            // 유효하지 않은 페이지 번호.
        /// <summary>
        /// A real standard deviation is never negative, so -1 cannot be confused with a valid
        /// result.
        /// </summary>
        public const float INVALID_STANDARD_DEVIATION = -1f;    // 유효하지 않은 표준 편차 값.
        public const uint INVALID_SERIES_NO = 0;          // 유효하지 않은 시리즈 No.
    }

    /// <summary>
    /// Shared singleton placeholders returned instead of null. They are mutable objects, so adding
    /// to or changing one changes it for every caller.
    /// </summary>
    public class EmptyData // empty
    {
        // 초기화되지 않은 데이터.
        // BaseDataValue.
        public static readonly BaseDataValue EMPTY_BASE_DATA_VALUE = new BaseDataValue(null);

        // 강참조 리스트.
        public static readonly System.Collections.Generic.List<BaseDataValue> EMPTY_LIST_BASE_DATA_VALUE = new System.Collections.Generic.List<BaseDataValue>();

        // json 포맷 데이터.    
        public static readonly FenroTro.AppLogic.Data.ServerApiMetaData EMPTY_SERVER_API_META_DATA = new Data.ServerApiMetaData();
        public static readonly FenroTro.AppLogic.Data.ServerApiMetaDataList EMPTY_SERVER_API_META_DATA_LIST = new Data.ServerApiMetaDataList();
        public static readonly System.Collections.Generic.Dictionary<string, Data.ServerApiMetaData> EMPTY_DIC_PARAM_META_DATA = 
            new System.Collections.Generic.Dictionary<string, Data.ServerApiMetaData>();

        // ServerApiParamData / ServerApiData.
        public static readonly Data.ServerApiParamData EMPTY_SERVER_API_PARAM_DATA = new Data.ServerApiParamData();
        public static readonly Data.ServerApiData EMPTY_SERVER_API_DATA = new Data.ServerApiData();
        public static readonly System.Collections.Generic.Dictionary<string, Data.ServerApiParamData> EMPTY_DIC_PARAM_DATA =
            new System.Collections.Generic.Dictionary<string, Data.ServerApiParamData>();

        // UserTableSchemaData, UserData.
        public static readonly Data.UserTableSchemaData EMPTY_USER_TABLE_SCHEMA_DATA = 
            new Data.UserTableSchemaData("", -1, 
                                                          new System.Collections.Generic.List<Data.UserTableSchemaColumnType>(), 
                                                          new System.Collections.Generic.Dictionary<int, Data.UserTableSchemaColumnType>(), 
                                                          new System.Collections.Generic.Dictionary<string, Data.UserTableSchemaColumnType>());

        /// <summary>
        /// User number 0, the same as INVALID_USER_NO.
        /// </summary>
        public static readonly Data.UserData EMPTY_USER_DATA = new Data.UserData(0);

        // Record, Table.
        public static readonly Table EMPTY_TABLE = new Table("_empty_table_data_", -1);
        /// <summary>
        /// Depends on EMPTY_TABLE, which is declared above it, because static fields are set in
        /// textual order.
        /// </summary>
        public static readonly Record EMPTY_RECORD = new Record(EMPTY_TABLE);
        public static readonly System.Collections.Generic.List<Record> EMPTY_LIST_RECORD = new System.Collections.Generic.List<Record>();

        // XML 포맷 데이터.
        public static readonly System.Xml.Linq.XDocument EMPTY_XDOCUMENT = new System.Xml.Linq.XDocument();
        public static readonly System.Xml.Linq.XElement EMPTY_XELEMENT = new System.Xml.Linq.XElement("_empty_xelement");

        // 리소스 XML 데이터.
        public static readonly Data.CDBRowDataSet EMPTY_CDB_ROW_DATA_SET = new Data.CDBRowDataSet(new System.Collections.Generic.List<Data.CDBRowData>(), "");
        /// <summary>
        /// Depends on EMPTY_XELEMENT being set first, which the textual order of fields ensures.
        /// </summary>
        public static readonly Data.CDBRowData EMPTY_CDB_ROW_DATA = new Data.CDBRowData(EMPTY_XELEMENT, "");
        public static readonly Data.CDBData EMPTY_CDB_DATA = new Data.CDBData(EMPTY_XELEMENT);

        // 커스텀 데이터.
        public static readonly AppContents.ViewModel.SearchWordCheckerData EMPTY_SEARCH_WORD_CHECKER_DATA = new AppContents.ViewModel.SearchWordCheckerData(0, RamenProductType.NONE);
    }
}
