/*
 * Enumerations shared by the app logic: build level, popup buttons, how a page is shown, sort
 * order and touch rating progress. Others cover how the app was launched, rating colors, market
 * platform, entry-check results, server API parameter categories and shapes, app and timer states,
 * icon formats and sources, and ramen product, release, cook and soup types.
 */
using FFImageLoading;

using FenroTro.AppLogic.Systems;

namespace FenroTro.AppLogic.Common
{
    /// <summary>
    /// RELEASE is 100 rather than 2, so any check on the numbers must use the listed values.
    /// </summary>
    public enum LogicStep {
        NONE = 0,
        DEBUG = 1,
        RELEASE = 100,
    }

    public enum PopupUIButtonType {
        NONE	= 0,
	    CONFIRM,
	    CANCEL
    }

    public enum PageViewType
    {
        NONE = 0,
        TABBED_PAGE,
        NAVIGATION,
        MODAL,
        POP_UP_NAVIGATION,
    }

    public enum UserDataTableSortType
    {
        NONE                = 0,
        ORDER_ASCENDING     = 1,
        ORDER_DESCENDONG    = 2
    }

    public enum TouchRatingState
    {
        NONE                = 0,
        SETTING_RATING      = 1,
        COMPLTE_SET_RATING  = 2
    }

    public enum AppCreationType
    {
        NORMAL          = 0,
        NOTIFICATION    = 1
    }

    public enum RatingColor
    {
        NONE = 0,
        RATING,
        PREDICTED_RATING,
    }

    public enum AppMarketPlatform {
        none = 0,
        google,
        apple,
    }

    public enum CheckEntryType
    {
        NONE = 0,
        SUCCESS,
        FAIL,
        FAIL_BY_REQ_DATA,
        INVALID_VERSION
    };

    public enum ServerApiParamDataCategory
    {
        NONE = 0,
        COMMON,
        TEMP_COMMON,        // 클라이언트에서 사용되는 API에서만.... USER_DATA는 서버에서 변경 되기때문에. Temp 데이터는 서버에서 사용 X
        USER_DATA
    };

    public enum ServerApiParamDataType
    {
        NONE = 0,
        SINGLE,
        LIST,
    }

    public enum LRAppState
    {
        none = 0
        , start
        , sleep
        , resume
    };

    public enum LRTimerState {
        NONE = 0
        , SET
        , START
        , STOP
        , CANCEL
    };

    public enum IconResType
    {
        NONE = 0,
        PNG,
        JPG,
    }

    public enum IconLinkType
    {
        NONE = 0,
        LOCAL,
        URL,
    }

    public enum RamenProductType
    {
        NONE = 0,
        RAMEN,
        CUP_RAMEN,
    }

    /// <summary>
    /// BEFORE_RELEASE is 0, so a default-initialized value reads as not yet released.
    /// </summary>
    public enum RamenReleaseType
    {
        BEFORE_RELEASE = 0,
        NEW_SALE_PRODUCT,
        SALE_PRODUCT,
    }

    /// <summary>
    /// ADDING_HOT_WATER_TO_THE_CONTAINER has no explicit value and so follows 1 as 2;
    /// MICROWAVE_ONLY then jumps to 11.
    /// </summary>
    public enum RamenCookType
    {
        NONE                            = 0,
        BOIL_WATER_AND_ADD_NOODLES      = 1,
        ADDING_HOT_WATER_TO_THE_CONTAINER,        
        MICROWAVE_ONLY                  = 11,
    }

    public enum RamenSoupType
    {
        /// <summary>
        /// BIBIM is 0, so a default RamenSoupType means BIBIM.
        /// </summary>
        BIBIM = 0,
        SOUP,
    }
}
