/*
 * Keeps one user's data tables in memory, built from the user table schema held by InfoSys, and
 * applies server updates to them. Init clears and rebuilds the tables, so every lookup finds
 * nothing until it has run; a missing table or record comes back as an EmptyData sentinel rather
 * than null. There are two sync paths: SyncUserDataUpdateFromServer takes deserialized model
 * objects, and SyncUserDataByJsonFromServer walks a raw JArray. Both send each record entry to an
 * add, modify or delete handler according to which key the entry carries. A handler's true result
 * also re-runs the table's InitSortData, and on the model path, comment records owned by this user
 * are mirrored into a per-game summary table.
 */
using FenroTro.AppData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

using FenroTro.AppLogic.Common;
using Newtonsoft.Json.Linq;
using FenroTro.AppLogic.Model;
using FenroTro.AppLogic.Systems;

namespace FenroTro.AppLogic.Data
{
    public class UserData
    {
        /****************** property ******************/
        //Property: user_no
        private uint _user_no;
        public uint User_no { get { return _user_no; } }

        //Property: dic_table
        // key: table name, value: table
        private Dictionary<string, Table> _dic_table = new Dictionary<string, Table>();
        private Dictionary<int, Table> _dic_table_by_no = new Dictionary<int, Table>();

        public UserData(uint user_no)
        {
            _user_no = user_no;
        }

        /// <summary>
        /// Never yields null. An unknown name gives EmptyData.EMPTY_TABLE through GetTable, which
        /// lets the multi-key indexers below test the result with IsNullorEmpty instead of a null
        /// check.
        /// </summary>
        public Table this[string table_name]
        {
            get { return GetTable(table_name); }
        }

        public Record this[string table_name, string key]
        {
            get
            {
                Table table = this[table_name];
                if (table.IsNullorEmpty())
                    return EmptyData.EMPTY_RECORD;

                return table.GetRecord(key);
            }
        }

        /// <summary>
        /// The key object is turned into a string with ToString, so a uint 5 looks up the record
        /// keyed "5". That string must match the form the record was stored under. A null key
        /// returns EMPTY_RECORD before ToString could throw.
        /// </summary>
        public Record this[string table_name, object obj_key]
        {
            get
            {
                Table table = this[table_name];
                if (table.IsNullorEmpty() || obj_key == null)
                    return EmptyData.EMPTY_RECORD;

                return table.GetRecord(obj_key.ToString());
            }
        }
        /// <summary>
        /// Returns a single column value. If the table is missing or empty, EMPTY_BASE_DATA_VALUE
        /// is returned; otherwise the lookup of key and column is left entirely to the table's own
        /// indexer.
        /// </summary>
        public BaseDataValue this[string table_name, string key, string column_name]
        {
            get
            {
                Table table = this[table_name];
                if (table.IsNullorEmpty())
                    return EmptyData.EMPTY_BASE_DATA_VALUE;

                return table[key, column_name];
            }
        }

        /// <summary>
        /// Same as the string-key overload, but the key object is converted with ToString first,
        /// and a null key short-circuits to EMPTY_BASE_DATA_VALUE.
        /// </summary>
        public BaseDataValue this[string table_name, object obj_key, string column_name]
        {
            get
            {
                Table table = this[table_name];
                if (table.IsNullorEmpty() || obj_key == null)
                    return EmptyData.EMPTY_BASE_DATA_VALUE;

                return table[obj_key.ToString(), column_name];
            }
        }

        /****************** util function ******************/
        public bool Init()
        {            
            // The clear must come first. MakeTableList fills the dictionaries with Dictionary.Add,
            // which throws on a table name or number that is already present, so calling Init a
            // second time without clearing would fail.
            this.ClearTableList();
            return this.MakeTableList();
        }

        public bool ShutDown()
        {
            // Drops every Table reference from both maps, so name and number lookups then return
            // the empty sentinels until Init runs again.
            this.ClearTableList();
            return true;
        }

        /// <summary>
        /// Creates one empty Table for each non-null schema entry and registers it under both its
        /// name and its number. Returns false when the schema yields no tables at all. The caller
        /// must pass in cleared dictionaries, as Init does.
        /// </summary>
        public bool MakeTableList()
        {
            IEnumerator<KeyValuePair<string, UserTableSchemaData>> iter = InfoSys.Get.User_table_schema_info.Dic_table_schema.GetEnumerator();
            while(iter.MoveNext())
            {
                UserTableSchemaData user_table_schema_data = iter.Current.Value;
                if (user_table_schema_data != null)
                {
                    string table_name = user_table_schema_data.Table_name;
                    int table_no = user_table_schema_data.Table_no;
                    Table table_data = new Table(table_name, table_no);
                    if (table_data != null)
                    {
                        // Two schema entries that share a name or a number make Dictionary.Add
                        // throw ArgumentException, which aborts the whole build.
                        _dic_table.Add(table_name, table_data);
                        _dic_table_by_no.Add(table_no, table_data);
                    }
                }
            }
            
            // 여기서 밸리데이션 검사
            if (_dic_table.Count <= 0 || _dic_table_by_no.Count <= 0)
                return false;
            
            return true;
        }

