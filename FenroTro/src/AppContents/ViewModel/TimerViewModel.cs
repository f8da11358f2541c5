/*
 * Cooking-timer screen for one ramen, chosen by the uint passed to InitializeAsync. On appearance,
 * the ramen row is read from ClientDB to fill the name, water, cooking time and description, and
 * the first appearance moves the timer to READY. SetTimerViewUI is a state machine over NONE,
 * READY, START, PAUSE, RESET and FINISH, driven by the button commands. The LRTimer set up in Init
 * calls CallBackCookingTimer, which subtracts elapsed wall-clock time from the remaining span and
 * switches to FINISH at zero. Static message-center handlers schedule a local notification on
 * sleep and cancel it on resume. They also pass rewarded-ad and completion-popup commands on to
 * AdViewChecker and the popup.
 */
using FenroTro.AppLogic.Common;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using FenroTro.Services;
using FenroTro.AppContents.ViewModel.Base;
using FenroTro.AppContents.Common;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Systems;
using Plugin.SimpleAudioPlayer;
using FenroTro.AppContents.Model;

namespace FenroTro.AppContents.ViewModel
{
    public class TimerViewModel : BaseViewModel
    {
        public string Icon_url{ get => _icon_url; set { _icon_url = value; OnPropertyChanged(nameof(Icon_url)); } }
        public string Ramen_name {get => _ramen_name; set { _ramen_name = value; OnPropertyChanged(nameof(Ramen_name)); } }
        public string Company_name { get => _company_name; set { _company_name = value; OnPropertyChanged(nameof(Company_name)); } }
        public string Water_icon_img { get => _water_icon_img; set { _water_icon_img = value; OnPropertyChanged(nameof(Water_icon_img)); } }
        public string Str_water_amount { get => _str_water_amount; set { _str_water_amount = value; OnPropertyChanged(nameof(Str_water_amount)); } }
        public string Cooking_time_icon { get => _cooking_time_icon; set { _cooking_time_icon = value; OnPropertyChanged(nameof(Cooking_time_icon)); } }
        public string Str_cooking_time { get => _str_cooking_time; set { _str_cooking_time = value; OnPropertyChanged(nameof(Str_cooking_time)); } }
        public string Cooking_time_remaining { get => _cooking_time_remaining; set { _cooking_time_remaining = value; OnPropertyChanged(nameof(Cooking_time_remaining)); } }
        public string Cooking_desc { get => _cooking_desc; set { _cooking_desc = value; OnPropertyChanged(nameof(Cooking_desc)); } }
        public bool Is_enable_reset { get => _is_enable_reset; set { _is_enable_reset = value; OnPropertyChanged(nameof(Is_enable_reset)); } }
        public bool Is_start_timer { get => _is_start_timer; set { _is_start_timer = value; OnPropertyChanged(nameof(Is_start_timer)); } }
        public bool Is_enable_start { get => _is_enable_start; set { _is_enable_start = value; OnPropertyChanged(nameof(Is_enable_start)); } }
        public bool Is_visible_water_amount_ui { get => _is_visible_water_amount_ui; set { _is_visible_water_amount_ui = value; OnPropertyChanged(nameof(Is_visible_water_amount_ui)); } }
        public string Ad_mob_unit_id { get => _ad_mob_unit_id; set { _ad_mob_unit_id = value; OnPropertyChanged(nameof( Ad_mob_unit_id)); } }

        private string _icon_url = "";
        private string _ramen_name = "";
        private string _company_name = "";
        private string _water_icon_img = "";
        private string _str_water_amount = "";
        private string _cooking_time_icon = "";
        private string _str_cooking_time = "";
        private string _cooking_time_remaining = "";
        private string _cooking_desc = "";
        private string _ad_mob_unit_id = "";

