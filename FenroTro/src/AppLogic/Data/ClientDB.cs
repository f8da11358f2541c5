/*
 * Loads a set of XML data tables from embedded resources and answers lookups against them: rows by
 * id attribute, by "no" attribute, by one or two column values, or by a value range, plus
 * localized text with a fallback to compiled resource strings. Init runs the table load and then
 * picks the language, and Language_id later chooses which per-language column ("text_jpn",
 * "name_eng" and so on) the text helpers read. All tables live in one dictionary held by the
 * singleton instance, so GetTable and every lookup built on it see only what the last load put
 * there. Lookups that miss return shared EmptyData instances, id strings or "" instead of null.
 */
namespace FenroTro.AppLogic.Data
{
    using FenroTro.AppLogic.Common;
    using FenroTro.Localization;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// ClientDB
    /// </summary>
    public class ClientDB : Singleton<ClientDB>
    {
        /// <summary>
        /// Maps each table name as written in the list file, without the "cdb." prefix, to its
        /// parsed document; InitInternal fills it, UninitInternal empties it, and GetTable is the
        /// only reader.
        /// </summary>
        private Dictionary<string, XDocument> _dic_table = new Dictionary<string, XDocument>();

        /// <summary>
        /// Language for CDB
        /// </summary>
        public string Language_id { get; private set; } = "jpn";

        /// <summary>
        /// InitInternal
        /// </summary>
        /// <returns>return</returns>
        bool InitInternal()
        {
            // The same flag picks the resource path and tells the loader how to read it, so the
            // list and every table are read the same way.
            var is_use_encrypt_file = Config.Get.Is_use_encrypt_file;

            var xml = Util.LoadXmlFromEmbeddedResource(ResFilePath.GetEmbeddedEncryptFilePath("cdb.cdb_list", is_use_encrypt_file), is_use_encrypt_file);
            if (xml == null)
            {
                // Only a missing list file or one without a "root" node gives false; tables that
                // fail to load later are skipped and the result is still true.
                return false;
            }

            var root = xml.SelectSingleNode("root");
            if (root == null)
            {
                return false;
            }

            var sb = new StringBuilder();

            foreach (XmlNode node in root.SelectNodes("table_name"))
            {
                if (node != null)
                {
                    string tableName = node.InnerText;

                    // Blank table_name entries are skipped so no "cdb." path is built without a
                    // name.
                    if (tableName.IsNullorEmpty())
                    {
                        continue;
                    }

                    // AppendFormat appends, so the builder must be empty here; each path of the
                    // loop clears it before the next name, otherwise "cdb.a" and "cdb.b" would run
                    // together into "cdb.acdb.b".
                    sb.AppendFormat("{0}{1}", "cdb.", tableName);

                    var doc = Util.LoadXDocumentFromEmbeddedResource(ResFilePath.GetEmbeddedEncryptFilePath(sb.ToString(), is_use_encrypt_file), is_use_encrypt_file);
                    if (doc == null)
                    {
                        sb.Clear();
                        continue;
                    }

                    // Dictionary.Add throws ArgumentException if the name is already present, so a
                    // name listed twice, or a second load while the dictionary still holds that
                    // table, ends the load there.
                    _dic_table.Add(tableName, doc);
                    sb.Clear();
                }
            }

            return true;
        }

        void UninitInternal()
        {
            // Drops every loaded table; afterwards GetTable answers EMPTY_XDOCUMENT for any name
            // until InitInternal runs again.
            _dic_table.Clear();
        }

        bool LoadTextDataFromEmbeddedResource()
        {
            // Does no work and always reports success; Init ignores its result.
            return true;
        }

        /// <summary>
        /// Init
        /// </summary>
        /// <returns>return</returns>
        public static bool Init()
        {
            // Instance is touched before the two loaders, which each return early when IsCreated()
            // is false; the boolean from InitInternal is not passed on, so Init returns true even
            // if the list failed to load.
            Instance.LoadTextDataFromEmbeddedResource();

            LoadInfoAfterUpdateResource();

            LoadLanguageId();
            return true;
        }

