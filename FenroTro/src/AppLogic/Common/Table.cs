/*
 * Holds the rows of one user data table in memory: a dictionary maps primary keys to Record
 * objects, and a list holds the same objects in insertion order or in the last applied sort order.
 * A third list collects every record passed to AddRecord since it was last cleared, including ones
 * whose key already existed, so callers can look at what the latest load delivered. Column names
 * are resolved to column numbers through the schema info for this table's number. Lookups that
 * miss return the shared EmptyData sentinels instead of null. The sort state remembers the last
 * column and direction, so a repeated sort is skipped until records are added or cleared.
 */
using FenroTro.AppData;
using System.Collections.Generic;
using System.Linq;
using FenroTro.AppLogic.Systems;

namespace FenroTro.AppLogic.Common
{
    public class Table
    {
        private readonly string _name;
        private readonly int _no;
        /// <summary>
        /// List order decides which record GetRecord with an empty key and the two-key indexer with
        /// an empty key return.
        /// </summary>
        private List<Record> _list_record = new List<Record>();
        private Dictionary<string, Record> _dic_record = new Dictionary<string, Record>();
        /// <summary>
        /// Can hold Record objects that are not in the dictionary or the main list, because
        /// AddRecord appends the incoming record even when its key is a duplicate.
        /// </summary>
        private List<Record> _recent_list_record = new List<Record>();
        /// <summary>
        /// -1 together with NONE in _table_sort_type means the list is not known to be sorted.
        /// </summary>
        private int _sort_field_index;
        private UserDataTableSortType _table_sort_type;

        private string _modifier;

        public string Name
        {
            get
            {
                return _name;
            }
        }
        public int No
        {
            get
            {
                return _no;
            }
        }
        public string Modifier
        {
            get
            {
                return _modifier;
            }
        }
        /// <summary>
        /// Changed only through SetIsDirty, which refuses the change for table number -1 or an
        /// empty table.
        /// </summary>
        public bool Is_dirty
        {
            get;
            private set;
        }

        /// <summary>
        /// 테이블 인덱서 (최초발견 리코드, PK 데이터)
        /// </summary>
        public Record this[string key] => GetRecord(key);

        /// <summary>
        /// The key is converted with ToString before the lookup, so a null key throws
        /// NullReferenceException.
        /// </summary>
        public Record this[object obj_key] => GetRecord(obj_key.ToString());

        /// <summary>
        /// 테이블 인덱서(최초 발견 리코드, PK 데이터)
        /// </summary>
        public BaseDataValue this[string key, string column_name]
        {
            get
            {
                // An empty or whitespace key reads the column from the first row of the list, so
                // the result depends on the current sort. A non-empty key that is not found
                // indexes EMPTY_RECORD instead.
                if (key.IsNullorEmpty())
                {
                    return GetColumnValue(column_name, 0);
                }

                return GetRecord(key)[column_name];
            }
        }

        /// <summary>
        /// A new table starts unsorted and with an empty modifier.
        /// </summary>
        public Table(string name, int no)
        {
            _name = name;
            _no = no;
            _modifier = string.Empty;

            InitSortData();
        }

        /// <summary>
        /// Returns the live list. Adding to it directly bypasses the dictionary and does not reset
        /// the sort state.
        /// </summary>
        public List<Record> GetRecordList()
        {
            return _list_record;
        }

        /// <summary>
        /// Returns the field by reference, so a caller can fill it directly, as GetTablePartRecord
        /// does, or even replace the dictionary itself.
        /// </summary>
        public ref Dictionary<string, Record> GetRecordDic()
        {
            return ref _dic_record;
        }

        public List<Record> GetRecentRecordList()
        {
            return _recent_list_record;
        }

        /// <summary>
        /// Clears all three collections and the sort state. The modifier and Is_dirty keep their
        /// values.
        /// </summary>
        public void ClearRecordList()
        {
            _list_record.Clear();
            _dic_record.Clear();

            _recent_list_record.Clear();

            InitSortData();
        }

        public void ClearRecentRecordList()
        {
            _recent_list_record.Clear();
        }

        public bool IsEmpty()
        {
            return _list_record.IsNullorEmpty();
        }

        public bool IsExistRecord(string primary_key)
        {
            return _dic_record.ContainsKey(primary_key);
        }

        /// <summary>
        /// Scans the list in order and compares each record's column value with BaseDataValue ==,
        /// stopping at the first match.
        /// </summary>
        public bool IsExistRecordByColumnName(string column_name, BaseDataValue data)
        {
            if (column_name.IsNullorEmpty() || data.IsNullorEmpty() || _list_record.IsNullorEmpty())
            {
                return false;
            }

            return _list_record.Any(record_data => record_data[column_name] == data);
        }

