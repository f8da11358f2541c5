/*
 * Keeps keyed values, each wrapped in a BaseDataValue, in two separate scopes chosen by a
 * ServerApiParamDataCategory (COMMON or TEMP_COMMON). Each scope has one dictionary for single
 * values and one for lists, and the same key can live independently in both. Setters check the key
 * and the value and then wrap the value; getters return shared EmptyData sentinels on a miss, and
 * the typed getters turn a miss into 0, false or "". The two Sync methods read an API's
 * response-parameter metadata and copy matching server values into the COMMON scope, from a
 * dictionary or from a JObject. Init must run first: until then the dictionary fields are null,
 * and every method except the two setter helpers uses them without a null check.
 */
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Systems;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;

namespace FenroTro.AppLogic.Data
{
    /// <summary>
    /// ##class public 
    ///    (共通情報格納) CommonInfo (共通情報格納処理)
    /// </summary>
    public class CommonInfo
    {
        /// <summary>
        /// ##var private
        ///    (共通情報格納) _dic_common_data (共通情報格納DIC)
        /// </summary>
        Dictionary<string, BaseDataValue> _dic_common_data;
        /// <summary>
        /// ##var private
        ///    (共通情報格納) _dic_common_data_list (共通情報格納配列DIC)
        /// </summary>
        Dictionary<string, List<BaseDataValue>> _dic_common_data_list;
        /// <summary>
        /// ##var private
        ///    (共通情報格納) _dic_temp_common_data (一時的な共通情報格納DIC)
        /// </summary>
        Dictionary<string, BaseDataValue> _dic_temp_common_data;
        /// <summary>
        /// ##var private
        ///    (共通情報格納) _dic_temp_common_data_list (一時的な共通情報格納DIC)
        /// </summary>
        Dictionary<string, List<BaseDataValue>> _dic_temp_common_data_list;

        /// <summary>
        /// ##prop Common_info{public } ((共通情報格納) 共通情報格納インスタンス)
        ///    共通情報格納インスタンス プロパティ
        /// </summary>
        public static CommonInfo Get { get { return InfoSys.Get.Common_info; } }
        
        /// <summary>
        /// ##fc public
        ///    (初期化) Init (共通情報格納機初期化処理)
        ///    [
        ///      @return [bool] (初期化OK/NG)
        ///    ] 
        /// </summary>
        public bool Init()
        {
            // Each call creates four new empty dictionaries, so calling Init a second time drops
            // everything stored so far. Before the first call, SetDataValue and SetDataValueList
            // return false because they find a null dictionary.
            _dic_common_data = new Dictionary<string, BaseDataValue>();
            _dic_common_data_list = new Dictionary<string, List<BaseDataValue>>();
            _dic_temp_common_data = new Dictionary<string, BaseDataValue>();
            _dic_temp_common_data_list = new Dictionary<string, List<BaseDataValue>>();
            return true;
        }

        /// <summary>
        /// ##fc public
        ///    (シャットダウン) ShutDown (共通情報格納機シャットダウン処理)
        /// </summary>
        public void ShutDown()
        {
            // ShutDown empties the dictionaries but keeps the instances, so after ShutDown the
            // store can still be used and simply starts out empty, unlike the state before Init.
            // The four dictionaries do not depend on one another, so the order in which they are
            // cleared has no effect.
            _dic_temp_common_data_list.Clear();
            _dic_temp_common_data.Clear();
            _dic_common_data_list.Clear();
            _dic_common_data.Clear();
        }

        /* value */
        /// <summary>
        /// ##fc public
        ///    (データのセット) SetData (共通情報格納のセット処理)
        ///    [
        ///      @param key [string] (キー)
        ///      @param value [T] (値)
        ///      @parma category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public bool SetData<T>(string key, T value, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // Only COMMON and TEMP_COMMON are routed to a dictionary. The chosen field is passed
            // by ref so that one helper can work on whichever dictionary the case selected.
            switch(category)
            {
                case ServerApiParamDataCategory.COMMON:
                    return SetDataValue<T>(key, value, ref _dic_common_data);

                case ServerApiParamDataCategory.TEMP_COMMON:
                    return SetDataValue<T>(key, value, ref _dic_temp_common_data);
            }
            // Any other category value stores nothing and reports failure.
            return false;
        }

        /// <summary>
        /// ##fc public
        ///    (データのセット) SetTempData (一時的な共通情報格納のセット処理)
        ///    [
        ///      @param key [string] (キー)
        ///      @param value [T] (値)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public bool SetTempData<T>(string key, T value)
        {
            // This is the same as SetData with TEMP_COMMON, so it follows all of SetDataValue's
            // rules.
            return SetData<T>(key, value, ServerApiParamDataCategory.TEMP_COMMON);
        }