        /// <summary>
        /// Total countdown in seconds. It is 180 until SetRamenTimerViewUI loads the row's
        /// cooking_time or a default.
        /// </summary>
        private int _total_cooking_time = 180;
        /// <summary>
        /// Format taking minutes, seconds and hundredths. Init replaces it with the localized
        /// TXT_ID_F_COOKING_TIMER text, which receives the same three arguments.
        /// </summary>
        private string _str_format_cooking_time_remaining = "{0:D2}:{1:D2}.{2:D2}";
        /// <summary>
        /// Tick interval. UpdateCookingTime also ignores any gap below this, so the display changes
        /// at most every 25 ms.
        /// </summary>
        private readonly TimeSpan _cooking_time_interval_span = TimeSpan.FromSeconds(0.025); // 25ms
        /// <summary>
        /// Remaining time, counted down by UpdateCookingTime and restored to the full total by
        /// ResetRamenTimer.
        /// </summary>
        private TimeSpan _cooking_time_span;
        /// <summary>
        /// Time of day at the last counted tick; Zero means no tick has been recorded since START
        /// or a reset.
        /// </summary>
        private TimeSpan _last_updated_time_span = TimeSpan.Zero;

        /// <summary>
        /// Current timer mode; it stays NONE until the first accepted appearance moves it to READY.
        /// </summary>
        private TimerViewUIMode _ui_mode;

        private bool _is_enable_reset;
        private bool _is_start_timer;
        private bool _is_enable_start;
        private bool _is_visible_water_amount_ui;

        private AppLogic.Common.LRTimer _cooking_timer = new LRTimer();
        private AdViewChecker _ad_view_checker = new AdViewChecker();
        /// <summary>
        /// Holds the ramen number with RamenNoRule attached; it starts at 0 and is set from
        /// navigation data.
        /// </summary>
        private AppContents.Validations.ValidatableObject<uint>  _vobj_ramen_no;

        public TimerViewModel()
        {
            Init();
            AddDataValidations();
        }

        /// <summary>
        /// The null check keeps an already created validatable object. The timer is started by
        /// SetTimerViewUI in START and stopped by PAUSE, RESET, FINISH and closing.
        /// </summary>
        private void Init()
        {
            if (_vobj_ramen_no == null) { _vobj_ramen_no = new Validations.ValidatableObject<uint>(0u); }

            _str_format_cooking_time_remaining = ClientDB.GetText("TXT_ID_F_COOKING_TIMER");
            _ui_mode = TimerViewUIMode.NONE;
            InitRamenTimerViewUI();
            _cooking_timer.SetTimer(_cooking_time_interval_span, CallBackCookingTimer, true);
            Ad_mob_unit_id = AppLogic.Common.Util.GetBannerIdInAD();
        }

        private void AddDataValidations()
        {
            if (_vobj_ramen_no != null)
            {
                _vobj_ramen_no.Validations.Add(new Validations.RamenNoRule());
            }
        }

        /// <summary>
        /// Only a boxed uint is taken as the ramen number; any other navigation data leaves the
        /// value as it was (0 at first).
        /// </summary>
        public override Task InitializeAsync(object navigation_data)
        {
            var result = base.InitializeAsync(navigation_data);

            if(navigation_data is uint)
            {
                uint ramen_no = (uint)navigation_data;
                _vobj_ramen_no.Value = ramen_no;
            }

            return result;
        }

        /// <summary>
        /// The caller's subscribe flag is ignored and true is always passed on. Reading Result does
        /// not block, because the base returns an already completed task. Ramen data is reloaded on
        /// every accepted appearance, but the mode moves to READY only from NONE, so returning to a
        /// running or paused timer keeps its state.
        /// </summary>
        public override Task<bool> OnViewAppearingAsync(VisualElement view, bool is_set_subscribe_mc)
        {
            var result = base.OnViewAppearingAsync(view, true);

            if (result.Result)
            {
                SetRamenTimerViewUI();

                if (TimerViewUIMode.NONE == _ui_mode)
                {
                    SetTimerViewUI(TimerViewUIMode.READY);
                }
            }
            return result;
        }

        public override Task<bool> OnViewDisappearingAsync(VisualElement view)
        {
            return base.OnViewDisappearingAsync(view);
        }