        public void ClearTableList()
        {
            _dic_table_by_no.Clear();
            _dic_table.Clear();
        }

        /// <summary>
        /// Used for the clear_table instruction on the model path. It empties the table's records
        /// and resets its dirty flag, so the table reads as in step with the server. It returns
        /// false, and changes nothing, for an unregistered table number.
        /// </summary>
        private bool ClearTableData(int table_no)
        {
            Table table;
            if (!_dic_table_by_no.TryGetValue(table_no, out table))
                return false;

            table.ClearRecordList();
            table.SetIsDirty(false);

            return true;
        }
        

        /****************** Get, Set ******************/
        public Table GetTable(string name)
        {
            // TryGetValue keeps an unknown name from throwing; the caller gets EMPTY_TABLE and can
            // test it with IsNullorEmpty.
            Table table;
            if (!_dic_table.TryGetValue(name, out table))
                return EmptyData.EMPTY_TABLE;

            return table;
        }

        /// <summary>
        /// Finds the named table and hands the filter on column and value to
        /// Table.GetTablePartRecord. An unknown table name yields EMPTY_TABLE rather than an empty
        /// result from the filter.
        /// </summary>
        public Table GetTablePartData(string name, string column_name, BaseDataValue data)
        {
            Table table;
            if (!_dic_table.TryGetValue(name, out table))
                return EmptyData.EMPTY_TABLE;
            
            return table.GetTablePartRecord(column_name, data);
        }

        /// <summary>
        /// Same as GetTablePartData, but the filter value is passed as a raw object, and its
        /// conversion is left to Table.GetTablePartRecordByObjData.
        /// </summary>
        public Table GetTablePartDataByObjData(string name, string column_name, object obj_data)
        {
            Table table;
            if (!_dic_table.TryGetValue(name, out table))
                return EmptyData.EMPTY_TABLE;

            return table.GetTablePartRecordByObjData(column_name, obj_data);
        }
        
        /// <summary>
        /// Number-keyed twin of GetTable(string), reading from _dic_table_by_no. The sync paths use
        /// the same number space when they look up tables.
        /// </summary>
        public Table GetTable(int table_id)
        {
            Table table;
            if (!_dic_table_by_no.TryGetValue(table_id, out table))
                return EmptyData.EMPTY_TABLE;

            return table;
        }

        /// <summary>
        /// The primary_key string is passed to Table.GetRecord unchanged. A missing or empty table
        /// short-circuits to EMPTY_RECORD.
        /// </summary>
        public Record GetRecord(string name, string primary_key = "")
        {
            Table table = GetTable(name);
            if (table.IsNullorEmpty())
                return EmptyData.EMPTY_RECORD;

            return table.GetRecord(primary_key);
        }

        public Record GetRecord(int id, string primary_key = "")
        {
            Table table = GetTable(id);
            if (table.IsNullorEmpty())
                return EmptyData.EMPTY_RECORD;

            return table.GetRecord(primary_key);
        }
        

        /****************** json processing function ******************/
        public bool SyncUserDataUpdateFromServer(SyncUserDataUpdateModel sync_user_data_update_model)
        {
            // Returns false only for a null model or an empty table_array. After that it returns
            // true whether or not any single table was applied.
            if (sync_user_data_update_model == null || sync_user_data_update_model.table_array.IsNullorEmpty())
                return false;
            

            // Computed from the global current-user number and passed on to
            // SyncTableUpdateFromServer for each table.
            bool is_my_user_data = ((InfoSys.Get.My_user_no == _user_no) ? (true) : (false));

            foreach (JObject temp_jobject_table in sync_user_data_update_model.table_array)
            {
                // An entry is handled as a record update if it has record_array, otherwise as a
                // clear if it has clear_table. An entry carrying both only gets the update, so no
                // clear happens; entries with neither are ignored.
                if (temp_jobject_table.ContainsKey("record_array"))
                {
                    SyncTableUpdateModel sync_table_update_model = temp_jobject_table.ToObject<SyncTableUpdateModel>();
                    if(sync_table_update_model == null)
                        continue;
                    
                    SyncTableUpdateFromServer(sync_table_update_model, is_my_user_data);
                }
                else if (temp_jobject_table.ContainsKey("clear_table"))
                {  
                    SyncTableClearModel sync_table_clear_model = temp_jobject_table.ToObject<SyncTableClearModel>();
                    if (sync_table_clear_model == null)
                        continue;
                    
                    // The bool result is not checked, so an unknown table number is skipped
                    // without any signal.
                    ClearTableData(sync_table_clear_model.table_no);
                }
            }

            return true;
        }

