/*
 * Describes value types in two forms, as System.Type objects and as lowercase type-name strings.
 * It also defines the string tags for a server API parameter's shape ("single" or "list") and its
 * category. The strings and the Types are separate tables with no code here linking them.
 */
using System;

namespace FenroTro.AppLogic.Common
{
    /// <summary>
    /// Has no access modifier, so it is internal to the assembly. It declares no members.
    /// </summary>
    class DataTypeDef
    {
    }

    /// <summary>
    /// Exists so that TYPE_NONE has a Type that is distinct from every built-in type in the list
    /// below.
    /// </summary>
    public class NoneDataType
    {
        public NoneDataType() {}
    }

    public class DataValueType
    {
        public DataValueType()
        { }

        // 자료형 타입 식별.
        public static readonly Type TYPE_NONE = typeof(NoneDataType);
        /// <summary>
        /// These are static readonly rather than const because typeof results cannot be
        /// compile-time constants.
        /// </summary>
        public static readonly Type TYPE_BOOL = typeof(bool);
        public static readonly Type TYPE_INT = typeof(Int32);
        public static readonly Type TYPE_UINT = typeof(UInt32);
        public static readonly Type TYPE_LONG = typeof(Int64);
        public static readonly Type TYPE_ULONG = typeof(UInt64);
        public static readonly Type TYPE_FLOAT = typeof(float);
        public static readonly Type TYPE_DOUBLE = typeof(double);
        public static readonly Type TYPE_STRING = typeof(string);
        public static readonly Type TYPE_DATETIME = typeof(DateTime);
    }

    public class DataValueTypeString
    {
        // 문자열 형식의 자료형 문자열.
        public const string TYPE_STR_BOOL = "bool";     // bool.
        public const string TYPE_STR_INT = "int";       // Int32.
        public const string TYPE_STR_UINT = "uint";     // UInt32.
        /// <summary>
        /// "int64" and "long" both stand for Int64, and "uint64" and "ulong" both stand for UInt64,
        /// so a type-string lookup must accept either spelling.
        /// </summary>
        public const string TYPE_STR_INT64 = "int64";   // Int64
        public const string TYPE_STR_UINT64 = "uint64"; // UInt64
        public const string TYPE_STR_LONG = "long";     // Int64.
        public const string TYPE_STR_ULONG = "ulong";   // UInt64.
        public const string TYPE_STR_FLOAT = "float";   // float.
        public const string TYPE_STR_DOUBLE = "double"; // double.
        public const string TYPE_STR_STRING = "string"; // string.
        /// <summary>
        /// DateTime is spelled "date", not "datetime".
        /// </summary>
        public const string TYPE_STR_DATETIME = "date"; // DateTime.
    }

    public class ServerApiParamDataTypeString
    {
        // 서버 API 파라메터 데이터 자료 형태 문자열.
        public const string TYPE_STR_SINGLE = "single";
        /// <summary>
        /// A parameter is either one value ("single") or a sequence ("list").
        /// </summary>
        public const string TYPE_STR_LIST = "list";
    }

    public class ServerApiParamDataCategoryString
    {
        // 서버 API 파라메터 카테고리 문자열.
        public const string TYPE_STR_COMMON = "common";
        public const string TYPE_STR_TEMP_COMMON = "temp_common";
        public const string TYPE_STR_USER_DATA = "user_data";
    }
}
