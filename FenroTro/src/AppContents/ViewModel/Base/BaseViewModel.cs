/*
 * Base view model that records a lifecycle state and registers message-center callbacks in two
 * scopes. The constructor sets CREATE. InitializeAsync sets INITIALIZE and subscribes STATIC
 * handlers. Each accepted appearance sets APPEAR and subscribes DYNAMIC handlers, and each
 * disappearance sets DISAPPEAR and drops them. FinalizeAsync drops both scopes. Subclasses
 * override SubscribeMC and register through AddMCSubscribeSvrApiData or AddMCSubscribeCMDData,
 * which store callbacks keyed by this instance in one of two MCDataGeneric stores: one for server
 * results and one for commands.
 */
using FenroTro.AppContents.Common;
using FenroTro.AppLogic.Systems;
using FenroTro.Localization;
using Plugin.SimpleAudioPlayer;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenroTro.AppContents.ViewModel.Base
{
    public abstract class BaseViewModel : BindableObject, IHandleView
    {
        public bool Is_busy { get => _is_busy; set { _is_busy = value; OnPropertyChanged(nameof(Is_busy)); } }
        public Page View_page { get; private set; }
        public StateViewModel Cur_state_view_model { get; private set;}
        public StateViewModel Prev_state_view_model { get; private set; }

        private MCDataGeneric<ResultResFromServer> _mc_data_svr_api = new MCDataGeneric<ResultResFromServer>();
        private MCDataGeneric<object> _mc_data_cmd  = new MCDataGeneric<object>();
        private bool _is_busy;

        public BaseViewModel()
        {
            SetStateViewModel(StateViewModel.CREATE);
        }

        /// <summary>
        /// The finalizer drops the static subscriptions keyed by this instance and marks the state
        /// DESTORY.
        /// </summary>
        ~BaseViewModel()
        {
            UnSubscribeMC(MCSubscribeType.STATIC);
            SetStateViewModel(StateViewModel.DESTORY);
        }
        
        public void SetViewPage(Page view_page)
        {
            View_page = view_page;
        }

        public virtual Task InitializeAsync(object navigation_data)
        {
            SetStateViewModel(StateViewModel.INITIALIZE);
            SubscribeMC(MCSubscribeType.STATIC);
            return Task.FromResult(true);
        }

        /// <summary>
        /// UISys.IsAppearingViewModel decides entry. On refusal, the state and subscriptions stay
        /// unchanged and false is returned; derived classes check this result before touching their
        /// UI.
        /// </summary>
        public virtual Task<bool> OnViewAppearingAsync(VisualElement view, bool is_set_subscribe_mc = true)
        {
            if (false == CheckEnterAppearState())
            {
                return Task.FromResult(false);
            }

            SetStateViewModel(StateViewModel.APPEAR);

            if (is_set_subscribe_mc)
            {
                SubscribeMC(MCSubscribeType.DYNAMIC);
            }
           
            return Task.FromResult(true);
        }

        public virtual Task<bool> OnViewDisappearingAsync(VisualElement view)
        {
            if(false == CheckEnterDisappearState())
            {
                return Task.FromResult(false);
            }

            SetStateViewModel(StateViewModel.DISAPPEAR);        
            UnSubscribeMC(MCSubscribeType.DYNAMIC);
            return Task.FromResult(true);
        }

        /// <summary>
        /// If the view is still in APPEAR, OnViewDisappearingAsync has not run, so its dynamic
        /// subscriptions are dropped here first; the static ones go after the state becomes
        /// FINALIZE.
        /// </summary>
        public virtual Task FinalizeAsync()
        {
            if (StateViewModel.APPEAR == Cur_state_view_model)
            {
                UnSubscribeMC(MCSubscribeType.DYNAMIC);
            }
            SetStateViewModel(StateViewModel.FINALIZE);
            UnSubscribeMC(MCSubscribeType.STATIC);
            return Task.FromResult(true);
        }

        virtual protected void SubscribeMC(MCSubscribeType type)
        {

        }

        protected void UnSubscribeMC(MCSubscribeType type)
        {
            _mc_data_svr_api.UnSubscribeMC(this, type);
            _mc_data_cmd.UnSubscribeMC(this, type);
        }

        protected bool AddMCSubscribeSvrApiData(int api_no, Action<ResultResFromServer> call_back, MCSubscribeType type)
        {
            return _mc_data_svr_api.AddMCSubscribeData(this, api_no, call_back, type);
        }

        protected bool AddMCSubscribeCMDData(int api_no, Action<object> call_back, MCSubscribeType type)
        {
            return _mc_data_cmd.AddMCSubscribeData(this, api_no, call_back, type);
        }

        /// <summary>
        /// Keeps one step of history. For example, after CREATE then INITIALIZE, Prev is CREATE and
        /// Cur is INITIALIZE. IsSetViewModelInTabbedPage reads Prev.
        /// </summary>
        protected void SetStateViewModel(StateViewModel state)
        {
            Prev_state_view_model = Cur_state_view_model;
            Cur_state_view_model = state;
        }

        protected bool CheckEnterAppearState()
        {
            return UISys.Get.IsAppearingViewModel(this, StateViewModel.APPEAR);
        }

        /// <summary>
        /// Disappearing is allowed only from APPEAR or CUR_PAGE_CHNAGED. A second disappear call
        /// with no appear in between returns false and leaves subscriptions untouched.
        /// </summary>
        protected bool CheckEnterDisappearState()
        {

            if (Cur_state_view_model == StateViewModel.APPEAR)
            {
                return true;
            }
            else if (Cur_state_view_model == StateViewModel.CUR_PAGE_CHNAGED)
            {                
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when the state before the current one was APPEAR or CUR_PAGE_CHNAGED, that is, the
        /// model had been shown just before its latest state change.
        /// </summary>
        protected bool IsSetViewModelInTabbedPage()
        {
            if(StateViewModel.APPEAR == Prev_state_view_model || StateViewModel.CUR_PAGE_CHNAGED == Prev_state_view_model)
            {
                return true;
            }

            return false;
        }
    }
}
