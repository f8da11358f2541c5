/*
 * Drives a modal message popup with one or two buttons. InitializeAsync first resets every bound
 * text to its default through Init, then overlays whatever a PopupMSGData navigation parameter
 * supplies, including the button callback and an optional countdown length. When the view appears
 * with a positive countdown, a repeating one-second timer shows the remaining seconds in the
 * sub-description. When the count reaches zero, it presses confirm for a one-button popup or
 * cancel for a two-button popup. Both buttons first remove the popup, then hand the pressed button
 * type, as an int, to the stored callback.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using FenroTro.AppContents.Common;
using FenroTro.AppContents.ViewModel.Base;
using FenroTro.AppLogic;
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Systems;
using FenroTro.Localization;
using Xamarin.Forms;

namespace FenroTro.AppContents.ViewModel
{
    public class PopupMSGViewModel : BaseViewModel
    {
        private PopupMSGData _popup_data = null;

        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private string _desc;
        public string Desc
        {
            get
            {
                return _desc;
            }
            set
            {
                _desc = value;
                OnPropertyChanged(nameof(Desc));
            }
        }

        private string _sub_desc;
        public string Sub_desc
        {
            get
            {
                return _sub_desc;
            }
            set
            {
                _sub_desc = value;
                OnPropertyChanged(nameof(Sub_desc));
            }
        }

        private string _name_button1;
        public string Name_button1
        {
            get
            {
                return _name_button1;
            }
            set
            {
                _name_button1 = value;
                OnPropertyChanged(nameof(Name_button1));
            }
        }

        private string _name_button2;
        public string Name_button2
        {
            get
            {
                return _name_button2;
            }
            set
            {
                _name_button2 = value;
                OnPropertyChanged(nameof(Name_button2));
            }
        }

        /// <summary>
        /// Null when the caller supplied no callback; both button handlers then only close the
        /// popup.
        /// </summary>
        private Action<int> _func_call_back_by_button = null; //Actionのパラメタはボタン種類

        /// <summary>
        /// Kept so the countdown knows which button to press on its own when time runs out.
        /// </summary>
        private PopupMSGType _popup_type;

        private bool _is_visible_two_btn = false;
        public bool Is_visible_two_btn
        {
            get
            {
                return _is_visible_two_btn;
            }
            set
            {
                _is_visible_two_btn = value;
                OnPropertyChanged(nameof(Is_visible_two_btn));
            }
        }

        private bool _is_visible_sub_desc = false;
        public bool Is_visible_sub_desc
        {
            get
            {
                return _is_visible_sub_desc;
            }
            set
            {
                _is_visible_sub_desc = value;
                OnPropertyChanged(nameof(Is_visible_sub_desc));
            }
        }

        /// <summary>
        /// Seconds left before the popup closes itself; 0 turns the countdown off. It is not reset
        /// on disappearing, so a popup shown again resumes from the remaining count.
        /// </summary>
        private int _popup_view_time = 0;

        private const int _callback_time_second = 1;

        private LRTimer _view_timer = new LRTimer();

        public PopupMSGViewModel()
        {
        }


        //画面生成後に一回呼ばれる
        public override Task InitializeAsync(object navigation_data)
        {
            // Defaults come first because SetPopupData skips empty strings, which leaves these
            // values in place.
            Init();

            PopupMSGData popup_msg_data = navigation_data as PopupMSGData;

            // Without PopupMSGData the popup keeps its defaults: one button, no callback and no
            // countdown.
            if (popup_msg_data == null)
            {
                return base.InitializeAsync(navigation_data);
            }

            SetPopupData(popup_msg_data);

            return base.InitializeAsync(navigation_data);
        }

        private void Init()
        {
            SetPopupType(PopupMSGType.BUTTON_ONE);

            _func_call_back_by_button = null;

            Title = ClientDB.GetText("TXT_ID_NOTIFICATION", true);
            Desc = "";
            Sub_desc = "";
            Name_button1 = Res.TXT_ID_CONFIRM;
            Name_button2 = Res.TXT_ID_CANCEL;
            Is_visible_sub_desc = false;
        }

        public override Task<bool> OnViewAppearingAsync(VisualElement view, bool is_set_subscribe_mc)
        {
            base.OnViewAppearingAsync(view, true);

            // Example: View_time 3 shows 3 at once, then 2 and 1 on the first two ticks; the third
            // tick reaches 0 and presses a button.
            if (_popup_view_time > 0)
            {
                Is_visible_sub_desc = true;
                SetRemainTimeUI(_popup_view_time);
                _view_timer.SetAndStartTimerBySecond(_callback_time_second,CallBackViewTimer, true);//_viewではタイマーストップしないようにrepeat=ture
            }

            return Task.FromResult(true);
        }

        public override Task<bool> OnViewDisappearingAsync(VisualElement view)
        {
            // Without this stop, ticks would keep firing and could press a button on a popup that
            // is no longer shown.
            _view_timer.Stop();

            return base.OnViewDisappearingAsync(view);
        }


        /// <summary>
        /// Each read builds a new AsyncCommand.
        /// </summary>
        public ICommand ConfirmCommand => new AsyncCommand(ConfirmAsync);
        public ICommand CancelCommand => new AsyncCommand(CancelAsync);

        private async Task ConfirmAsync()
        {
            await UISys.Get.RemovePopupAsync(this, true);

            //ポップアップの除去が終わった後でFuncを呼ばないと、サウンドが再生できない
            _func_call_back_by_button?.Invoke((int)PopupUIButtonType.CONFIRM);
        }

        private async Task CancelAsync()
        {
            await UISys.Get.RemovePopupAsync(this, true);

            _func_call_back_by_button?.Invoke((int)PopupUIButtonType.CANCEL);
        }

        private void SetPopupData(PopupMSGData popup_msg_data)
        {
            // Type, callback and countdown are always taken from the data. Sub_desc is not,
            // because the countdown writes it.
            SetPopupType(popup_msg_data.Popup_type);
            _func_call_back_by_button = popup_msg_data.Func_call_back;
            _popup_view_time = popup_msg_data.View_time;


            if (!popup_msg_data.Title.IsNullorEmpty()) { Title = popup_msg_data.Title; }
            if (!popup_msg_data.Desc.IsNullorEmpty()) { Desc = popup_msg_data.Desc; }


            if (!popup_msg_data.Name_button1.IsNullorEmpty()) { Name_button1 = popup_msg_data.Name_button1; }
            if (!popup_msg_data.Name_button2.IsNullorEmpty()) { Name_button2 = popup_msg_data.Name_button2; }

        }


        private void SetPopupType(PopupMSGType popup_type)
        {
            // The second button shows only for BUTTON_TWO; every other type is laid out with one
            // button.
            Is_visible_two_btn = (popup_type == PopupMSGType.BUTTON_TWO);

            _popup_type = popup_type;
        }

        /// <summary>
        /// Formats from the _popup_view_time field. Every caller passes that same field, so the
        /// argument and the shown value agree.
        /// </summary>
        private void SetRemainTimeUI(int time_second)
        {
            Sub_desc = ClientDB.GetTextFormat("TXT_ID_F_CLOSE_AFTER_TIME", _popup_view_time);
        }

        private void CallBackViewTimer()
        {
            // Runs once per second while the repeating timer is active.
            _popup_view_time--;

            if (_popup_view_time > 0)
            {
                SetRemainTimeUI(_popup_view_time);
            }
            else
            {
                // Pins the count to zero so the last text shows 0 before the popup closes.
                _popup_view_time = 0;
                SetRemainTimeUI(_popup_view_time);
                // Stops before pressing, so no later tick can press a second time.
                _view_timer.Stop();

                // The button call is started without awaiting. For any other popup type the timer
                // is halted and the popup stays open.
                switch (_popup_type)
                {
                    case PopupMSGType.BUTTON_ONE:
                        {
                            ConfirmAsync();
                            break;

                        }
                    case PopupMSGType.BUTTON_TWO:
                        {
                            CancelAsync();
                            break;
                        }

                }
            }
        }
    }
}