        public bool IsExistRecordByColumnNameObjData(string column_name, object obj_data)
        {
            if (null == obj_data)
            {
                return false;
            }

            return IsExistRecordByColumnName(column_name, new BaseDataValue(obj_data));
        }

        public int GetRecordCount()
        {
            return _list_record.Count;
        }

        /// <summary>
        /// Keys that are null, empty or whitespace only, and null or sentinel records, are ignored
        /// without error.
        /// </summary>
        public void AddRecord(string primary_key, Record record)
        {
            if (primary_key.IsNullorEmpty() || record.IsNullorEmpty())
            {
                return;
            }

            // For an existing key the stored record stays in place. The incoming object is marked
            // not dirty and goes only to the recent list.
            if (_dic_record.ContainsKey(primary_key))
            {
                record.SetDirty(false);
                _recent_list_record.Add(record);
                return;
            }

            _dic_record[primary_key] = record;
            _list_record.Add(record);
            _recent_list_record.Add(record);
            // The new record is at the end of the list, so the list is no longer sorted.
            InitSortData();
        }

        /// <summary>
        /// The dictionary is tried first. Only when that misses does an empty or whitespace key
        /// fall back to the first row, for example "" on a table with rows A and B returns A. Any
        /// other missing key returns EMPTY_RECORD.
        /// </summary>
        public Record GetRecord(string primary_key = "")
        {
            if (null != primary_key && _dic_record.TryGetValue(primary_key, out var record_data))
            {
                return record_data;
            }

            if (primary_key.IsNullorEmpty())
            {
                if (_list_record.IsNullorEmpty())
                {
                    return EmptyData.EMPTY_RECORD;
                }

                return _list_record[0];
            }

            return EmptyData.EMPTY_RECORD;
        }

        public Record GetRecordByColumnDataValue(string column_name, object obj_column_value)
        {
            if (column_name.IsNullorEmpty() || null == obj_column_value)
            {
                return EmptyData.EMPTY_RECORD;
            }

            // The schema returns -1 for a column name it does not know for this table number.
            int column_no = InfoSys.Get.User_table_schema_info.GetTableColumnNo(_no, column_name);
            if (-1 == column_no)
            {
                return EmptyData.EMPTY_RECORD;
            }

            BaseDataValue base_data = new BaseDataValue(obj_column_value);
            // Returns the first match in list order, so after a descending sort it is the match
            // that sorts highest.
            foreach (Record record_data in _list_record)
            {
                if (record_data.GetColumnDataValueByColumnID(column_no) == base_data)
                {
                    return record_data;
                }
            }

            return EmptyData.EMPTY_RECORD;
        }

        /// <summary>
        /// Removes the same object from all three collections. List.Remove drops only its first
        /// occurrence from the recent list. Removal keeps the remaining order, so the sort state
        /// stays valid.
        /// </summary>
        public bool DelRecord(string primary_key)
        {
            if (!_dic_record.TryGetValue(primary_key, out var record_data))
            {
                return false;
            }

            _recent_list_record.Remove(record_data);
            _list_record.Remove(record_data);
            _dic_record.Remove(primary_key);

            return true;
        }

        public bool DelRecordByColumnName(string column_name, BaseDataValue data)
        {
            if (column_name.IsNullorEmpty() || data.IsNullorEmpty())
            {
                return false;
            }

            int column_no = InfoSys.Get.User_table_schema_info.GetTableColumnNo(No, column_name);
            if (column_no <= -1)
            {
                return false;
            }

            // When no record in the main list matches, the method returns true and leaves the
            // recent list and the dictionary untouched.
            if (_list_record.RemoveAll(record_data => record_data.GetColumnDataValueByColumnID(column_no) == data) <= 0)
            {
                return true;
            }

            _recent_list_record.RemoveAll(record_data => record_data.GetColumnDataValueByColumnID(column_no) == data);

            // ToList takes a snapshot first, because removing keys while the Where query is still
            // enumerating the dictionary would throw InvalidOperationException.
            foreach (KeyValuePair<string, Record> kvp in _dic_record.Where(x => x.Value.GetColumnDataValueByColumnID(column_no) == data).ToList())
            {
                _dic_record.Remove(kvp.Key);
            }

            return true;
        }

        public bool DelRecordByColumnNameObjData(string column_name, object obj_data)
        {
            if (null == obj_data)
            {
                return false;
            }

            return DelRecordByColumnName(column_name, new BaseDataValue(obj_data));
        }

