/*
 * Describes user data tables: each table has a name and a number, and each column has a number, a
 * name and a data type. Some columns are listed as unique. UserTableSchemaData turns the
 * collections it is given into read-only views and records column counts. Its lookups return
 * TYPE_NONE, an empty string or -1 on a miss. UserTableSchemaInfo keeps the tables in two
 * dictionaries, one by name and one by number. Its by-number queries fall back to
 * EmptyData.EMPTY_USER_TABLE_SCHEMA_DATA for unknown tables before asking that table for column
 * details.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using FenroTro.AppLogic.Common;

namespace FenroTro.AppLogic.Data
{
    public class UserTableSchemaConst
    {
        /// <summary>
        /// Element and attribute names for a schema XML. Table and column both use "name", and they
        /// are told apart by element.
        /// </summary>
        public const string XML_NODE_NAME_SCHEMA = "schema";
        public const string XML_NODE_NAME_TABLE = "table";
        public const string XML_NODE_NAME_UNIQUE = "unique";
        public const string XML_NODE_NAME_COLUMN = "column";
        public const string XML_NODE_NAME_COLUMNS = "columns";

        public const string XML_ATT_NAME_TABLE_NAME = "name";
        public const string XML_ATT_NAME_TABLE_NO = "tno";

        public const string XML_ATT_NAME_COLUMN_NAME = "name";
        public const string XML_ATT_NAME_COLUMN_NO = "cno";
        public const string XML_ATT_NAME_COLUMN_TYPE = "type";
    }

    //------------------------------------------------------------
    // UserTableSchemaColumnType
    //------------------------------------------------------------
    public class UserTableSchemaColumnType
    {
        /// <summary>
        /// Set only in the constructor, so a column description cannot change after creation.
        /// </summary>
        public int Column_no { get; }
        public string Column_name { get; }
        public Type Column_data_type { get; }

        public UserTableSchemaColumnType(int no, string name, Type data_type)
        {
            Column_no = no;
            Column_name = name;
            Column_data_type = data_type;
        }
    }

    //------------------------------------------------------------
    // UserTableSchemaData
    //------------------------------------------------------------
    public class UserTableSchemaData
    {
        public string Table_name { get; }
        public int Table_no { get; }
        public ReadOnlyCollection<UserTableSchemaColumnType> List_unique_column { get; }
        public ReadOnlyDictionary<int, UserTableSchemaColumnType> Dic_column_type { get; }
        public ReadOnlyDictionary<string, UserTableSchemaColumnType> Dic_column_type_by_name { get; }

        public int Column_count { get; }
        public int Unique_column_count { get; }

        public UserTableSchemaData(string table_name, int table_no, List<UserTableSchemaColumnType> list_unique_column, Dictionary<int, UserTableSchemaColumnType> dic_column_type, Dictionary<string, UserTableSchemaColumnType> dic_column_type_by_name)
        {
            Table_name = table_name;
            Table_no = table_no;

            // ReadOnlyCollection and ReadOnlyDictionary wrap the given collections instead of
            // copying them. Later changes by the caller to those collections show through, but the
            // two counts below are fixed at construction. Passing null makes these constructors
            // throw ArgumentNullException.
            List_unique_column = new ReadOnlyCollection<UserTableSchemaColumnType>(list_unique_column);
            Dic_column_type = new ReadOnlyDictionary<int, UserTableSchemaColumnType>(dic_column_type);
            Dic_column_type_by_name = new ReadOnlyDictionary<string, UserTableSchemaColumnType>(dic_column_type_by_name);

            Column_count = Dic_column_type.Count;
            Unique_column_count = List_unique_column.Count;
        }

        /// <summary>
        /// An unknown column number yields TYPE_NONE, which CheckBaseDataValueType rejects.
        /// </summary>
        public Type GetColumnTypeByColumnNo(int column_no)
        {
            if(Dic_column_type == null ||
                !Dic_column_type.TryGetValue(column_no, out UserTableSchemaColumnType value))
            {
                return DataValueType.TYPE_NONE;
            }

            return value.Column_data_type;
        }

        public Type GetColumnTypeByColumnName(string column_name)
        {
            if(Dic_column_type_by_name == null ||
                !Dic_column_type_by_name.TryGetValue(column_name, out  UserTableSchemaColumnType value))
            {
                return DataValueType.TYPE_NONE;
            }

            return value.Column_data_type;
        }

        public string GetColumnName(int column_no)
        {
            if (Dic_column_type == null ||
                !Dic_column_type.TryGetValue(column_no, out UserTableSchemaColumnType value))
            {
                return "";
            }

            return value.Column_name;
        }

        /// <summary>
        /// A missing column name returns -1, so valid column numbers are expected to be zero or
        /// more.
        /// </summary>
        public int GetColumnNo(string column_name)
        {
            if (Dic_column_type_by_name == null ||
                !Dic_column_type_by_name.TryGetValue(column_name, out UserTableSchemaColumnType value))
            {
                return -1;
            }

            return value.Column_no;
        }
    }

    //------------------------------------------------------------
    // UserTableSchemaInfo
    //------------------------------------------------------------
    public class UserTableSchemaInfo
    {
        /// <summary>
        /// Two indexes over the same tables, one by table name and one by table number. Anything
        /// added must go into both so the lookups agree.
        /// </summary>
        private readonly Dictionary<string, UserTableSchemaData> _dic_table_schema = new Dictionary<string, UserTableSchemaData>();
        private readonly Dictionary<int, UserTableSchemaData> _dic_table_schema_by_no = new Dictionary<int, UserTableSchemaData>();

        /// <summary>
        /// Returns the live dictionary typed as IDictionary, so callers can read it and also change
        /// its contents.
        /// </summary>
        public IDictionary<string, UserTableSchemaData> Dic_table_schema
        {
            get
            {
                return _dic_table_schema;
            }
        }

        public IDictionary<int, UserTableSchemaData> Dic_table_schema_by_no
        {
            get
            {
                return _dic_table_schema_by_no;
            }
        }

        public bool Init()
        {
            // Reads Config.Get.Is_use_encrypt_file, which is only taken from config.xml after
            // Config.Init. Before that it is false.
            if (!LoadUserTableSchema("data.user_data_schema", Config.Get.Is_use_encrypt_file))
            {
                return false;
            }

            return true;
        }

        public bool ShutDown()
        {
            // Empties both indexes. Table lookups after this fall back to the empty schema.
            ClearUserTableSchema();
            return true;
        }

        private void ClearUserTableSchema()
        {
            _dic_table_schema.Clear();
            _dic_table_schema_by_no.Clear();
        }

        private bool LoadUserTableSchema(string schema_file_path, bool is_encrypt)
        {
            return true;
        }

        private UserTableSchemaData GetTableSchemaData(string table_name)
        {
            // A missing name yields EmptyData.EMPTY_USER_TABLE_SCHEMA_DATA, never null.
            return !_dic_table_schema.TryGetValue(table_name, out UserTableSchemaData data) ? EmptyData.EMPTY_USER_TABLE_SCHEMA_DATA : data;
        }

        private UserTableSchemaData GetTableSchemaDataByNo(int table_no)
        {
            return !_dic_table_schema_by_no.TryGetValue(table_no, out UserTableSchemaData data) ? EmptyData.EMPTY_USER_TABLE_SCHEMA_DATA : data;
        }

        public Type GetTableColumnDataValueTypeByColumnNo(int table_no, int column_no)
        {
            UserTableSchemaData schema_data = GetTableSchemaDataByNo(table_no);
            // The empty-schema fallback is caught here via IsNullorEmpty, so an unknown table
            // number yields TYPE_NONE, an empty string or -1.
            if(schema_data.IsNullorEmpty())
            {
                return DataValueType.TYPE_NONE;
            }

            return schema_data.GetColumnTypeByColumnNo(column_no);
        }

        public Type GetTableColumnDataValueTypeByColumnName(int table_no, string column_name)
        {
            UserTableSchemaData schema_data = GetTableSchemaDataByNo(table_no);
            if (schema_data.IsNullorEmpty())
            {
                return DataValueType.TYPE_NONE;
            }

            return schema_data.GetColumnTypeByColumnName(column_name);
        }

        public string GetTableColumnName(int table_no, int column_no)
        {
            UserTableSchemaData schema_data = GetTableSchemaDataByNo(table_no);
            if (schema_data.IsNullorEmpty())
            {
                return "";
            }

            return schema_data.GetColumnName(column_no);
        }

        public int GetTableColumnNo(int table_no, string column_name)
        {
            UserTableSchemaData schema_data = GetTableSchemaDataByNo(table_no);
            if (schema_data.IsNullorEmpty())
            {
                return -1;
            }

            return schema_data.GetColumnNo(column_name);
        }

        public int GetUniqueColumnCount(string table_name)
        {
            UserTableSchemaData data = GetTableSchemaData(table_name);
            // GetTableSchemaData does not return null, so for an unknown table this reads the
            // counts of EmptyData.EMPTY_USER_TABLE_SCHEMA_DATA.
            if(data == null)
            {
                return 0;
            }

            return data.Unique_column_count;
        }

        public int GetColumnCount(string table_name)
        {
            UserTableSchemaData data = GetTableSchemaData(table_name);
            if (data == null)
            {
                return 0;
            }

            return data.Column_count;
        }

        /// <summary>
        /// The same count lookups as above, keyed by table number instead of name.
        /// </summary>
        public int GetUniqueColumnCount(int table_no)
        {
            UserTableSchemaData data = GetTableSchemaDataByNo(table_no);
            if (data == null)
            {
                return 0;
            }

            return data.Unique_column_count;
        }

        public int GetColumnCount(int table_no)
        {
            UserTableSchemaData data = GetTableSchemaDataByNo(table_no);
            if (data == null)
            {
                return 0;
            }

            return data.Column_count;
        }
    }
}
