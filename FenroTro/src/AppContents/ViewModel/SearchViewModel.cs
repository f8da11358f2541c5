/*
 * Searches a local ramen table by typed text or by a scanned barcode for one tab page.
 * SetSearchViewUI moves the page through SearchViewUIMode states and sets which panels show: word
 * lists, autocomplete, results or the no-result message. A search validates its input and builds a
 * deferred LINQ query, cached in _result_query. PagingDataChecker pages that query into
 * List_search_ramen as list items appear. _dic_ramen indexes the loaded rows by number so
 * favourite messages can update them in place. Recent words are kept newest first and persisted
 * under numbered user-data keys. Commands share Is_busy so taps are ignored while another command
 * runs.
 */
using FenroTro.AppContents.Common;
using FenroTro.AppContents.Validations;
using FenroTro.AppContents.ViewModel;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Systems;
using FenroTro.AppLogic.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using FenroTro.AppContents.Model;

namespace FenroTro.AppContents.ViewModel
{
    public class SearchViewModel : Base.BaseViewModel, Base.IHandleViewMultiPage
    {
        #region Value
        /// <summary>
        /// Caps both the recent-word list and the number of persisted keys, recent_search_word1
        /// through recent_search_word5.
        /// </summary>
        private const int MAX_RECENT_SEARCH_WORD_COUNT = 5;
        /// <summary>
        /// Current page mode; SetSearchViewUI does nothing for an unchanged mode unless asked to
        /// refresh.
        /// </summary>
        private SearchViewUIMode _ui_mode;
        private string _input_search_ramen = null;
        /// <summary>
        /// Trimmed text of the current text search and the input of the text query; validation
        /// requires it to be non-empty.
        /// </summary>
        private ValidatableBindableObject<string> _vbobj_search_ramen_name = null;
        /// <summary>
        /// Barcode of the current barcode search; a text search sets it to "".
        /// </summary>
        private ValidatableBindableObject<string> _vbobj_search_ramen_barcode = null;
        private bool _is_visible_none_result_search_ui = false;
        private string _str_none_search_result = null;
        private bool _is_visible_search_ramen_result = false;
        /// <summary>
        /// Rows loaded so far. It is null right after InitSearchRamenList and is created when the
        /// first page with rows arrives.
        /// </summary>
        private ObservableCollection<RamenModelInSearch> _list_search_ramen = null;
        /// <summary>
        /// Index of the loaded rows by ramen number. Rows with the same number keep only the last
        /// object added.
        /// </summary>
        private Dictionary<uint, RamenModelInSearch> _dic_ramen = new Dictionary<uint, RamenModelInSearch>();
        private ObservableCollection<SearchAutoCompleteModel> _search_auto_complete_list = new ObservableCollection<SearchAutoCompleteModel>();

        /// <summary>
        /// Number of the row a command acts on, checked by RamenNoRule before the detail, favourite
        /// and timer actions.
        /// </summary>
        private ValidatableObject<uint> _vobj_selected_ramen_no = null;

        private bool _is_visible_search_word_list = false;
        private bool _is_visible_recent_search_word = false;
        private ObservableCollection<SearchWordModel> _recent_search_word_list = null;
        private bool _is_visible_popular_search_word = false;
        private ObservableCollection<SearchWordModel> _popular_search_word_list = null;
        private bool _is_visible_auto_complete_list = false;

        //PagingDataInList
        private PagingDataChecker _paging_data_checker = new PagingDataChecker(ScrollUIType.LIST_VIEW, PagingDataSourceType.LOCAL);
        /// <summary>
        /// Deferred query of the current search; null means SetSearchRamenList builds it again.
        /// Each page re-enumerates it over the whole table.
        /// </summary>
        private IEnumerable<XElement> _result_query = null;
        /// <summary>
        /// Its data can turn a word into a filter on company_no and/or product_type; see
        /// GetResultQueryInCDBData.
        /// </summary>
        private SearchWordChecker _search_word_checker = new SearchWordChecker();
        /// <summary>
        /// Chooses which query SetSearchRamenList builds; it is set before each search loads.
        /// </summary>
        private SearchWordType _search_word_type;
        #endregion

        #region Binding data
        public string Input_search_ramen
        {
            get { return _input_search_ramen; }
            set
            {
                _input_search_ramen = value;
                OnPropertyChanged(nameof(Input_search_ramen));
            }
        }
        public ValidatableBindableObject<string> Search_ramen_name
        {
            get { return _vbobj_search_ramen_name; }
            set
            {
                _vbobj_search_ramen_name = value;
                OnPropertyChanged(nameof(Search_ramen_name));
            }
        }
        public bool Is_visible_none_result_search_ui
        {
            get { return _is_visible_none_result_search_ui; }
            set
            {
                // This flag and Is_visible_search_ramen_result skip notifying when the value is
                // unchanged; the other setters always notify.
                if (_is_visible_none_result_search_ui == value)
                {
                    return;
                }
                _is_visible_none_result_search_ui = value;
                OnPropertyChanged(nameof(Is_visible_none_result_search_ui));
            }
        }
        public string Str_none_search_result
        {
            get { return _str_none_search_result; }
            set
            {
                _str_none_search_result = value;
                OnPropertyChanged(nameof(Str_none_search_result));
            }
        }
        public bool Is_visible_search_ramen_result
        {
            get { return _is_visible_search_ramen_result; }
            set
            {
                if (_is_visible_search_ramen_result == value)
                {
                    return;
                }
                _is_visible_search_ramen_result = value;
                OnPropertyChanged(nameof(Is_visible_search_ramen_result));
            }
        }
        public ObservableCollection<RamenModelInSearch> List_search_ramen
        {
            get { return _list_search_ramen; }
            set
            {
                _list_search_ramen = value;
                OnPropertyChanged(nameof(List_search_ramen));
            }
        }

