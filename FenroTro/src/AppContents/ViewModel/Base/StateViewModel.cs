namespace FenroTro.AppContents.ViewModel.Base
{
    /// <summary>
    /// Lifecycle stages of a view model; CUR_PAGE_CHNAGED is set on each change of page in a
    /// multi-page view.
    /// </summary>
    public enum StateViewModel {
        NONE = 0,
        CREATE,
        INITIALIZE,
        APPEAR,             // 화면을 보여줌
        DISAPPEAR,          // 화면이 사라짐
        FINALIZE,           // 모든 작업을 마무리
        DESTORY,
        CUR_PAGE_CHNAGED,   // 멀티 페이지의 경우 바뀔 때 마다 호출
    };
}