        /// <summary>
        /// Only static handlers are registered, so they stay active while the view is hidden, from
        /// InitializeAsync until FinalizeAsync.
        /// </summary>
        protected override void SubscribeMC(MCSubscribeType type)
        {
            switch (type)
            {
            case MCSubscribeType.STATIC:
                AddMCSubscribeCMDData(ClassCmdID.NOTIFY_APP_STATE, ProcessCmdNotifyAppState, MCSubscribeType.STATIC);
                AddMCSubscribeCMDData(ClassCmdID.RECEIVE_REWARD_IN_REWARDED_AD, ProcessCmdReceiveRewardInRewardedAD, MCSubscribeType.STATIC);
                AddMCSubscribeCMDData(ClassCmdID.SHOW_COMPLETE_COOKING_POPUP, ProcessCmdCompleteCookingPopup, MCSubscribeType.STATIC);
                break;
            case MCSubscribeType.DYNAMIC:
                break;
            }
        }
        
        private void ProcessCmdNotifyAppState(object obj_lr_app_state_data)
        {
            var lr_app_state_data = obj_lr_app_state_data as LRAppStateData;

            if (lr_app_state_data == null) { return; }

            LRAppState app_state = lr_app_state_data.LR_app_state;
            switch (app_state)
            {
            // Sleep matters only while the timer is running; a paused, ready or finished timer
            // schedules nothing.
            case LRAppState.sleep:
                if (TimerViewUIMode.START != _ui_mode)
                {
                    return;
                }

                // The page Id string is the key for the stored remaining seconds in CommonInfo's
                // COMMON category.
                string time_key = this.View_page.Id.ToString();
                BaseDataValue base_data = CommonInfo.Get.GetData(time_key, ServerApiParamDataCategory.COMMON);               

                // Scheduling is skipped only when a value is stored and equals the remaining
                // seconds. A repeated sleep notice with an unchanged span therefore does not
                // schedule a second notification.
                if (base_data.IsNullorEmpty() || (base_data.GetDouble() != _cooking_time_span.TotalSeconds))
                {
                    double cooking_total_seconds = _cooking_time_span.TotalSeconds;

                    CommonInfo.Get.SetData<double>(time_key, cooking_total_seconds, ServerApiParamDataCategory.COMMON);

                    string str_title = ClientDB.GetText("TXT_ID_M_COMPLETE_COOK");
                    Util.SendLocalNotification(_vobj_ramen_no.Value, str_title, "", DateTime.Now.AddSeconds(cooking_total_seconds));
                }           
                break;

            // On resume in START, the key is deleted so that the next sleep schedules again. In
            // FINISH, the last local notification is cancelled. Other modes do nothing.
            case LRAppState.resume:
                switch (_ui_mode)
                {
                case TimerViewUIMode.START:
                    CommonInfo.Get.DelData(this.View_page.Id.ToString(), ServerApiParamDataCategory.COMMON);
                    break;

                case TimerViewUIMode.FINISH:
                    Util.CancelLastLocalNotification();
                    break;
                }                    
                break;
            }

            return;
        }
        
        /// <summary>
        /// A reward counts only while the timer is running or finished, and only with an amount of
        /// at least 1 and a non-empty reward type.
        /// </summary>
        private void ProcessCmdReceiveRewardInRewardedAD(object obj_reward_data)
        {
            var reward_data = obj_reward_data as AdmobUserEarnedRewardData;

            if (reward_data == null) { return; }

            switch(_ui_mode)
            {
            case TimerViewUIMode.START:
            case TimerViewUIMode.FINISH: 
                if((reward_data.Reward_amount < 1) || reward_data.Reward_type.IsNullorEmpty()) { return; }
                _ad_view_checker.ReceiveRewardInRewardAD();
                break;
            }

            return;
        }