        //DataForSearchWord
        public bool Is_visible_search_word_list
        {
            get { return _is_visible_search_word_list; }
            set
            {
                _is_visible_search_word_list = value;
                OnPropertyChanged(nameof(Is_visible_search_word_list));
            }
        }
        public bool Is_visible_recent_search_word
        {
            get { return _is_visible_recent_search_word; }
            set
            {
                _is_visible_recent_search_word = value;
                OnPropertyChanged(nameof(Is_visible_recent_search_word));
            }
        }
        public ObservableCollection<SearchWordModel> Recent_search_word_list
        {
            get { return _recent_search_word_list; }
            set
            {
                _recent_search_word_list = value;
                OnPropertyChanged(nameof(Recent_search_word_list));
            }
        }
        public bool Is_visible_popular_search_word
        {
            get { return _is_visible_popular_search_word; }
            set
            {
                _is_visible_popular_search_word = value;
                OnPropertyChanged(nameof(Is_visible_popular_search_word));
            }
        }
        public ObservableCollection<SearchWordModel> Popular_search_word_list
        {
            get { return _popular_search_word_list; }
            set
            {
                _popular_search_word_list = value;
                OnPropertyChanged(nameof(Popular_search_word_list));
            }
        }
        public bool Is_visible_auto_complete_list
        {
            get { return _is_visible_auto_complete_list; }
            set
            {
                _is_visible_auto_complete_list = value;
                OnPropertyChanged(nameof(Is_visible_auto_complete_list));
            }
        }
        public ObservableCollection<SearchAutoCompleteModel> Search_auto_complete_list
        {
            get { return _search_auto_complete_list; }
            set
            {
                _search_auto_complete_list = value;
                OnPropertyChanged(nameof(Search_auto_complete_list));
            }
        }

        //PagingDataInList
        public PagingDataChecker Paging_data_checker
        {
            get { return _paging_data_checker; }
        }
        #endregion

        #region Inti
        /// <summary>
        /// Init must run first, because AddDataValidations attaches rules only to objects that
        /// already exist.
        /// </summary>
        public SearchViewModel() : base()
        {
            Init();
            AddDataValidations();
        }
        private void Init()
        {
            // The guards keep already-created objects, so a later Init would not replace the
            // instances the view is bound to.
            if (_vbobj_search_ramen_name == null)
            {
                _vbobj_search_ramen_name = new ValidatableBindableObject<string>("");
            }
            if (_vbobj_search_ramen_barcode == null)
            {
                _vbobj_search_ramen_barcode = new ValidatableBindableObject<string>("");
            }

            if (_vobj_selected_ramen_no == null)
            {
                _vobj_selected_ramen_no = new ValidatableObject<uint>(0u);
            }

            // NONE makes the first ReadyViewModelInTabbedPage switch to DEFAULT, which loads the
            // word lists.
            _ui_mode = SearchViewUIMode.NONE;
            Is_visible_none_result_search_ui = false;
            Is_visible_search_ramen_result = false;
            Is_visible_search_word_list = true;
            Is_visible_auto_complete_list = false;
            // The lists are still null here, so these calls mostly hide sections and reset paging.
            InitRecentSearchWordListUI();
            InitPopularSearchWordListUI();
            InitSearchRamenList();
            _search_word_checker.SetData();
            _search_word_type = SearchWordType.TEXT_WORD;
        }
        private void AddDataValidations()
        {
            if (_vbobj_search_ramen_name != null)
            {
                _vbobj_search_ramen_name.Validations.Add(new IsNotNullOrEmptyRule<string>());
            }

            if (_vbobj_search_ramen_barcode != null)
            {
                _vbobj_search_ramen_barcode.Validations.Add(new IsNotNullOrEmptyRule<string>());
            }
            if (_vobj_selected_ramen_no != null)
            {
                _vobj_selected_ramen_no.Validations.Add(new RamenNoRule());
            }
        }
        public override Task InitializeAsync(object navigation_data)
        {
            return base.InitializeAsync(navigation_data);
        }
        #endregion

        #region ViewModelLife
        public override Task<bool> OnViewAppearingAsync(VisualElement view, bool is_set_subscribe_mc)
        {
            // The base is always asked with false. .Result reads the task synchronously, and when
            // it is false the tab setup is skipped.
            var result = base.OnViewAppearingAsync(view, false);
            if (result.Result == false)
            {
                return result;
            }

            ReadyViewModelInTabbedPage();

            return result;
        }
        public override Task<bool> OnViewDisappearingAsync(VisualElement view)
        {
            // Both paths return the base result unchanged.
            var result = base.OnViewDisappearingAsync(view);
            if (result.Result == false)
            {
                return result;
            }
            return result;
        }
        #region Handle View MultiPage
        public Task OnViewCurrentPageChanged(VisualElement view_parent)
        {
            // Called when this page becomes the current page of a multi-page parent; it marks the
            // state and then runs the same setup as appearing.
            SetStateViewModel(Base.StateViewModel.CUR_PAGE_CHNAGED);
            ReadyViewModelInTabbedPage();
            return Task.FromResult<bool>(true);
        }
        private void ReadyViewModelInTabbedPage()
        {
            // Returns early when IsSetViewModelInTabbedPage reports true. The dynamic subscription
            // and the move to DEFAULT happen only when it reports false.
            if (IsSetViewModelInTabbedPage())
            {
                return;
            }
            SubscribeMC(MCSubscribeType.DYNAMIC);

            // Only the first setup leaves NONE. Later setups keep the current mode, such as a
            // result list, across tab switches.
            if (_ui_mode == SearchViewUIMode.NONE)
            {
                SetSearchViewUI(SearchViewUIMode.DEFAULT);
            }
        }
        /// <summary>
        /// Scrolls the result list to the top when the tab is tapped again. It returns false when
        /// this page is not current, is not a SearchView or is not showing results.
        /// </summary>
        public Task OnTabReselectedInMainView(Page cur_page)
        {
            if (object.ReferenceEquals(View_page, cur_page) == false)
            {
                return Task.FromResult<bool>(false);
            }
            if ((View_page as AppContents.View.SearchView) == null)
            {
                return Task.FromResult<bool>(false);
            }
            if (_ui_mode != SearchViewUIMode.VIEW_RESULT_SEARCH_WORD)
            {
                return Task.FromResult<bool>(false);
            }

            // A result mode with no loaded rows has nothing to scroll but still counts as handled.
            if (_dic_ramen.IsNullorEmpty())
            {
                return Task.FromResult<bool>(true);
            }

            var view = View_page as AppContents.View.SearchView;
            view.MoveToTopInRamenListView();
            return Task.FromResult<bool>(true);
        }