        /// <summary>
        /// Applies one table's record entries in array order. The table must be registered by
        /// number and must not be empty according to IsNullorEmpty. It returns false only for those
        /// lookup failures, never for a record that fails to apply.
        /// </summary>
        private bool SyncTableUpdateFromServer(SyncTableUpdateModel sync_table_update_model, bool is_my_user_data)
        {
            if (sync_table_update_model == null)
                return false;

            Table table;
            if (!_dic_table_by_no.TryGetValue(sync_table_update_model.table_no, out table))
                return false;

            // 테이블 유효성 확인
            if (table.IsNullorEmpty())
                return false;

            // A dirty table has its records dropped before the new entries are applied, so its
            // contents are rebuilt from this payload instead of merged.
            if (table.Is_dirty)
                table.ClearRecordList();

            // The table's modifier is replaced on every sync; a null or empty modifier is stored
            // as an empty string.
            this.CheckAndSetModifierInTable(table, sync_table_update_model.modifier);

            // There is only one table in this call, so the set holds at most table.No. It makes
            // the recent-record list be emptied once, before the first add entry. With three add
            // entries, the list is cleared before the first, and the second and third are applied
            // without clearing it again.
            HashSet<int> hash_add_table_no = new HashSet<int>(); // 한 테이블에 sync 할 레코드 데이터중 add_record 가 있는 경우
            // 이벤트 처리
            foreach (JObject temp_record in sync_table_update_model.record_array.OrEmptyIfNull())
            {
                // Each handler's bool result is reused here as the flag to re-sort, so any
                // successful add, modify or delete re-runs InitSortData for its entry. A failed
                // entry leaves the sort data alone.
                bool is_sorted = false; // 해당 테이블의 레코드 목록이 정렬되어야 하는지 여부

                // An entry is checked for modify, then add, then delete, and only the first key
                // found is used. A record_array of null is treated as empty by OrEmptyIfNull.
                if (temp_record.ContainsKey("modify_record_column_array"))
                {
                    // json -> class 포맷으로 캐스팅
                    SyncRecordModifyModel sync_record_modify_model = temp_record.ToObject<SyncRecordModifyModel>();
                    if (sync_record_modify_model == null)
                        continue;

                    // 레코드 수정
                    is_sorted = this.ProcessModifyTableRecordColumn(sync_record_modify_model, table);
                }
                else if (temp_record.ContainsKey("add_record_array"))
                {
                    // json -> class 포맷으로 캐스팅
                    SyncRecordAddModel sync_record_add_model = temp_record.ToObject<SyncRecordAddModel>();
                    if (sync_record_add_model == null)
                        continue;

                    // 새로인 add_record 의 최근 삽입된 레코드 리스트 비우기
                    if (!hash_add_table_no.Contains(table.No))
                    {
                        table.ClearRecentRecordList();
                        hash_add_table_no.Add(table.No);
                    }

                    // 레코드 추가
                    is_sorted = this.ProcessAddTableRecordArray(sync_record_add_model, table);
                }
                else if (temp_record.ContainsKey("delete_record"))
                {
                    // json -> class 포맷으로 캐스팅
                    SyncRecordDeleteModel sync_record_delete_model = temp_record.ToObject<SyncRecordDeleteModel>();
                    if (sync_record_delete_model == null)
                        continue;

                    // 레코드 삭제
                    is_sorted = this.ProcessDeleteTableRecord(sync_record_delete_model, table);
                }

                if (is_sorted)
                    table.InitSortData();

            } // end of iter

            // Runs even when no entry succeeded, so after any sync the table counts as in step
            // with the server.
            table.SetIsDirty(false);

            return true;
        }