        /// <summary>
        /// Data for any other ramen number is ignored; the popup is shown again only in START or
        /// FINISH.
        /// </summary>
        private void ProcessCmdCompleteCookingPopup(object obj_data)
        {
            var complete_cooking_ramen_data = obj_data as CompleteCookingRamenData;

            if(complete_cooking_ramen_data == null || complete_cooking_ramen_data.Ramen_no != _vobj_ramen_no.Value) { return; }

            switch(_ui_mode)
            {
            case TimerViewUIMode.START:
            case TimerViewUIMode.FINISH:
                ShowCompleteCookingPopup();
                break;
            }

            return;
        }

        /// <summary>
        /// Each getter builds a new AsyncCommand around its handler. All handlers share the Is_busy
        /// guard, so a tap during another handler returns at once.
        /// </summary>
        public ICommand BTCommandClose
        {
            get { return new AsyncCommand(new Func<Task>(ProcessBTCmdClose)); }
        }

        public ICommand BTCommandRamenDetailView
        {
            get { return new AsyncCommand(new Func<Task>(ProcessBTCmdRamenDetailView)); }
        }

        public ICommand BTCommandTimerReset
        {
            get { return new AsyncCommand(new Func<Task>(ProcessBTCmdTimerReset)); }
        }

        public ICommand BTCommandTimerStart
        {
            get { return new AsyncCommand(new Func<Task>(ProcessBTCmdTimerStart)); }
        }

        public ICommand BTCommandTimerPause
        {
            get { return new AsyncCommand(new Func<Task>(ProcessBTCmdTimerPause)); }
        }

        /// <summary>
        /// While the timer runs, closing asks for confirmation and stops the timer and navigates
        /// back only on CONFIRM; that navigation is not awaited inside the callback. In any other
        /// mode, the timer stops and the view navigates back directly.
        /// </summary>
        private async Task ProcessBTCmdClose()
        {
            if (Is_busy) { return; }
            Is_busy = true;

            if (TimerViewUIMode.START == _ui_mode)
            {
                await UISys.Get.ShowPopupMSGTwoBtnAsync(ClientDB.GetText("TXT_ID_M_Q_CLOSE_TIMER_UI"), delegate (int param1)
                {
                    if ((int)PopupUIButtonType.CONFIRM == param1)
                    {
                        _cooking_timer.Stop();
                        UISys.Get.NavigateBackAsync();                      
                    }
                });
            }
            else
            {
                _cooking_timer.Stop();
                await  UISys.Get.NavigateBackAsync();
            }

            Is_busy = false;                
        }

        /// <summary>
        /// Does nothing while the timer runs. Otherwise the ramen number must pass RamenNoRule: on
        /// failure the first validation error is shown, otherwise the ramen image popup opens.
        /// </summary>
        private async Task ProcessBTCmdRamenDetailView()
        {
            if (Is_busy) { return; }
            Is_busy = true;

            if (TimerViewUIMode.START == _ui_mode)
            {
                Is_busy = false;
                return;
            }

            if (_vobj_ramen_no.Validate() == false)
            {
                await TryShowInvalidDataMSG();
                Is_busy = false;
                return;
            }

            await UISys.Get.ShowPopupImageAsync(_vobj_ramen_no.Value);
            Is_busy = false;  
        }

        /// <summary>
        /// RESET stops the timer and clears the ad counters, then READY re-enables start. Both
        /// steps call ResetRamenTimer, so the full time is restored.
        /// </summary>
        private async Task ProcessBTCmdTimerReset()
        {
            if (Is_busy) { return; }
            Is_busy = true;

            SetTimerViewUI(TimerViewUIMode.RESET);
            SetTimerViewUI(TimerViewUIMode.READY);
            Is_busy = false;
        }