        /// <summary>
        /// ShutDown
        /// </summary>
        public static void ShutDown()
        {
            // Without this check ShutDown would go through Instance even when no instance exists.
            if (!IsCreated())
            {
                return;
            }
            Instance.UninitInternal();
        }

        /// <summary>
        /// LoadInfoAfterUpdateResource
        /// </summary>
        public static void LoadInfoAfterUpdateResource()
        {
            if (!IsCreated())
            {
                return;
            }
            // Calls InitInternal again, which adds to the dictionary without clearing it first.
            Instance.InitInternal();
        }

        /// <summary>
        /// LoadLanguageId
        /// </summary>
        public static void LoadLanguageId()
        {
            if (!IsCreated())
            {
                return;
            }

            // Only two outcomes exist: "jpn" for a Japanese language setting and "eng" for every
            // other language.
            if (Util.IsJapanLanguage())
            {
                Instance.Language_id = "jpn";
            }
            else
            {
                Instance.Language_id = "eng";
            }
        }

        /// <summary>
        /// GetTable
        /// </summary>
        /// <param name="table_name">table_name</param>
        /// <returns>return</returns>
        public static XDocument GetTable(string table_name)
        {
            XDocument table_data;
            // Reads Instance without an IsCreated check. A missing name yields the shared empty
            // document, which callers detect with IsNullorEmpty rather than null.
            if (!Instance._dic_table.TryGetValue(table_name, out table_data))
            {
                return EmptyData.EMPTY_XDOCUMENT;
            }

            return table_data;
        }

        /// <summary>
        /// データテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="id">行ID</param>
        /// <returns>結果</returns>
        public static CDBRowData GetCDBRowData(string table_name, string id)
        {
            var table_data = GetTable(table_name);
            if (table_data.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_ROW_DATA;
            }

            // Descendants matches elements named after the table at any depth. Every matching
            // element needs an "id" attribute, since .Value is read on it, and SingleOrDefault
            // throws if two rows share the id.
            var element = table_data.Descendants(table_name).Where(xe => xe.Attribute("id").Value == id).SingleOrDefault();
            if (element == null)
            {
                return EmptyData.EMPTY_CDB_ROW_DATA;
            }

            return new CDBRowData(element, table_name);
        }

        /// <summary>
        /// データテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="no">行番号(放送番号など)</param>
        /// <returns>結果</returns>
        public static CDBRowData GetCDBRowData(string table_name, long no)
        {
            var table_data = GetTable(table_name);
            if (table_data.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_ROW_DATA;
            }

            // The "no" attribute is parsed as UInt32, so text that is not a non-negative 32-bit
            // number throws; a negative argument can never equal a parsed value and gives the
            // empty row.
            var element = table_data.Descendants(table_name).Where(xe => UInt32.Parse(xe.Attribute("no").Value) == no).SingleOrDefault();
            if (element == null)
            {
                return EmptyData.EMPTY_CDB_ROW_DATA;
            }

            return new CDBRowData(element, table_name);
        }

        /// <summary>
        /// データテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="col1_name">検索対象列１</param>
        /// <param name="col1_value">検索対象値１</param>
        /// <returns>結果</returns>
        public static CDBRowData GetCDBRowData(string table_name, string col1_name, string col1_value)
        {
            var table_data = GetTable(table_name);
            if (table_data.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_ROW_DATA;
            }

            // Unlike the id and no lookups, this scans only direct children of the root. Each row
            // scanned must have the column element, and more than one match makes SingleOrDefault
            // throw.
            var element = table_data.Root.Elements(table_name).Where(rd => rd.Element(col1_name).Value == col1_value).SingleOrDefault();
            if (element == null)
            {
                return EmptyData.EMPTY_CDB_ROW_DATA;
            }

            return new CDBRowData(element, table_name);
        }