        /// <summary>
        /// Builds a whole record from positional values: the value at index i goes into column i.
        /// The key count must equal the table's unique column count, and the value count must equal
        /// its column count. A record already stored under the same key is cleared and refilled
        /// rather than replaced.
        /// </summary>
        private bool ProcessAddTableRecordArray(SyncRecordAddModel sync_add_record_model, Table table)
        {
            // 유효성 확인
            if (sync_add_record_model == null || sync_add_record_model.add_record_array.IsNullorEmpty() || !this.CheckKeyCount(sync_add_record_model.key, table))
                return false;
            
            // Util.MakePrimaryKey turns the model's key into the string the table indexes records
            // by. The delete and modify handlers build their keys the same way, so they find what
            // this method adds.
            string primary_key = Util.MakePrimaryKey(sync_add_record_model.key);

            int column_count = table.GetColumnCount();
            int count_json_array = sync_add_record_model.add_record_array.Count;
            // For a 4-column table, an add_record_array of 3 or 5 values is rejected before any
            // record is touched.
            if (column_count != count_json_array || column_count <= 0 || count_json_array <= 0)
                return false;

            Record record = table.GetRecord(primary_key);
            if (record.IsNullorEmpty())
                record = new Record(table);
            else
                record.Clear();
            this.CheckAndSetModifierInRecord(record, sync_add_record_model.modifier);

            bool result = true;
            // Starts at -1 and is incremented at the top of the loop, so the first value gets
            // column 0. The index still advances on the continue paths, so the columns stay
            // aligned after a bad value.
            int col_index = -1;
            foreach (object obj_value in sync_add_record_model.add_record_array)
            {
                ++col_index;

                // 유효성 확인
                if(obj_value == null)
                {
                    // A null value or an unknown column type marks the record as failed, but the
                    // loop goes on. The remaining columns are still converted and added; only the
                    // final AddRecord is withheld.
                    result = false;
                    continue;
                }

                Type data_type = record.GetColumnDataValueTypeByColumnId(col_index);
                if (DataValueType.TYPE_NONE == data_type)
                {
                    result = false;
                    continue;
                }

                // 컬럼 추가
                var converted_obj_value = Util.ConvertData(obj_value, data_type);
                // Util.ConvertData converts the value to the column's declared type before it is
                // stored. A false from AddValue fails the whole record, as a null value does.
                if (!record.AddValue(col_index, converted_obj_value))
                    result = false;

            }

            // 레코드 테이블 리스트에 추가
            if (result)
            {
                // The record is stored only when every column succeeded. After it is stored, the
                // comment-mirroring check runs on it.
                table.AddRecord(primary_key, record);
                this.CheckAssociatedTableAndProcessAddRecordArray(table, record);
            }

            return result;
        }

        /// <summary>
        /// Changes individual columns of an existing record, matched by column number. If no record
        /// is stored under the key, it returns false and creates nothing. Entries with a null value
        /// or an unknown column type are skipped, and the method still returns true.
        /// </summary>
        private bool ProcessModifyTableRecordColumn(SyncRecordModifyModel sync_modify_record_model, Table table)
        {
            // 유효성 확인
            if (sync_modify_record_model == null || sync_modify_record_model.modify_record_column_array.IsNullorEmpty() ||
                !this.CheckKeyCount(sync_modify_record_model.key, table))
                return false;

            string primary_key = Util.MakePrimaryKey(sync_modify_record_model.key);

            Record record = table.GetRecord(primary_key);
            if(record.IsNullorEmpty())
                return false;


            this.CheckAndSetModifierInRecord(record, sync_modify_record_model.modifier);

            // Each entry pairs a column number with a new value, and each value is converted to
            // that column's declared type before the write.
            foreach (KeyValuePair<int, object> kvp in sync_modify_record_model.modify_record_column_array)
            {
                if (kvp.Value == null)
                    continue;

                int column_no = kvp.Key;
                Type data_type = record.GetColumnDataValueTypeByColumnId(column_no);
                if (DataValueType.TYPE_NONE == data_type)
                    continue;

                var converted_obj_value  = Util.ConvertData(kvp.Value, data_type);
                record.ModifyColumnValueByColumnID(column_no, converted_obj_value);

            }

            // Runs after the column writes, so the comment mirroring reads the updated contents
            // value from the record.
            this.CheckAssociatedTableAndProcessModifyRecord(table, record, sync_modify_record_model);

            // The changes came from the server, so the record is marked not dirty.
            record.SetDirty(false);

            return true;
        }

        /// <summary>
        /// Returns table.DelRecord's result, and that result decides whether the caller re-sorts
        /// the table.
        /// </summary>
        private bool ProcessDeleteTableRecord(SyncRecordDeleteModel sync_del_record_model, Table table)
        {
            // 유효성 확인
            if (sync_del_record_model == null || !this.CheckKeyCount(sync_del_record_model.key, table))
                return false;
            
            string primary_key = Util.MakePrimaryKey(sync_del_record_model.key);
            
            return table.DelRecord(primary_key);
        }
        
        /// <summary>
        /// Accepts a key only when the number of key parts equals the table's unique column count.
        /// For example, a two-part key against a table with one unique column is rejected.
        /// </summary>
        private bool CheckKeyCount(object key, Table table)
        {
            int key_count = this.GetKeyCount(key);
            int unique_column_count = table.GetUniqueColumnCount();
            if (key_count != unique_column_count || key_count < 0 || unique_column_count < 0)
                return false;

            return true;
        }

        /// <summary>
        /// Only a List&lt;object&gt; is counted element by element. Null counts as 0, and any other
        /// value, including a single scalar, counts as one key part. A JToken argument binds to the
        /// JToken overload below rather than to this one.
        /// </summary>
        private int GetKeyCount(object key)
        {
            if (key is List<object>)
                return (key as List<object>).Count;
                
            if (key == null)
                return 0;
                
            return 1;
        }