        /// <summary>
        /// From READY or PAUSE the timer starts with its remaining span kept, so a paused timer
        /// resumes. From NONE, RESET or FINISH, READY first restores the full time. In START
        /// nothing happens, because the switch has no START case.
        /// </summary>
        private async Task ProcessBTCmdTimerStart()
        {
            if (Is_busy) { return; }
            Is_busy = true;

            switch(_ui_mode)
            {
            case TimerViewUIMode.READY:
            case TimerViewUIMode.PAUSE:
                SetTimerViewUI(TimerViewUIMode.START);
                break;
            case TimerViewUIMode.NONE:
            case TimerViewUIMode.RESET:
            case TimerViewUIMode.FINISH:
                SetTimerViewUI(TimerViewUIMode.READY);
                SetTimerViewUI(TimerViewUIMode.START);
                break;
            }
            
            Is_busy = false;
        }

        private async Task ProcessBTCmdTimerPause()
        {
            if (Is_busy) { return; }
            Is_busy = true;

            SetTimerViewUI(TimerViewUIMode.PAUSE);
            Is_busy = false;
        }

        /// <summary>
        /// Loads the row for the current ramen number. An empty row returns at once, leaving the
        /// earlier texts and total unchanged.
        /// </summary>
        private void SetRamenTimerViewUI()
        {
            var ramen_data = ClientDB.GetCDBRowData("ramen", _vobj_ramen_no.Value);

            if (ramen_data.IsNullorEmpty()) { return; }

            Icon_url = AppLogic.Common.Util.GetRamenIconResPath(ramen_data, true);
            Ramen_name = ramen_data.GetLocalizationName();
            Company_name  = ramen_data.GetText("company_no", "company");
            // When release_type is missing, it defaults to SALE_PRODUCT; cook_type defaults to
            // BOIL_WATER_AND_ADD_NOODLES.
            var release_type = (RamenReleaseType)(ramen_data.GetData("release_type").ToInt((int)RamenReleaseType.SALE_PRODUCT));

            // A missing product_type converts to the enum's zero value, because ToInt is called
            // with no default here.
            var product_type = (RamenProductType)(ramen_data.GetData("product_type").ToInt());
            var cook_type    = (RamenCookType)(ramen_data.GetData("cook_type").ToInt((int)RamenCookType.BOIL_WATER_AND_ADD_NOODLES));
            uint water_amount = ramen_data.GetData("water").ToUint();

            // Water text: the row's amount when it is positive. A cup ramen without an amount
            // hides the water UI. Anything else gets a default by cook type, with 0 for
            // microwave-only cooking.
            if (0 < water_amount)
            {
                Is_visible_water_amount_ui = true;
                Str_water_amount = (ClientDB.GetTextFormat("TXT_ID_F_WATER_AMOUNT", water_amount));
            }
            else {
                if (RamenProductType.CUP_RAMEN == product_type)
                {
                    Is_visible_water_amount_ui = false;
                }
                else
                {
                    Is_visible_water_amount_ui = true;
                    switch (cook_type)
                    {
                    case RamenCookType.BOIL_WATER_AND_ADD_NOODLES:
                        Str_water_amount = (ClientDB.GetTextFormat("TXT_ID_F_WATER_AMOUNT", LRConst.RAMEN_DEFAULT_WATER_AMOUNT));
                        break;
                    case RamenCookType.MICROWAVE_ONLY:
                        Str_water_amount = (ClientDB.GetTextFormat("TXT_ID_F_WATER_AMOUNT", 0));
                        break;
                    case RamenCookType.ADDING_HOT_WATER_TO_THE_CONTAINER:
                    default:
                        Str_water_amount = (ClientDB.GetTextFormat("TXT_ID_F_WATER_AMOUNT", LRConst.CUP_RAMEN_DEFAULT_WATER_AMOUNT));
                        break;
                    }
                }
            }

            // A missing or non-positive cooking_time falls back to the cup or regular default,
            // chosen by product type.
            _total_cooking_time = ramen_data.GetData("cooking_time").ToInt();

            if (_total_cooking_time <= 0)
            {
                if (product_type == RamenProductType.CUP_RAMEN)
                {
                    _total_cooking_time = LRConst.CUP_RAMEN_DEFAULT_COOKING_TIME;
                }
                else
                {
                    _total_cooking_time = LRConst.RAMEN_DEFAULT_COOKING_TIME;
                }
            }
            
            // The checker receives the row's time before the debug override at the end of this
            // method.
            _ad_view_checker.SetCanViewAdDuringTimer(_total_cooking_time);
            // Example: 270 s gives time_min 4 and time_sec 30, so the minute text is followed by
            // the untrimmed second text. 45 s gives time_min 0, so only the second text is added,
            // trimmed.
            int time_min = _total_cooking_time / 60;
            int time_sec = _total_cooking_time % 60;

            if (0 < time_min)
            {
                Str_cooking_time = ClientDB.GetTextFormat("TXT_ID_F_COOKING_TIME_MIN", time_min);
            }

            if (0 < time_sec)
            {
                if (time_min <= 0)
                {
                    Str_cooking_time += ClientDB.GetTextFormat("TXT_ID_F_COOKING_TIME_SEC", time_sec).Trim();
                }
                else
                {
                    Str_cooking_time += ClientDB.GetTextFormat("TXT_ID_F_COOKING_TIME_SEC", time_sec);
                }
            }

            // Shows the full time with hundredths 0; for example, 270 s is passed as 4, 30 and 0.
            Cooking_time_remaining = string.Format(_str_format_cooking_time_remaining, time_min, time_sec, 0);

            // Before release, the not-yet-sold text is used. Cup ramen picks the microwave or cup
            // text. Regular ramen picks by cook type, and for boiling by is_soup, where 0 gives
            // the no-soup text. Any other product type leaves the description as it was.
            if (RamenReleaseType.BEFORE_RELEASE == release_type)
            {
                Cooking_desc = ClientDB.GetText("TXT_ID_M_NOT_YET_SOLD_RAMEN");
            }
            else
            {
                switch (product_type)
                {
                case RamenProductType.CUP_RAMEN:
                    if (cook_type == RamenCookType.MICROWAVE_ONLY)
                    {
                        Cooking_desc = ClientDB.GetText("TXT_ID_M_RAMEN_COOKING_TYPE_BY_MICRO");
                    }
                    else
                    {
                        Cooking_desc = ClientDB.GetText("TXT_ID_M_CUP_RAMEN_COOKING_TYPE");
                    }
                    break;
                case RamenProductType.RAMEN:

                    switch (cook_type)
                    {
                    case RamenCookType.ADDING_HOT_WATER_TO_THE_CONTAINER:
                        Cooking_desc = ClientDB.GetText("TXT_ID_M_CUP_RAMEN_COOKING_TYPE");
                        break;
                    case RamenCookType.MICROWAVE_ONLY:
                        Cooking_desc = ClientDB.GetText("TXT_ID_M_RAMEN_COOKING_TYPE_BY_MICRO");
                        break;
                    case RamenCookType.BOIL_WATER_AND_ADD_NOODLES:
                    default:
                        if (0 == ramen_data.GetData("is_soup").ToInt())
                        {
                            Cooking_desc = ClientDB.GetText("TXT_ID_M_BIBIM_RAMEN_COOKING_TYPE");
                        }
                        else
                        {
                            Cooking_desc = ClientDB.GetText("TXT_ID_M_SOUP_RAMEN_COOKING_TYPE");
                        }
                        break;
                    }
                    break;
                }
            }

            // In debug configuration the countdown becomes 15 s, while the texts above and the ad
            // checker keep the row's time.
            if (FenroTro.AppLogic.Common.Config.Get.Is_debug)
            {
                _total_cooking_time = 15;  // 15s
            }
        }

