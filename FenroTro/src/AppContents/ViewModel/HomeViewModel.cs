/*
 * Backs the home tab's ramen list. Rows come from the local client database table, sorted, and are
 * added page by page to an observable collection the view binds to, with a dictionary keyed by
 * ramen number so a favourite change can update an existing row without searching the list. The
 * list is built lazily through ReadyViewModelInTabbedPage, reached from either the appearing event
 * or a tab switch, and more pages load as the bottom item appears. Row buttons first validate the
 * tapped number through a shared validatable field, then open an image popup, change a favourite
 * or navigate to the timer, with Is_busy letting only one such command run at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using FFImageLoading;
using FFImageLoading.Forms;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

using Autofac;
using Xamarin.Essentials;

using FenroTro.AppContents.Common;
using FenroTro.AppContents.Model;
using FenroTro.AppContents.Validations;
using FenroTro.AppContents.ViewModel.Base;
using FenroTro.AppContents.View;

using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Systems;

using FenroTro.Localization;

namespace FenroTro.AppContents.ViewModel
{
	internal class HomeViewModel : BaseViewModel, IHandleViewMultiPage
	{
		#region Propety
		/// <summary>
		/// Set to null by InitRamenList and recreated when the first page yields rows, so bindings
		/// see a fresh collection after each reset.
		/// </summary>
		private ObservableCollection<RamenModelInHome> _list_ramen;
		public ObservableCollection<RamenModelInHome> List_ramen
		{
			set { _list_ramen = value; OnPropertyChanged("List_ramen"); }
			get { return _list_ramen; }
		}

		private ValidatableObject<uint> _vobj_selected_ramen_no;
		private	ValidatableObject<int> _vobj_selected_ramen_rating;

		/// <summary>
		/// Holds the same row objects as List_ramen, so a flag changed through it shows in the
		/// list; a repeated Ramen_no overwrites the earlier entry here while both rows stay in the
		/// list.
		/// </summary>
		private Dictionary<uint, RamenModelInHome> _dic_ramen = new Dictionary<uint, RamenModelInHome>();

		/// <summary>
		/// Built on the first page load and cleared by InitRamenList so a reload re-reads the
		/// table; as a deferred LINQ query, each Skip/Take enumerates and sorts again from the
		/// start.
		/// </summary>
		private IEnumerable<System.Xml.Linq.XElement> _result_query;

		/// <summary>
		/// Tracks the current page and end of data for a list view fed from local data;
		/// TrySetRamenList asks it to load a page and SetRamenList reports back what was loaded.
		/// </summary>
		private PagingDataChecker _paging_data_checker = new PagingDataChecker(ScrollUIType.LIST_VIEW, PagingDataSourceType.LOCAL);
		public PagingDataChecker Paging_data_checker { get { return _paging_data_checker; } }

		#endregion

		/// <summary>
		/// Init must come first because AddDataValidations only attaches rules to validators that
		/// already exist.
		/// </summary>
		public HomeViewModel()
		{
			Init();
			AddDataValidations();
		}

		/// <summary>
		/// Creates each validator only if absent, then resets the list so no rows exist until the
		/// tab is readied.
		/// </summary>
		private void Init()
		{
			if (_vobj_selected_ramen_no == null)
			{
				_vobj_selected_ramen_no = new ValidatableObject<uint>(0u);
			}

			if (_vobj_selected_ramen_rating == null)
			{
				_vobj_selected_ramen_rating = new ValidatableObject<int>(0);
			}

			InitRamenList();
		}

		private void AddDataValidations()
		{
			if (_vobj_selected_ramen_no != null) _vobj_selected_ramen_no.Validations.Add(new RamenNoRule());
			if (_vobj_selected_ramen_rating != null) _vobj_selected_ramen_rating.Validations.Add(new RamenRatingRule());
		}

		/// <summary>
		/// Both validators run before the results are combined, so each fills its own Errors
		/// instead of stopping at the first failure.
		/// </summary>
		private bool ValidateRamenNoAndRating()
		{
			bool check_ramen_no = _vobj_selected_ramen_no.Validate();
			bool check_ramen_rating = _vobj_selected_ramen_rating.Validate();
			return check_ramen_no && check_ramen_rating;
		}

		// Page - Life Cycle
		#region [Override - BaseViewModel Life Cycle]
		public override Task InitializeAsync(object navigation_data)
		{
			return base.InitializeAsync(navigation_data);
		}

		public override Task<bool> OnViewAppearingAsync(VisualElement view, bool is_set_subscribe_mc)
		{
			// Passes false as is_set_subscribe_mc whatever the caller gave, and blocks on the base
			// result; a false result skips readying the tab.
			Task<bool> task_on_view_appearing_async = base.OnViewAppearingAsync(view, false);
			if (task_on_view_appearing_async.Result == false)
			{
				return task_on_view_appearing_async;
			}

			// Set MC 
			ReadyViewModelInTabbedPage();

			return task_on_view_appearing_async;
		}

		public override Task<bool> OnViewDisappearingAsync(VisualElement view)
		{
			Task<bool> task_on_view_disappearing_async = base.OnViewDisappearingAsync(view);
			if (task_on_view_disappearing_async.Result == false)
			{
				return task_on_view_disappearing_async;
			}

			return task_on_view_disappearing_async;
		}
		#endregion

		#region [Implementation - IHandleViewMultiPage Life Cycle]
		public Task OnViewCurrentPageChanged(VisualElement view_parent)
		{
			// Records the page change, then takes the same readying path as the appearing event.
			base.SetStateViewModel(StateViewModel.CUR_PAGE_CHNAGED);

			// Set MC 
			ReadyViewModelInTabbedPage();

			return Task.FromResult(true);
		}

		/// <summary>
		/// When IsSetViewModelInTabbedPage returns true this returns without subscribing or
		/// loading, so repeated appear and tab-change events don't reload the list.
		/// </summary>
		private void ReadyViewModelInTabbedPage()
		{
			if (IsSetViewModelInTabbedPage() == true)
			{
				return;
			}

			// Set MC 
			SubscribeMC(MCSubscribeType.DYNAMIC);

			// Init UI 
			TryShowRamenList();
		}

		// Tabbed Page의 Current Tab에서 다시 Tab을 선택했을 경우
		public Task OnTabReselectedInMainView(Page cur_page)
		{
			// Reacts only when the reselected page is this view model's own page and is a
			// HomeView; returns true after scrolling to the top, false otherwise.
			if (base.View_page == cur_page)
			{
				var view = base.View_page as HomeView;

				if (view != null)
				{
					view.MoveToTopInRamenListView();
					return Task.FromResult(true);
				}
			}

			return Task.FromResult(false);
		}
		#endregion

		#region MC

		/// <summary>
		/// Only STATIC is handled, so rows stay in step with favourites changed on other pages
		/// while this tab is hidden. 1001 sets one favourite and 1002 clears a set of favourites;
		/// any other type subscribes nothing.
		/// </summary>
		protected override void SubscribeMC(MCSubscribeType type)
		{
			switch (type)
			{
				case MCSubscribeType.STATIC:
					AddMCSubscribeCMDData(ClassCmdID.SET_FAVORITE_RAMEN, ProcessCmdSetFavoriteRamen, type);
					AddMCSubscribeCMDData(ClassCmdID.DEL_MY_ALL_FAVORITE_RAMEN, ProcessCmdDelMyAllFavoriteRamen, type);
					return;
			}
		}
		#endregion

		private void RequestRMDGameListByFavoriteGenre(int page_no)
		{
			// The page number is stored in shared temp data under a fixed key because the request
			// itself is sent with a null payload.
			CommonInfo.Get.SetTempData<int>("page_no_in_rmd_by_favorite_genre", page_no);

			ServerCommunicatorSys.Get.Request(AppData.ServerApiNo.GET_RAMEN_RMD_BY_FAVORITE_GENRE, null);
		}

		private void ProcessServerResGetGamesRMDByFavoriteGenre(ResultResFromServer result)
		{
			Is_busy = true;

			if (result == null || AppData.ServerApiNo.GET_RAMEN_RMD_BY_FAVORITE_GENRE != result.Server_api_no)
			{
				Is_busy = false;
				return;
			}

			Is_busy = false;

			return;
		}

		/// <summary>
		/// Invalid data is dropped before any lookup, and a number with no loaded row is ignored,
		/// so the save only happens for rows shown in this list.
		/// </summary>
		private void ProcessCmdSetFavoriteRamen(object obj_favorite_data)
		{
			var favorite_data = obj_favorite_data as RamenFavoriteData;

			if (favorite_data == null || favorite_data.IsValid() == false)
				return;

			RamenModelInHome result;
			if (_dic_ramen.TryGetValue(favorite_data.Ramen_no, out result) == false)
			{
				return;
			}

			result.Is_favorite = favorite_data.Is_favorite;

			Util.TrySaveRamenFavoriteData(favorite_data, base.View_page);
		}

		/// <summary>
		/// Clears the flag on every loaded row whose number is in the set and skips the rest;
		/// nothing happens when the set or the dictionary is empty.
		/// </summary>
		private void ProcessCmdDelMyAllFavoriteRamen(object obj_hashset_favorites_data)
		{
			var lst_favorites_data = obj_hashset_favorites_data as HashSet<uint>;

			if (lst_favorites_data == null || lst_favorites_data.IsNullorEmpty() || _dic_ramen.IsNullorEmpty())
				return;

			foreach (var ramen_no in lst_favorites_data)
			{
				RamenModelInHome ramen_in_home;
				if (_dic_ramen.TryGetValue(ramen_no, out ramen_in_home))
				{
					ramen_in_home.Is_favorite = false;
				}
			}
		}

		#region Command Methods
		/// <summary>
		/// Each getter builds a new AsyncCommand on every read, so every binding read gets a
		/// distinct command object.
		/// </summary>
		public ICommand BTCommandShareApp
		{
			get { return new AsyncCommand(() => this.ProcessShareApp()); }
		}

		public ICommand OnItemAppearingInRamenList
		{
			get { return new AsyncCommand((obj) => this.ProcessOnItemAppearingInRamenList(obj)); }
		}

		public ICommand BTCommandRamenDetailView
		{
			get { return new AsyncCommand((obj) => this.ProcessBTCmdRamenDetailView(obj)); }
		}

		public ICommand BTCommandRegistFavorite
		{
			get { return new AsyncCommand((obj) => this.ProcessBTCmdRegistFavorite(obj)); }
		}

		public ICommand BTCommandReleaseFavorite
		{
			get { return new AsyncCommand((obj) => this.ProcessBTCmdReleaseFavorite(obj)); }
		}

		public ICommand BTCommandTimer
		{
			get { return new AsyncCommand((obj) => this.ProcessBTCmdTimer(obj)); }
		}
		#endregion

		/// <summary>
		/// Returns early with Is_busy cleared when no download link is available, so the guard
		/// isn't left set on that path.
		/// </summary>
		private async Task ProcessShareApp()
		{
			if (Is_busy)
				return;

			Is_busy = true;

			string app_download_url = Util.GetAppDownloadURL();

			if (app_download_url.IsNullorEmpty())
			{
				Is_busy = false;
				return;
			}

			var request = new ShareTextRequest
			{
				Title = ClientDB.GetText("TXT_ID_M_SHARE_LIKE_RAMEN_APP"),
				Uri = app_download_url
			};

			await Share.RequestAsync(request);

			Is_busy = false;

			return;
		}

		/// <summary>
		/// Loads the next page only when the paging checker reports the appearing item is at the
		/// bottom of List_ramen; this command doesn't take Is_busy.
		/// </summary>
		private async Task ProcessOnItemAppearingInRamenList(object obj)
		{
			if (_paging_data_checker.CheckBottomInListView(List_ramen, obj as ItemVisibilityEventArgs) == false)
				return;

			TrySetRamenList(false);
		}

		/// <summary>
		/// An invalid number shows the first validation error instead of the popup; an argument
		/// that isn't a row just clears Is_busy.
		/// </summary>
		private async Task ProcessBTCmdRamenDetailView(object obj)
		{
			if (Is_busy)
				return;

			Is_busy = true;

			RamenModelInHome ramen_model = obj as RamenModelInHome;

			if (ramen_model != null)
			{
				_vobj_selected_ramen_no.Value = ramen_model.Ramen_no;

				if (_vobj_selected_ramen_no.Validate() == false)
				{
					await TryShowInvalidDataMSG();
					Is_busy = false;
					return;
				}
				await UISys.Get.ShowPopupImageAsync(ramen_model.Ramen_no, null, true);
			}

			Is_busy = false;
		}

		/// <summary>
		/// Proceeds only for a valid number that isn't already a favourite; the row's flag isn't
		/// changed here, only the number and true are passed to Util.TrySendByCMDSetFavoriteRamen.
		/// </summary>
		private async Task ProcessBTCmdRegistFavorite(object obj)
		{
			if (Is_busy)
				return;

			Is_busy = true;

			RamenModelInHome ramen_model = obj as RamenModelInHome;

			if (ramen_model != null)
			{
				_vobj_selected_ramen_no.Value = ramen_model.Ramen_no;

				if (_vobj_selected_ramen_no.Validate() == false)
				{
					await TryShowInvalidDataMSG();
					Is_busy = false;
					return;
				}

				if (ramen_model.Is_favorite == true)
				{
					// 이미 즐겨찾기 등록 함.
					Is_busy = false;
					return;
				}

				Util.TrySendByCMDSetFavoriteRamen(_vobj_selected_ramen_no.Value, true, base.View_page, true);
			}

			Is_busy = false;
		}

		/// <summary>
		/// Mirrors ProcessBTCmdRegistFavorite, proceeding only when the row is currently a
		/// favourite and passing false for both flags.
		/// </summary>
		private async Task ProcessBTCmdReleaseFavorite(object obj)
		{
			if (Is_busy)
				return;

			Is_busy = true;

			RamenModelInHome ramen_model = obj as RamenModelInHome;

			if (ramen_model != null)
			{
				_vobj_selected_ramen_no.Value = ramen_model.Ramen_no;


				if (_vobj_selected_ramen_no.Validate() == false)
				{
					await TryShowInvalidDataMSG();
					Is_busy = false;
					return;
				}

				if (ramen_model.Is_favorite == false)
				{
					// 이미 즐겨찾기 등록 해제 함.
					Is_busy = false;
					return;
				}

				Util.TrySendByCMDSetFavoriteRamen(_vobj_selected_ramen_no.Value, false, base.View_page, false);
			}

			Is_busy = false;
		}

		/// <summary>
		/// The validated ramen number is the navigation data for the timer page.
		/// </summary>
		private async Task ProcessBTCmdTimer(object obj)
		{
			if (Is_busy)
				return;

			Is_busy = true;

			RamenModelInHome ramen_model = obj as RamenModelInHome;

			if (ramen_model != null)
			{
				_vobj_selected_ramen_no.Value = ramen_model.Ramen_no;

				if (_vobj_selected_ramen_no.Validate() == false)
				{
					await TryShowInvalidDataMSG();
					Is_busy = false;
					return;
				}

				await UISys.Get.NavigateToAsync<TimerViewModel>(_vobj_selected_ramen_no.Value);
			}

			Is_busy = false;
		}
		#region Internal Mothod
		/// <summary>
		/// UI test data mode takes precedence; otherwise a list that already has rows is kept, so
		/// returning to the tab doesn't reload it.
		/// </summary>
		private void TryShowRamenList()
		{
			if (Config.Get.Is_enable_ui_test_data == true)
			{
				SetTestData();
				return;
			}

			if (List_ramen.IsNullorEmpty() == false)
				return;

			TrySetRamenList(true);
		}

		/// <summary>
		/// With is_load_first_page everything is reset and page 1 is requested; otherwise the
		/// checker's page plus one is asked for, e.g. Page_no 2 requests page 3 with last_index
		/// equal to the rows already shown.
		/// </summary>
		private void TrySetRamenList(bool is_load_first_page = false)
		{
			int cur_page_no = 1;

			if (!is_load_first_page)
			{
				cur_page_no = _paging_data_checker.Page_no + 1;
			}
			else
			{
				InitRamenList();
			}

			int last_index = List_ramen != null ? List_ramen.Count : 0;

			_paging_data_checker.TryLoadLocalData(last_index, SetRamenList, cur_page_no);
		}

		/// <summary>
		/// Page n starts at sorted row RAMEN_DATA_COUNT_PER_PAGE*(n-1); with a page size of 20,
		/// page 3 skips 40 rows and takes up to 20.
		/// </summary>
		private void SetRamenList(int page_no)
		{
			if (_result_query == null)
			{
				_result_query = GetResultQueryInCDBData();
			}

			// A missing or empty table resets the list instead of leaving earlier rows.
			if (_result_query.IsNullorEmpty())
			{
				InitRamenList();
				return;
			}

			var lst_rd = _result_query.Skip(LRConst.RAMEN_DATA_COUNT_PER_PAGE * (page_no - 1)).Take(LRConst.RAMEN_DATA_COUNT_PER_PAGE).ToList();

			// 끝에 도달했는지 체크
			if (lst_rd.IsNullorEmpty())
			{
				// An empty page adds nothing and reports the end to the checker with the current
				// row count.
				int total_count = List_ramen != null ? List_ramen.Count : 0;
				_paging_data_checker.CheckAndSetPagingData(true, page_no, total_count);
				return;
			}

			// The collection is created on the first rows after a reset, and the dictionary is
			// cleared with it so both stay in step.
			if (List_ramen == null)
			{
				List_ramen = new ObservableCollection<RamenModelInHome>();
				_dic_ramen.Clear();
			}

			foreach (var xe in lst_rd)
			{
				RamenModelInHome model = new RamenModelInHome();

				CDBRowData rd = new CDBRowData(xe, "ramen");

				model.SetData(rd, false);

				List_ramen.Add(model);
				_dic_ramen[model.Ramen_no] = model;
			}

			// 끝에 도달했는지 체크
			_paging_data_checker.CheckAndSetPagingData(true, page_no, List_ramen.Count);
		}

		/// <summary>
		/// Sorts by view_order, then company_no, then the no attribute, each as an ascending
		/// integer, and returns null for a missing or empty table; parsing happens only on
		/// enumeration, so a missing element or non-numeric text throws then, not here.
		/// </summary>
		private IEnumerable<System.Xml.Linq.XElement> GetResultQueryInCDBData()
		{
			IEnumerable<System.Xml.Linq.XElement> result_query = null;

			var xdoc = ClientDB.GetTable("ramen");

			if (xdoc.IsNullorEmpty())
				return result_query;


			result_query = from rd in xdoc.Root.Elements("ramen")
						   orderby int.Parse(rd.Element("view_order").Value) ascending,
								   int.Parse(rd.Element("company_no").Value) ascending,
								   int.Parse(rd.Attribute("no").Value) ascending
						   select rd;

			return result_query;
		}


		/// <summary>
		/// Drops the cached query, the index and the list together and resets the paging checker.
		/// </summary>
		private void InitRamenList()
		{
			_result_query = null;
			_dic_ramen.Clear();

			List_ramen = null;

			_paging_data_checker.Init();
		}

		private Task<bool> ShowPopupGameRating(uint game_no, string icon_url, string game_name, string company_name)
		{
			var rating_data = Util.GetMyGameRating(game_no);

			int rating = 0;

			if (rating_data.IsNullorEmpty() == false)
				rating = rating_data.GetInt();

			return Task.FromResult(true);
		}

		/// <summary>
		/// Shows the number validator's first error, or else the rating validator's, as a
		/// one-button popup without awaiting it; returns true when a message was shown.
		/// </summary>
		private Task<bool> TryShowInvalidDataMSG()
		{
			if (_vobj_selected_ramen_no.Errors.IsNullorEmpty() == false)
			{
				UISys.Get.ShowPopupMSGOneBtnAsync(_vobj_selected_ramen_no.Errors.First());
				return Task.FromResult(true);
			}

			if (_vobj_selected_ramen_rating.Errors.IsNullorEmpty() == false)
			{
				UISys.Get.ShowPopupMSGOneBtnAsync(_vobj_selected_ramen_rating.Errors.First());
				return Task.FromResult(true);
			}

			return Task.FromResult(false);
		}

		private void SetTestData()
		{
		}
		#endregion
	}
}