        /// <summary>
        /// ##fc private
        ///    (データのセット) SetDataValue (セットヘルパー)
        ///    [
        ///      @param key [string] (キー)
        ///      @param value [T] (値)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        bool SetDataValue<T>(string key, T value, ref Dictionary<string, BaseDataValue> dic_data)
        {
            // The method returns false and leaves the dictionary untouched in three cases: a key
            // that IsNullorEmpty flags, a value that BaseDataValue.CheckBaseDataType rejects for
            // T, or a dictionary that Init has not yet created.
            if (key.IsNullorEmpty() || BaseDataValue.CheckBaseDataType<T>(value) == false || dic_data == null)
            {
                return false;
            }
            // An existing entry is updated in place when it can be. Code that kept the
            // BaseDataValue object from an earlier GetData call therefore sees the new value in
            // that case.
            BaseDataValue base_value = null;
            if (dic_data.TryGetValue(key, out base_value) == false)
            {
                /* 存在しなかったらデータを作る */
                base_value = BaseDataValue.MakeBaseDataValue<T>(value);
                // If the wrapper cannot be built for a new key, nothing is added and the key stays
                // absent.
                if (base_value.IsNullorEmpty())
                {
                    return false;
                }

                /* データを格納 */
                dic_data.Add(key, base_value);
            }
            else
            {
                /* データを格納 */
                if (base_value.SetData<T>(value) == false)
                {
                    /* 一度データを削除して新規作成する */
                    dic_data.Remove(key);
                    /* データを作る */
                    base_value = BaseDataValue.MakeBaseDataValue<T>(value);
                    // This path runs when the stored entry refused the new value through its
                    // SetData. The old entry has already been removed at this point, so a false
                    // return here leaves the key absent rather than holding its old value. Holders
                    // of the old object keep an object that is no longer stored.
                    if (base_value.IsNullorEmpty())
                    {
                        return false;
                    }
                    /* データを格納 */
                    dic_data.Add(key, base_value);
                }
            }
            // The method returns true both when a new key was added and when an existing entry was
            // updated or replaced.
            return true;
        }

        /// <summary>
        /// ##fc public
        ///    (データの取得) GetData (共通情報格納のゲット処理)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [object value] (値)
        ///    ] 
        /// </summary>
        public BaseDataValue GetData(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // On a hit the stored BaseDataValue object itself is returned, so calling its setters
            // changes the stored value. A missing key and an unhandled category both give the
            // single shared EMPTY_BASE_DATA_VALUE rather than null. Callers can tell a miss apart
            // by comparing references, as GetDataValue does.
            switch (category)
            {
                case ServerApiParamDataCategory.COMMON:
                    // Locals declared in different case sections share the scope of the switch
                    // block, which is why the two cases use different variable names.
                    BaseDataValue base_data;
                    if (_dic_common_data.TryGetValue(key, out base_data) == false)
                    {
                        return EmptyData.EMPTY_BASE_DATA_VALUE;
                    }
                    return base_data;

                case ServerApiParamDataCategory.TEMP_COMMON:
                    BaseDataValue base_temp_data;
                    if (_dic_temp_common_data.TryGetValue(key, out base_temp_data) == false)
                    {
                        return EmptyData.EMPTY_BASE_DATA_VALUE;
                    }
                    return base_temp_data;
            }
            // Categories other than COMMON and TEMP_COMMON are treated as a miss.
            return EmptyData.EMPTY_BASE_DATA_VALUE;
        }

        /// <summary>
        /// ##fc public
        ///    (データの取得) GetTempData (一時的な共通情報格納のゲット処理)
        ///    [
        ///      @param key [string] (キー)
        ///    ] 
        /// </summary>
        public BaseDataValue GetTempData(string key)
        {
            // This is the same lookup as GetData with TEMP_COMMON, including the sentinel on a
            // miss.
            return GetData(key, ServerApiParamDataCategory.TEMP_COMMON);
        }