        #endregion
        #endregion

        #region Messaging Center
        /// <summary>
        /// Favourite changes are STATIC, so result rows stay in step while this tab is hidden; the
        /// scan result is DYNAMIC.
        /// </summary>
        protected override void SubscribeMC(MCSubscribeType type)
        {
            // The STATIC branch returns early, so one call registers either the two favourite
            // handlers or the scan handler, never both.
            if (type == MCSubscribeType.STATIC)
            {
                AddMCSubscribeCMDData(ClassCmdID.SET_FAVORITE_RAMEN,
                    ProcessCmdSetFavoriteRamen, type);
                AddMCSubscribeCMDData(ClassCmdID.DEL_MY_ALL_FAVORITE_RAMEN,
                    ProcessCmdDelMyAllFavoriteRamen, type);
                return;
            }

            AddMCSubscribeCMDData(ClassCmdID.RESULT_SCAN_BARCODE,
                ProcessCmdResultScanBarcode, type);
        }

        /// <summary>
        /// Applies a favourite change to a visible result row and then saves it through
        /// Util.TrySaveRamenFavoriteData. Payloads that are not valid RamenFavoriteData are
        /// dropped.
        /// </summary>
        private void ProcessCmdSetFavoriteRamen(object obj_favorite_data)
        {
            var favorite_data = obj_favorite_data as RamenFavoriteData;
            if ((favorite_data == null) || favorite_data.IsValid() == false)
            {
                return;
            }

            RamenModelInSearch search_ramen_data;
            // Only rows on pages already loaded are in _dic_ramen; for any other number nothing is
            // updated or saved here.
            if (_dic_ramen.TryGetValue(favorite_data.Ramen_no, out search_ramen_data) == false)
            {
                return;
            }
            search_ramen_data.Is_favorite = favorite_data.Is_favorite;

            Util.TrySaveRamenFavoriteData(favorite_data, base.View_page);
        }
        /// <summary>
        /// Clears the favourite mark on every loaded row whose number is in the set. A null or
        /// empty set, or no loaded rows, does nothing.
        /// </summary>
        private void ProcessCmdDelMyAllFavoriteRamen(object obj_hashset_favorites_data)
        {
            var hashset_favorites_data = obj_hashset_favorites_data as HashSet<uint>;
            if ((hashset_favorites_data == null) ||
                hashset_favorites_data.IsNullorEmpty() ||
                _dic_ramen.IsNullorEmpty())
            {
                return;
            }

            foreach (uint ramen_no in hashset_favorites_data)
            {
                RamenModelInSearch search_ramen_data;
                if (_dic_ramen.TryGetValue(ramen_no, out search_ramen_data))
                {
                    search_ramen_data.Is_favorite = false;
                }
            }
        }
        private void ProcessCmdResultScanBarcode(object obj_text_barcode)
        {
            // Payloads that are not strings are ignored; an empty string is then rejected by
            // TryCheckAndRequestGetSearchBarcode.
            var str_barcode = obj_text_barcode as string;
            if(str_barcode == null)
            {
                return;
            }
            TryCheckAndRequestGetSearchBarcode(str_barcode);
        }
        #endregion

        #region Bindable Command
        /// <summary>
        /// Each command property builds a new AsyncCommand on every read.
        /// </summary>
        public ICommand BTCommandBarcodeScan
        {
            get
            {
                return new AsyncCommand(ProcessBTCmdBarcodeScan);
            }
        }
        public ICommand OnItemAppearingInRamenList
        {
            get
            {
                return new AsyncCommand(ProcessOnItemAppearingInRamenList);
            }
        }

        public ICommand VCommandSearchRamen
        {
            get
            {
                return new AsyncCommand(ProcessVCmdSearchRamen);
            }
        }

        public ICommand BTCommandDeleteAllRecentSearchWord
        {
            get
            {
                return new AsyncCommand(ProcessBTCmdDeleteAllRecentSearchWord);
            }
        }
        public ICommand BTCommandSelectRecentSearchWord
        {
            get
            {
                return new AsyncCommand(ProcessBTCmdSelectRecentSearchWord);
            }
        }
        public ICommand BTCommandSelectPopularSearchWord
        {
            get
            {
                return new AsyncCommand(ProcessBTCmdSelectPopularSearchWord);
            }
        }
        public ICommand BTCommandSelectAutoComplete
        {
            get
            {
                return new AsyncCommand(ProcessBTCmdSelectAutoComplete);
            }
        }

        public ICommand BTCommandRamenDetailView
        {
            get
            {
                return new AsyncCommand(ProcessBTCmdRamenDetailView);
            }
        }
        public ICommand BTCommandRegistFavorite
        {
            get
            {
                return new AsyncCommand(ProcessBTCmdRegistFavorite);
            }
        }

        public ICommand BTCommandReleaseFavorite
        {
            get
            {
                return new AsyncCommand(ProcessBTCmdReleaseFavorite);
            }
        }
        public ICommand BTCommandTimer
        {
            get
            {
                return new AsyncCommand(ProcessBTCmdTimer);
            }
        }

        #endregion

        #region CommandProcess
        /// <summary>
        /// Opens the scanner once camera permission is granted. This method never reads a scan
        /// result; barcode text reaches the view model only through the RESULT_SCAN_BARCODE
        /// subscription.
        /// </summary>
        private async Task ProcessBTCmdBarcodeScan()
        {
            if (Is_busy)
            {
                return;
            }
            Is_busy = true;

            // Focus is dropped before the permission prompt; if permission is refused, only the
            // busy flag is cleared.
            SetFocusRamenSearchBarUI(false);
            var is_enable_scan = await Util.TryCheckAndRequestPermissionCamera();
            if (is_enable_scan == false)
            {
                Is_busy = false;
                return;
            }

            await UISys.Get.NavigateToAsync<BarcodeScanViewModel>();

            Is_busy = false;
        }
        /// <summary>
        /// Loads the next page only when the checker reports that the appearing item is at the
        /// bottom of List_search_ramen.
        /// </summary>
        private async Task ProcessOnItemAppearingInRamenList(object obj)
        {
            if(_paging_data_checker.CheckBottomInListView(List_search_ramen,
                obj as ItemVisibilityEventArgs) == false)
            {
                return;
            }

            TrySetSearchRamenList(false);
        }

