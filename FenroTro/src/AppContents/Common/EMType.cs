namespace FenroTro.AppContents.Common
{
    /// <summary>
    /// STATIC subscriptions are made in InitializeAsync, DYNAMIC ones in OnViewAppearingAsync of
    /// views that switch screens.
    /// </summary>
    public enum MCSubscribeType
    {
        STATIC = 0, // 일반적인 이벤트 구독으로 View Model의 InitializeAsync를 통해서 구독
        DYNAMIC, // 화면 전환이 이루어지는 View Model에서 내부 자체적으로구독하는 이벤트 구독으로 OnViewAppearingAsync를 통해서 구독
    };

    public enum PagingDataSourceType
    {
        /** @brief None */
        NONE = 0,
        /** @brief local */
        LOCAL = 1,
        /** @brief server */
        SERVER = 2
    }

    /// <summary>
    /// Status of one paging request, from request through response to showing the data in the
    /// scroll view.
    /// </summary>
    internal enum PagingDataStatus
    {
        /** @brief None */
        NONE = 0,
        /** @brief Request Data */
        REQUEST = 1,
        /** @brief Response Data */
        RES_SUCCESS = 2,
        /** @brief Response Fail */
        RES_FAIL = 3,
        /** @brief Set data in ScrollView, Use first of Request Data */
        SET_DATA_IN_SCROLL_VIEW = 4,
        /** @brief Sync All Data */
        SYNC_ALL_DATA = 5
    }

    public enum ScrollUIType
    {
        NONE = 0,
        SCROLL_VIEW = 1,
        LIST_VIEW = 2,
    }
}
