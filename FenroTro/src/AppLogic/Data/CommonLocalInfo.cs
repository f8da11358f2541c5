using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Systems;
using System;
using System.Globalization;

namespace FenroTro.AppLogic.Data
{
    /// <summary>
    /// ##class public 
    ///    (共通ローカル情報格納) CommonLocalInfo (共通ローカル情報格納処理)
    /// </summary>
    public class CommonLocalInfo : LocalData
    {
        /// <summary>
        /// Every key this class passes to LocalData gets this prefix, which keeps its entries apart
        /// from those of other LocalData subclasses.
        /// </summary>
        private const string PREFIX_COMMON_LOCAL_DATA = "_cld_";

        /// <summary>
        /// ##prop Common_local_info{public } ((共通ローカル情報格納) 共通ローカル情報格納インスタンス)
        ///    共通ローカル情報格納インスタンス プロパティ
        /// </summary>
        public static CommonLocalInfo Get { get { return InfoSys.Common_local_info; } }

        /// <summary>
        /// Holds only "jpn" or "eng" once SetLanguageData has run. It stays "" until PreInit or
        /// LoadLanguageInSettings.
        /// </summary>
        public string Language_in_settings { get; private set; } = "";
        /// <summary>
        /// Stays null until a language has been loaded or saved.
        /// </summary>
        public CultureInfo Culture_info { get; private set; }

        /// <summary>
        /// ##fc public
        ///    (多言語対応事前) PreInit (多言語の事前セット)
        /// </summary>
        public bool PreInit()
        {
            // Must run before anything reads Culture_info or Language_in_settings, which start as
            // null and "" respectively.
            LoadLanguageInSettings();
            return true;
        }

        /// <summary>
        /// ##fc public
        ///    (初期化) Init (共通ローカル情報格納機初期化処理)
        ///    [
        ///      @return [bool] (初期化OK/NG)
        ///    ] 
        /// </summary>
        public bool Init()
        {
            return true;
        }

        /// <summary>
        /// ##fc public
        ///    (シャットダウン) ShutDown (共通ローカル情報格納機シャットダウン処理)
        /// </summary>
        public void ShutDown()
        {
        }

        /// <summary>
        /// A null or empty key maps to "". For example, "language_in_settings" becomes
        /// "_cld_language_in_settings_".
        /// </summary>
        protected override string MakeKey(string key)
        {
            if(key.IsNullorEmpty())
            {
                return "";
            }
            return PREFIX_COMMON_LOCAL_DATA + key + "_";
        }

        /// <summary>
        /// ##fc public
        ///    (ローカル素データ取得) GetObjData (ローカルストレージからのObjectでのデータ取得案内);
        ///    [
        ///      @param key[string] (取得キー)
        ///      @return [object] (取得実績。なかったら default(object) を返す)
        ///    ] 
        /// </summary>
        public new object GetObjData(string key)
        {
            return base.GetObjData(key);
        }

        /// <summary>
        /// ##fc public
        ///    (ローカル素データ設定) SaveObjData (ローカルストレージへのObjectでのデータ書き込み案内)
        ///    [
        ///      @param key[string] (キー)
        ///      @param data[object] (保存データ)
        ///      @param is_auto_save[bool] (自動保存モード＊デフォルト：自動保存モード)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public new bool SaveObjData(string key, object data, bool is_auto_save = true)
        {
            return base.SaveObjData(key, data, is_auto_save);
        }

        /// <summary>
        /// ##fc public
        ///    (ローカルデータ取得) GetData＜T＞ (ローカルストレージへのデータ取得案内)
        ///    [
        ///      @param key[string] (取得キー)
        ///      @param default_data[T] (取得できなかった場合のデフォルト値)
        ///      @return [T] (取得実績。なかったらdefault_dataを返す)
        ///    ] 
        /// </summary>
        public new T GetData<T>(string key, T default_data = default)
        {
            return base.GetData<T>(key, default_data);
        }

        /// <summary>
        /// ##fc public
        ///    (ローカルデータ保存) SaveData＜T＞ (ローカルストレージへのデータ保存案内)
        ///    [
        ///      @param key[string] (取得キー)
        ///      @param data[T] (保存データ)
        ///      @return [bool] (OK/NG)
        ///    ] 
        /// </summary>
        public new bool SaveData<T>(string key, T data, bool is_auto_save = true)
        {
            return base.SaveData<T>(key, data, is_auto_save);
        }

        /// <summary>
        /// ##fc public
        ///    (ローカルデータ保存) DelData (ローカルストレージへのデータ削除案内)
        ///    [
        ///      @param key[string] (取得キー)
        ///      @param is_auto_save[bool] (自動保存モード＊デフォルト：自動保存モード)
        ///    ] 
        /// </summary>
        public new void DelData(string key, bool is_auto_save = true)
        {
            base.DelData(key, is_auto_save);
        }



        /// <summary>
        /// ##fc public
        ///    (ローカルストリージから言語設定を読みこみ) LoadLanguageInSettings (ローカルストリージから言語設定を読みこみ)
        /// </summary>
        public void LoadLanguageInSettings()
        {
            // On first run nothing is saved, so the default comes from the device culture: exactly
            // "ja-JP" gives "jpn", and anything else, "ja" included, gives "eng".
            String language_id = GetData<string>("language_in_settings", "");
            if (language_id.IsNullorEmpty())
            {
                if(CultureInfo.CurrentCulture.Name == "ja-JP")
                {
                    language_id = "jpn";
                }
                else
                {
                    language_id = "eng";
                }
                // Forced so the derived default is written even though it may equal
                // Language_in_settings. Later loads then read the stored choice instead of the
                // device culture.
                SaveLanguageInSettings(language_id, true);
            }
            SetLanguageData(language_id);
        }

        private void SetLanguageData(string str_language_id)
        {
            // Any id other than "jpn" is normalized to "eng" with en-US. The stored value can
            // therefore never be an unknown id.
            if(str_language_id == "jpn")
            {
                Culture_info = CultureInfo.GetCultureInfo("ja-JP");
                Language_in_settings = str_language_id;
            }
            else
            {
                Culture_info = CultureInfo.GetCultureInfo("en-US");
                Language_in_settings = "eng";
            }
        }

        /// <summary>
        /// ##fc public
        ///    (ローカルストリージへ言語設定を書きこみ) SaveLanguageInSettings (ローカルストリージへ言語設定を書きこみ)
        /// </summary>
        public bool SaveLanguageInSettings(String language_id, bool is_force = false)
        {
            if(language_id.IsNullorEmpty())
            {
                return false;
            }
            // Compared before normalization, so an unknown id such as "fra" never matches and is
            // always saved as "eng".
            if(Language_in_settings == language_id && is_force == false)
            {
                return true;
            }
            if(language_id != "jpn")
            {
                language_id = "eng";
            }
            // Updates the in-memory language before ClientDB.LoadLanguageId runs and before the
            // value is persisted. The persisted id is the normalized one.
            SetLanguageData(language_id);
            ClientDB.LoadLanguageId();
            return SaveData<string>("language_in_settings", language_id);
        }
    }
}