        /// <summary>
        /// データテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="col1_name">検索対象列１</param>
        /// <param name="col1_value">検索対象値１</param>
        /// <param name="col2_name">検索対象列２</param>
        /// <param name="col2_value">検索対象値２</param>
        /// <returns>結果</returns>
        public static CDBRowData GetCDBRowData(string table_name, string col1_name, string col1_value, string col2_name, string col2_value)
        {
            var table_data = GetTable(table_name);
            if (table_data.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_ROW_DATA;
            }

            // Both columns must match on the same row; because of the && the second column is only
            // read on rows whose first column matched.
            var element = table_data.Root.Elements(table_name).Where(rd => rd.Element(col1_name).Value == col1_value && rd.Element(col2_name).Value == col2_value).SingleOrDefault();
            if (element == null)
            {
                return EmptyData.EMPTY_CDB_ROW_DATA;
            }

            return new CDBRowData(element, table_name);
        }

        /// <summary>
        /// データテーブルから指定の範囲で列をさがす
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="col_name">検索対象列</param>
        /// <param name="col_value">検索対象値</param>
        /// <returns>結果</returns>
        public static CDBRowData GetCDBRowDataInRange(string table_name, string col_name, UInt32 col_value)
        {
            var table_data = GetTable(table_name);
            if (table_data.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_ROW_DATA;
            }

            // The walk below assumes rows are in ascending order of col_name, because it stops at
            // the first row whose value is not below col_value.
            var list = table_data.Root.Elements(table_name);

            XElement result_min = null;
            XElement result_max = null;
            foreach (var row in list)
            {
                // 範囲内より大きいは終了
                if (UInt32.Parse(row.Element(col_name).Value) < col_value)
                {
                    result_min = row;
                }
                else
                {
                    // Picks the last row below col_value, or this row when no earlier row was
                    // smaller. With rows 0, 10, 20: col_value 15 gives the 10 row, col_value 10
                    // gives the 0 row, and col_value 0 gives the 0 row.
                    result_max = (result_min == null ? row : result_min);

                    break;
                }
            }

            if (result_max == null)
            {
                // Reached when the table has no rows or every row is below col_value, for example
                // col_value 25 with rows 0, 10, 20.
                return EmptyData.EMPTY_CDB_ROW_DATA;
            }

            return new CDBRowData(result_max, table_name);
        }

        /// <summary>
        /// データテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="no">行番号(放送番号など)</param>
        /// <returns>結果</returns>
        public static CDBRowData GetCDBRowData(string table_name, UInt32 no)
        {
            // Widening to long keeps the full UInt32 range, so every value reaches the long
            // overload unchanged.
            return GetCDBRowData(table_name, (long)no);
        }

        /// <summary>
        /// データテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="no">行番号(放送番号など)</param>
        /// <returns>結果</returns>
        public static CDBRowData GetCDBRowData(string table_name, int no)
        {
            // intからのキャストしても動く。
            return GetCDBRowData(table_name, (long)no);
        }

        /// <summary>
        /// 取得したい列を指定し、CDBデータテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="id">行ID</param>
        /// <param name="result_col_name">取得する列</param>
        /// <returns>結果</returns>
        public static CDBData GetCDBData(string table_name, string id, string result_col_name)
        {
            // Tests the arguments before any table lookup, so an empty id or column name never
            // needs a loaded table.
            if (id.IsNullorEmpty() || result_col_name.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_DATA;
            }

            var table_data = GetTable(table_name);
            if (table_data.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_DATA;
            }

            var element = table_data.Descendants(table_name).Where(xe => xe.Attribute("id").Value == id).SingleOrDefault();
            if (element == null)
            {
                return EmptyData.EMPTY_CDB_DATA;
            }

            // A row without the requested column gives EMPTY_CDB_DATA, not an exception.
            var res_element = element.Element(result_col_name);
            if (res_element == null)
            {
                return EmptyData.EMPTY_CDB_DATA;
            }

            return new CDBData(res_element);
        }

