/*
 * Gates paged loads so pages are fetched strictly one after another and stop once no new items
 * arrive. A Try method checks the source type, that the page is exactly one past the last
 * requested page, and that the status allows a request; it then marks REQUEST and calls the
 * loader. The result comes back through CheckAndSetPagingData, which drops stale pages and sets
 * RES_SUCCESS, RES_FAIL or SYNC_ALL_DATA. For SCROLL_VIEW after the first page,
 * SetPagingDataInScrollView must run after each success before the next request is allowed.
 */
using FenroTro.AppLogic.Common;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace FenroTro.AppContents.Common
{
    public class PagingDataChecker
    {
        //for no delay, view need holding data
        private const int _min_count_request_data = 3;
        private PagingDataSourceType _data_source_type;
        private ScrollUIType _ui_type;

        private PagingDataStatus _data_status;
        /// <summary>
        /// Last page whose response was accepted. _req_page_no is the last page asked for, and
        /// _data_count is the item count recorded when it was asked for.
        /// </summary>
        public int Page_no { get; private set; } = 0;

        private int _req_page_no = 0;
        private int _data_count = 0; 

        public PagingDataChecker(ScrollUIType  ui_type, 
                                PagingDataSourceType data_source_type = PagingDataSourceType.LOCAL)
        {
            _ui_type = ui_type;
            _data_source_type = data_source_type;
        }
        /// <summary>
        /// Resets to RES_SUCCESS with page 0, so the next request must be for page 1 and is allowed
        /// for both UI types.
        /// </summary>
        public void Init()
        {
            _data_status = PagingDataStatus.RES_SUCCESS;
            Page_no = 0;
            _req_page_no = 0;
            _data_count = 0;
        }
        public void SetStatusSyncAllData()
        {
            _data_status = PagingDataStatus.SYNC_ALL_DATA;
        }

        public void SetPagingData(int page_no, int data_count)
        {
            Page_no = page_no;
            _req_page_no = page_no;
            _data_count = data_count;
        }

        public void SetPagingDataInScrollView()
        {
            if (Page_no < 1 || PagingDataStatus.RES_SUCCESS != _data_status) return;

            _data_status = PagingDataStatus.SET_DATA_IN_SCROLL_VIEW;
        }

        /// <summary>
        /// data_count is the item total after the response is applied, and no growth over the count
        /// recorded at request time means the source is exhausted. Example: page 2 was requested
        /// with 20 items; a response reporting 20 sets SYNC_ALL_DATA, while one reporting 40 sets
        /// RES_SUCCESS with Page_no 2.
        /// </summary>
        public void CheckAndSetPagingData(bool success, int page_no, int data_count)
        {
            if (page_no != _req_page_no)
            {
                return;
            }

            // After RES_FAIL no status check passes, and retrying the same page fails the one-past
            // check, so further requests need Init first.
            if (!success)
            {
                _data_status = PagingDataStatus.RES_FAIL;
                _data_count = data_count;
                return;
            }

            if (data_count <= _data_count)
            {
                _data_status = PagingDataStatus.SYNC_ALL_DATA;
                Page_no = page_no;
                return;
            }

            _data_status = PagingDataStatus.RES_SUCCESS;
            Page_no = page_no;
            _data_count = data_count;
        }

        public void SetDataCount(int data_count)
        {
            _data_count = data_count;
        }
        
        /// <summary>
        /// SCROLL_VIEW past page 0 waits for SET_DATA_IN_SCROLL_VIEW, and LIST_VIEW needs
        /// RES_SUCCESS. Any other status, including REQUEST, blocks a second request while one is
        /// pending.
        /// </summary>
        private bool CheckDataStatusBeforeRequest()
        {
            switch(_ui_type)
            {
                case ScrollUIType.SCROLL_VIEW:
                    if (0 < Page_no)
                    {
                        return (_data_status == PagingDataStatus.SET_DATA_IN_SCROLL_VIEW);
                    }
                    else
                    {
                        return (_data_status == PagingDataStatus.RES_SUCCESS);
                    }

                case ScrollUIType.LIST_VIEW:
                    return (_data_status == PagingDataStatus.RES_SUCCESS);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Switches to REQUEST and records the page before calling load_func, so a loader that
        /// calls CheckAndSetPagingData inline is matched against the new page number.
        /// </summary>
        public bool TryLoadLocalData(int cur_data_count, Action<int> load_func, int req_page_no)
        {
            if (PagingDataSourceType.LOCAL != _data_source_type) return false;

            if (load_func == null) return false;

            if (_req_page_no + 1 != req_page_no) return false;

            if (CheckDataStatusBeforeRequest() == false) return false;

            _data_status = PagingDataStatus.REQUEST;
            _req_page_no = req_page_no;
            _data_count = cur_data_count;

            load_func(req_page_no);
            return true;
        }
        public bool TryRequestDataByParam1(int cur_data_count, Action<int> req_func, int req_page_no)
        {
            if (PagingDataSourceType.SERVER != _data_source_type) return false;

            if (req_func == null) return false;

            if (_req_page_no + 1 != req_page_no) return false;

            if (CheckDataStatusBeforeRequest() == false) return false;

            _data_status = PagingDataStatus.REQUEST;
            _req_page_no = req_page_no;
            _data_count = cur_data_count;

            req_func(req_page_no);
            return true;
        }

        public bool TryRequestDataByParam3(int cur_data_count, Action<uint, int, int> req_func, uint user_no, int req_page_no, int sort_type)
        {
            if (PagingDataSourceType.SERVER != _data_source_type) return false;

            if (req_func == null) return false;

            if (_req_page_no + 1 != req_page_no) return false;

            // user_no is unsigned, so this rejects only 0; the game_no check below works the same
            // way.
            if (user_no <= 0) return false;

            if (CheckDataStatusBeforeRequest() == false) return false;

            _data_status = PagingDataStatus.REQUEST;
            _req_page_no = req_page_no;
            _data_count = cur_data_count;

            req_func(user_no, req_page_no, sort_type);
            return true;
        }

        public bool TryRequestDataByParam3GameNo(int cur_data_count, Action<uint, int, int> req_func, uint game_no, int req_page_no, int sort_type)
        {
            if (PagingDataSourceType.SERVER != _data_source_type) return false;

            if (req_func == null) return false;

            if (_req_page_no + 1 != req_page_no) return false;

            if (game_no <= 0) return false;

            if (CheckDataStatusBeforeRequest() == false) return false;

            _data_status = PagingDataStatus.REQUEST;
            _req_page_no = req_page_no;
            _data_count = cur_data_count;

            req_func(game_no, req_page_no, sort_type);

            return true;
        }

        /// <summary>
        /// Returns true when the appearing item is at most three from the end. Example: with 20
        /// items, index 17 leaves 3 and returns true, while index 16 leaves 4 and returns false.
        /// </summary>
        public bool CheckBottomInListView<T>(ObservableCollection<T> obj_list_data, ItemVisibilityEventArgs e)
        {
            if (obj_list_data.IsNullorEmpty() || e == null || e.ItemIndex < 0)
            {
                return false;
            }

            int remain_item_count = obj_list_data.Count - e.ItemIndex;
            if (_min_count_request_data < remain_item_count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true once the scroll offset reaches content height minus 1.3 viewport heights.
        /// Example: with content 2000 and viewport 500, any ScrollY of 1350 or more returns true.
        /// </summary>
        public bool CheckBottomInScrollView(Object sender, ScrolledEventArgs e)
        {
            ScrollView scroll_view = sender as ScrollView;
            if (scroll_view == null) return false;

            double contentHeight = scroll_view.ContentSize.Height;
            double scrollViewHeight = scroll_view.Height;
            if (contentHeight - (scrollViewHeight * 1.3f) > e.ScrollY)
            {
                return false;
            }

            return true;
        }
    }
}