        /// <summary>
        /// Normalizes a null modifier to an empty string, so the table never holds null. A table
        /// that IsNullorEmpty flags is left alone.
        /// </summary>
        private void CheckAndSetModifierInTable(Table table, string modifier)
        {
            if (table.IsNullorEmpty())
                return;

            if (String.IsNullOrEmpty(modifier))
                table.SetModifier("");
            else
                table.SetModifier(modifier);
        }

        /// <summary>
        /// Record-level twin of CheckAndSetModifierInTable: an empty sentinel record is left
        /// untouched, and a null modifier is stored as an empty string.
        /// </summary>
        private void CheckAndSetModifierInRecord(Record record, string modifier)
        {
            if (record.IsNullorEmpty())
                return;

            if (String.IsNullOrEmpty(modifier))
                record.SetModifier("");
            else
                record.SetModifier(modifier);
        }

        /// <summary>
        /// Only records of the comment table are mirrored, and only those whose user_no equals this
        /// instance's user number. Each one writes game_no, comment_no and contents into the
        /// summary table, under a key made from game_no's data string. A later comment for the same
        /// game clears that row and refills it.
        /// </summary>
        private void CheckAssociatedTableAndProcessAddRecordArray(Table table, Record record)
        {
            // 채팅 로그 예외처리
            if (UserDataKey.ID_TB_COMMENT == table.No)
            {
                Table associated_table;
                // The mirror is also skipped when the summary table is not registered by number,
                // for example because the schema that built the tables did not define it.
                if (this.User_no != record["user_no"].GetUint() || !_dic_table_by_no.TryGetValue(UserDataKey.ID_TB_MY_CMT_SIMPLE_DATA, out associated_table))
                    return;

                BaseDataValue data_game_no = record["game_no"];
                uint game_no = data_game_no.GetUint();
                long comment_no = record["comment_no"].GetLong();
                string contents = record["contents"].GetString();

                Record associated_record = associated_table.GetRecord(data_game_no.ToDataString());
                if (associated_record.IsNullorEmpty())
                    associated_record = new Record(associated_table);
                else
                    associated_record.Clear();

                // The summary row takes the modifier of the comment record that produced it.
                this.CheckAndSetModifierInRecord(associated_record, record.Modifier);

                associated_record.AddValue("game_no", game_no);
                associated_record.AddValue("comment_no", comment_no);
                associated_record.AddValue("contents", contents);

                associated_table.AddRecord(data_game_no.ToDataString(), associated_record);
            }
        }