        /// <summary>
        /// 取得したい列を指定し、CDBデータテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="no">行No</param>
        /// <param name="result_col_name">取得する列</param>
        /// <returns>結果</returns>
        public static CDBData GetCDBData(string table_name, UInt32 no, string result_col_name)
        {
            var table_data = GetTable(table_name);
            if (table_data.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_DATA;
            }

            // Same parse rules as the long row lookup: each row needs a numeric "no" attribute,
            // and duplicates make SingleOrDefault throw.
            var element = table_data.Descendants(table_name).Where(xe => UInt32.Parse(xe.Attribute("no").Value) == no).SingleOrDefault();
            if (element == null)
            {
                return EmptyData.EMPTY_CDB_DATA;
            }

            var res_element = element.Element(result_col_name);
            if (res_element == null)
            {
                return EmptyData.EMPTY_CDB_DATA;
            }

            return new CDBData(res_element);
        }

        /// <summary>
        /// 取得したい列を指定し、CDBデータテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="no">行No</param>
        /// <param name="col_name">取得する列</param>
        /// <returns>結果</returns>
        public static CDBData GetCDBData(string table_name, int no, string col_name)
        {
            // intからのキャストしても動く。
            return GetCDBData(table_name, (uint)no, col_name);
        }

        /// <summary>
        /// データテーブルから指定の行一致する行を検索する
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="col_name">検索対象列</param>
        /// <param name="col_value">検索対象値</param>
        /// <returns>結果</returns>
        public static CDBRowDataSet GetCDBRowDataSet(string table_name, string col_name, string col_value)
        {
            var table_data = GetTable(table_name);
            if (table_data.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_ROW_DATA_SET;
            }

            // ToList materializes every match; unlike the single-row lookups, duplicates are kept
            // and returned as a set instead of throwing.
            var element_list = table_data.Root.Elements(table_name).Where(rd => rd.Element(col_name).Value == col_value).ToList();

            if (element_list.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_ROW_DATA_SET;
            }

            return new CDBRowDataSet(element_list, table_name);
        }

        /// <summary>
        /// データテーブルから指定の行一致する行を検索する
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="col1_name">検索対象列１</param>
        /// <param name="col1_value">検索対象値１</param>
        /// <param name="col2_name">検索対象列２</param>
        /// <param name="col2_value">検索対象値２</param>
        /// <returns>結果</returns>
        public static CDBRowDataSet GetCDBRowDataSet(string table_name, string col1_name, string col1_value, string col2_name, string col2_value)
        {
            var table_data = GetTable(table_name);
            if (table_data.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_ROW_DATA_SET;
            }

            var element_list = table_data.Root.Elements(table_name).Where(rd => rd.Element(col1_name).Value == col1_value && rd.Element(col2_name).Value == col2_value).ToList();

            if (element_list.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_ROW_DATA_SET;
            }

            return new CDBRowDataSet(element_list, table_name);
        }

        /// <summary>
        /// 取得したい列を指定し、CDBデータテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">データテーブル名</param>
        /// <param name="col_name">取得する列</param>
        /// <param name="col_value">取得する列</param>
        /// <param name="result_col_name">結果として返す列</param>
        /// <returns>結果</returns>
        public static CDBData GetCDBData(string table_name, string col_name, string col_value, string result_col_name)
        {
            var row_data_set = GetCDBRowDataSet(table_name, col_name, col_value);
            if (row_data_set.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_DATA;
            }

            // The set is narrowed again with the same column and value through CDBRowDataSet, and
            // the result column is read only from the row it returns.
            var row_data = row_data_set.GetRowData(col_name, col_value);

            if (row_data.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_DATA;
            }

            return row_data.GetData(result_col_name);
        }

