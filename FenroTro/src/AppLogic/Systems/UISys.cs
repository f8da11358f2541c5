/*
 * Drives page navigation and popups for a Xamarin.Forms app through one instance reached by
 * UISys.Get. Pages are made and bound by the factory's CreateAndBindPage, and their BaseViewModel
 * is initialized with the caller's parameter before the page is shown. Where a page goes depends
 * on the current MainPage: a MainView replaces it, and other pages go onto a CustomNavigationPage
 * or onto the NavigationPage shown inside a MainView, as a push or a modal per GetPageViewType.
 * Popups go through Rg.Plugins.Popup's PopupNavigation. Pages that are closed or replaced are
 * finalized, and the IsAppearing methods decide whether a view model's page is the one on screen.
 */
using System;
using System.Threading.Tasks;
using FenroTro.AppContents.View;
using FenroTro.AppContents.ViewModel;
using FenroTro.AppContents.ViewModel.Base;
using FenroTro.AppLogic.Common;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenroTro.AppLogic.Systems
{
    public class UISys
    {
		/// <summary>
		/// Looks the instance up on each access, returning whatever UI_sys the AppLogicSystems
		/// singleton holds.
		/// </summary>
		public static UISys Get {
			get {
				 return  Singleton<AppLogicSystems>.Instance.UI_sys;
			}
		}

		public DialogUI Dialog_ui { get; private set; }

		private Xamarin.Forms.Application Current_application { get { return Xamarin.Forms.Application.Current; } }

		/// <summary>
		/// Creates DialogUI only on the first call; later calls keep it and still return true.
		/// </summary>
		public bool Init()
		{

			if (Dialog_ui == null)
			{
				Dialog_ui = new DialogUI();
				Dialog_ui.Init();
			}
			return true;
		}
		public void ShutDown()
		{

		}
		public async Task InitializeAsync(AppCreationType creation_type, string data_param)
		{
			#region 테스트용 UI코드
			if (Config.Get.Is_enable_ui_test_data == true)
			{
				//아래 main화면으로 이동하는 코드는 필수입니다
				await UISys.Get.NavigateToAsync<MainViewModel>();
				return;
			}
			#endregion
			
			//main화면으로 이동
			await UISys.Get.NavigateToAsync<MainViewModel>();

			uint ramen_no;
			// The timer page opens only for a notification launch whose data_param parses as a
			// uint and passes CheckRamenNo; for example, "abc" fails the parse and the app stays
			// on the main page.
			if (creation_type == AppCreationType.NOTIFICATION && UInt32.TryParse(data_param, out ramen_no) && Util.CheckRamenNo(ramen_no) == true)
			{
				await NavigateToAsync<TimerViewModel>(ramen_no);
				//timer 화면을 보여주고, 서버에 완료 되었다는 것을 보냅니다.
				Util.TMCSendByCMD(new AppContents.Model.CompleteCookingRamenData(ramen_no), ClassCmdID.SHOW_COMPLETE_COOKING_POPUP);
			}
		}
		
		/// <summary>
		/// The bool is false when the factory gives no page, when the same page type is already
		/// current in a MainView, or when the view type is unsupported there.
		/// </summary>
		public Task<bool> NavigateToAsync<TViewModel>(object parameter = null)
			where TViewModel : BaseViewModel
		{
			return InternalNavigateToAsync(typeof(TViewModel), parameter);
		}
		/// <summary>
		/// This overload passes through the same Task&lt;bool&gt;, typed as a plain Task.
		/// </summary>
		public Task NavigateToAsync(Type view_model_type, object parameter=null)
		{
			return InternalNavigateToAsync(view_model_type, parameter);
		}

		/// <summary>
		/// In each main page shape, closing the top modal comes before popping the stack, and a pop
		/// happens only with more than one page, so the root page stays.
		/// </summary>
		public async Task NavigateBackAsync()
		{
			var page = Current_application.MainPage;

			if (page is CustomNavigationPage)
			{
				var navi_page = page as CustomNavigationPage;

				var modal_page_cnt = navi_page.Navigation.ModalStack.Count;

				if (0 < modal_page_cnt)
				{
					// The top modal is read before PopModalAsync because it has left the stack
					// afterwards, and it is still needed for finalizing.
					var modal_page = navi_page.Navigation.ModalStack[modal_page_cnt - 1];

					await navi_page.Navigation.PopModalAsync();

					await FinalizeAsyncPage(modal_page);
				}
				else if (1 < navi_page.CurrentPage.Navigation.NavigationStack.Count)
				{
					await navi_page.CurrentPage.Navigation.PopAsync();
				}
			}

			if (page is MainView)
			{
				var main_view = page as MainView;
				// MainView's current child must be a NavigationPage; otherwise going back does
				// nothing.
				var cur_page = main_view.CurrentPage as NavigationPage;

				if (null == cur_page)
				{
					return;
				}

				var modal_page_cnt = cur_page.Navigation.ModalStack.Count;

				if (0 < modal_page_cnt)
				{
					var modal_page = cur_page.Navigation.ModalStack[modal_page_cnt - 1];

					await cur_page.Navigation.PopModalAsync();

					await FinalizeAsyncPage(modal_page);
				}
				else if (1 < cur_page.CurrentPage.Navigation.NavigationStack.Count)
				{
					await cur_page.CurrentPage.Navigation.PopAsync();
				}
			}
		}
		
		/// <summary>
		/// Removes the page just under the top of MainView's stack: with [A, B, C], count 3 minus 2
		/// gives index 1, so B goes and back from C lands on A. With fewer than two pages nothing
		/// is removed, and the task always completes with true.
		/// </summary>
		public Task RemoveLastFromBackStackAsync()
		{
			var main_page = Current_application.MainPage as MainView;

			if (null == main_page)
			{
				return Task.FromResult(true);
			}

			var remove_count = 2;
			var nav_stack_count = main_page.Navigation.NavigationStack.Count;

			if (nav_stack_count < remove_count)
			{
				return Task.FromResult(true);
			}

			main_page.Navigation.RemovePage(main_page.Navigation.NavigationStack[nav_stack_count - remove_count]);

			return Task.FromResult(true);
		}
		
		/// <summary>
		/// The view model is initialized before each push so the page is shown with its data in
		/// place.
		/// </summary>
		protected async Task<bool> InternalNavigateToAsync(Type view_model_type, object parameter)
		{
			var page = FactorySys.Get.App_factory.CreateAndBindPage(view_model_type);

			if (null == page)
			{
				return false;
			}

			//맨 처음 MainPage는 그대로 MainPage에 넣어줍니다.
			if (page is MainView)
			{
				// A new MainView replaces MainPage outright, and SetMainPage finalizes the
				// previous one.
				await InitializeAsyncBaseViewModel(page, parameter);
				SetMainPage(page);
				return true;
			}

			var cur_main_page = Current_application.MainPage;

			//MainPage가 없는 경우 생성후 그대로 MainPage에 넣어줍니다.
			if (null == cur_main_page)
			{
				await InitializeAsyncBaseViewModel(page, parameter);
				// With no MainPage yet, the page becomes the root of a new CustomNavigationPage.
				SetMainPage(new CustomNavigationPage(page));
				return true;
			}
			
			if (cur_main_page is CustomNavigationPage)
			{
				var navigation_page = cur_main_page as CustomNavigationPage;

				var page_view_type = FactorySys.Get.App_factory.GetPageViewType(page);

				switch(page_view_type)
				{
					case PageViewType.NAVIGATION:
					{
						await InitializeAsyncBaseViewModel(page, parameter);
						await navigation_page.Navigation.PushAsync(page);
						break;
					}
					case PageViewType.MODAL:
					{
						await InitializeAsyncBaseViewModel(page, parameter);
						await navigation_page.Navigation.PushModalAsync(page);
						break;
					}
				}

				return true;
			}
			if (cur_main_page is MainView)
			{
				var main_page = cur_main_page as MainView;
				var cur_page = main_page.CurrentPage as NavigationPage;

				if (null == cur_page)
				{
					return false;
				}

				var view_page = cur_page.CurrentPage;
				//동일한 타입의 페이지가 이미 열려있으면 다시 가지 않도록
				if (view_page.GetType() == page.GetType())
				{
					return false;
				}

				var page_view_type = FactorySys.Get.App_factory.GetPageViewType(page);

				switch (page_view_type)
				{
					case PageViewType.NAVIGATION:
					{
						await InitializeAsyncBaseViewModel(page, parameter);
						// Navigation pushes go through the visible page's navigation, while modals
						// go through the hosting NavigationPage.
						await view_page.Navigation.PushAsync(page);
						break;
					}
					case PageViewType.MODAL:
					{
						await InitializeAsyncBaseViewModel(page, parameter);
						await cur_page.Navigation.PushModalAsync(page);
						break;
					}
					default:
					{
						//지원하지 않는 타입입니다.
						return false;
					}
				}

				return true;
			}

			// Any other kind of MainPage is not handled.
			return false;
		}

		//navigation안으로 들어가는 view는 NavigateToAsync로 이동시키고.
		//popup형태로 사용되는 page는 이 함수를 통해 이동시킨다.
		public Task NavigateToPopupAsync<TViewModel>(object parameter, bool animate)
			where TViewModel : BaseViewModel
		{
			return InternalNavigateToPopupAsync<TViewModel>(parameter, animate);
		}

		public Task RemovePopupAsync(BaseViewModel view_model, bool animate = true)
		{
			if(null == view_model)
			{
				return Task.FromResult<bool>(false);
			}

			var popup_page = view_model.View_page as Rg.Plugins.Popup.Pages.PopupPage;

			if (null == popup_page)
			{
				return Task.FromResult<bool>(false);
			}

			// The view model is finalized before the popup is removed, without awaiting its task.
			view_model.FinalizeAsync();
			return PopupNavigation.Instance.RemovePageAsync(popup_page, animate);
		}

		protected async Task InternalNavigateToPopupAsync<TViewModel>(object parameter, bool animate)
		where TViewModel : BaseViewModel
		{
			var page = FactorySys.Get.App_factory.CreateAndBindPage(typeof(TViewModel));

			// A null page from the factory skips initialization and then fails the PopupPage
			// check, so it also throws below.
			await InitializeAsyncBaseViewModel(page, parameter);

			if (page is Rg.Plugins.Popup.Pages.PopupPage)
			{
				await PopupNavigation.Instance.PushAsync(page as Rg.Plugins.Popup.Pages.PopupPage, animate);
			}
			else
			{
				throw new ArgumentException(string.Format("The type ${0} its not a PopupPage type", typeof(TViewModel)));
			}
		}

		/// <summary>
		/// The one- and two-button variants differ only in PopupMSGType; both pass empty strings
		/// for the last two fields.
		/// </summary>
		public Task ShowPopupMSGOneBtnAsync(string msg, Action<int> call_back=null, int view_time=0, bool animate = true)
		{
			return NavigateToPopupAsync<PopupMSGViewModel>(new PopupMSGData(msg, PopupMSGType.BUTTON_ONE, call_back, view_time, "", ""), animate);
		}

		public Task ShowPopupMSGTwoBtnAsync(string msg, Action<int> call_back = null, int view_time = 0, bool animate = true)
		{
			return NavigateToPopupAsync<PopupMSGViewModel>(new PopupMSGData(msg, PopupMSGType.BUTTON_TWO, call_back, view_time, "", ""), animate);
		}

		public Task ShowPopupMSGAsync(PopupMSGData msg_data, bool animate = true)
		{
			if (null == msg_data)
			{
				return Task.FromResult<bool>(false);
			}
			return NavigateToPopupAsync<PopupMSGViewModel>(msg_data, animate);
		}
		public Task ShowPopupImageAsync(uint ramen_no, Action<int> call_back = null, bool animate = true)
		{
			return NavigateToPopupAsync<PopupImageViewModel>(new PopupImageData(ramen_no, PopupMSGType.BUTTON_ONE, call_back), animate);
		}

		public Task ShowPopupImageTwoBtnAsync(uint ramen_no, Action<int> call_back = null, bool animate = true)
		{
			return NavigateToPopupAsync<PopupImageViewModel>(new PopupImageData(ramen_no, PopupMSGType.BUTTON_TWO, call_back), animate);
		}

		/// <summary>
		/// A null msg_data returns a completed false task, and nothing is shown.
		/// </summary>
		public Task ShowPopupImageAsync(PopupImageData msg_data, bool animate = true)
		{
			if (null == msg_data)
			{
				return Task.FromResult<bool>(false);
			}
			return NavigateToPopupAsync<PopupImageViewModel>(msg_data, animate);
		}

		private void SetMainPage(Page page)
		{
			var old_main_page = Current_application.MainPage;

			// The new page is shown before the old one is finalized, so the old view model's
			// cleanup runs once it is off screen.
			Current_application.MainPage = page;

			FinalizeAsyncPage(old_main_page);
		}
		/// <summary>
		/// A null page or a BindingContext that is not a BaseViewModel gives a completed false
		/// task, so such pages are shown without initialization.
		/// </summary>
		public Task InitializeAsyncBaseViewModel(Page page, object parameter)
		{
			if (page == null)
			{
				return Task.FromResult<bool>(false);
			}

			var view_model = page.BindingContext as BaseViewModel;

			if (view_model == null)
			{
				return Task.FromResult<bool>(false);
			}

			return view_model.InitializeAsync(parameter);
		}

		public Task FinalizeAsyncPage(Page page)
		{
			if (null == page)
			{
				return Task.FromResult<bool>(false);
			}

			Page check_page = page;

			if (page is CustomNavigationPage)
			{
				var navi_page = page as CustomNavigationPage;
				// For a navigation wrapper, only its root page's view model is finalized, not the
				// wrapper's and not pages pushed above the root.
				check_page = navi_page.RootPage;
			}

			var view_model = check_page.BindingContext as BaseViewModel;

			if (view_model != null)
			{
				view_model.FinalizeAsync();
			}

			// Clearing BindingContext detaches the page's bindings from the finalized view model.
			check_page.BindingContext = null;

			return Task.FromResult<bool>(true);
		}

		//현재 페이지가  paramer로 넘어온 view_model을 가진 페이지 인지 확인하는 함수
		public bool IsAppearingViewModel(BaseViewModel view_model, StateViewModel next_state = StateViewModel.NONE)
		{
			// Tabbed and popup-navigation pages always count as appearing, and any other view type
			// counts as not appearing.
			switch (FactorySys.Get.App_factory.GetPageViewType(view_model.View_page))
			{
				case PageViewType.NAVIGATION:
				{
					return IsAppearingViewModelTypeNavi(view_model, next_state);
				}
				case PageViewType.MODAL:
				{
					return IsAppearingViewModelTypeModal(view_model);
				}
				case PageViewType.TABBED_PAGE:
				{
					return true;
				}
				case PageViewType.POP_UP_NAVIGATION:
				{
					return true;
				}
			}
			return false;
		}

		public bool IsAppearingViewModelTypeNavi(BaseViewModel view_model, StateViewModel next_state)
		{
			var page = Current_application.MainPage;

			if (page is MainView)
			{
				var main_view = page as MainView;
				var cur_page = main_view.CurrentPage as NavigationPage;

				if (null == cur_page)
				{
					return false;
				}


				//새롭게 연결될 view의 경우 바로 화면이 표시 될수있으므로 current의 경우 제외해줍니다.
				if (cur_page.CurrentPage == view_model.View_page)
				{
					//이 화면에 다른 화면이 연결되어 있지 않더라도, 이미 버튼을 누르는 등 너비게이션이 진행되어 화면 표시된 상태일 수 있으므로,
					//다시 이벤트를 지정해 줍니다.
					if (StateViewModel.APPEAR == view_model.Cur_state_view_model || StateViewModel.CUR_PAGE_CHNAGED == view_model.Cur_state_view_model)
					{
						return true;
					}

					//그렇지 않는 경우 화면이 이동중인 상태로 app에 연결된 정보가 바뀌었을 수 있으니, 체크해줍니다.
					if (StateViewModel.APPEAR == next_state)
					{
						return true;
					}
					return false;
				}

				// The current page's view model must implement IHandleView to be compared at all.
				var cur_view_model = cur_page.CurrentPage.BindingContext as IHandleView;

				if (null == cur_view_model)
				{
					return false;
				}

				//현재 화면에대해 이벤트 해제가 이루어지고 있는 경우이면 비교중인 화면을 다시 AppEvent에 연결해줍니다.
				//화면 연결 작업중에 다시 연결해 줘야 삽입한 화면보다 늦게 화면 전환 관련 이벤트를 받게 되는 문제 방지
				if (StateViewModel.DISAPPEAR != cur_view_model.Cur_state_view_model && StateViewModel.FINALIZE != cur_view_model.Cur_state_view_model && StateViewModel.DESTORY != cur_view_model.Cur_state_view_model)
				{
					// While the current page is still live, and not in DISAPPEAR, FINALIZE or
					// DESTORY, the compared page is not treated as appearing.
					return false;
				}

				//격리 된 화면에 진입시 이벤트 해제 지연으로 App._nav_stack에 포함된 Page 2개가 되어질수 있다
				// Main > A > B > A > B  식으로 이어질때 navigationStack은 Main > A(로 돌아온 페이지) > 새로운B(현재 들어간B)  
				//기존B의 이벤트 해제가 늦어졌을경우 다른 navi에도 연결될수 있기때문에 타입으로 체크 안된다.
				//CurPage가 기존B 체크하기때문에 NavigationStack갯수가 2보다 작으면 잘못된 값이 된다
				var nav_stack_count = cur_page.Navigation.NavigationStack.Count;
				if (nav_stack_count < 2)
				{
					return false;
				}

				//이벤트 해제가 안되어있지만 이동될 화면 가장 상위에 있는 경우이면 다시 appEvent에 연결 해준다
				if (view_model.View_page == cur_page.Navigation.NavigationStack[nav_stack_count - 2]
					&& (view_model.Cur_state_view_model == StateViewModel.APPEAR || view_model.Cur_state_view_model == StateViewModel.CUR_PAGE_CHNAGED || view_model.Cur_state_view_model == StateViewModel.DISAPPEAR))
				{
					return true;
				}

				return false;
			}

			if (page is CustomNavigationPage)
			{
				var cur_page = page as CustomNavigationPage;
				// Under a CustomNavigationPage the check is only an identity match with the
				// current page, and next_state is not used.
				return cur_page.CurrentPage == view_model.View_page;
			}

			return false;
		}

		/// <summary>
		/// Only the top of MainPage's own ModalStack counts: with two modals stacked, only the
		/// upper one's view model gives true, and an empty stack gives false.
		/// </summary>
		public bool IsAppearingViewModelTypeModal(BaseViewModel view_model)
		{
			var page = Current_application.MainPage;

			if (page is MainView)
			{
				var cur_page = page as MainView;
				var modal_page_cnt = cur_page.Navigation.ModalStack.Count;
				
				//modal에 페이지가 맨 상단에 호출된 경우에만 처리
				if (modal_page_cnt <= 0)
				{
					return false;
				}

				return cur_page.Navigation.ModalStack[modal_page_cnt - 1] == view_model.View_page;
			}

			if (page is CustomNavigationPage)
			{
				var cur_page = page as CustomNavigationPage;
				var modal_page_cnt = cur_page.Navigation.ModalStack.Count;

				//modal에 페이지가 맨 상단에 호출된 경우에만 처리
				if (modal_page_cnt <= 0)
				{
					return false;
				}

				return cur_page.Navigation.ModalStack[modal_page_cnt - 1] == view_model.View_page;
			}

			return false;
		}
	}
}