        /// <summary>
        /// Keeps an existing summary row in step when the contents column of this user's comment is
        /// modified. No row is created here: if there is no summary row for the comment's game,
        /// nothing happens.
        /// </summary>
        private void CheckAssociatedTableAndProcessModifyRecord(Table table, Record record, SyncRecordModifyModel sync_modify_record_model)
        {
            // 채팅 로그 예외처리
            if (UserDataKey.ID_TB_COMMENT == table.No)
            {
                Table associated_table;
                if (this.User_no != record["user_no"].GetUint() || !_dic_table_by_no.TryGetValue(UserDataKey.ID_TB_MY_CMT_SIMPLE_DATA, out associated_table))
                    return;
                
                // The schema turns the column name into the column number the modify payload is
                // keyed by. If contents was not among the modified columns, the summary row is
                // left as it is.
                int contents_column_no = InfoSys.Get.User_table_schema_info.GetTableColumnNo(table.No, "contents");
                if (!sync_modify_record_model.modify_record_column_array.ContainsKey(contents_column_no))
                    return;
                
                BaseDataValue data_game_no = record["game_no"];

                Record associated_record = associated_table.GetRecord(data_game_no.ToDataString());
                if (associated_record.IsNullorEmpty())
                    return;

                // Reads the value already written into the record, after conversion, rather than
                // the raw value from the payload.
                BaseDataValue data_contents = record.GetColumnDataValueByColumnID(contents_column_no);
                if (data_contents.IsNullorEmpty())
                    return;

                this.CheckAndSetModifierInRecord(associated_record, record.Modifier);

                associated_record.ModifyColumnValueByColumnName("contents", data_contents.GetString());
                // The row now matches the synced comment, so it is marked not dirty.
                associated_record.SetDirty(false);
            }
        }

        
        /// <summary>
        /// Raw JSON counterpart of SyncUserDataUpdateFromServer. Each table object needs an integer
        /// table_no naming a registered table. A clear_table key and a record_array key can both
        /// take effect on the same table: the clear runs first and then the records are applied. It
        /// returns false only for a null or empty array.
        /// </summary>
        public bool SyncUserDataByJsonFromServer(JArray jarray_table)
        {
            if (jarray_table == null || jarray_table.Count <= 0)
                return false;

            bool is_my_user_data = ((InfoSys.Get.My_user_no == _user_no) ? (true) : (false));

            foreach (JObject temp_json_table in jarray_table.Children())
            {
                if (!temp_json_table.ContainsKey("table_no"))
                    continue;

                JToken json_table_no = temp_json_table["table_no"];
                // A table_no that is present but is not a JSON integer, such as "3" given as a
                // string, skips the whole table.
                if (JTokenType.Integer != json_table_no.Type)
                    continue;

                // 테이블 번호 도출
                int table_no = json_table_no.ToObject<int>();

                // Json 파싱 중간에 테이블을 찾기 때문에 TryGetValue 을 해줘서 유효성 확인해 줌
                Table table;
                if (!_dic_table_by_no.TryGetValue(table_no, out table) || table.IsNullorEmpty())
                    continue;

                // On this path a clear does not stop record processing; any entries in the same
                // object are applied to the emptied table.
                if (temp_json_table.ContainsKey("clear_table"))
                    table.ClearRecordList();

                // Every continue from here up to the record loop skips the SetIsDirty(false) at
                // the end of the table. A table that is only cleared, or whose record_array is
                // missing or empty, keeps its dirty flag.
                if (!temp_json_table.ContainsKey("record_array"))
                    continue;

                // record 처리
                JToken jtoken_record_list = temp_json_table["record_array"];
                if (!(jtoken_record_list is JArray))
                    continue;
                
                JArray jarray_record_list = jtoken_record_list as JArray;
                if (jarray_record_list == null || jarray_record_list.Count <= 0)
                    continue;

                foreach (JObject temp_json_record in jarray_record_list.Children())
                {
                    if (temp_json_record == null)
                        continue;

                    bool is_sorted = false; // 해당 테이블의 레코드 목록이 정렬되어야 하는지 여부

                    // Entries without a key are dropped. The key count is checked against the
                    // table's unique column count here, as CheckKeyCount does on the model path.
                    if (!temp_json_record.ContainsKey("key"))
                        continue;

                    JToken json_keys = temp_json_record["key"];
                    if (json_keys == null)
                        continue;

                    // primary key 들의 갯수 확인
                    int key_count = this.GetKeyCount(json_keys);
                    int unique_column_count = table.GetUniqueColumnCount();
                    if (key_count != unique_column_count || key_count < 0 || unique_column_count < 0)
                        continue;

                    // primary key 들을 이어붙임
                    string primary_key = Util.MakePrimaryKey(new object[] { json_keys });


                    // json_record 의 포맷에 맞게 처리해줌
                    if (temp_json_record.ContainsKey("modify_record_column_array"))
                    {
                        // Entries are checked for modify, then add, then delete, and the first key
                        // found wins. The primary key is built once, before this dispatch, and
                        // passed to whichever handler runs.
                        is_sorted = this.ProcessModifyTableRecordColumnByJson(temp_json_record, table, primary_key);
                    }
                    else if (temp_json_record.ContainsKey("add_record_array"))
                    {
                        is_sorted = this.ProcessAddTableRecordArrayByJson(temp_json_record, table, primary_key);
                    }
                    else if (temp_json_record.ContainsKey("delete_record"))
                    {
                        is_sorted = this.ProcessDeleteTableRecordByJson(temp_json_record, table, primary_key);
                    }


                    // A handler's true result re-runs InitSortData for that entry, as on the model
                    // path.
                    if (is_sorted)
                        table.InitSortData();

                } // end of iter

                table.SetIsDirty(false);

            } // end of iter

            return true;
        }

        /// <summary>
        /// A JSON array counts by its element count, a C# null counts as 0, and any other token
        /// counts as 1.
        /// </summary>
        private int GetKeyCount(JToken json_keys)
        {
            if (json_keys == null)
                return 0;

            if (JTokenType.Array == json_keys.Type)
                return (json_keys as JArray).Count; // array 일 경우 갯수 리턴
            else
                return 1; // array 가 아닐 경우 1 리턴
        }

        /// <summary>
        /// Integer and string tokens are used as they are. For an array, the integer and string
        /// elements are joined with an underscore; any other token type gives an empty string.
        /// </summary>
        private string MakePrimaryKey(JToken json_keys)
        {
            if (json_keys == null)
                return "";

            JTokenType type = json_keys.Type;
            switch (type)
            {
                case JTokenType.Integer:
                case JTokenType.String:
                    return json_keys.ToString();

                case JTokenType.Array:
                    JArray jarray_keys = json_keys as JArray;
                    if (jarray_keys == null)
                        return "";

                    int index = 0;
                    StringBuilder sb_key = new StringBuilder();
                    foreach (var key in jarray_keys.Children())
                    {
                        if (key == null)
                            continue;

                        // The separator is added for every non-null element after the first,
                        // before the element's type is checked. So [1, 2.5, 3] traces to "1", then
                        // "_" with nothing for the float, then "_3", giving "1__3".
                        if (1 <= index++)
                            sb_key.Append("_");

                        JTokenType type_key = key.Type;
                        if (JTokenType.Integer == type_key || JTokenType.String == type_key)
                            sb_key.Append(key.ToString());
                    }
                    return sb_key.ToString();
            }

            return "";
        }