        /// <summary>
        /// データテーブルから指定の行を取得
        /// </summary>
        /// <param name="id">行ID</param>
        /// <param name="use_line_feed">改行処理するか</param>
        /// <returns>結果</returns>
        static string GetTextInIncludedRes(string id, bool use_line_feed = true)
        {
            // Looks the id up in the compiled resource strings for Res.Culture, which is separate
            // from Language_id.
            var txt = Res.ResourceManager.GetString(id, Res.Culture);

            if (txt.IsNullorEmpty())
            {
                LRLog.Format("failed to find id in client db.GetXElement()"
                            , "table name: {0}, id: {1}"
                            , "text"
                            , id);

                // A missing resource string is logged and the id itself is returned, so callers
                // still get a visible, non-empty string.
                return id;
            }

            // "//" in stored text marks a line break; with use_line_feed false it becomes a single
            // space instead.
            return txt.Replace("//", use_line_feed ? Environment.NewLine : " ");
        }

        /// <summary>
        /// データテーブルから指定の行を取得
        /// </summary>
        /// <param name="id">行ID</param>
        /// <param name="use_line_feed">改行処理するか</param>
        /// <returns>結果</returns>
        public static string GetText(string id, bool use_line_feed = true)
        {
            var text_db = GetTable("text");
            if (text_db.IsNullorEmpty())
            {
                // A missing "text" table gives "" here, and the resource fallback is not tried;
                // GetTextFormat treats this "" as failure.
                return "";
            }

            var row_data = text_db.Descendants("text").Where(xe => xe.Attribute("id").Value == id);

            // idが無い場合は同梱のデータを検索して返す。
            if (row_data == null)
            {
                return GetTextInIncludedRes(id, use_line_feed);
            }

            // FirstOrDefault takes the first row carrying the id, so duplicate ids do not throw
            // here as they do in the SingleOrDefault lookups.
            var text_data = row_data.FirstOrDefault();

            // idが無い場合は同梱のデータを検索して返す。
            if (text_data == null)
            {
                return GetTextInIncludedRes(id, use_line_feed);
            }

            // With Language_id "eng" this reads the "text_eng" child of the row.
            var res_element_name = "text_" + Instance.Language_id;

            var res_element = text_data.Element(res_element_name);
            if (res_element == null)
            {
                // Once a row is found, a missing or empty language column returns the id and does
                // not fall back to the compiled resources.
                return id;
            }

            var txt_res = res_element.Value;
            if (txt_res.IsNullorEmpty())
            {
                return id;
            }

            if (use_line_feed)
            {
                // Same "//" rule as the resource fallback, applied to table text.
                return txt_res.Replace("//", Environment.NewLine);
            }
            else
            {
                return txt_res.Replace("//", " ");
            }
        }

        /// <summary>
        /// フォーマット付きテキストを と書かれているテキストを で置き換えて取得する。
        /// </summary>
        /// <param name="id">検索対象ID</param>
        /// <param name="obj_params">置換パラメータ</param>
        /// <returns>作成した文字列</returns>
        public static string GetTextFormat(string id, params object[] obj_params)
        {
            var text_format = GetText(id);

            // Only an empty result is treated as failure; when GetText falls back to the id, the
            // id itself is passed to string.Format.
            if ("" == text_format)
            {
                return id;
            }

            try
            {
                // Placeholders are filled in order from obj_params; text "{0} / {1}" with a single
                // argument throws FormatException, which the catch turns into the id.
                return string.Format(text_format, obj_params);
            }

            catch (Exception)
            {
                return id;
            }
        }

        /// <summary>
        /// データテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">テーブル名</param>
        /// <param name="id">行ID</param>
        /// <param name="text_id">TextDataのIDを格納しているColumn名</param>
        /// <returns>結果</returns>
        public static string GetTextByTableColID(string table_name, string id, string text_id = "text_id")
        {
            // The row is found by its "id" attribute and the column named by text_id holds the key
            // into the "text" table, so two lookups are chained.
            var res = GetCDBData(table_name, id, text_id);
            // Compared with the shared empty instance, which is what every miss in GetCDBData
            // returns.
            if (EmptyData.EMPTY_CDB_DATA == res)
            {
                return "";
            }

            var text_id_str = res.ToText("");
            if (text_id_str.IsNullorEmpty())
            {
                return "";
            }

            return GetText(text_id_str);
        }