        /// <summary>
        /// Clears all texts and flags and sets the two fixed icons. It is called once from Init,
        /// before any ramen data is known.
        /// </summary>
        private void InitRamenTimerViewUI()
        {
            Icon_url = "";
            Ramen_name = "";
            Company_name = "";
            Water_icon_img = "resource://FenroTro.AppRes.image.icon.icon_pot.png";
            Str_water_amount = "";
            Cooking_time_icon = "resource://FenroTro.AppRes.image.icon.icon_alarm_clock.png";
            Str_cooking_time = "";
            Cooking_time_remaining = "";
            Cooking_desc = "";
            Is_enable_reset = false;
            Is_start_timer = false;
        }

        /// <summary>
        /// Switching to the current mode does nothing unless refresh is set. Each mode sets the
        /// button flags. READY and RESET restore the full time. START clears the last tick time, so
        /// its first tick only records the clock. PAUSE, RESET and FINISH stop the timer.
        /// </summary>
        private void SetTimerViewUI(TimerViewUIMode ui_mode, bool refresh = false)
        {
            if(_ui_mode == ui_mode && !refresh)
            {
                return;
            }

            _ui_mode = ui_mode;

            switch(ui_mode)
            {
            case TimerViewUIMode.NONE:
                Is_enable_reset = false;
                Is_start_timer  = false;
                Is_enable_start = false;
                break;
            case TimerViewUIMode.READY:
                Is_enable_reset = false;
                Is_start_timer  = false;
                Is_enable_start = true;

                ResetRamenTimer();
                break;
            case TimerViewUIMode.START:
                Is_enable_reset = false;
                Is_start_timer  = true;
                _last_updated_time_span = TimeSpan.Zero;
                _cooking_timer.Start();
                break;
            case TimerViewUIMode.PAUSE:
                Is_enable_reset = true;
                Is_start_timer = false;            
                _cooking_timer.Stop();
                break;
            case TimerViewUIMode.RESET:
                Is_enable_reset = false;
                Is_start_timer  = false;
                _ad_view_checker.InitAdViewCountData(ui_mode);
                _cooking_timer.Stop();
                
                ResetRamenTimer();
                break;
            // FINISH vibrates and shows the completion popup in both app states; the alarm sound
            // plays only when the app is not asleep.
            case TimerViewUIMode.FINISH:
                Is_enable_reset = true;
                Is_start_timer  = false;
                Is_enable_start = false;
                _cooking_timer.Stop();

                if (AppLogicSystems.Cur_app.LR_app_state == LRAppState.sleep)
                {
                    Util.DoVibrate(LRConst.VIBRATION_TIME_ALARM);
                    ShowCompleteCookingPopup();
                }
                else
                {
                    AudioSys.Get.PlaySoundByResID(AudioResID.SOUND_ALARM_1, LRConst.SOUND_VOLUME_ALARM, false);
                    Util.DoVibrate(LRConst.VIBRATION_TIME_ALARM);
                    ShowCompleteCookingPopup();
                }
                break;
            }            
        }