        /// <summary>
        /// Takes the modifier from the record entry's own modifier field. A missing modifier, one
        /// that IsNullorEmpty flags, or a non-string one is stored as an empty string.
        /// </summary>
        private void CheckAndSetModifierInRecord(Record record, JObject json_record)
        {
            if (json_record == null)
            {
                record.SetModifier("");
                return;
            }

            JToken jtoken_modifier = json_record["modifier"];
            if (jtoken_modifier.IsNullorEmpty() || JTokenType.String != jtoken_modifier.Type)
            {
                record.SetModifier("");
                return;
            }

            record.SetModifier(jtoken_modifier.ToObject<string>());
        }


        /// <summary>
        /// Positional add, like ProcessAddTableRecordArray, but the type check is strict. Each
        /// token's JSON type must fit the column's declared type, for example a JSON integer into
        /// an int, uint, long or ulong column. The first mismatch or failed AddValue stops the
        /// loop, and the record is then not stored.
        /// </summary>
        private bool ProcessAddTableRecordArrayByJson(JObject json_record, Table table, string primary_key)
        {
            JArray jarray_add_record_array = json_record["add_record_array"] as JArray;
            if (jarray_add_record_array == null || jarray_add_record_array.Count <= 0)
                return false;

            int column_count = table.GetColumnCount();
            int count_json_array = jarray_add_record_array.Count;
            // The value count must equal the column count, so a 3-value array for a 4-column table
            // is rejected before any record is looked up.
            if (column_count != count_json_array || column_count <= 0 || count_json_array <= 0)
                return false;

            // An existing record under this key is cleared and refilled; otherwise a new record is
            // made for the table.
            Record record = table.GetRecord(primary_key);
            if (record.IsNullorEmpty())
                record = new Record(table);
            else
                record.Clear();

            this.CheckAndSetModifierInRecord(record, json_record);

            bool result = true;
            int col_index = 0;
            foreach (JToken json_token in jarray_add_record_array.Children())
            {
                // 유효성 확인
                if(json_token.IsNullorEmpty() && JTokenType.String != json_token.Type)
                {
                    // A token that IsNullorEmpty flags is rejected unless it is a string token. So
                    // an empty JSON string can still fill a string column.
                    result = false;
                    break;
                }

                // The column's declared type decides which ToObject conversion is used. For
                // example, a JSON integer goes into a TYPE_LONG column as long, and into a
                // TYPE_INT column as int.
                Type data_type = record.GetColumnDataValueTypeByColumnId(col_index);
                bool has_continue = false;
                switch (json_token.Type)
                {
                    case JTokenType.Integer:
                        if (DataValueType.TYPE_INT == data_type)
                            result = record.AddValue(col_index, json_token.ToObject<int>());
                        else if(DataValueType.TYPE_UINT == data_type)
                            result = record.AddValue(col_index, json_token.ToObject<uint>());
                        else if(DataValueType.TYPE_LONG == data_type)
                            result = record.AddValue(col_index, json_token.ToObject<long>());
                        else if(DataValueType.TYPE_ULONG == data_type)
                            result = record.AddValue(col_index, json_token.ToObject<ulong>());
                        else
                        {
                            // This break only leaves the switch. The has_continue flag set just
                            // before it is what stops the outer loop further down.
                            has_continue = true;
                            break;
                        }
                        break;

                    case JTokenType.String:
                        if (DataValueType.TYPE_STRING == data_type)
                            result = record.AddValue(col_index, json_token.ToObject<string>());
                        else
                        {
                            has_continue = true;
                            break;
                        }
                        break;

                    case JTokenType.Boolean:
                        if (DataValueType.TYPE_BOOL == data_type)
                            result = record.AddValue(col_index, json_token.ToObject<bool>());
                        else
                        {
                            has_continue = true;
                            break;
                        }
                        break;

                    case JTokenType.Float:
                        if (DataValueType.TYPE_FLOAT == data_type)
                            result = record.AddValue(col_index, json_token.ToObject<float>());
                        else if(DataValueType.TYPE_DOUBLE == data_type)
                            result = record.AddValue(col_index, json_token.ToObject<double>());
                        else
                        {
                            has_continue = true;
                            break;
                        }
                        break;

                    case JTokenType.Date:
                        if (DataValueType.TYPE_DATETIME == data_type)
                            result = record.AddValue(col_index, json_token.ToObject<DateTime>());
                        else
                        {
                            has_continue = true;
                            break;
                        }
                        break;

                    default:
                        has_continue = true;
                        break;
                }

                // The column type and the token type did not match, for example a JSON float sent
                // for a TYPE_INT column. The record is then abandoned.
                if (has_continue)
                {
                    result = false;
                    break;
                }

                if(!result)
                    break;

                // Advances only after a successful add, so the token at position i always goes
                // into column i.
                ++col_index;
            }

            // 레코드 테이블 리스트에 추가
            if (result)
                table.AddRecord(primary_key, record);

            return result;
        }

