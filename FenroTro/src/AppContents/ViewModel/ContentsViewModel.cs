/*
 * Builds lookup and state for three screens: a dictionary that maps typed search strings to a
 * company number and product type, the settings screen's bindings and commands, and the counters
 * that limit ad prompts and ad displays during a cooking timer. SearchWordChecker must have
 * SetData called before GetSearchWordCheckerData can return anything but the empty entry. SetData
 * fills the table from fixed generic words and from the company rows in ClientDB.
 * SettingsViewModel reads labels and language state in InitializeAsync, and its commands later
 * compare against them. AdViewChecker keeps counts that InitAdViewCountData clears by timer mode,
 * and its Check methods only act while those counts are under their LRConst limits.
 */
using FenroTro.AppContents.Common;
using FenroTro.AppContents.ViewModel.Base;
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Systems;
using System.Collections.Generic;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenroTro.AppContents.ViewModel
{
    /// <summary>
    /// The value stored for each search word. A company number of 0 marks the generic words added
    /// by SetCommonSearchData.
    /// </summary>
    public class SearchWordCheckerData
    {
        public uint Company_no { get; set; }
        public RamenProductType Product_type { get; set; }

        /// <summary>
        /// The type defaults to NONE, which is what a bare company name maps to.
        /// </summary>
        public SearchWordCheckerData( uint company_no, RamenProductType type = RamenProductType.NONE)
        {
            Company_no = company_no;
            Product_type = type;
        }
    }

    public class SearchWordChecker
    {
        /// <summary>
        /// Keys use the default string comparer, so a lookup must match a whole key exactly and
        /// with the same case.
        /// </summary>
        public Dictionary<string, SearchWordCheckerData> Dic_search_checker_data { get; private set; }

        //============ methods

        public SearchWordChecker()
        {
            Dic_search_checker_data = new Dictionary<string, SearchWordCheckerData>();
        }

        /// <summary>
        /// An unknown word and a null or empty word both give the shared EmptyData entry. Company
        /// keys are stored lowercased, so a query for "Abc ramen" only finds "abc ramen" if the
        /// caller lowers it first.
        /// </summary>
        public SearchWordCheckerData GetSearchWordCheckerData( string search_word)
        {
            if (search_word.IsNullorEmpty())
                return EmptyData.EMPTY_SEARCH_WORD_CHECKER_DATA;

            if (!Dic_search_checker_data.TryGetValue(search_word, out SearchWordCheckerData search_checker_data))
                return EmptyData.EMPTY_SEARCH_WORD_CHECKER_DATA;

            return search_checker_data;
        }

        public void SetData()
        {
            // Clearing first means each call rebuilds the table from current data and drops stale
            // keys. Because AddSearchCheckerData keeps the first value for a key, the generic
            // words win any collision, and each company wins over those added after it.
            Dic_search_checker_data.Clear();

            SetCommonSearchData();

            SetCompanySearchData(RamenCompanyNo.NISSIN);
            SetCompanySearchData(RamenCompanyNo.TOYO_SUISAN);
            SetCompanySearchData(RamenCompanyNo.SANYO);
            SetCompanySearchData(RamenCompanyNo.MYOJO);
            SetCompanySearchData(RamenCompanyNo.ACE_COOK);
        }

        //---------- private methods

        private void SetCommonSearchData()
        {
            StringBuilder sb = new StringBuilder();

            // Company number 0 ties these words to no company; only the product type is
            // meaningful.
            uint company_no = 0;

            SearchWordCheckerData search_word_checker_data = new SearchWordCheckerData(company_no, RamenProductType.RAMEN);
            // With an empty prefix, MakeSearchWord returns the suffix unchanged, so each key here
            // is just the word itself.
            AddSearchCheckerData(MakeSearchWord( sb, "", "袋麺"), search_word_checker_data);
            AddSearchCheckerData(MakeSearchWord( sb, "", "bag"), search_word_checker_data);
            AddSearchCheckerData(MakeSearchWord( sb, "", "bag ramen"), search_word_checker_data);
            AddSearchCheckerData(MakeSearchWord( sb, "", "bagged ramen"), search_word_checker_data);

            // One data instance is shared by every key added until the next assignment, so all
            // these words point at the same object.
            search_word_checker_data = new SearchWordCheckerData(company_no, RamenProductType.CUP_RAMEN);
            AddSearchCheckerData(MakeSearchWord( sb, "", "カップラーメン"), search_word_checker_data);
            AddSearchCheckerData(MakeSearchWord( sb, "", "カップ"), search_word_checker_data);
            AddSearchCheckerData(MakeSearchWord( sb, "", "bowl"), search_word_checker_data);
            AddSearchCheckerData(MakeSearchWord( sb, "", "cup"), search_word_checker_data);
            AddSearchCheckerData(MakeSearchWord( sb, "", "cup ramen"), search_word_checker_data);
        }

        private void SetCompanySearchData(uint company_no)
        {
            // When the company has no row, no words are added for that company number.
            CDBRowData db_row_data_company = ClientDB.GetCDBRowData("company", company_no);
            if (db_row_data_company.IsNullorEmpty())
                return;

            //企業名 日本語名 設定
            string column_comp_name = "name_jpn";
            // Each of the four name columns that holds data produces a full set of variants. If
            // two columns hold the same text, the second set is made of duplicates, which are only
            // logged.
            CDBData db_data_comp_name = db_row_data_company.GetData(column_comp_name);
            if (!db_data_comp_name.IsNullorEmpty())
                SetRamenAndCompanySearchData( company_no, db_data_comp_name.ToText( "") );

            //企業名 英語名 設定
            column_comp_name = "name_eng";
            db_data_comp_name = db_row_data_company.GetData(column_comp_name);
            if (!db_data_comp_name.IsNullorEmpty())
                SetRamenAndCompanySearchData( company_no, db_data_comp_name.ToText(""));

            //企業略称名 日本語名 設定
            column_comp_name = "abbreviation_name_jpn";
            db_data_comp_name = db_row_data_company.GetData(column_comp_name);
            if (!db_data_comp_name.IsNullorEmpty())
                SetRamenAndCompanySearchData( company_no, db_data_comp_name.ToText(""));

            //企業略称名 英語名 設定
            column_comp_name = "abbreviation_name_eng";
            db_data_comp_name = db_row_data_company.GetData(column_comp_name);
            if (!db_data_comp_name.IsNullorEmpty())
                SetRamenAndCompanySearchData( company_no, db_data_comp_name.ToText(""));
        }

        private void SetRamenAndCompanySearchData( uint company_no, string company_name)
        {
            // Nothing is added unless Util.CheckCompanyNo accepts the number.
            if (!Util.CheckCompanyNo(company_no))
                return;

            if (company_name.IsNullorEmpty())
                return;

            // ここからは、サーチする用の文字列なので、スペース入れたりめっちゃ気にしている

            StringBuilder sb = new StringBuilder();

            // 会社名を小文字にして検索
            string company_name_sub = company_name.ToLower();

            // The bare name and its ramen forms map to type NONE, which marks the company only and
            // not a product type.
            SearchWordCheckerData search_word_checker_data = new SearchWordCheckerData(company_no, RamenProductType.NONE);

            // The name is lowered with the current culture; Latin letters change case, while kana
            // and kanji stay the same.
            AddSearchCheckerData(company_name_sub, search_word_checker_data);
            // Each suffix is registered both joined and with a leading space. For a name "abc",
            // this gives "abcramen" and "abc ramen", and both map to the same entry.
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, "ラーメン"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " ラーメン"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, "ramen"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " ramen"), search_word_checker_data);

            // The cup words map to CUP_RAMEN for this company. For example, "abc cup" returns this
            // company's number together with CUP_RAMEN.
            search_word_checker_data = new SearchWordCheckerData(company_no, RamenProductType.CUP_RAMEN);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, "カップラーメン"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " カップラーメン"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, "カップ"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " カップ"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, "cup"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " cup"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, "cup ramen"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " cup ramen"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, "bowl"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " bowl"), search_word_checker_data);

            // The English bag words are registered only in their spaced form, so "abc bag" matches
            // but "abcbag" does not.
            search_word_checker_data = new SearchWordCheckerData(company_no, RamenProductType.RAMEN);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, "袋麺"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " 袋麺"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, "袋"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " 袋"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " bag"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " bag ramen"), search_word_checker_data);
            AddSearchCheckerData( MakeSearchWord( sb, company_name_sub, " bagged ramen"), search_word_checker_data);
        }

        /// <summary>
        /// The caller's builder is cleared on each call so the previous key does not carry over. A
        /// null builder gives "", and AppendFormat writes a null part as empty.
        /// </summary>
        private string MakeSearchWord( StringBuilder sb, string param_1, string param_2)
        {
            if (null == sb)
                return "";

            sb.Clear();

            sb.AppendFormat("{0}{1}", param_1, param_2);

            return sb.ToString();
        }


        /// <summary>
        /// The first value stored for a key is kept. A repeated key is logged instead of passed to
        /// Add, which would throw on a duplicate.
        /// </summary>
        private void AddSearchCheckerData( string key, SearchWordCheckerData data)
        {
            if ( Dic_search_checker_data.ContainsKey(key) )
            {
                LRLog.Format("already key ( {0} ) in SearchWordChecker.AddSearchCheckerData()", key);
            }
            else
            {
                Dic_search_checker_data.Add( key, data);
            }
        }
    }


    /// <summary>
    /// Binds the settings screen: the language radio buttons, the client version label, and the
    /// close, reset-favorites and share commands, each guarded by Is_busy.
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {
        // radiobtnの文字値（日本語と英語）
        private string _str_radio_btn_content_jpn = null;
        /// <summary>
        /// These localized labels are loaded in InitializeAsync. The radio button content is
        /// compared against them to tell which language was picked.
        /// </summary>
        private string _str_radio_btn_content_eng = null;

        //---------
        // バインディング用フィールド

        private bool _is_select_japan_language = false;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value does not
        /// change. The cancel path uses this to push the saved language back to the radio buttons.
        /// </summary>
        public bool Is_select_japan_language { get { return _is_select_japan_language; } set { _is_select_japan_language = value;OnPropertyChanged(nameof(Is_select_japan_language)); } }

        private string _client_version;
        public string Client_version { get { return _client_version; } set { _client_version = value;OnPropertyChanged(nameof(Client_version)); } }

        //============ Constructor

        public SettingsViewModel()
        {
            Init();
        }

        private void Init()
        {

        }

        /// <summary>
        /// The base task is started first. The labels and flags are then set synchronously before
        /// that task is returned.
        /// </summary>
        public override System.Threading.Tasks.Task InitializeAsync(object navigation_data)
        {
            System.Threading.Tasks.Task task = base.InitializeAsync(navigation_data);

            //----------
            // ここに初期化処理を書く

            _str_radio_btn_content_jpn = ClientDB.GetText("TXT_ID_JAPANESE");
            _str_radio_btn_content_eng = ClientDB.GetText("TXT_ID_ENGLISH");

            // The initial radio selection follows the language currently in effect.
            Is_select_japan_language = Util.IsJapanLanguage();

            Client_version = Config.Get.Client_version;

            return task;
        }

        //---------------------------------
        //シーンの外観と無色が出るときに呼ばれる
        //非同期メソッド呼出し（返事を待ない処理の場合はawaitしない）

        public override System.Threading.Tasks.Task<bool> OnViewAppearingAsync(VisualElement view, bool is_set_subscribe_mc)
        {
            // The base call is always given true, whatever value the caller passed. Reading Result
            // waits for the base task to finish before the same task is returned.
            System.Threading.Tasks.Task<bool> task_result = base.OnViewAppearingAsync(view, true);

            bool _ = task_result.Result;


            return task_result;
        }

        public override System.Threading.Tasks.Task<bool> OnViewDisappearingAsync(VisualElement view)
        {
            System.Threading.Tasks.Task<bool> task_result = base.OnViewDisappearingAsync(view);

            bool _ = task_result.Result;

            return task_result;
        }

        /// <summary>
        /// メッセージセンター購読設定
        /// </summary>
        protected override void SubscribeMC(MCSubscribeType type)
        {
        }

        //============ Commands

        public System.Windows.Input.ICommand BTCommandClose => new AsyncCommand(ProcessBTCmdClose);
        /// <summary>
        /// Each read of one of these properties creates a new AsyncCommand instance.
        /// </summary>
        public System.Windows.Input.ICommand OnLanguageRadioButtonChecked => new AsyncCommand(ProcessOnLanguageRadioButtonChecked);
        public System.Windows.Input.ICommand BTCommandResetMyFavorites => new AsyncCommand(ProcessBTCmdResetMyFavorites);
        public System.Windows.Input.ICommand BTCommandShareApp => new AsyncCommand(ProcessBTCmdShareApp);

        //---------------------------------
        // 通常ボタン コマンド

        private async System.Threading.Tasks.Task ProcessBTCmdClose()
        {
            //戻る
            if (Is_busy)
                return;

            // The busy flag makes a second tap a no-op until the navigation back has completed.
            Is_busy = true;

            //---------
            // ナビゲーション前後に処理を記載する

            //前ページへ戻る
            await UISys.Get.NavigateBackAsync();

            Is_busy = false;
        }

        /// <summary>
        /// 言語設定ラジオボタンチェンジイベント
        /// </summary>
        private async System.Threading.Tasks.Task ProcessOnLanguageRadioButtonChecked( object obj_button_content)
        {
            // Only string content is handled, since that content is what gets compared against the
            // stored labels.
            if ( !( obj_button_content is string str_button_content))
                return;

            //--------
            // 選択された言語が何かチェック

            string language_id;

            //--------
            // 現在の言語状態って、日本語？それとも、英語？

            //日本語選択された時
            if (str_button_content == this._str_radio_btn_content_jpn)
            {
                //状況は、日本語なのに、日本語が再度選択された場合は、
                if (CommonLocalInfo.Get.Language_in_settings == "jpn")
                    return;

                // Choosing the language already saved in settings returns early, so no popup
                // appears.
                language_id = "jpn";
            }
            //英語選択された時
            else if (str_button_content == this._str_radio_btn_content_eng)
            {
                //状況は、英語なのに、英語が再度選択された場合は、
                if (CommonLocalInfo.Get.Language_in_settings == "eng")
                    return;

                language_id = "eng";
            }
            else
            {
                // Content that matches neither label does nothing.
                return;
            }

            // The confirmation popup calls back with the pressed button as an int. The save and
            // the language change happen only inside that callback.
            await UISys.Get.ShowPopupMSGTwoBtnAsync(ClientDB.GetText("TXT_ID_M_Q_CHANGE_LANGUAGE"), (param) => {
                switch ((PopupUIButtonType)param)
                {
                    case PopupUIButtonType.CONFIRM:
                        {
                            // ChangeLanguage runs only when the save reports success, so a failed
                            // save leaves the app language as it is.
                            bool ret_save = CommonLocalInfo.Get.SaveLanguageInSettings(language_id);
                            if (ret_save == true)
                            {
                                AppLogicSystems.Cur_app.ChangeLanguage();
                            }
                        }
                        break;
                    // On cancel, the binding is set again from the saved language, so the radio
                    // button returns to the previous choice.
                    case PopupUIButtonType.CANCEL:
                        {
                            // キャンセルされた時は、元の選択に戻す
                            Is_select_japan_language = Util.IsJapanLanguage();
                        }
                        break;
                }
            } );
        }

        /// <summary>
        /// Clears every favorite after a confirmation popup and sends the delete command to the
        /// server.
        /// </summary>
        private async System.Threading.Tasks.Task ProcessBTCmdResetMyFavorites()
        {
            if (Is_busy)
                return;

            Is_busy = true;

            //-------------
            // サーバーにcashしているので、
            // ここではdeleteするだけ

            // お気に入り数ゼロだった時はpopupをOK押させて、そのまま抜ける
            if (UserLocalData.Get.Hashset_favorites_ramen.Count <= 0)
            {
                // With no favorites, the busy flag is cleared, a one-button message is shown
                // without awaiting it, and no confirmation is asked.
                Is_busy = false;

                UISys.Get.ShowPopupMSGOneBtnAsync(ClientDB.GetText("TXT_ID_M_INITIALIZED_MY_FAVORITES"));

                return;
            }

            // On confirm, the favorites set is passed to Util.TMCSendByCMD before
            // DelMyAllFavoritesRamen runs, so the call receives the set while it still has
            // entries.
            await UISys.Get.ShowPopupMSGTwoBtnAsync(ClientDB.GetText("TXT_ID_M_Q_RESET_MY_FAVORITES"), (param) => {
                if ((int)PopupUIButtonType.CONFIRM == param)
                {
                    // 明示的にすべて初期化するので、キャッシュをサーバーに送る
                    Util.TMCSendByCMD(UserLocalData.Get.Hashset_favorites_ramen, ClassCmdID.DEL_MY_ALL_FAVORITE_RAMEN);
                    UserLocalData.Get.DelMyAllFavoritesRamen();
                }
            } );

            // The flag is cleared only after the popup task completes, whichever button was
            // pressed.
            Is_busy = false;
        }

        private async System.Threading.Tasks.Task ProcessBTCmdShareApp()
        {
            //アプリのシェア
            if (Is_busy)
                return;

            Is_busy = true;

            //------------
            // ここでアプリのシェア処理を書く

            string site_url = Util.GetAppDownloadURL();
            // When no download URL is available, nothing is shared and the flag is cleared.
            if ( site_url.IsNullorEmpty() )
            {
                Is_busy = false;

                return;
            }

            //https://docs.microsoft.com/ja-jp/xamarin/essentials/share?context=xamarin%2Fxamarin-forms&tabs=android
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = site_url,
                Title = ClientDB.GetText("TXT_ID_M_SHARE_LIKE_RAMEN_APP")
            });

            // Reached after the platform share sheet returns, which re-enables the command.
            Is_busy = false;
        }
    }

    /// <summary>
    /// Keeps the per-timer-session counts that cap how often the ad offer popup and the ads
    /// themselves can appear.
    /// </summary>
    public class AdViewChecker
    {
        /// <summary>
        /// タイマー観戦中に広告を見るか設定
        /// </summary>
        public bool Can_view_ad_during_timer { get; private set; }

        /// <summary>
        /// 広告見ますかってリクエスト数を取得
        /// </summary>
        public int Ad_view_request_count { get; private set; }

        /// <summary>
        /// 広告表示数
        /// （１回表示したら、次回までは変更しない仕様にする
        /// </summary>
        public int Ad_view_count { get; private set; }


        //------------
        //  ここからメソッド

        public void InitAdViewCountData( TimerViewUIMode ui_mode)
        {
            // RESET clears only the display count, so an offer already made in this session is not
            // repeated. FINISH clears both counts. Any other mode leaves the counts unchanged.
            switch (ui_mode)
            {
                case TimerViewUIMode.RESET:
                    Ad_view_count = 0;
                    break;
                case TimerViewUIMode.FINISH:
                    Ad_view_request_count = 0;
                    Ad_view_count = 0;
                    break;
            }
        }

        /// <summary>
        /// 広告見ますか会設定
        /// </summary>
        public void SetCanViewAdDuringTimer( int total_cook_time)
        {
            // When the config flag is off, the offer is disabled whatever the cook time is.
            if ( !Config.Get.Is_use_ad_req_popup)
            {
                //ここ重要
                Can_view_ad_during_timer = false;

                return;
            }

            if ( Config.Get.Is_release)
            {
                // Release builds use the LRConst threshold, and other builds use 60 in the units
                // of total_cook_time. For example, in a non-release build 59 gives false and 60
                // gives true.
                Can_view_ad_during_timer = ( LRConst.MIN_AD_TIME_FOR_AD_REQUEST_POPUP <= total_cook_time);
            }
            else
            {
                Can_view_ad_during_timer = (60 <= total_cook_time);
            }
        }

        /// <summary>
        /// 広告見ますかって、リクエスト
        ///
        /// 広告動画を１回しか表示しない仕様。（リクエスト数で）した
        /// タイマー観戦開始時からタイマー終了まで１回のみ表示する仕様にする
        /// 1回表示した後は、timer開始前から表示できる。（リセットするまで　再起動したら表示できる
        /// 再起動ならず、普通にホームに戻ってきたらカウント数増えるようにしないと
        /// </summary>
        public void CheckAndShowAdViewRequestPopup()
        {
            // １回表示したら以降表示しない
            if ( !Can_view_ad_during_timer ||
                LRConst.AD_REQUEST_POPUP_COUNT_DURING_TIMER <= Ad_view_request_count)
                return;

            // 広告リクエスト数　1 増加
            Ad_view_request_count ++;

            // The request count has already gone up at this point, so an ad that is not ready
            // still uses up this session's offer.
            if (!Util.IsReadyRewardedAdByAdMob())
                return;

            var popup_data = new PopupMSGData( ClientDB.GetText("TXT_ID_M_REQUEST_REWARD_AD"),
                                                                    PopupMSGType.BUTTON_TWO,
                                                                    (param) => {
                                                                        // CONFIRM is taken as the "see ad" button, and
                                                                        // only then is the rewarded ad shown.
                                                                        if ((int)PopupUIButtonType.CONFIRM == param)
                                                                        {
                                                                            CheckAndShowRewardedAdInAdMob();
                                                                        }
                                                                    },
                                                                    15,
                                                                    ClientDB.GetText( "TXT_ID_SEE_AD"),
                                                                    ClientDB.GetText( "TXT_ID_NO") );

            // The popup is shown without being awaited, so this method returns before the user
            // chooses.
            UISys.Get.ShowPopupMSGAsync( popup_data );
        }

        public void CheckAndShowInterstitialAdInAdMob()
        {
            // The interstitial counts toward the display limit as soon as it is requested.
            if (LRConst.VIEW_AD_COUNT_DURING_TIMER <= Ad_view_count)
                return;

            // 広告表示数　1 増加
            Ad_view_count ++;

            Util.ShowInterstitialAdByAdMob();
        }

        public void CheckAndShowRewardedAdInAdMob()
        {
            // The count is not increased here. It goes up only in ReceiveRewardInRewardAD, when
            // the reward arrives.
            if (LRConst.VIEW_AD_COUNT_DURING_TIMER <= Ad_view_count)
                return;

            // The rewarded ad is shown without changing the count.
            Util.ShowRewardedAdByAdMob();
        }

        public void ReceiveRewardInRewardAD()
        {
            // The count rises only when a reward arrives and stays capped at the same limit as the
            // other display paths.
            if (LRConst.VIEW_AD_COUNT_DURING_TIMER <= Ad_view_count)
                return;

            // 広告表示数　1 増加
            Ad_view_count ++;
        }
    }
}