        private BaseDataValue GetColumnValue(string column_name, int row_index = 0)
        {
            int cnt_row = _list_record.Count;
            // An index equal to or past the row count yields the empty value instead of throwing.
            if (cnt_row <= 0 || cnt_row <= row_index)
            {
                return EmptyData.EMPTY_BASE_DATA_VALUE;
            }

            Record record_data = _list_record[row_index];
            if (null == record_data)
            {
                return EmptyData.EMPTY_BASE_DATA_VALUE;
            }

            return record_data.GetColumnDataValueByColumnName(column_name);
        }

        private BaseDataValue GetColumnValue(int column_no, int row_index = 0)
        {
            int cnt_row = _list_record.Count;
            if (cnt_row <= 0 || cnt_row <= row_index)
            {
                return EmptyData.EMPTY_BASE_DATA_VALUE;
            }

            Record record_data = _list_record[row_index];
            if (null == record_data)
            {
                return EmptyData.EMPTY_BASE_DATA_VALUE;
            }

            return record_data.GetColumnDataValueByColumnID(column_no);
        }

        public int GetColumnCount()
        {
            return InfoSys.Get.User_table_schema_info.GetColumnCount(_no);
        }

        public int GetUniqueColumnCount()
        {
            return InfoSys.Get.User_table_schema_info.GetUniqueColumnCount(_no);
        }

        public void InitSortData()
        {
            // Marks the list as not sorted, so the next call to either sort method always runs.
            _sort_field_index = -1;
            _table_sort_type = UserDataTableSortType.NONE;
        }
        
        /// <summary>
        /// A negative column number, as returned for an unknown column name, makes this a no-op.
        /// </summary>
        public void SortRecordAscendingOrder(int column_no)
        {
            if (column_no <= -1)
            {
                return;
            }

            // Sorting again by the same column and direction is skipped; adding a record resets
            // the sort state, so the next sort runs.
            if (column_no == _sort_field_index && UserDataTableSortType.ORDER_ASCENDING == _table_sort_type)
            {
                return;
            }

            try
            {
                _list_record.Sort(new RecordAscendingComparer(column_no));
            }
            catch (System.Exception e)
            {
                // Outside debug mode the exception is not rethrown, and the lines below still
                // record the list as sorted ascending by this column.
                if (Config.Get.Is_debug)
                {
                    LRLog.Format("Table.SortRecordAscendingOrder() exception - {0}", e.Message);
                    throw new System.Exception(string.Format("Error SortRecordAscendingOrder() - table: {0}, column: {1}", _name, column_no));
                }
            }

            _sort_field_index = column_no;
            _table_sort_type = UserDataTableSortType.ORDER_ASCENDING;
        }

        public void SortRecordAscendingOrder(string column_name)
        {
            // An unknown column name maps to -1, which the overload treats as a no-op.
            int column_no = InfoSys.Get.User_table_schema_info.GetTableColumnNo(_no, column_name);

            SortRecordAscendingOrder(column_no);
        }
    
        /// <summary>
        /// Works like the ascending version with the descending comparer and state value. Sorting
        /// ascending and then descending by the same column runs both sorts.
        /// </summary>
        public void SortRecordDescendingOrder(int column_no)
        {
            if (column_no <= -1)
            {
                return;
            }

            if (column_no == _sort_field_index && UserDataTableSortType.ORDER_DESCENDONG == _table_sort_type)
            {
                return;
            }

            try
            {
                _list_record.Sort(new RecordDescendingComparer(column_no));
            }
            catch (System.Exception e)
            {
                if (Config.Get.Is_debug)
                {
                    LRLog.Format("Table.SortRecordDescendingOrder() exception - {0}", e.Message);
                    throw new System.Exception(string.Format("Error SortRecordDescendingOrder() - table: {0}, column: {1}", _name, column_no));
                }
            }

            _sort_field_index = column_no;
            _table_sort_type = UserDataTableSortType.ORDER_DESCENDONG;
        }

        public void SortRecordDescendingOrder(string column_name)
        {
            int column_no = InfoSys.Get.User_table_schema_info.GetTableColumnNo(_no, column_name);

            SortRecordDescendingOrder(column_no);
        }

        /// <summary>
        /// Builds a new table with the same name and number that shares the matching Record
        /// objects. Invalid input or an empty table gives EMPTY_TABLE, while a valid query with no
        /// matches gives a new empty table.
        /// </summary>
        public Table GetTablePartRecord(string column_name, BaseDataValue data)
        {
            if (column_name.IsNullorEmpty() || data.IsNullorEmpty() || _dic_record.IsNullorEmpty())
            {
                return EmptyData.EMPTY_TABLE;
            }

            Table table_data = new Table(_name, _no);
            
            foreach (KeyValuePair<string, Record> kvp in _dic_record)
            {
                if (kvp.Value[column_name] != data)
                {
                    continue;
                }

                // Rows are added straight into the new table's collections, so its recent list
                // stays empty and its list order follows dictionary enumeration, not this table's
                // sort.
                table_data.GetRecordDic().Add(kvp.Key, kvp.Value);
                table_data.GetRecordList().Add(kvp.Value);
            }

            return table_data;
        }

