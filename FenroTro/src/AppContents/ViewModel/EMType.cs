/*
 * Enumerations for view UI modes: how many buttons a popup has, timer view states, and the search
 * view's stages from before typing through to server results. Others say whether a search word is
 * text or a barcode, and which field a search word is checked against.
 */
namespace FenroTro.AppContents.ViewModel
{
    public enum PopupMSGType {
        BUTTON_ONE = 0,
        BUTTON_TWO = 1,
    }

    public enum TimerViewUIMode
    {
        NONE = 0,
        READY,
        START,
        PAUSE,
        RESET,
        FINISH,
    }

    public enum SearchViewUIMode
    {
        NONE = 0,
        DEFAULT,
        BEFORE_ENTERING_SEARCH_WORD,            // 검색어를 입력하기 전
        ENTERING_SEARCH_WORD,                   // 검색어를 입력하는 중
        REQUEST_SEARCH_WORD,                    // 검색어 서버 요청       
        VIEW_RESULT_SEARCH_WORD                 // 검색어 서버 리스트
    }

    public enum SearchWordType
    {
        TEXT_WORD = 0,
        BARCODE,
    }

    public enum SearchWordCheckType
    {
        NONE = 0,
        PRODUCT_TYPE,
        COMPANY,
        COMPANY_AND_PRODUCT_TYPE,
        RAMEN_NAME,
    }
}