        /// <summary>
        /// ##fc public
        ///    (データの取得) GetDataValue (ゲットヘルパ)
        ///    [
        ///      @param key [string] (キー)
        ///      @param ref_value [T](リファレンスで渡す値)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public bool GetDataValue<T>(string key, ref T ref_value, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // A miss is found by comparing references with the shared sentinel.
            BaseDataValue base_data = GetData(key, category);
            if (EmptyData.EMPTY_BASE_DATA_VALUE == base_data)
            {
                // On a miss the caller's variable is overwritten with default(T), for example 0
                // for int or null for string, so it never keeps its earlier content.
                ref_value = default(T);
                return false;
            }
            // On a hit, the conversion into T and the success flag both come from the stored
            // BaseDataValue.
            return base_data.GetData(ref ref_value);
        }

        /// <summary>
        /// ##fc public
        ///    (データの取得) GetBool (ゲットヘルパ)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [T](キーに対応する値。ない場合は0)
        ///    ] 
        /// </summary>
        public bool GetBool(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // Unlike GetDataValue, the typed getters test the result with IsNullorEmpty instead of
            // comparing it with the sentinel. A stored value that IsNullorEmpty flags also falls
            // back to the default here.
            BaseDataValue base_data = GetData(key, category);
            if (base_data.IsNullorEmpty())
            {
                return false;
            }
            // The conversion is left entirely to BaseDataValue.GetBool, whatever type was stored
            // under the key.
            return base_data.GetBool();
        }

        /// <summary>
        /// ##fc public
        ///    (データの取得) GetInt (ゲットヘルパ)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [T](キーに対応する値。ない場合は0)
        ///    ] 
        /// </summary>
        public int GetInt(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // A missing or empty entry gives 0, so a caller cannot tell it apart from a stored 0.
            // Use IsExistData to tell the two cases apart.
            BaseDataValue base_data = GetData(key, category);
            if (base_data.IsNullorEmpty())
            {
                return 0;
            }
            // The int conversion is up to BaseDataValue.GetInt and does not depend on the type
            // originally stored.
            return base_data.GetInt();
        }

        /// <summary>
        /// ##fc public
        ///    (データの取得) GetUint (ゲットヘルパ)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [T](キーに対応する値。ない場合は0)
        ///    ] 
        /// </summary>
        public uint GetUint(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // A missing or empty entry gives 0, the same result as a stored 0.
            BaseDataValue base_data = GetData(key, category);
            if (base_data.IsNullorEmpty())
            {
                return 0;
            }
            return base_data.GetUint();
        }

        /// <summary>
        /// ##fc public
        ///    (データの取得) GetLong (ゲットヘルパ)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [T](キーに対応する値。ない場合は0)
        ///    ] 
        /// </summary>
        public long GetLong(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // A missing or empty entry gives 0, just as GetInt does for its type.
            BaseDataValue base_data = GetData(key, category);
            if (base_data.IsNullorEmpty())
            {
                return 0;
            }
            return base_data.GetLong();
        }

        /// <summary>
        /// ##fc public
        ///    (データの取得) GetUlong (ゲットヘルパ)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [T](キーに対応する値。ない場合は0)
        ///    ] 
        /// </summary>
        public ulong GetUlong(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // A missing or empty entry gives 0 for the unsigned 64-bit getter.
            BaseDataValue base_data = GetData(key, category);
            if (base_data.IsNullorEmpty())
            {
                return 0;
            }
            return base_data.GetUlong();
        }

        /// <summary>
        /// ##fc public
        ///    (データの取得) GetFloat (ゲットヘルパ)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [T](キーに対応する値。ない場合は0)
        ///    ] 
        /// </summary>
        public float GetFloat(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // A missing or empty entry gives 0, which becomes 0.0f in the float result.
            BaseDataValue base_data = GetData(key, category);
            if (base_data.IsNullorEmpty())
            {
                return 0;
            }
            return base_data.GetFloat();
        }

        /// <summary>
        /// ##fc public
        ///    (データの取得) GetDouble (ゲットヘルパ)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [T](キーに対応する値。ない場合は0)
        ///    ] 
        /// </summary>
        public double GetDouble(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // A missing or empty entry gives 0, which becomes 0.0 in the double result.
            BaseDataValue base_data = GetData(key, category);
            if (base_data.IsNullorEmpty())
            {
                return 0;
            }
            return base_data.GetDouble();
        }

        /// <summary>
        /// ##fc public
        ///    (データの取得) GetString (ゲットヘルパ)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [T](キーに対応する値。ない場合は空文字)
        ///    ] 
        /// </summary>
        public string GetString(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // A missing or empty entry gives an empty string, not null.
            BaseDataValue base_data = GetData(key, category);
            if (base_data.IsNullorEmpty())
            {
                return "";
            }
            return base_data.GetString();
        }
        
        /// <summary>
        /// ##fc public
        ///    (データの削除) DelData (共通情報格納の削除処理)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public bool DelData(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // Only the single-value dictionary of the category is touched. A list stored under the
            // same key stays, and DelDataList handles lists. Dictionary.Remove returns false when
            // the key was absent, so false covers both an absent key and an unhandled category.
            switch (category)
            {
                case ServerApiParamDataCategory.COMMON:
                    return _dic_common_data.Remove(key);

                case ServerApiParamDataCategory.TEMP_COMMON:
                    return _dic_temp_common_data.Remove(key);
            }

            return false;
        }

        /// <summary>
        /// ##fc public
        ///    (データの有無) IsExistData (共通情報格納の存在確認処理)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public bool IsExistData(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // The check looks only at single values. A key that exists only as a list gives false
            // here.
            switch (category)
            {
                case ServerApiParamDataCategory.COMMON:
                    return _dic_common_data.ContainsKey(key);

                case ServerApiParamDataCategory.TEMP_COMMON:
                    return _dic_temp_common_data.ContainsKey(key);
            }
            return false;
        }

        /* value list */
        /// <summary>
        /// ##fc public
        ///    (データ配列のセット) SetDataList (共通情報格納の配列セット処理)
        ///    [
        ///      @param key [string] (キー)
        ///      @param list_data [List<BaseDataValue>] (値)
        ///      @parma category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public bool SetDataList(string key, List<BaseDataValue> list_data, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // The routing is the same as in SetData: any other category stores nothing and returns
            // false.
            switch (category)
            {
                case ServerApiParamDataCategory.COMMON:
                    return SetDataValueList(key, list_data, ref _dic_common_data_list);

                case ServerApiParamDataCategory.TEMP_COMMON:
                    return SetDataValueList(key, list_data, ref _dic_temp_common_data_list);
            }
            return false;
        }

        /// <summary>
        /// ##fc public
        ///    (データ配列のセット) SetTempDataList (共通情報格納の一時的な配列のセット処理)
        ///    [
        ///      @param key [string] (キー)
        ///      @param list_data [List<BaseDataValue>] (値)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public bool SetTempDataList(string key, List<BaseDataValue> list_data)
        {
            // This is the same as SetDataList with TEMP_COMMON.
            return SetDataList(key, list_data, ServerApiParamDataCategory.TEMP_COMMON);
        }
        public bool SetTempDataList<T>(string key, List<T> list_data)
        {
            // A new list is built, so the caller's List<T> is not kept. Each element is wrapped by
            // the BaseDataValue constructor directly, without the CheckBaseDataType and
            // MakeBaseDataValue checks that SetDataValue uses for single values.
            List<BaseDataValue> list_base_data = new List<BaseDataValue>();
            foreach(T from_data in list_data)
            {
                list_base_data.Add(new BaseDataValue(from_data));
            }

            // The result always goes to the TEMP_COMMON list dictionary. A null list_data throws
            // in the foreach above before this point is reached.
            return SetDataList(key, list_base_data, ServerApiParamDataCategory.TEMP_COMMON);
        }
        
        /// <summary>
        /// ##fc private
        ///    (データのセット) SetDataValueList (配列セットヘルパー)
        ///    [
        ///      @param key [string] (キー)
        ///      @param list_data [List<BaseDataValue>] (値)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        bool SetDataValueList(string key, List<BaseDataValue> list_data, ref Dictionary<string, List<BaseDataValue>> dic_data_list)
        {
            // The list is neither copied nor checked element by element. The caller's list object
            // itself is what gets stored.
            if (key.IsNullorEmpty() || list_data == null || dic_data_list == null)
            {
                return false;
            }
            List<BaseDataValue> list_value = null;
            // For a new key the list is stored as it is. Later changes the caller makes to that
            // list change the stored data too.
            if (dic_data_list.TryGetValue(key, out list_value) == false)
            {
                /* 存在しなかったらデータを格納 */
                dic_data_list.Add(key, list_data);
            }
            else
            {
                /* 存在したらリセットする */
                // The previous list is cleared before it is replaced, unless the caller hands back
                // that same list. Any other code still holding the old list, for example from an
                // earlier GetDataList call, sees it become empty.
                if (list_value != list_data)
                {
                    list_value.Clear();
                }
                // The key now refers to the caller's list. When that is the same list already
                // stored, the assignment changes nothing.
                dic_data_list[key] = list_data;
            }
            // The method returns true whether the key was new or replaced.
            return true;
        }

        /// <summary>
        /// ##fc public
        ///    (データ配列の取得) GetDataList (共通情報格納の配列ゲット処理)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [object value] (BaseDataValueのリスト)
        ///    ] 
        /// </summary>
        public List<BaseDataValue> GetDataList(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // On a hit the stored list itself is returned, not a copy, so adding or removing items
            // changes the stored data. Every miss returns the one shared
            // EMPTY_LIST_BASE_DATA_VALUE instance, so anything added to it shows up in later
            // misses as well.
            switch (category)
            {
                case ServerApiParamDataCategory.COMMON:
                    // Separate local names are needed because the case sections share one scope.
                    List<BaseDataValue> base_data;
                    if (_dic_common_data_list.TryGetValue(key, out base_data) == false)
                    {
                        return EmptyData.EMPTY_LIST_BASE_DATA_VALUE;
                    }
                    return base_data;

                case ServerApiParamDataCategory.TEMP_COMMON:
                    List<BaseDataValue> base_temp_data;
                    if (_dic_temp_common_data_list.TryGetValue(key, out base_temp_data) == false)
                    {
                        return EmptyData.EMPTY_LIST_BASE_DATA_VALUE;
                    }
                    return base_temp_data;
            }
            // Categories other than COMMON and TEMP_COMMON get the shared empty list.
            return EmptyData.EMPTY_LIST_BASE_DATA_VALUE;
        }

        /// <summary>
        /// ##fc public
        ///    (データ配列の取得) GetTempDataList (共通情報格納の一時的な配列ゲット処理)
        ///    [
        ///      @param key [string] (キー)
        ///      @param BaseDataValueのリスト
        ///    ] 
        /// </summary>
        public List<BaseDataValue> GetTempDataList(string key)
        {
            // This is the same as GetDataList with TEMP_COMMON.
            return GetDataList(key, ServerApiParamDataCategory.TEMP_COMMON);
        }

        /// <summary>
        /// ##fc public
        ///    (データ配列の削除) DelDataList (共通情報格納の配列削除処理)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public bool DelDataList(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // Only the list dictionary is touched. A single value under the same key stays. The
            // result is false when the key was absent or the category is not handled.
            switch (category)
            {
                case ServerApiParamDataCategory.COMMON:
                    return _dic_common_data_list.Remove(key);

                case ServerApiParamDataCategory.TEMP_COMMON:
                    return _dic_temp_common_data_list.Remove(key);
            }

            return false;
        }

        /// <summary>
        /// ##fc public
        ///    (データ配列の有無) IsExistDataList (共通情報格納の配列存在確認処理)
        ///    [
        ///      @param key [string] (キー)
        ///      @param category [ServerApiParamDataCategory] (サーバー通信パラメータ大カテゴリ)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public bool IsExistDataList(string key, ServerApiParamDataCategory category = ServerApiParamDataCategory.COMMON)
        {
            // The check looks only at lists. A key that exists only as a single value gives false
            // here.
            switch (category)
            {
                case ServerApiParamDataCategory.COMMON:
                    return _dic_common_data_list.ContainsKey(key);

                case ServerApiParamDataCategory.TEMP_COMMON:
                    return _dic_temp_common_data_list.ContainsKey(key);
            }
            return false;
        }

        /* 共通情報全体 */
        /// <summary>
        /// ##fc public
        ///    (サーバーからの返却メッセージから自作した共通データ情報に取込む) SyncCommonInfoFromServer (共通情報格納の自作クラスに情報を取り込む処理)
        ///    [
        ///      @param server_api_no [int] (API番号)
        ///      @param sync_common_data [Dictionary<string, object>] (サーバーからの送り込まれた共通情報のデータ)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public bool SyncCommonInfoFromServer(
            int server_api_no,
            Dictionary<string, object> sync_common_data)
        {
            // Input that IsNullorEmpty flags returns false before any metadata is looked up.
            if (sync_common_data.IsNullorEmpty())
            {
                return false;
            }

            /* APIへのメタデータの情報を取る */
            ServerApiData api_data = InfoSys.Get.Server_api_info.GetServerApiData(server_api_no);
            // Without API data for this number nothing can be matched, so the method fails.
            if (api_data.IsNullorEmpty())
            {
                return false;
            }

            /* APIへ送り込むデータのメタ情報を取る */
            Dictionary<string, ServerApiMetaData> dic_meta_param_res = MetaInfoSys.Get.Server_api_meta_info.GetServerApiMetaDataDicResParam(server_api_no);
            // The response metadata supplies the category, the shape, the value type and the
            // storage key for each response parameter. Without it nothing is stored.
            if (dic_meta_param_res.IsNullorEmpty())
            {
                return false;
            }

            /* 返却情報 */
            Dictionary<string, ServerApiParamData> dic_res_param = api_data.Dic_res_param;
            // The loop is driven by the parameters declared for the API, not by the keys the
            // server sent. Undeclared keys in sync_common_data are ignored. Declared parameters
            // that have no metadata, or whose Category1 is not COMMON, are skipped.
            foreach(var data_res in dic_res_param)
            {
                var res_key = data_res.Key;
                ServerApiMetaData meta_data;
                if(dic_meta_param_res.TryGetValue(res_key, out meta_data))
                {
                    // Server data is written only into the COMMON scope, never into TEMP_COMMON.
                    if (ServerApiParamDataCategory.COMMON == meta_data.Category1)
                    {
                        var data_type = meta_data.Data_type;
                        switch (data_type)
                        {
                            case ServerApiParamDataType.SINGLE:
                                object obj_sync_data;
                                if (sync_common_data.TryGetValue(res_key, out obj_sync_data) &&
                                    obj_sync_data != null)
                                {
                                    // The raw object is converted to the type named by the
                                    // metadata. If the conversion gives null, the key is skipped
                                    // and any value already stored stays.
                                    object sync_data_obj = Util.ConvertData(obj_sync_data, meta_data.Data_value_type);
                                    if (sync_data_obj != null)
                                    {
                                        // The value is stored under meta_data.Key, which can
                                        // differ from the response key res_key. SetData's result
                                        // is ignored, so a rejected value does not change the
                                        // method's return value.
                                        SetData(meta_data.Key, sync_data_obj, ServerApiParamDataCategory.COMMON);
                                    }
                                }
                                break;

                            case ServerApiParamDataType.LIST:
                                object obj_data_list;
                                if (sync_common_data.TryGetValue(res_key, out obj_data_list))
                                {
                                    // The as cast accepts only a List<object>. Any other
                                    // collection type, such as an array, gives null, and the
                                    // parameter is skipped.
                                    List<object> list_data = obj_data_list as List<object>;
                                    if(list_data != null)
                                    {
                                        List<BaseDataValue> list_convert = new List<BaseDataValue>();
                                        // The list is built all or nothing. The first element that
                                        // fails stops the loop, nothing is stored, and the list
                                        // already held under the key stays.
                                        bool is_constract = true;
                                        foreach (var data in list_data)
                                        {
                                            object obj_convert = Util.ConvertData(data, meta_data.Data_value_type);
                                            if (obj_convert == null)
                                            {
                                                /* error */
                                                is_constract = false;
                                                break;
                                            }
                                            // A wrapper failure is found by comparing references
                                            // with the sentinel. SetDataValue uses IsNullorEmpty
                                            // for the same check.
                                            var ret_value = BaseDataValue.MakeBaseDataValue<object>(obj_convert);
                                            if (EmptyData.EMPTY_BASE_DATA_VALUE == ret_value)
                                            {
                                                /* error */
                                                is_constract = false;
                                                break;
                                            }
                                            /* リストに格納 */
                                            list_convert.Add(ret_value);
                                        }
                                        // An empty server list is not stored either, so the
                                        // previous list stays rather than being emptied.
                                        if(is_constract && list_convert.IsNullorEmpty() == false)
                                        {
                                            // The newly built list goes through SetDataValueList,
                                            // so a list already stored under the key is cleared
                                            // before it is replaced.
                                            SetDataList(meta_data.Key, list_convert, ServerApiParamDataCategory.COMMON);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            // The method returns true even if no value was stored. Only the three early checks
            // produce false.
            return true;
        }

        /// <summary>
        /// ##fc public
        ///    (サーバーからの返却メッセージから自作した共通データ情報に取込む) SyncCommonInfoByJsonFromServer (共通情報格納の自作クラスに情報を取り込む処理)
        ///    [
        ///      @param server_api_no [int] (API番号)
        ///      @param json [JObject] (サーバーからの返却JSON)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public bool SyncCommonInfoByJsonFromServer(
            int server_api_no,
            JObject json)
        {
            /* APIへのメタデータの情報を取る */
            ServerApiData api_data = InfoSys.Get.Server_api_info.GetServerApiData(server_api_no);
            // Unlike the dictionary overload, json is not checked first. The first check is for
            // the API data.
            if (api_data.IsNullorEmpty())
            {
                return false;
            }

            /* APIへ送り込むデータのメタ情報を取る */
            Dictionary<string, ServerApiMetaData> dic_meta_param_res = MetaInfoSys.Get.Server_api_meta_info.GetServerApiMetaDataDicResParam(server_api_no);
            // The same response metadata drives the matching here as in SyncCommonInfoFromServer.
            if (dic_meta_param_res.IsNullorEmpty())
            {
                return false;
            }

            // The JObject indexer gives null for a missing property, and as JObject gives null for
            // a non-object value. In both cases the method fails before anything is stored.
            JObject obj_sync_common_data = json["sync_common_data"] as JObject;
            if (obj_sync_common_data == null)
            {
                return false;
            }

            /* 返却情報 */
            Dictionary<string, ServerApiParamData> dic_res_param = api_data.Dic_res_param;
            // The same rules apply as in the dictionary overload: the loop follows the declared
            // parameters, needs metadata, accepts only Category1 COMMON, and stores under
            // meta_data.Key.
            foreach (var data_res in dic_res_param)
            {
                var res_key = data_res.Key;
                ServerApiMetaData meta_data;
                if (dic_meta_param_res.TryGetValue(res_key, out meta_data))
                {
                    if (ServerApiParamDataCategory.COMMON == meta_data.Category1)
                    {
                        var data_type = meta_data.Data_type;
                        switch (data_type)
                        {
                            case ServerApiParamDataType.SINGLE:
                                // Inside a switch, continue goes on to the next iteration of the
                                // enclosing foreach, so a missing key just skips this parameter.
                                if (obj_sync_common_data.ContainsKey(res_key) == false)
                                {
                                    continue;
                                }
                                JToken jo = obj_sync_common_data[res_key];
                                // A token that IsNullorEmpty flags is skipped, and any value
                                // already stored stays.
                                if (jo.IsNullorEmpty())
                                {
                                    continue;
                                }

                                // The token's JSON type must match the declared value type, and a
                                // mismatch is skipped without error. For example, the integer 5
                                // for a TYPE_FLOAT parameter enters the Integer case, matches none
                                // of the four integer types, and stores nothing. The same goes for
                                // 2.5 against TYPE_INT.
                                switch (jo.Type)
                                {
                                    case JTokenType.Integer: /* 数字 */
                                        if (DataValueType.TYPE_INT == meta_data.Data_value_type)
                                        {
                                            // The CLR type used for storing follows the metadata,
                                            // not the size of the JSON number. A TYPE_LONG
                                            // parameter with the value 7 is stored as a long even
                                            // though it would fit in an int.
                                            SetData(meta_data.Key, jo.ToObject<int>(), ServerApiParamDataCategory.COMMON);
                                        }
                                        else if (DataValueType.TYPE_UINT == meta_data.Data_value_type)
                                        {
                                            SetData(meta_data.Key, jo.ToObject<uint>(), ServerApiParamDataCategory.COMMON);
                                        }
                                        else if (DataValueType.TYPE_LONG == meta_data.Data_value_type)
                                        {
                                            SetData(meta_data.Key, jo.ToObject<long>(), ServerApiParamDataCategory.COMMON);
                                        }
                                        else if (DataValueType.TYPE_ULONG == meta_data.Data_value_type)
                                        {
                                            SetData(meta_data.Key, jo.ToObject<ulong>(), ServerApiParamDataCategory.COMMON);
                                        }
                                        break;

                                    // Only a token that is still a JSON string arrives here. If
                                    // the JSON was parsed with Json.NET's default date handling,
                                    // an ISO-8601 date string becomes a Date token and is not
                                    // treated as a string.
                                    case JTokenType.String: /* 文字列 */
                                        if (DataValueType.TYPE_STRING == meta_data.Data_value_type)
                                        {
                                            SetData(meta_data.Key, jo.ToObject<string>(), ServerApiParamDataCategory.COMMON);
                                        }
                                        break;

                                    case JTokenType.Boolean: /* bool */
                                        if (DataValueType.TYPE_BOOL == meta_data.Data_value_type)
                                        {
                                            SetData(meta_data.Key, jo.ToObject<bool>(), ServerApiParamDataCategory.COMMON);
                                        }
                                        break;

                                    // Float tokens are only read into float or double. A Float
                                    // token for an integer type is skipped.
                                    case JTokenType.Float: /* 浮動少数点 */
                                        if (DataValueType.TYPE_FLOAT == meta_data.Data_value_type)
                                        {
                                            SetData(meta_data.Key, jo.ToObject<float>(), ServerApiParamDataCategory.COMMON);
                                        }
                                        else if (DataValueType.TYPE_DOUBLE == meta_data.Data_value_type)
                                        {
                                            SetData(meta_data.Key, jo.ToObject<double>(), ServerApiParamDataCategory.COMMON);
                                        }
                                        break;

                                    // A Date token is stored only for TYPE_DATETIME. Other
                                    // declared types ignore it.
                                    case JTokenType.Date: /* 日時 */
                                        if (DataValueType.TYPE_DATETIME == meta_data.Data_value_type)
                                        {
                                            SetData(meta_data.Key, jo.ToObject<DateTime>(), ServerApiParamDataCategory.COMMON);
                                        }
                                        break;
                                }
                                // This break ends the SINGLE case of the outer switch. Each inner
                                // break only left the token-type switch.
                                break;

                            case ServerApiParamDataType.LIST:
                                // A missing key, a value that is not an array, and an empty array
                                // all leave the list already stored under the key unchanged.
                                if (obj_sync_common_data.ContainsKey(res_key))
                                {
                                    JArray ja = obj_sync_common_data[res_key] as JArray;
                                    if (ja != null && ja.Count > 0)
                                    {
                                        List<BaseDataValue> list_convert = new List<BaseDataValue>();
                                        // The flag makes the list all or nothing, as in the
                                        // dictionary overload. Any element failure stops the loop
                                        // and stores nothing.
                                        bool is_constract = true;
                                        foreach (var data in ja.Children())
                                        {
                                            // An element that IsNullorEmpty flags stops the loop
                                            // before its type is checked.
                                            if (data.IsNullorEmpty())
                                            {
                                                /* error */
                                                is_constract = false;
                                                break;
                                            }

                                            // is_error marks a token type that does not fit the
                                            // declared value type. Unlike the single-value path,
                                            // where a mismatch only skips the parameter, here a
                                            // mismatch discards the whole list.
                                            bool is_error = false;
                                            BaseDataValue ret_value = null;
                                            // Example: the array [1, 2.5] with TYPE_INT. The 1 is
                                            // wrapped as an int, but 2.5 is a Float token, so
                                            // is_error is set and no list is stored.
                                            switch (data.Type)
                                            {
                                                case JTokenType.Integer: /* 数字 */
                                                    if (DataValueType.TYPE_INT == meta_data.Data_value_type)
                                                    {
                                                        // Each element is wrapped with the generic type
                                                        // chosen by the metadata, so every item in the
                                                        // resulting list has the same CLR type.
                                                        ret_value = BaseDataValue.MakeBaseDataValue<int>(data.ToObject<int>());
                                                    }
                                                    else if (DataValueType.TYPE_UINT == meta_data.Data_value_type)
                                                    {
                                                        ret_value = BaseDataValue.MakeBaseDataValue<uint>(data.ToObject<uint>());
                                                    }
                                                    else if (DataValueType.TYPE_LONG == meta_data.Data_value_type)
                                                    {
                                                        ret_value = BaseDataValue.MakeBaseDataValue<long>(data.ToObject<long>());
                                                    }
                                                    else if (DataValueType.TYPE_ULONG == meta_data.Data_value_type)
                                                    {
                                                        ret_value = BaseDataValue.MakeBaseDataValue<ulong>(data.ToObject<ulong>());
                                                    }
                                                    else
                                                    {
                                                        is_error = true;
                                                    }
                                                    break;

                                                case JTokenType.String: /* 文字列 */
                                                    if (DataValueType.TYPE_STRING == meta_data.Data_value_type)
                                                    {
                                                        ret_value = BaseDataValue.MakeBaseDataValue<string>(data.ToObject<string>());
                                                    }
                                                    else
                                                    {
                                                        is_error = true;
                                                    }
                                                    break;

                                                case JTokenType.Boolean: /* bool 型 */
                                                    if (DataValueType.TYPE_BOOL == meta_data.Data_value_type)
                                                    {
                                                        ret_value = BaseDataValue.MakeBaseDataValue<bool>(data.ToObject<bool>());
                                                    }
                                                    else
                                                    {
                                                        is_error = true;
                                                    }
                                                    break;

                                                case JTokenType.Float: /* 浮動少数点 */
                                                    if (DataValueType.TYPE_FLOAT == meta_data.Data_value_type)
                                                    {
                                                        ret_value = BaseDataValue.MakeBaseDataValue<float>(data.ToObject<float>());
                                                    }
                                                    else if (DataValueType.TYPE_DOUBLE == meta_data.Data_value_type)
                                                    {
                                                        ret_value = BaseDataValue.MakeBaseDataValue<double>(data.ToObject<double>());
                                                    }
                                                    else
                                                    {
                                                        is_error = true;
                                                    }
                                                    break;

                                                case JTokenType.Date: /* 日時 */
                                                    if (DataValueType.TYPE_DATETIME == meta_data.Data_value_type)
                                                    {
                                                        // Here the type argument is inferred as DateTime
                                                        // from the value passed in.
                                                        ret_value = BaseDataValue.MakeBaseDataValue(data.ToObject<DateTime>());
                                                    }
                                                    else
                                                    {
                                                        is_error = true;
                                                    }
                                                    break;

                                                // Token types not listed, such as nested objects,
                                                // nested arrays or null tokens, count as errors and
                                                // abort the list.
                                                default:
                                                    is_error = true;
                                                    break;
                                            }
                                            // The type check comes before the wrapper check,
                                            // because ret_value is still null after a mismatch.
                                            if (is_error)
                                            {
                                                /* error */
                                                is_constract = false;
                                                break;
                                            }
                                            // A wrapper that MakeBaseDataValue could not build
                                            // aborts the list in the same way.
                                            if (ret_value.IsNullorEmpty())
                                            {
                                                /* error */
                                                is_constract = false;
                                                break;
                                            }
                                            /* リストに格納 */
                                            list_convert.Add(ret_value);
                                        }
                                        // When the flag is still true, every element of the
                                        // non-empty array was added, so list_convert holds
                                        // ja.Count items. That is why no empty check is needed
                                        // here.
                                        if(is_constract)
                                        {
                                            // As in the other overload, SetDataValueList clears
                                            // the previously stored list before the new one takes
                                            // its place.
                                            SetDataList(meta_data.Key, list_convert, ServerApiParamDataCategory.COMMON);
                                        }
                                    }
                                }
                                break;
                        }

                    }
                }
            }

            // The method returns true even if no parameter was stored. Only the missing API data,
            // missing metadata and missing sync_common_data object cases produce false.
            return true;
        }
    }
}