        private void ShowCompleteCookingPopup()
        {
            var popup_image_data =  new PopupImageData(0, ClientDB.GetText("TXT_ID_M_COMPLETE_COOK"), CallBackConfirmCompleteCookingPopup);

            UISys.Get.ShowPopupImageAsync(popup_image_data);
        }

        /// <summary>
        /// CONFIRM shows an interstitial if the checker allows it, returns to READY, and stops the
        /// alarm sound and vibration. The FINISH ad counters are reset for any button.
        /// </summary>
        private void CallBackConfirmCompleteCookingPopup(int button_type)
        {
            if((int)PopupUIButtonType.CONFIRM == button_type)
            {
                _ad_view_checker.CheckAndShowInterstitialAdInAdMob();
                SetTimerViewUI(TimerViewUIMode.READY);
                AudioSys.Get.StopSoundByResID(AudioResID.SOUND_ALARM_1);
                Util.CancelVibrate();
            }

            _ad_view_checker.InitAdViewCountData(TimerViewUIMode.FINISH);
        }

        private void ResetRamenTimer()
        {
            // The remaining time is set from the total, and the display starts with hundredths at
            // 0.
            _cooking_time_span = TimeSpan.FromSeconds(_total_cooking_time);
            _last_updated_time_span = TimeSpan.Zero;
            Cooking_time_remaining = string.Format(_str_format_cooking_time_remaining, _cooking_time_span.Minutes, _cooking_time_span.Seconds, 0);
        }