        /// <summary>
        /// Applies entries of the form {column_no, value} to an existing record. Malformed entries,
        /// ones with a non-integer column_no, and ones with a type mismatch are passed over while
        /// the other entries still apply. It returns true whenever the record exists and the array
        /// is non-empty, even if no column changed.
        /// </summary>
        private bool ProcessModifyTableRecordColumnByJson(JObject json_record, Table table, string primary_key)
        {
            JArray jarray_add_record_array = json_record["modify_record_column_array"] as JArray;
            if (jarray_add_record_array == null || jarray_add_record_array.Count <= 0)
                return false;
            
            Record record = table.GetRecord(primary_key);
            if(record.IsNullorEmpty())
                return false;

            this.CheckAndSetModifierInRecord(record, json_record);


            foreach (JObject json_record_modify_column in jarray_add_record_array.Children())
            {
                // 유효성 확인
                if (json_record_modify_column == null || !json_record_modify_column.ContainsKey("column_no") || !json_record_modify_column.ContainsKey("value"))
                    continue;

                // 유효성 확인
                JToken jtoken_column_no = json_record_modify_column["column_no"];
                JToken jtoken_value = json_record_modify_column["value"];
                // Entries whose column_no or value IsNullorEmpty flags are skipped before their
                // types are inspected.
                if (jtoken_column_no.IsNullorEmpty() || jtoken_value.IsNullorEmpty())
                    continue;

                if(JTokenType.Integer != jtoken_column_no.Type)
                    continue;

                // value 와 column 의 데이터 형이 맞는지 확인
                bool has_continue = false;
                int column_no = jtoken_column_no.ToObject<int>();
                Type data_type = record.GetColumnDataValueTypeByColumnId(column_no);
                // The same JSON-type to column-type mapping as the add path. A mismatch only ends
                // this entry, because nothing follows the switch inside the loop.
                switch (jtoken_value.Type)
                {
                    case JTokenType.Integer:
                        if (DataValueType.TYPE_INT == data_type)
                            record.ModifyColumnValueByColumnID(column_no, jtoken_value.ToObject<int>());
                        else if (DataValueType.TYPE_UINT == data_type)
                            record.ModifyColumnValueByColumnID(column_no, jtoken_value.ToObject<uint>());
                        else if (DataValueType.TYPE_LONG == data_type)
                            record.ModifyColumnValueByColumnID(column_no, jtoken_value.ToObject<long>());
                        else if (DataValueType.TYPE_ULONG == data_type)
                            record.ModifyColumnValueByColumnID(column_no, jtoken_value.ToObject<ulong>());
                        else
                        {
                            has_continue = true;
                            break;
                        }
                        break;

                    case JTokenType.String:
                        if(DataValueType.TYPE_STRING == data_type)
                            record.ModifyColumnValueByColumnID(column_no, jtoken_value.ToObject<string>());
                        else
                        {
                            has_continue = true;
                            break;
                        }
                        break;

                    case JTokenType.Boolean:
                        if(DataValueType.TYPE_BOOL == data_type)
                            record.ModifyColumnValueByColumnID(column_no, jtoken_value.ToObject<bool>());
                        else
                        {
                            has_continue = true;
                            break;
                        }
                        break;

                    case JTokenType.Float:
                        if (DataValueType.TYPE_FLOAT == data_type)
                            record.ModifyColumnValueByColumnID(column_no, jtoken_value.ToObject<float>());
                        else if(DataValueType.TYPE_DOUBLE == data_type)
                            record.ModifyColumnValueByColumnID(column_no, jtoken_value.ToObject<double>());
                        else
                        {
                            has_continue = true;
                            break;
                        }
                        break;

                    case JTokenType.Date:
                        if (DataValueType.TYPE_DATETIME == data_type)
                            record.ModifyColumnValueByColumnID(column_no, jtoken_value.ToObject<DateTime>());
                        else
                        {
                            has_continue = true;
                            break;
                        }
                        break;
                    default:
                        has_continue = true;
                        break;
                }
            }

            // The record is marked not dirty even if no entry was applied.
            record.SetDirty(false);

            return true;
        }

        /// <summary>
        /// The primary key comes from the caller's key handling; the record entry's other fields
        /// are not read.
        /// </summary>
        private bool ProcessDeleteTableRecordByJson(JObject json_record, Table table, string primary_key)
        {
            if (table.IsNullorEmpty())
                return false;
            
            return table.DelRecord(primary_key);
        }
    }
}
