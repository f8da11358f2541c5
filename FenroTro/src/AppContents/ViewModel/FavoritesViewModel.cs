/*
 * Shows the user's favourite ramen as a paged list built from a locally stored set of ramen
 * numbers, taken in reverse of that set's enumeration order. The first page loads when the tab
 * first appears or becomes current. Later pages load as the bottom row scrolls into view: the
 * paging checker calls SetFavoritesRamenList with the page to fill. _dic_ramen tracks every row in
 * List_favorites_ramen by ramen number, so single adds and removals find rows without a scan.
 * Favourite changes arrive as messages that edit the list in place. Row buttons validate the
 * tapped number before acting on it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Newtonsoft.Json;

using FenroTro.AppLogic.Systems;
using FenroTro.AppLogic.Common;
using FenroTro.AppContents.Validations;
using FenroTro.AppContents.Model;
using FenroTro.AppContents.View;
using FenroTro.AppContents.Common;
using FenroTro.AppLogic.Data;

namespace FenroTro.AppContents.ViewModel {
  /// <summary>
  /// Row type for the favourites list; it adds nothing to SimpleRamenModel, which supplies the
  /// Ramen_no, Is_favorite and SetData used here.
  /// </summary>
  public class RamenModelInFavorites :SimpleRamenModel {
    public RamenModelInFavorites() {
    }
  }

  /// <summary>
  /// FavoritesViewModelクラス
  /// </summary>
  public class FavoritesViewModel :Base.BaseViewModel, Base.IHandleViewMultiPage {

    #region Init

    /// <summary>
    /// Init must run first, because it creates the validatable number that AddDataValidations
    /// attaches RamenNoRule to.
    /// </summary>
    public FavoritesViewModel():base() {
      Init();
      AddDataValidations();
    }

    private void Init() {
      if(_vobj_selected_ramen_no == null) {
        _vobj_selected_ramen_no = new ValidatableObject<uint>(0u);
      }
      InitFavoritesRamenList();
    }

    private void AddDataValidations() {
      if(_vobj_selected_ramen_no != null) {
        _vobj_selected_ramen_no.Validations.Add(new RamenNoRule());
      }
    }


    public override Task InitializeAsync(object navigation_data) {
      return base.InitializeAsync(navigation_data);
    }

    /// <summary>
    /// false is passed to the base instead of the caller's flag. List loading then goes through
    /// ReadyViewModelInTabbedPage, the same path used when the tab becomes current.
    /// </summary>
    public override Task<bool> OnViewAppearingAsync(VisualElement view, bool is_set_subscribe_mc = true) {
      Task<bool> task = base.OnViewAppearingAsync(view, false);
      bool is_appear = task.Result;
      if(!is_appear) { return task; }

      ReadyViewModelInTabbedPage();

      return task;
    }

    public override Task<bool> OnViewDisappearingAsync(VisualElement view) {
      Task<bool> task = base.OnViewDisappearingAsync(view);
      bool is_disappear = task.Result;
      if(is_disappear) {
      }

      return task;
    }

    /// <summary>
    /// The state is set before ReadyViewModelInTabbedPage, whose early return depends on the base's
    /// IsSetViewModelInTabbedPage.
    /// </summary>
    public Task OnViewCurrentPageChanged(VisualElement view_parent) {
      SetStateViewModel(Base.StateViewModel.CUR_PAGE_CHNAGED);

      ReadyViewModelInTabbedPage();

      return Task.FromResult<bool>(true);
    }

    /// <summary>
    /// Returns at once when the base reports this view model already set. Otherwise it shows the
    /// list, which loads only if no rows exist yet.
    /// </summary>
    private void ReadyViewModelInTabbedPage() {
      if(IsSetViewModelInTabbedPage()) {
        return;
      }
      SubscribeMC(MCSubscribeType.DYNAMIC);

      TryShowFavoritesRamenList();
    }

    /// <summary>
    /// Returns false when the reselected page is not this view's FavoritesView. Otherwise it
    /// returns true, scrolling to the top only when rows exist.
    /// </summary>
    public Task OnTabReselectedInMainView(Page cur_page) {
      if(View_page != cur_page || !(View_page is FavoritesView view_favorites)) {
        return Task.FromResult<bool>(false);
      }
      if(_dic_ramen.IsNullorEmpty<uint, RamenModelInFavorites>()) {
        return Task.FromResult<bool>(true);
      }
      
      view_favorites.MoveToTopInRamenListView();

      return Task.FromResult<bool>(true);
    }

    protected override void SubscribeMC(MCSubscribeType type) {
      // STATIC, so favourites changed on other pages while this tab is hidden still reach the list.
      switch(type) {
      case MCSubscribeType.STATIC: {
          AddMCSubscribeCMDData(ClassCmdID.SET_FAVORITE_RAMEN, new Action<object>(ProcessCmdSetFavoriteRamen), type);
          AddMCSubscribeCMDData(ClassCmdID.DEL_MY_ALL_FAVORITE_RAMEN, new Action<object>(ProcessCmdDelMyAllFavoriteRamen), type);
          break;
        }
      }
    }

    /// <summary>
    /// Adding passes is_first_add, so a new favourite lands at the top; an existing row for the
    /// same number is moved there. Paging count and saving run only when the UI really changed, so
    /// removing a number not shown saves nothing. Messages arriving before the first page created
    /// the list are dropped.
    /// </summary>
    private void ProcessCmdSetFavoriteRamen(object obj_favorite_data) {
      if(!(obj_favorite_data is RamenFavoriteData favorite_data) || !favorite_data.IsValid() || List_favorites_ramen == null) {
        return;
      }
      bool is_update = false;
      if(favorite_data.Is_favorite) {
        is_update = AddFavoritesRamenUI(favorite_data.Ramen_no, true);
      } else {
        is_update = DelFavoritesRamenUI(favorite_data.Ramen_no);
      }
      if(is_update) {
        _paging_data_checker.SetDataCount(_dic_ramen.Count);
        Util.TrySaveRamenFavoriteData(favorite_data, View_page);
      }
    }

    /// <summary>
    /// Ignored when the payload set is empty or no rows are shown. Otherwise it clears rows,
    /// dictionary and paging, hides the list, and passes 0 as the paging count.
    /// </summary>
    private void ProcessCmdDelMyAllFavoriteRamen(object obj_hashset_favorites_data) {
      if(!(obj_hashset_favorites_data is HashSet<uint> hashset_favorites_data) || hashset_favorites_data.IsNullorEmpty<uint>() || _dic_ramen.IsNullorEmpty()) { return; }

      InitFavoritesRamenList();

      Is_visible_favorites_ramen_list = false;

      _paging_data_checker.SetDataCount(_dic_ramen.Count);
    }
    #endregion Init

    #region View Binding Object

    public bool Is_visible_favorites_ramen_list {
      get => _is_visible_favorites_ramen_list;
      // Raises a change only when the value differs, so repeated sets from add and delete paths
      // don't refresh the view.
      set {
        if(_is_visible_favorites_ramen_list != value) {
          _is_visible_favorites_ramen_list = value;
          OnPropertyChanged("Is_visible_favorites_ramen_list");
        }
      }
    }

    public ObservableCollection<RamenModelInFavorites> List_favorites_ramen {
      get => _list_favorites_ramen;
      // Always raises a change, even when the same collection is assigned again.
      set {
        _list_favorites_ramen = value;
        OnPropertyChanged("List_favorites_ramen");
      }
    }

    public PagingDataChecker Paging_data_checker {
      get => _paging_data_checker;
    } 
    #endregion View Binding Object

    #region ビュからのイベント通知

    public ICommand BTCommandOptionSettings {
      get => new AsyncCommand(ProcessOptionSettings);
    }

    public ICommand OnItemAppearingInRamenList {
      get => new AsyncCommand(ProcessOnItemAppearingInRamenList);
    }

    public ICommand BTCommandRamenDetailView {
      get => new AsyncCommand(ProcessBTCmdRamenDetailView);
    }

    public ICommand BTCommandRegistFavorite {
      get => new AsyncCommand(ProcessBTCmdRegistFavorite);
    }

    public ICommand BTCommandReleaseFavorite {
      get => new AsyncCommand(ProcessBTCmdReleaseFavorite);
    }

    public ICommand BTCommandTimer {
      get => new AsyncCommand(ProcessBTCmdTimer);
    }

    private async Task ProcessOptionSettings() {
      if(Is_busy) {
        return;
      }
      Is_busy = true;

      await UISys.Get.NavigateToAsync<SettingsViewModel>(null);

      Is_busy = false;
    }

    /// <summary>
    /// The checker decides from the event args whether the appearing item is the bottom one. Only
    /// then is the next page requested.
    /// </summary>
    private async Task ProcessOnItemAppearingInRamenList(object obj) {
      if(!_paging_data_checker.CheckBottomInListView(List_favorites_ramen, obj as ItemVisibilityEventArgs)) { return; }
      TrySetFavoritesRamenList();
    }

    private async Task ProcessBTCmdRamenDetailView(object obj) {
      if(Is_busy) {
        return;
      }
      Is_busy = true;

      if(obj is RamenModelInFavorites data) {
        _vobj_selected_ramen_no.Value = data.Ramen_no;
        if(!_vobj_selected_ramen_no.Validate()) {
          await TryShowInvalidDataMSG();

          Is_busy = false;
          return;
        }

        await UISys.Get.ShowPopupImageAsync(data.Ramen_no, null, true);
      }

      Is_busy = false;
    }

    /// <summary>
    /// Does nothing for a ramen already marked favourite. The list itself is not edited here; Util
    /// is asked to send the set-favourite command.
    /// </summary>
    private async Task ProcessBTCmdRegistFavorite(object obj) {
      if(Is_busy) {
        return;
      }
      Is_busy = true;

      if(obj is RamenModelInFavorites data) {
        _vobj_selected_ramen_no.Value = data.Ramen_no;
        if(!_vobj_selected_ramen_no.Validate()) {
          await TryShowInvalidDataMSG();

          Is_busy = false;
          return;
        }

        if(data.Is_favorite) {
          Is_busy = false;
          return;
        }
        Util.TrySendByCMDSetFavoriteRamen(_vobj_selected_ramen_no.Value, true, View_page, true);
      }

      Is_busy = false;
    }

    /// <summary>
    /// The reverse of registering: it skips a ramen not marked favourite and sends the command with
    /// false.
    /// </summary>
    private async Task ProcessBTCmdReleaseFavorite(object obj) {
      if(Is_busy) {
        return;
      }
      Is_busy = true;

      if(obj is RamenModelInFavorites data) {
        _vobj_selected_ramen_no.Value = data.Ramen_no;
        if(!_vobj_selected_ramen_no.Validate()) {
          await TryShowInvalidDataMSG();

          Is_busy = false;
          return;
        }

        if(!data.Is_favorite) {
          Is_busy = false;
          return;
        }
        Util.TrySendByCMDSetFavoriteRamen(_vobj_selected_ramen_no.Value, false, View_page, false);
      }

      Is_busy = false;
    }

    private async Task ProcessBTCmdTimer(object obj) {
      if(Is_busy) {
        return;
      }
      Is_busy = true;

      if(obj is RamenModelInFavorites data) {
        _vobj_selected_ramen_no.Value = data.Ramen_no;
        if(!_vobj_selected_ramen_no.Validate()) {
          await TryShowInvalidDataMSG();

          Is_busy = false;
          return;
        }

        await UISys.Get.NavigateToAsync<TimerViewModel>(_vobj_selected_ramen_no.Value);
      }

      Is_busy = false;
    }
    #endregion ビュからのイベント通知

    #region Delegateからのイベント通知
    #endregion Delegateからのイベント通知

    #region ViewModel共通

    /// <summary>
    /// With UI test data enabled, the stored favourites are never loaded. An existing non-empty
    /// list is kept, so returning to the tab doesn't reload page 1.
    /// </summary>
    private void TryShowFavoritesRamenList() {
      if(Config.Get.Is_enable_ui_test_data) {
        SetTestData();
        return;
      }
      if(!List_favorites_ramen.IsNullorEmpty<RamenModelInFavorites>()) {
        return;
      }
      TrySetFavoritesRamenList(true);
    }

    /// <summary>
    /// A first-page load resets the list and paging, then uses page 1. Otherwise the next page is
    /// Page_no + 1; after pages 1 and 2, page 3 is requested. The checker gets the current row
    /// count and decides whether to call SetFavoritesRamenList.
    /// </summary>
    private void TrySetFavoritesRamenList(bool is_load_first_page = false) {
      int page_no = 1;
      if(!is_load_first_page) {
        page_no = _paging_data_checker.Page_no + 1;
      } else {
        InitFavoritesRamenList();
      }

      int list_count = List_favorites_ramen != null ? List_favorites_ramen.Count : 0;
      _paging_data_checker.TryLoadLocalData(list_count, SetFavoritesRamenList, page_no);
    }

    private void SetFavoritesRamenList(int page_no) {
      // An empty stored set clears everything and hides the list.
      IEnumerable<uint> sorted_list = UserLocalData.Get.Hashset_favorites_ramen.Reverse();
      if(sorted_list.IsNullorEmpty<uint>()) {
        InitFavoritesRamenList();
        Is_visible_favorites_ramen_list = false;
        return;
      }

      // Pages are 1-based; with a page size of 20, page 3 skips 40 numbers and takes the next 20.
      List<uint> new_ramen_page_data = sorted_list.Skip(LRConst.RAMEN_DATA_COUNT_PER_PAGE * (page_no - 1)).Take(LRConst.RAMEN_DATA_COUNT_PER_PAGE).ToList();

      // A page past the end adds nothing. Paging is told the current row count so it can stop, and
      // visibility reflects rows already shown.
      if(new_ramen_page_data.IsNullorEmpty<uint>()) {
        int current_data_count = List_favorites_ramen != null ? List_favorites_ramen.Count : 0;
        _paging_data_checker.CheckAndSetPagingData(true, page_no, current_data_count);
        Is_visible_favorites_ramen_list = (List_favorites_ramen != null && !List_favorites_ramen.IsNullorEmpty());

        return;
      }

      // The dictionary is cleared whenever a new collection is created, so the two stay in step.
      if(List_favorites_ramen == null) {
        List_favorites_ramen = new ObservableCollection<RamenModelInFavorites>();
        _dic_ramen.Clear();
      }

      // Rows are appended in page order. Numbers failing CheckRamenNo or lacking a "ramen" row in
      // the client DB are skipped, so a page can add fewer rows than its size.
      foreach(uint ramen_no in new_ramen_page_data) {
        AddFavoritesRamenUI(ramen_no);
      }

      _paging_data_checker.CheckAndSetPagingData(true, page_no, List_favorites_ramen.Count);
      Is_visible_favorites_ramen_list = (List_favorites_ramen != null && !List_favorites_ramen.IsNullorEmpty());
    }

    private void InitFavoritesRamenList() {
      _dic_ramen.Clear();
      List_favorites_ramen?.Clear();

      _paging_data_checker.Init();
    }

    /// <summary>
    /// Returns false for an invalid number or a missing DB row, and true once the row is placed. A
    /// number already shown is deleted first, so it appears once, at the top when is_first_add,
    /// else at the end.
    /// </summary>
    private bool AddFavoritesRamenUI(uint ramen_no, bool is_first_add = false) {
      if(!Util.CheckRamenNo(ramen_no)) { return false; }

      if(_dic_ramen.ContainsKey(ramen_no)) {
        DelFavoritesRamenUI(ramen_no);
      }

      CDBRowData cdbRowData = ClientDB.GetCDBRowData("ramen", ramen_no);
      if(cdbRowData.IsNullorEmpty()) { return false; }

      RamenModelInFavorites new_ramen = new RamenModelInFavorites();
      new_ramen.SetData(cdbRowData);

      if(List_favorites_ramen == null) {
        List_favorites_ramen = new ObservableCollection<RamenModelInFavorites>();
        _dic_ramen.Clear();
      }
      if(!Is_visible_favorites_ramen_list) {
        Is_visible_favorites_ramen_list = true;
      }
      if(is_first_add) {
        List_favorites_ramen.Insert(0, new_ramen);
      } else {
        List_favorites_ramen.Add(new_ramen);
      }
      _dic_ramen[new_ramen.Ramen_no] = new_ramen;

      return true;
    }

    /// <summary>
    /// Returns false when the number isn't shown, which lets callers skip paging and saving.
    /// Removing the last row hides the list.
    /// </summary>
    private bool DelFavoritesRamenUI(uint ramen_no) {
      if(!_dic_ramen.TryGetValue(ramen_no, out RamenModelInFavorites del_ramen)) { return false; }

      List_favorites_ramen?.Remove(del_ramen);

      _dic_ramen.Remove(ramen_no);

      Is_visible_favorites_ramen_list = (List_favorites_ramen != null && !List_favorites_ramen.IsNullorEmpty());

      return true;
    }

    /// <summary>
    /// Only the first validation error is shown. The popup is not awaited, so this returns true
    /// immediately, or false when there is no error text.
    /// </summary>
    private Task<bool> TryShowInvalidDataMSG() {
      if(!_vobj_selected_ramen_no.Errors.IsNullorEmpty()) {
        UISys.Get.ShowPopupMSGOneBtnAsync(_vobj_selected_ramen_no.Errors.First(), null, 0, true);
        return Task.FromResult<bool>(true);
      }
      return Task.FromResult<bool>(false);
    }

    private void SetTestData() {
    }
    #endregion ViewModel共通

    #region Other
    /// <summary>
    /// Maps ramen number to its row object in List_favorites_ramen; every add, delete and reset
    /// updates both together.
    /// </summary>
    private Dictionary<uint, RamenModelInFavorites> _dic_ramen = new Dictionary<uint, RamenModelInFavorites>();
    private PagingDataChecker _paging_data_checker = new PagingDataChecker(ScrollUIType.LIST_VIEW, PagingDataSourceType.LOCAL);

    private bool _is_visible_favorites_ramen_list;
    private ObservableCollection<RamenModelInFavorites> _list_favorites_ramen;

    /// <summary>
    /// Reused by every row button: each tap overwrites Value and validates it with RamenNoRule
    /// before use.
    /// </summary>
    private ValidatableObject<uint> _vobj_selected_ramen_no;

    #endregion Other
  }
}
