/*
 * Extension helpers shared by the app logic. IsNullorEmpty overloads treat null, and for many
 * types a shared EmptyData sentinel, as empty. Also a numeric type test, a null-to-empty sequence
 * adapter and a population standard deviation. Overload binding depends on the static type at the
 * call site: a list of BaseDataValue binds to its non-generic overload and is reported empty only
 * when null or the sentinel, while other lists are judged by element count.
 */
using FenroTro.AppData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using FenroTro.AppLogic.Data;
using FenroTro.AppContents.ViewModel;

namespace FenroTro.AppLogic.Common
{
    public static class UtilExtension
    {
        /// <summary>
        /// Null becomes an empty string and the value is trimmed, so whitespace-only text such as "
        /// " counts as empty.
        /// </summary>
        public static bool IsNullorEmpty(this string str)
        {
            return string.IsNullOrEmpty((str ?? "").Trim());
        }

        /// <summary>
        /// Chosen over the ICollection and IEnumerable overloads for lists, because IList is the
        /// more specific conversion.
        /// </summary>
        public static bool IsNullorEmpty<T>(this IList<T> list)
        {
            return null == list || list.Count < 1;
        }

        public static bool IsNullorEmpty<T, U>(this IDictionary<T, U> dic)
        {
            return null == dic || dic.Count < 1;
        }

        public static bool IsNullorEmpty<T>(this ICollection<T> col)
        {
            return null == col || col.Count < 1;
        }

        /// <summary>
        /// Judges by the == result against the sentinel, not by the value's content.
        /// </summary>
        public static bool IsNullorEmpty(this BaseDataValue data_value)
        {
            return (null == data_value) || (EmptyData.EMPTY_BASE_DATA_VALUE == data_value);
        }

        /// <summary>
        /// The operand is an interface type, so == compares references: a freshly created empty
        /// list returns false here.
        /// </summary>
        public static bool IsNullorEmpty(this IList<BaseDataValue> list_base_data_value)
        {
            return (null == list_base_data_value) || (EmptyData.EMPTY_LIST_BASE_DATA_VALUE == list_base_data_value);
        }

        public static bool IsNullorEmpty(this ServerApiMetaData server_api_meta_data)
        {
            return (null == server_api_meta_data) || (EmptyData.EMPTY_SERVER_API_META_DATA == server_api_meta_data);
        }

        public static bool IsNullorEmpty(this ServerApiMetaDataList server_api_meta_data_list)
        {
            return (null == server_api_meta_data_list) || (EmptyData.EMPTY_SERVER_API_META_DATA_LIST == server_api_meta_data_list);
        }

        /// <summary>
        /// Like the list overload, this is a reference comparison with the sentinel dictionary, and
        /// element count is ignored.
        /// </summary>
        public static bool IsNullorEmpty(this IDictionary<string, ServerApiMetaData> dic_param_meta_data)
        {
            return (null == dic_param_meta_data) || (EmptyData.EMPTY_DIC_PARAM_META_DATA == dic_param_meta_data);
        }

        public static bool IsNullorEmpty(this ServerApiParamData server_api_param_data)
        {
            return (null == server_api_param_data) || (EmptyData.EMPTY_SERVER_API_PARAM_DATA == server_api_param_data);
        }

        public static bool IsNullorEmpty(this ServerApiData server_api_data)
        {
            return (null == server_api_data) || (EmptyData.EMPTY_SERVER_API_DATA == server_api_data);
        }

        public static bool IsNullorEmpty(this IDictionary<string, ServerApiParamData> dic_param_data)
        {
            return (null == dic_param_data) || (EmptyData.EMPTY_DIC_PARAM_DATA == dic_param_data);
        }

        public static bool IsNullorEmpty(this UserData user_data)
        {
            return (null == user_data) || (EmptyData.EMPTY_USER_DATA == user_data);
        }

        public static bool IsNullorEmpty(this UserTableSchemaData user_table_schema_data)
        {
            return (null == user_table_schema_data) || (EmptyData.EMPTY_USER_TABLE_SCHEMA_DATA == user_table_schema_data);
        }

        public static bool IsNullorEmpty(this Table table)
        {
            return (null == table) || (EmptyData.EMPTY_TABLE == table);
        }
        
        public static bool IsNullorEmpty(this Record record)
        {
            return (null == record) || (EmptyData.EMPTY_RECORD == record);
        }
                
        public static bool IsNullorEmpty(this JToken token)
        {
            // Only a JSON string of length zero counts as empty here. Unlike the string overload,
            // whitespace is kept, and numbers such as 0 or false are never empty.
            return (null == token) || // null
                    (JTokenType.Null == token.Type) || // JSON null
                    ((JTokenType.Array == token.Type) && !token.HasValues) || // empty array
                    ((JTokenType.Object == token.Type) && !token.HasValues) || // empty object
                    ((JTokenType.String == token.Type) && (string.Empty == token.ToString()));   // emtpy string
        }

        public static bool IsNullorEmpty(this XDocument xdoc)
        {
            return (null == xdoc) || (EmptyData.EMPTY_XDOCUMENT == xdoc);
        }

        public static bool IsNullorEmpty(this XElement xelement)
        {
            return (null == xelement) || (EmptyData.EMPTY_XELEMENT == xelement);
        }

        public static bool IsNullorEmpty(this CDBRowDataSet row_data_set)
        {
            return (null == row_data_set) || (EmptyData.EMPTY_CDB_ROW_DATA_SET == row_data_set);
        }

        public static bool IsNullorEmpty(this CDBRowData row_data)
        {
            return (null == row_data) || (EmptyData.EMPTY_CDB_ROW_DATA == row_data);
        }

        public static bool IsNullorEmpty(this CDBData data)
        {
            return (null == data) || (EmptyData.EMPTY_CDB_DATA == data);
        }

        public static bool IsNullorEmpty(this SearchWordCheckerData data)
        {
            return (null == data) || (EmptyData.EMPTY_SEARCH_WORD_CHECKER_DATA == data);
        }

        /// <summary>
        /// Any() may start enumerating the sequence, which matters for sequences that can only be
        /// read once.
        /// </summary>
        public static bool IsNullorEmpty<T>(this IEnumerable<T> data)
        {
            return (null == data) || (!data.Any());
        }

        public static bool IsNumericType(this object obj)
        {
            if (null == obj)
            {
                return false;
            }

            // Uses the runtime type of the boxed value, so Char, Boolean and numeric text such as
            // "12" all return false.
            TypeCode type_code = Type.GetTypeCode(obj.GetType());
            switch (type_code)
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Single:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Lets callers foreach over a possibly null sequence without a null check.
        /// </summary>
        public static IEnumerable<T> OrEmptyIfNull<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// Divides by the count, not count minus one. For example, 2 and 4 give an average of 3, a
        /// squared-deviation sum of 2, and sqrt(2 / 2) = 1. Fewer than two values return 0. The
        /// sequence is enumerated three times by Count, Average and Sum.
        /// </summary>
        public static double StandardDeviation(this IEnumerable<double> values)
        {
            double sDeviation = 0.0;

            int count = values.Count();
            if (count <= 1)
            {
                return sDeviation;
            }

            double avg = values.Average();
            double sum = values.Sum(d => Math.Pow(d - avg, 2));
            sDeviation = Math.Sqrt((sum) / count);

            return sDeviation;
        }
    }
}