        /// <summary>
        /// データテーブルから指定の行を取得
        /// </summary>
        /// <param name="table_name">テーブル名</param>
        /// <param name="no">行No</param>
        /// <param name="text_id">TextDataのIDを格納しているColumn名</param>
        /// <returns>結果</returns>
        public static string GetTextByTableColNo(string table_name, int no, string text_id = "text_id")
        {
            // Goes through the int overload, so the row is matched on its "no" attribute after the
            // int is cast to uint.
            var res = GetCDBData(table_name, no, text_id);
            if (EmptyData.EMPTY_CDB_DATA == res)
            {
                return "";
            }

            var text_id_str = res.ToText("");
            if (text_id_str.IsNullorEmpty())
            {
                return "";
            }

            return GetText(text_id_str);
        }

        /// <summary>
        /// 範囲で検索した行からテキストを取得
        /// </summary>
        /// <param name="table_name">テーブル名</param>
        /// <param name="col_name">以下の値検索する列</param>
        /// <param name="col_value">以下の値</param>
        /// <returns>結果</returns>
        public static string GetTextByTableColDataInRange(string table_name, string col_name, uint col_value)
        {
            var res = GetCDBRowDataInRange(table_name, col_name, col_value);
            if (res.IsNullorEmpty())
            {
                return "";
            }

            // The column is fixed to "text_id" here; only the search column can be chosen.
            var text_id_str = res.GetData("text_id");
            if (text_id_str.IsNullorEmpty())
            {
                return "";
            }

            // The range rules of GetCDBRowDataInRange decide which row's text is returned, so an
            // exact match yields the text of the row before it.
            return GetText(text_id_str.ToText(""));
        }

        /// <summary>
        /// 国名取得
        /// </summary>
        /// <param name="country_code">国コード</param>
        /// <returns>国名文字列</returns>
        public static string GetCountryName(int country_code)
        {
            // Zero and negative codes give "" without touching the table.
            if (0 >= country_code)
            {
                return "";
            }

            var prop_txt = "text_" + Instance.Language_id;

            // 指定番目を取得
            var data = GetCDBData("country", country_code, prop_txt);
            if (data.IsNullorEmpty())
            {
                // A missing row or column returns the code as digits, so 81 with no matching row
                // gives "81".
                return country_code.ToString();
            }

            return data.ToText("");
        }

        /// <summary>
        /// 定数を取得
        /// </summary>
        /// <param name="id">定数データID</param>
        /// <returns>定数</returns>
        public static CDBData GetConstantData(string id)
        {
            // Constant rows are found by their "id" attribute and the value is read from their
            // "data" column; misses give EMPTY_CDB_DATA.
            return GetCDBData("constant", id, "data");
        }

        /// <summary>
        /// 会社名を取得
        /// </summary>
        /// <param name="company_id">会社IDを指定</param>
        /// <returns>会社名</returns>
        public static string GetCompanyNameByComID(long company_id)
        {
            if (0 >= company_id)
            {
                return "";
            }

            // Goes through the long overload, so company rows are matched on their "no" attribute,
            // and only positive ids reach this line.
            var row_data = GetCDBRowData("company", company_id);
            if (row_data.IsNullorEmpty())
            {
                return "";
            }

            var prop_txt = "name_" + Instance.Language_id;
            // Reads the per-language name column, for example "name_jpn"; unlike GetCountryName,
            // every miss here gives "" rather than the number.
            var data = row_data.GetData(prop_txt);
            if (data.IsNullorEmpty())
            {
                return "";
            }

            return data.ToText("");
        }
    }
}