        /// <summary>
        /// Emptying a non-empty bar clears the name and returns to the word lists. A change from
        /// empty to empty does nothing.
        /// </summary>
        public void RamenSearchBarOnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            var old_text = textChangedEventArgs.OldTextValue;
            var new_text = textChangedEventArgs.NewTextValue;

            if (new_text.IsNullorEmpty())
            {
                if (old_text != null && 0 < old_text.Length)
                {
                    _vbobj_search_ramen_name.Value = "";
                    SetSearchViewUI(SearchViewUIMode.BEFORE_ENTERING_SEARCH_WORD);
                }
                return;
            }

            // Non-empty text opens autocomplete only when the bar has focus, so text set from code
            // on an unfocused bar leaves the mode alone. NONE and REQUEST_SEARCH_WORD ignore
            // typing.
            switch (_ui_mode)
            {
                case SearchViewUIMode.DEFAULT:
                case SearchViewUIMode.BEFORE_ENTERING_SEARCH_WORD:
                case SearchViewUIMode.ENTERING_SEARCH_WORD:
                case SearchViewUIMode.VIEW_RESULT_SEARCH_WORD:
                    {
                        var search_bar = sender as SearchBar;
                        if ((search_bar != null) && search_bar.IsFocused)
                        {
                            SetSearchViewUI(SearchViewUIMode.ENTERING_SEARCH_WORD);
                            SetAutoCompleteListUI(new_text);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Receives the bar's text as the command parameter; a non-string parameter is ignored. The
        /// search runs synchronously between the two Is_busy writes.
        /// </summary>
        private async Task ProcessVCmdSearchRamen(object search_ramen_obj)
        {
            if (Is_busy)
            {
                return;
            }
            var search_ramen = search_ramen_obj as string;
            if (search_ramen == null)
            {
                return;
            }

            Is_busy = true;
            TryCheckAndRequestGetSearchRamen(search_ramen);
            Is_busy = false;
        }
        /// <summary>
        /// Clears the list on screen and removes all five stored keys; an empty list does nothing.
        /// </summary>
        private async Task ProcessBTCmdDeleteAllRecentSearchWord()
        {
            if (Is_busy || Recent_search_word_list.IsNullorEmpty())
            {
                return;
            }
            Is_busy = true;

            InitRecentSearchWordListUI();
            DelRecentSearchWordListInLocalData();

            Is_busy = false;
        }
        private async Task ProcessBTCmdSelectRecentSearchWord(object obj)
        {
            if (Is_busy)
            {
                return;
            }
            var recent_data = obj as SearchWordModel;
            if (recent_data == null)
            {
                return;
            }
            Is_busy = true;
            // An entry with an empty word is removed from the list instead of being searched.
            if (recent_data.Search_word.IsNullorEmpty())
            {
                Recent_search_word_list.Remove(recent_data);
                Is_busy = false;
                return;
            }
            TryCheckAndRequestGetSearchRamen(recent_data.Search_word);
            Is_busy = false;
        }
        private async Task ProcessBTCmdSelectPopularSearchWord(object obj)
        {
            if (Is_busy)
            {
                return;
            }
            var popular_data = obj as SearchWordModel;
            if (popular_data == null)
            {
                return;
            }
            Is_busy = true;
            // As with recent words, an empty popular entry is removed rather than searched.
            if (popular_data.Search_word.IsNullorEmpty())
            {
                Popular_search_word_list.Remove(popular_data);
                Is_busy = false;
                return;
            }
            TryCheckAndRequestGetSearchRamen(popular_data.Search_word);
            Is_busy = false;
        }
        private async Task ProcessBTCmdSelectAutoComplete(object obj)
        {
            if (Is_busy)
            {
                return;
            }
            
            var auto_complete = obj as SearchAutoCompleteModel;
            // Empty suggestions are ignored and Is_busy is not touched.
            if ((auto_complete == null) || auto_complete.Auto_complete_word.IsNullorEmpty())
            {
                return;
            }
            Is_busy = true;
            TryCheckAndRequestGetSearchRamen(auto_complete.Auto_complete_word);
            Is_busy = false;
        }

        /// <summary>
        /// Validates the row's number and then shows its image popup. A non-row parameter only
        /// toggles Is_busy.
        /// </summary>
        private async Task ProcessBTCmdRamenDetailView(object obj)
        {
            if (Is_busy)
            {
                return;
            }
            Is_busy = true;

            var ramen = obj as RamenModelInSearch;
            if (ramen != null)
            {
                _vobj_selected_ramen_no.Value = ramen.Ramen_no;
                if (_vobj_selected_ramen_no.Validate() == false)
                {
                    await TryShowInvalidDataMSG();
                    Is_busy = false;
                    return;
                }

                await UISys.Get.ShowPopupImageAsync(ramen.Ramen_no, null);
            }

            Is_busy = false;
        }
        /// <summary>
        /// Sends a set-favourite request only when the row is not already a favourite. This method
        /// never changes ramen.Is_favorite; the row changes when a SET_FAVORITE_RAMEN message
        /// reaches ProcessCmdSetFavoriteRamen.
        /// </summary>
        private async Task ProcessBTCmdRegistFavorite(object obj)
        {
            if (Is_busy)
            {
                return;
            }
            Is_busy = true;

            var ramen = obj as RamenModelInSearch;
            if (ramen != null)
            {
                _vobj_selected_ramen_no.Value = ramen.Ramen_no;
                if (_vobj_selected_ramen_no.Validate() == false)
                {
                    await TryShowInvalidDataMSG();
                    Is_busy = false;
                    return;
                }

                if (ramen.Is_favorite == true)
                {
                    Is_busy = false;
                    return;
                }

                Util.TrySendByCMDSetFavoriteRamen(_vobj_selected_ramen_no.Value, true, base.View_page, true);
            }

            Is_busy = false;
        }
        /// <summary>
        /// Mirrors ProcessBTCmdRegistFavorite and sends only for rows currently marked as
        /// favourites.
        /// </summary>
        private async Task ProcessBTCmdReleaseFavorite(object obj)
        {
            if (Is_busy)
            {
                return;
            }
            Is_busy = true;

            var ramen = obj as RamenModelInSearch;
            if (ramen != null)
            {
                _vobj_selected_ramen_no.Value = ramen.Ramen_no;
                if (_vobj_selected_ramen_no.Validate() == false)
                {
                    await TryShowInvalidDataMSG();
                    Is_busy = false;
                    return;
                }

                if (ramen.Is_favorite == false)
                {
                    Is_busy = false;
                    return;
                }

                Util.TrySendByCMDSetFavoriteRamen(_vobj_selected_ramen_no.Value, false, base.View_page, false);
            }

            Is_busy = false;
        }
        /// <summary>
        /// Opens the timer page with the validated ramen number as its navigation data.
        /// </summary>
        private async Task ProcessBTCmdTimer(object obj)
        {
            if (Is_busy)
            {
                return;
            }
            Is_busy = true;

            var ramen = obj as RamenModelInSearch;
            if (ramen != null)
            {
                _vobj_selected_ramen_no.Value = ramen.Ramen_no;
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
        #endregion

        #region Others
        /// <summary>
        /// Runs a barcode search, then turns the first result's name into the search text and a
        /// recent word. It returns false when the barcode is empty or invalid, nothing matches, or
        /// the first name is empty.
        /// </summary>
        private bool TryCheckAndRequestGetSearchBarcode(string str_barcode)
        {
            if(str_barcode.IsNullorEmpty())
            {
                return false;
            }

            _vbobj_search_ramen_barcode.Value = str_barcode;
            if (_vbobj_search_ramen_barcode.Validate() == false)
            {
                TryShowInvalidDataMSG();
                return false;
            }
            
            // The type must be set before the result mode loads, because SetSearchRamenList picks
            // the query from it.
            _search_word_type = SearchWordType.BARCODE;

            // Clearing the text first returns the page to the word lists, so the result mode below
            // is entered from a known state.
            Input_search_ramen = "";
            _vbobj_search_ramen_name.Value = "";
            SetSearchViewUI(SearchViewUIMode.BEFORE_ENTERING_SEARCH_WORD);

            // Clearing old results also drops the cached query, so the barcode query is built
            // fresh.
            if (List_search_ramen.IsNullorEmpty() == false)
            {
                InitSearchRamenList();
            }
            SetSearchViewUI(SearchViewUIMode.REQUEST_SEARCH_WORD);
            // refresh true reloads page 1 even when the page is already showing results.
            SetSearchViewUI(SearchViewUIMode.VIEW_RESULT_SEARCH_WORD, true);

            if (List_search_ramen.IsNullorEmpty())
            {
                return false;
            }

            // Rows are sorted by view_order, company_no and number, so when several rows share a
            // barcode the first in that order names the search.
            var search_word = List_search_ramen[0].Ramen_name;
            if (search_word.IsNullorEmpty())
            {
                return false;
            }
            Input_search_ramen = search_word;
            _vbobj_search_ramen_name.Value = search_word;
            if (TryAddRecentSearchWordListUI(search_word) == true)
            {
                SaveRecentSearchWordListInLocalData();
            }

            return true;
        }
        /// <summary>
        /// Runs a text search and records the word as a recent word, even when nothing matches. It
        /// returns false for null or for text that is empty after trimming.
        /// </summary>
        private bool TryCheckAndRequestGetSearchRamen(string search_word)
        {
            // A blank word goes on to the validation below, which shows its message.
            if (search_word == null)
            {
                return false;
            }

            // Clears the previous barcode so only the name is used.
            _vbobj_search_ramen_barcode.Value = "";

            // Trimming first means "  " becomes "" and fails the non-empty rule.
            _vbobj_search_ramen_name.Value = search_word.Trim();
            if (_vbobj_search_ramen_name.Validate() == false)
            {
                TryShowInvalidDataMSG();
                return false;
            }

            // The bar loses focus before Input_search_ramen changes, and
            // RamenSearchBarOnTextChanged opens autocomplete only for a focused bar.
            SetSearchViewUI(SearchViewUIMode.REQUEST_SEARCH_WORD);

            Input_search_ramen = _vbobj_search_ramen_name.Value;

            _search_word_type = SearchWordType.TEXT_WORD;
            if (List_search_ramen.IsNullorEmpty() == false)
            {
                InitSearchRamenList();
            }
            SetSearchViewUI(SearchViewUIMode.VIEW_RESULT_SEARCH_WORD, true);

            if (TryAddRecentSearchWordListUI(_vbobj_search_ramen_name.Value) == true)
            {
                SaveRecentSearchWordListInLocalData();
            }
            return true;
        }
        /// <summary>
        /// Sets the panels for a mode; an unchanged mode is skipped unless refresh is true.
        /// REQUEST_SEARCH_WORD only drops focus, and NONE has no case, so only the stored mode
        /// changes.
        /// </summary>
        private void SetSearchViewUI(SearchViewUIMode ui_mode, bool refresh = false)
        {
            if ((ui_mode == _ui_mode) && (refresh == false))
            {
                return;
            }
            _ui_mode = ui_mode;
            switch (ui_mode)
            {
                case SearchViewUIMode.DEFAULT:
                    {
                        Is_visible_none_result_search_ui = false;
                        Is_visible_search_ramen_result = false;
                        Is_visible_search_word_list = true;
                        Is_visible_auto_complete_list = false;
                        SetSearchViewDefaultUI();
                    }
                    break;
                case SearchViewUIMode.BEFORE_ENTERING_SEARCH_WORD:
                    {
                        Is_visible_none_result_search_ui = false;
                        Is_visible_search_ramen_result = false;
                        Is_visible_search_word_list = true;
                        Is_visible_auto_complete_list = false;
                        // Unlike DEFAULT, this mode also empties the autocomplete entries left
                        // from typing.
                        InitAutoCompleteListUI();
                        SetSearchViewDefaultUI();
                    }
                    break;
                case SearchViewUIMode.ENTERING_SEARCH_WORD:
                    {
                        Is_visible_none_result_search_ui = false;
                        Is_visible_search_ramen_result = false;
                        Is_visible_search_word_list = false;
                        Is_visible_auto_complete_list = true;
                    }
                    break;

                case SearchViewUIMode.REQUEST_SEARCH_WORD:
                    {
                        SetFocusRamenSearchBarUI(false);
                    }
                    break;
                // The no-result flag is left alone here; SetSearchRamenList sets it once the first
                // page is loaded.
                case SearchViewUIMode.VIEW_RESULT_SEARCH_WORD:
                    {
                        Is_visible_search_ramen_result = true;
                        Is_visible_search_word_list = false;
                        Is_visible_auto_complete_list = false;
                        TrySetSearchRamenList(true);
                        TrySetRamenListStartScrollTo();
                    }
                    break;
            }
        }
        /// <summary>
        /// Recent words are read from storage only while the list is null; popular words are
        /// rebuilt whenever the list is empty.
        /// </summary>
        private void SetSearchViewDefaultUI()
        {
            if (Recent_search_word_list == null)
            {
                SetRecentSearchWordListUI();
            }

            if (Popular_search_word_list.IsNullorEmpty())
            {
                SetPopularSearchWordListUI();
            }
        }
        /// <summary>
        /// Replaces the list with the stored words, newest first. With nothing stored, the section
        /// is hidden and the list stays empty rather than null.
        /// </summary>
        private void SetRecentSearchWordListUI()
        {
            if (Recent_search_word_list == null)
            {
                Recent_search_word_list = new ObservableCollection<SearchWordModel>();
            }
            else
            {
                Recent_search_word_list.Clear();
            }

            List<string> search_word_list = GetRecentSearchWordListInLocalData();
            if (search_word_list.IsNullorEmpty())
            {
                InitRecentSearchWordListUI();
                return;
            }
            foreach (var search_word in search_word_list)
            {
                var data = new SearchWordModel();
                data.Search_word = search_word;
                Recent_search_word_list.Add(data);
            }
            Is_visible_recent_search_word = true;
        }

        /// <summary>
        /// Keeps at most MAX_RECENT_SEARCH_WORD_COUNT words, newest first. An existing word moves
        /// to the front; a new one drops the oldest when full, e.g. 5 words plus "UFO" drops the
        /// fifth and inserts "UFO" at 0. The match is case-sensitive.
        /// </summary>
        private bool TryAddRecentSearchWordListUI(string word)
        {
            if (word.IsNullorEmpty())
            {
                return false;
            }
            if (Recent_search_word_list == null)
            {
                Recent_search_word_list = new ObservableCollection<SearchWordModel>();
            }

            var have_word_data = Recent_search_word_list.FirstOrDefault(data => data.Search_word == word);
            if (have_word_data != null)
            {
                Recent_search_word_list.Remove(have_word_data);
                Recent_search_word_list.Insert(0, have_word_data);
            }
            else
            {
                int data_count = Recent_search_word_list.Count;
                if (MAX_RECENT_SEARCH_WORD_COUNT <= data_count)
                {
                    // The last slot holds the oldest word.
                    Recent_search_word_list.RemoveAt(data_count - 1);
                }

                var new_data = new SearchWordModel();
                new_data.Search_word = word;
                Recent_search_word_list.Insert(0, new_data);
            }

            // Shows the section once it holds a word, including the first word added after a
            // delete-all.
            if ((Is_visible_recent_search_word == false) && (0 < Recent_search_word_list.Count))
            {
                Is_visible_recent_search_word = true;
            }

            return true;
        }
        private void InitRecentSearchWordListUI()
        {
            Is_visible_recent_search_word = false;
            Recent_search_word_list?.Clear();
        }
        /// <summary>
        /// Appends a fixed six-word list chosen by app language. It is called only while the list
        /// is null or empty, so entries are not doubled.
        /// </summary>
        private void SetPopularSearchWordListUI()
        {
            if (Popular_search_word_list == null)
            {
                Popular_search_word_list = new ObservableCollection<SearchWordModel>();
            }

            List<string> search_word_list = new List<string>();
            if (Util.IsJapanLanguage())
            {
                search_word_list.Add("カップヌードル");
                search_word_list.Add("UFO");
                search_word_list.Add("日清のどん兵衛");
                search_word_list.Add("マルちゃん正麺");
                search_word_list.Add("サッポロ一番");
                search_word_list.Add("日清ラ王");
            }
            else
            {
                search_word_list.Add("Cup Noodles");
                search_word_list.Add("UFO");
                search_word_list.Add("Nissin Donbei");
                search_word_list.Add("Maruchan regular noodles");
                search_word_list.Add("Sapporo Ichiban");
                search_word_list.Add("Nissin RAOH");
            }

            if (search_word_list.IsNullorEmpty())
            {
                InitPopularSearchWordListUI();
                return;
            }
            foreach (var search_word in search_word_list)
            {
                var data = new SearchWordModel();
                data.Search_word = search_word;
                Popular_search_word_list.Add(data);
            }
            Is_visible_popular_search_word = true;
        }
        private void InitPopularSearchWordListUI()
        {
            Is_visible_popular_search_word = false;
            Popular_search_word_list?.Clear();
        }
        /// <summary>
        /// Fills autocomplete from the same query as a text search, so company or product keywords
        /// suggest those rows. When nothing matches, the previous suggestions stay.
        /// </summary>
        private void SetAutoCompleteListUI(string str_word)
        {
            if (string.IsNullOrWhiteSpace(str_word))
            {
                return;
            }

            str_word = str_word.Trim();
            IEnumerable<XElement> result_query = GetResultQueryInCDBData(str_word);
            if (result_query.IsNullorEmpty())
            {
                return;
            }
            InitAutoCompleteListUI();

            // Stops once LRConst.MAX_VIEW_COUNT_AUTO_COMPLETE_IN_SEARCH entries are added. The
            // whole sorted query is still listed first.
            int cur_add_auto_complete_data_count = 0;
            foreach (var row_data in result_query.ToList<XElement>())
            {
                int max_auto_complete_data_count = LRConst.MAX_VIEW_COUNT_AUTO_COMPLETE_IN_SEARCH;
                if (max_auto_complete_data_count <= cur_add_auto_complete_data_count)
                {
                    return;
                }

                var data = new SearchAutoCompleteModel();
                var cdb_row_data = new CDBRowData(row_data, "ramen");
                data.SetData(cdb_row_data);
                Search_auto_complete_list.Add(data);
                ++cur_add_auto_complete_data_count;
            }
        }
        private void InitAutoCompleteListUI()
        {
            Search_auto_complete_list?.Clear();
        }
        /// <summary>
        /// For the first page this resets the results and asks for page 1; otherwise it asks for
        /// the page after the checker's Page_no. TryLoadLocalData gets the current row count and
        /// SetSearchRamenList as the loader.
        /// </summary>
        private void TrySetSearchRamenList(bool is_load_first_page = false)
        {
            int page_no = 1;
            if (is_load_first_page == false)
            {
                page_no = _paging_data_checker.Page_no + 1;
            }
            else
            {
                InitSearchRamenList();
            }

            int ramen_count = List_search_ramen != null ? List_search_ramen.Count : 0;
            _paging_data_checker.TryLoadLocalData(
                ramen_count, SetSearchRamenList, page_no
                );
        }
        /// <summary>
        /// Loads one page of the current search into List_search_ramen and updates paging and the
        /// no-result message.
        /// </summary>
        private void SetSearchRamenList(int page_no)
        {
            // The query is built once per search and reused for every later page.
            if (_result_query == null)
            {
                switch (_search_word_type)
                {
                    case SearchWordType.TEXT_WORD:
                        _result_query = GetResultQueryInCDBData(_vbobj_search_ramen_name.Value);
                        break;
                    case SearchWordType.BARCODE:
                        _result_query = GetResultQueryInCDBDataByBarcode(_vbobj_search_ramen_barcode.Value);
                        break;
                }
            }

            // A null or empty query clears everything and shows the message for the current search
            // type.
            if (_result_query.IsNullorEmpty())
            {
                InitSearchRamenList();
                SetNoneResultSearchUI(true, _search_word_type);
                return;
            }
            // With page size P, page 3 skips 2P rows and takes the next P.
            var result_query_data = _result_query.Skip(LRConst.RAMEN_DATA_COUNT_PER_PAGE * (page_no - 1)).Take(LRConst.RAMEN_DATA_COUNT_PER_PAGE).ToList<XElement>();
            // Read before rows are added. It is true only for a list that exists but is empty; a
            // null list counts as not empty, so the no-result message stays hidden.
            var is_first_result_empty = (List_search_ramen != null && List_search_ramen.IsNullorEmpty());
            // A page past the last row adds nothing; paging is updated with the current count.
            if (result_query_data.IsNullorEmpty())
            {
                int ramen_count = List_search_ramen != null ? List_search_ramen.Count : 0;
                _paging_data_checker.CheckAndSetPagingData(true, page_no,
                    ramen_count);
                SetNoneResultSearchUI(is_first_result_empty, _search_word_type);
                return;
            }


            // Created lazily, and the index is cleared with it so both start from the same rows.
            if (List_search_ramen == null)
            {
                List_search_ramen = new ObservableCollection<RamenModelInSearch>();
                _dic_ramen.Clear();
            }
            foreach (var row_data in result_query_data)
            {
                var data = new RamenModelInSearch();
                var cdb_row_data = new CDBRowData(row_data, "ramen");
                data.SetData(cdb_row_data);
                List_search_ramen.Add(data);
                // The indexer overwrites rather than throwing when a number repeats.
                _dic_ramen[data.Ramen_no] = data;
            }
            _paging_data_checker.CheckAndSetPagingData(true, page_no,
                List_search_ramen.Count);
            SetNoneResultSearchUI(is_first_result_empty, _search_word_type);
        }
        /// <summary>
        /// Builds the deferred query for a text search, or returns null for an empty word or table.
        /// Numbers are parsed only when it is enumerated, so a non-numeric view_order, company_no,
        /// product_type or number throws at paging time.
        /// </summary>
        private IEnumerable<XElement> GetResultQueryInCDBData(string search_word)
        {
            if (search_word.IsNullorEmpty())
            {
                return null;
            }

            XDocument wordtable = ClientDB.GetTable("ramen");
            if (wordtable.IsNullorEmpty())
            {
                return null;
            }
            // Lowercasing here is paired with the true flag passed to GetLocalizationNameInCDB in
            // the name matches below.
            string lower_search_word = search_word.ToLower();

            lower_search_word = lower_search_word.Replace('&', '＆');  // Replace to Full size string.

            SearchWordCheckerData checker_data = _search_word_checker.GetSearchWordCheckerData(lower_search_word);

            // No checker data means a plain match on localized names.
            if (checker_data.IsNullorEmpty())
            {
                return from rd in wordtable.Root.Elements("ramen")
                       where Util.GetLocalizationNameInCDB(rd, true).Contains(lower_search_word)
                       orderby int.Parse(rd.Element("view_order").Value),
                               int.Parse(rd.Element("company_no").Value),
                               int.Parse(rd.Attribute("no").Value)
                       select rd;
            }

            // A positive company number filters by company, and a positive product type narrows
            // that further. company_no drops out of the sort because every matched row shares it.
            if (0 < checker_data.Company_no)
            {
                var target_company_no = checker_data.Company_no;
                if (0 < checker_data.Product_type)
                {
                    var target_product_type = (uint)checker_data.Product_type;
                    return from rd in wordtable.Root.Elements("ramen")
                           where uint.Parse(rd.Element("company_no").Value) == target_company_no &&
                                 uint.Parse(rd.Element("product_type").Value) == target_product_type
                           orderby int.Parse(rd.Element("view_order").Value),
                                   int.Parse(rd.Attribute("no").Value)
                           select rd;
                }
                return from rd in wordtable.Root.Elements("ramen")
                       where uint.Parse(rd.Element("company_no").Value) == target_company_no
                       orderby int.Parse(rd.Element("view_order").Value),
                               int.Parse(rd.Attribute("no").Value)
                       select rd;
            }
            // A product type alone filters every company, so the sort keeps company_no between
            // view_order and number.
            if (0 < checker_data.Product_type)
            {
                var target_product_type = (uint)checker_data.Product_type;
                return from rd in wordtable.Root.Elements("ramen")
                       where uint.Parse(rd.Element("product_type").Value) == target_product_type
                       orderby int.Parse(rd.Element("view_order").Value),
                               int.Parse(rd.Element("company_no").Value),
                               int.Parse(rd.Attribute("no").Value)
                       select rd;
            }
            // Checker data with neither value positive falls back to the name match.
            return from rd in wordtable.Root.Elements("ramen")
                   where Util.GetLocalizationNameInCDB(rd, true).Contains(lower_search_word)
                   orderby int.Parse(rd.Element("view_order").Value),
                           int.Parse(rd.Element("company_no").Value),
                           int.Parse(rd.Attribute("no").Value)
                   select rd;
        }
        /// <summary>
        /// Matches the barcord element by exact string equality, with the same sort as the text
        /// search. A row without that element throws when the query is enumerated.
        /// </summary>
        private IEnumerable<XElement> GetResultQueryInCDBDataByBarcode(string str_barcode)
        {
            if (str_barcode.IsNullorEmpty())
            {
                return null;
            }

            XDocument data_table = ClientDB.GetTable("ramen");
            if (data_table.IsNullorEmpty())
            {
                return null;
            }

            return from rd in data_table.Root.Elements("ramen")
                   where rd.Element("barcord").Value == str_barcode
                   orderby int.Parse(rd.Element("view_order").Value),
                           int.Parse(rd.Element("company_no").Value),
                           int.Parse(rd.Attribute("no").Value)
                   select rd;
        }
        /// <summary>
        /// Resets all result state. Clear and then null lets a bound view see the list emptied
        /// before the property changes; paging restarts and the list scrolls to the top.
        /// </summary>
        private void InitSearchRamenList()
        {
            _result_query = null;
            _dic_ramen.Clear();
            List_search_ramen?.Clear();
            List_search_ramen = null;
            _paging_data_checker.Init();
            TrySetRamenListStartScrollTo();
        }
        /// <summary>
        /// The message text depends on the search type, even when the message is hidden.
        /// </summary>
        private void SetNoneResultSearchUI(bool is_visible, SearchWordType search_word_type)
        {
            Is_visible_none_result_search_ui = is_visible;
            if(search_word_type == SearchWordType.BARCODE)
            {
                Str_none_search_result = ClientDB.GetText("TXT_ID_M_NONE_SEARCH_RESULT_BARCODE");
            }
            else
            {
                Str_none_search_result = ClientDB.GetText("TXT_ID_M_NONE_SEARCH_RESULT");
            }
        }
        /// <summary>
        /// This and SetFocusRamenSearchBarUI do nothing until View_page is a SearchView.
        /// </summary>
        private void TrySetRamenListStartScrollTo()
        {
            var view = View_page as AppContents.View.SearchView;
            if(view != null)
            {
                view.MoveToTopInRamenListView();
            }
        }
        private void SetFocusRamenSearchBarUI(bool focus)
        {
            var view = View_page as AppContents.View.SearchView;
            if (view != null)
            {
                view.SetFocusRamenSearchBar(focus);
            }
        }

        /// <summary>
        /// Reads keys 1 to 5 and stops at the first empty value. Example: keys 1 and 2 set and key
        /// 3 empty gives two words, even if key 4 holds one.
        /// </summary>
        private List<string> GetRecentSearchWordListInLocalData()
        {
            List<string> local_data_list = new List<string>();
            for(int i=1; i<= MAX_RECENT_SEARCH_WORD_COUNT; ++i)
            {
                string str_local_data_tag = "recent_search_word" + i.ToString();
                string str_local_data = UserLocalData.Get.GetMyUserData<string>(str_local_data_tag, "");
                if(str_local_data == "")
                {
                    break;
                }
                local_data_list.Add(str_local_data);
            }
            return local_data_list;
        }
        /// <summary>
        /// Each delete skips saving; a single SaveProperties writes all five deletions.
        /// </summary>
        private void DelRecentSearchWordListInLocalData()
        {
            for (int i = 1; i <= MAX_RECENT_SEARCH_WORD_COUNT; ++i)
            {
                string str_local_data_tag = "recent_search_word" + i.ToString();
                UserLocalData.Get.DelMyUserData(str_local_data_tag, false);
            }
            UserLocalData.Get.SaveProperties();
        }
        /// <summary>
        /// Writes words in list order, so the newest goes to key 1. Only keys 1 to Count are
        /// written, and any higher keys keep their values.
        /// </summary>
        private void SaveRecentSearchWordListInLocalData()
        {
            if(Recent_search_word_list.IsNullorEmpty())
            {
                return;
            }

            int i = 1;
            foreach (var data in Recent_search_word_list)
            {
                string str_local_data_tag = "recent_search_word" + i.ToString();
                UserLocalData.Get.SaveMyUserData<string>(str_local_data_tag, data.Search_word, false);
                ++i;
            }
            UserLocalData.Get.SaveProperties();
        }
        /// <summary>
        /// Shows the first error on the name, or failing that on the selected number, in a
        /// one-button popup that is not awaited. It returns true when a message was shown.
        /// </summary>
        private Task<bool> TryShowInvalidDataMSG()
        {
            if(_vbobj_search_ramen_name.Errors.IsNullorEmpty() == false)
            {
                UISys.Get.ShowPopupMSGOneBtnAsync(_vbobj_search_ramen_name.Errors.First());
                return Task.FromResult<bool>(true);
            }
            else if(_vobj_selected_ramen_no.Errors.IsNullorEmpty() == false)
            {
                UISys.Get.ShowPopupMSGOneBtnAsync(_vobj_selected_ramen_no.Errors.First());
                return Task.FromResult<bool>(true);
            }
            return Task.FromResult<bool>(false);
        }
        #endregion
    }
}