        private void CallBackCookingTimer()
        {
            // The time of day is used instead of a monotonic clock. At midnight the difference
            // goes negative, so a day is added to it.
            UpdateCookingTime(DateTime.Now.TimeOfDay);
        }

        /// <summary>
        /// The first tick after START or a reset only records the clock. Later ticks subtract the
        /// wall-clock gap. Example: 23:59:59.990 to 00:00:00.015 gives -86399.975 s, plus one day
        /// gives 25 ms.
        /// </summary>
        private void UpdateCookingTime(TimeSpan cur_time_span)
        {
            if (_last_updated_time_span <= TimeSpan.Zero)
            {
                _last_updated_time_span = cur_time_span;
                return;
            }

            TimeSpan between_time_span = cur_time_span - _last_updated_time_span;
            if (between_time_span < TimeSpan.Zero)
            {
                between_time_span += TimeSpan.FromDays(1);
            }

            // Gaps under 25 ms are not counted, and the last tick time is not moved, so the gap
            // carries into the next tick.
            if (between_time_span < _cooking_time_interval_span)
            {
                return;
            }

            _last_updated_time_span = cur_time_span;
            _cooking_time_span = _cooking_time_span - between_time_span;

            if (TimeSpan.Zero < _cooking_time_span)
            {
                // The third field is hundredths; for example, Milliseconds 470 gives 47.
                Cooking_time_remaining = string.Format(_str_format_cooking_time_remaining, _cooking_time_span.Minutes, _cooking_time_span.Seconds, (int)(_cooking_time_span.Milliseconds * 0.1));
               
                // The ad request check runs only after more than 5 s have elapsed; with a 180 s
                // total, that is once the remaining time drops below 175 s.
                if((_cooking_time_span.TotalSeconds + 5) < _total_cooking_time)
                {
                    _ad_view_checker.CheckAndShowAdViewRequestPopup();
                }
            }
            else
            {
                // Overshoot past zero is clamped, so the final display shows zero minutes, seconds
                // and hundredths before FINISH.
                _cooking_time_span = TimeSpan.Zero;
                Cooking_time_remaining = string.Format(_str_format_cooking_time_remaining, _cooking_time_span.Minutes, _cooking_time_span.Seconds, 0);

                SetTimerViewUI(TimerViewUIMode.FINISH);
            }
        }
        
        /// <summary>
        /// True only in START; PAUSE and FINISH count as not running.
        /// </summary>
        public bool IsRunningTimer()
        {
            return _ui_mode == TimerViewUIMode.START ? true : false;
        }

        /// <summary>
        /// While the timer runs, this tries to show a toast with the close-screen text and returns
        /// true on success. If the app control service is missing or the toast fails, the mode
        /// becomes RESET, which stops the timer and restores the full time, and false is returned.
        /// </summary>
        public bool TryCheckAndShowToastMsgUI()
        {
            if(_ui_mode != TimerViewUIMode.START)
            {
                return false;
            }

            IAppControlService app_control_service = DependencyService.Get<IAppControlService>();

            if (app_control_service == null)
            {
                SetTimerViewUI(TimerViewUIMode.RESET);
                return false;
            }

            if (false == app_control_service.ShowToastMsgUI(ClientDB.GetText("TXT_ID_M_CLOSE_CUR_UI")))
            {
                SetTimerViewUI(TimerViewUIMode.RESET);
                app_control_service.HideToastMsgUI();
                return false;
            } 

            return true;
        }

        /// <summary>
        /// Shows the first validation error in a one-button popup without awaiting it, and returns
        /// true only when an error exists.
        /// </summary>
        private Task<bool> TryShowInvalidDataMSG()
        {
            if (false == _vobj_ramen_no.Errors.IsNullorEmpty())
            {
                UISys.Get.ShowPopupMSGOneBtnAsync(_vobj_ramen_no.Errors.First(), null);
                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }
    }
}