        public Table GetTablePartRecordByObjData(string column_name, object obj_data)
        {
            if (null == obj_data)
            {
                return EmptyData.EMPTY_TABLE;
            }

            return GetTablePartRecord(column_name, new BaseDataValue(obj_data));
        }

        public int GetTablePartRecordCount(string column_name, BaseDataValue data)
        {
            if (column_name.IsNullorEmpty() || data.IsNullorEmpty() || _list_record.IsNullorEmpty())
            {
                return 0;
            }

            // Counts with the same comparison IsExistRecordByColumnName uses, and reads all rows
            // even after a match.
            return _list_record.Count(record_data => record_data[column_name] == data);
        }

        public int GetTablePartRecordCountByObjData(string column_name, object obj_data)
        {
            if (null == obj_data)
            {
                return 0;
            }

            return GetTablePartRecordCount(column_name, new BaseDataValue(obj_data));
        }

        /// <summary>
        /// Searches only the recent list, so it also returns duplicate-key records that never
        /// entered the table. A new list is built on every call.
        /// </summary>
        public List<Record> GetPartRecordInRecentRecordList(string column_name, BaseDataValue data)
        {
            if (column_name.IsNullorEmpty() || data.IsNullorEmpty() || _recent_list_record.IsNullorEmpty())
            {
                return EmptyData.EMPTY_LIST_RECORD;
            }

            int column_no = InfoSys.Get.User_table_schema_info.GetTableColumnNo(_no, column_name);
            if (-1 == column_no)
            {
                return EmptyData.EMPTY_LIST_RECORD;
            }

            List<Record> list_result = new List<Record>();
            
            foreach (Record record_data in _recent_list_record)
            {
                if (record_data.GetColumnDataValueByColumnID(column_no) == data)
                {
                    list_result.Add(record_data);
                }
            }

            return list_result;
        }

        public List<Record> GetPartRecordByObjDataInRecentRecordList(string column_name, object obj_data)
        {
            if (null == obj_data)
            {
                return EmptyData.EMPTY_LIST_RECORD;
            }

            return GetPartRecordInRecentRecordList(column_name, new BaseDataValue(obj_data));
        }

        /// <summary>
        /// Keeps the first record's value for each distinct underlying Data_value, skipping empty
        /// values. For example, a column holding 3, 3, 5 yields two values. Keys are compared with
        /// object equality, so a boxed int 3 and a boxed long 3 count as different values.
        /// </summary>
        public List<BaseDataValue> GetColumnDataListAfterDeduplication(string column_name)
        {
            if (column_name.IsNullorEmpty())
            {
                return EmptyData.EMPTY_LIST_BASE_DATA_VALUE;
            }

            int column_no = InfoSys.Get.User_table_schema_info.GetTableColumnNo(_no, column_name);
            if (-1 == column_no)
            {
                return EmptyData.EMPTY_LIST_BASE_DATA_VALUE;
            }

            Dictionary<object, BaseDataValue> different_column_data = new Dictionary<object, BaseDataValue>();

            foreach (Record record_data in _list_record)
            {
                BaseDataValue data = record_data.GetColumnDataValueByColumnID(column_no);
                if (data.IsNullorEmpty())
                {
                    continue;
                }

                if (different_column_data.ContainsKey(data.Data_value))
                {
                    continue;
                }

                different_column_data.Add(data.Data_value, data);
            }

            return different_column_data.Values.ToList();
        }

        public bool SetIsDirty(bool is_dirty)
        {
            // Table number -1 or no rows leaves Is_dirty unchanged and reports false.
            if (-1 == _no || IsEmpty())
            {
                return false;
            }

            Is_dirty = is_dirty;

            return true;
        }

        public void SetModifier(string modifier)
        {
            // The value is stored before any check, so null or empty input still replaces the
            // current modifier.
            _modifier = modifier;
            if (modifier.IsNullorEmpty())
            {
                return;
            }

            // This marker value also empties the recent list. The main records stay.
            if ("not_exist_data" == modifier)
            {
                ClearRecentRecordList();
            }
        }

        /// <summary>
        /// Uses ordinal string comparison, and two nulls count as the same.
        /// </summary>
        public bool IsTheSameModifier(string modifier)
        {
            if (_modifier != modifier)
            {
                return false;
            }

            return true;
        }
    }
}
