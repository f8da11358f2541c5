/*
 * Keeps one row's column values keyed by column number, and turns column names into numbers and
 * types through the user table schema for the owning table's No. AddValue stores or overwrites a
 * value, and the Modify methods change a value that is already stored. SetModifier copies the
 * current values into a snapshot kept under a modifier name. Clear resets the values, the modifier
 * and the snapshots together.
 */
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Systems;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenroTro.AppData
{
    //==========================================================================================================
    // Record는 Table 중 하나에서 Data를 저장한 1개 개체 입니다.
    // SQL/MySQL 에서는 RECORD 개체가 row 1개 입니다.
    //==========================================================================================================
    
    public class Record
    {
        #region Value
        /// <summary>
        /// Owning table; its No is the key for every schema lookup and its Name is what
        /// IsTableData(string) compares against.
        /// </summary>
        readonly Table _table;

        /// <summary>
        /// Live column values keyed by column number. Dic_column hands out this same dictionary, so
        /// edits made through it change the record.
        /// </summary>
        Dictionary<int, BaseDataValue> _dic_column_data = new Dictionary<int, BaseDataValue>();
        /// <summary>
        /// Cloned column values, one dictionary per modifier name, filled by SetModifier.
        /// </summary>
        Dictionary<string, Dictionary<int, BaseDataValue>> _dic_column_data_by_modifier = new Dictionary<string, Dictionary<int, BaseDataValue>>();

        /// <summary>
        /// Starts as null, but Clear sets it to string.Empty. After Clear, IsTheSameModifier("") is
        /// true and IsTheSameModifier(null) is false.
        /// </summary>
        string _modifier = default;

        public Dictionary<int, BaseDataValue> Dic_column { get { return _dic_column_data; } }
        /// <summary>
        /// Builds a new list on every call, so adding to or removing from the list does not change
        /// the record.
        /// </summary>
        public List<BaseDataValue> List_column { get { return _dic_column_data.Values.ToList(); } }
        public string Modifier { get { return _modifier; } }
        public bool Is_dirty { get; private set; }

        public BaseDataValue this[string columnName] { get { return GetColumnDataValueByColumnName(columnName); } }
        #endregion // Value

        #region Default
        public Record(Table table)
        {
            _table = table;
        }
        #endregion // Default

        #region Basic Interface
        public bool IsTableData(int table_no)
        {
            return _table.No == table_no;
        }
        public bool IsTableData(string table_name)
        {
            if (table_name.IsNullorEmpty())
            {
                return false;
            }

            return _table.Name == table_name;
        }
       
        /// <summary>
        /// Stores under column_no and replaces any value already there; the number is not checked
        /// against the schema.
        /// </summary>
        public bool AddValue(int column_no, BaseDataValue column_value)
        {
            if (column_value.IsNullorEmpty())
            {
                return false;
            }

            _dic_column_data[column_no] = column_value;

            return true;
        }

        public bool AddValue<T>(int column_no, T value )
        {
            // Wraps the raw value in a BaseDataValue and stores nothing when the IsNullorEmpty
            // check on the wrapped result is true.
            BaseDataValue new_data = BaseDataValue.MakeBaseDataValue(value);
            if (new_data.IsNullorEmpty())
            {
                return false;
            }

            _dic_column_data[column_no] = new_data;

            return true;
        }

        public bool AddValue<T>(string column_name, T value)
        {
            int column_no = InfoSys.Get.User_table_schema_info.GetTableColumnNo(_table.No, column_name);
            // The lookup result -1 is treated as failure, and nothing is stored.
            if (-1 == column_no)
            {
                return false;
            }

            return AddValue(column_no, value);
        }

        public void Clear()
        {
            _dic_column_data.Clear();
            _modifier = string.Empty;
            _dic_column_data_by_modifier.Clear();
        }
        #endregion // Basic Interface

        #region Data Control Interface
        public Type GetColumnDataValueTypeByColumnId(int column_no)
        {
            return InfoSys.Get.User_table_schema_info.GetTableColumnDataValueTypeByColumnNo(_table.No, column_no);
        }

        public Type GetColumnDataValueTypeByColumnName(string name)
        {
            return InfoSys.Get.User_table_schema_info.GetTableColumnDataValueTypeByColumnName(_table.No, name);
        }

        /// <summary>
        /// For a column with no stored value this returns EmptyData.EMPTY_BASE_DATA_VALUE instead
        /// of null, which is why the comparers test results with IsNullorEmpty.
        /// </summary>
        public BaseDataValue GetColumnDataValueByColumnID(int column_no)
        {
            BaseDataValue ret_data;
            if (false == _dic_column_data.TryGetValue(column_no, out ret_data))
            {
                return EmptyData.EMPTY_BASE_DATA_VALUE;
            }

            return ret_data;
        }

        public BaseDataValue GetColumnDataValueByColumnName(string name)
        {
            int column_no = InfoSys.Get.User_table_schema_info.GetTableColumnNo(_table.No, name);
            // The column number goes on unchecked; a number with no stored value yields the empty
            // marker.
            return GetColumnDataValueByColumnID(column_no);
        }

        /// <summary>
        /// Only a column that already holds a value can be changed, because the stored object
        /// itself is updated through SetData. Is_dirty is not touched.
        /// </summary>
        public bool ModifyColumnValueByColumnID<T>(int column_no, T value)
        {
            // For a value type T this test is never true, so only null references or empty
            // nullables are rejected here.
            if (null == value)
            {
                return false;
            }

            BaseDataValue column_data = GetColumnDataValueByColumnID(column_no);
            if (column_data.IsNullorEmpty()) { return false; }

            return column_data.SetData(value);
        }

        public bool ModifyColumnValueByColumnName<T>(string column_name, T value)
        {
            int column_no = InfoSys.Get.User_table_schema_info.GetTableColumnNo(_table.No, column_name);
            return ModifyColumnValueByColumnID(column_no, value);
        }

        // 주의: 매번 호출되어선 안되며, 별도 저장 버튼을 누르는 시점에 호출해야함.
        public void SetModifier(string modifier)
        {
            _modifier = modifier;
            // A null or empty modifier discards every snapshot instead of storing one.
            if (modifier.IsNullorEmpty())
            {
                if (_dic_column_data_by_modifier.Count > 0)
                {
                    _dic_column_data_by_modifier.Clear();
                }

                return;
            }

            Dictionary<int, BaseDataValue> dic_data = new Dictionary<int, BaseDataValue>();
            foreach (var value in _dic_column_data)
            {
                if (null == value.Value)
                {
                    break;
                }

                BaseDataValue new_value = value.Value.Clone();
                BaseDataValue.CheckBaseDataType<BaseDataValue>(new_value);
                dic_data.Add(value.Key, new_value);
            }

            // A second call with the same modifier replaces the earlier snapshot instead of adding
            // another one.
            if (_dic_column_data_by_modifier.ContainsKey(modifier) == false)
            {
                _dic_column_data_by_modifier.Add(modifier, dic_data);
            }
            else
            {
                _dic_column_data_by_modifier[modifier].Clear();
                _dic_column_data_by_modifier[modifier] = dic_data;
            }
        }
        public bool IsTheSameModifier(string modifier)
        {
            if (_modifier != modifier)
            {
                return false;
            }
            return true;
        }

        public bool SetDirty(bool is_dirty)
        {
            // Without a usable table the flag keeps its old value and the method returns false.
            if (_table.IsNullorEmpty())
            {
                return false;
            }

            Is_dirty = is_dirty;
            return true;
        }
        #endregion // Data Control Interface
    }
}
