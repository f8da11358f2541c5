/*
 * Bridges the tabbed main page's lifecycle to the view models behind it, forwarding appear,
 * disappear, tab-change and reselect notifications through the IHandleView and
 * IHandleViewMultiPage interfaces. The constructor builds the XAML, hooks the Popped event of the
 * three navigation tabs so each popped page goes to UISys.Get.FinalizeAsyncPage, and subscribes
 * its own handler to the reselect event. Calling NotifyTabReselected passes the current tab to
 * each subscriber, and the built-in handler forwards the top page of a NavigationPage tab to that
 * page's context.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenroTro.AppContents.ViewModel.Base;
using FenroTro.AppLogic.Systems;

namespace FenroTro.AppContents.View
{
    /// <summary>
    /// アプリメインビュー
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainView : Xamarin.Forms.TabbedPage
    {
        //============================================================
        //■ Eventハンドラ
        //============================================================

        /// <summary>
        /// OnTabReselectedイベントハンドラ
        /// </summary>
        /// <remarks>同じタブを連続で選択した際に発火する</remarks>
        public event Action<Xamarin.Forms.Page> OnTabReselected;

        //============================================================
        //■ コンストラクタ
        //============================================================

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainView()
        {
            // InitializeComponent has to run first because it assigns the named navigation-page
            // fields that the next call attaches handlers to.
            InitializeComponent();
            AddPoppedEventHandlerInNavigation();
            // Subscribing inside the constructor puts the built-in handler on the event before any
            // outside subscriber, so it is invoked first.
            OnTabReselected += OnTabReselectedInMainView;
        }

        //============================================================
        //■ ビューライフサイクル
        //============================================================

        /// <summary>
        /// 表示された際に呼び出されます。
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Only a context that implements IHandleView is told; any other BindingContext, or
            // none, is skipped silently.
            if (BindingContext is IHandleView context)
            {
                await context.OnViewAppearingAsync(this, true);
            }
        }

        /// <summary>
        /// 非表示になるときに呼び出されます。
        /// </summary>
        protected async override void OnDisappearing()
        {
            base.OnDisappearing();

            if (BindingContext is IHandleView context)
            {
                await context.OnViewDisappearingAsync(this);
            }
        }

        //============================================================
        //■ タブページライフサイクル
        //============================================================

        /// <summary>
        /// タブが切り替わった際に呼び出されます。
        /// </summary>
        protected async override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            // Only NavigationPage tabs are checked, and only the page on top of their stack is
            // consulted, so a plain content tab gets no change notification.
            if (this.CurrentPage is NavigationPage nav_page &&
                nav_page.CurrentPage.BindingContext is IHandleViewMultiPage context)
            {
                await context.OnViewCurrentPageChanged(this);
            }
        }

        //============================================================
        //■ private関数
        //============================================================

        /// <summary>
        /// Navigationのページに、Popped時の処理を登録する。
        /// </summary>
        private void AddPoppedEventHandlerInNavigation()
        {
            // Navigationページのイベントハンドラ登録。
            Home_view_page.Popped += PoppedViewEventHandlerInNavigation;
            // The handlers are attached once here and never detached in this class, so each pop on
            // any of the three tabs reaches the handler exactly once.
            Search_view_page.Popped += PoppedViewEventHandlerInNavigation;
            Favorites_view_page.Popped += PoppedViewEventHandlerInNavigation;
        }

        /// <summary>
        /// Navigationでページが戻る時のイベントハンドラ
        /// </summary>
        private void PoppedViewEventHandlerInNavigation(object sender, NavigationEventArgs e)
        {
            // 画面が戻る時に残っている非同期処理を終了させる。
            UISys.Get.FinalizeAsyncPage(e.Page);
        }

        /// <summary>
        /// OnTabReselectedイベントを発火します。
        /// </summary>
        public void NotifyTabReselected()
        {
            // The null-conditional call does nothing when the event has no subscribers; the
            // argument is the tab itself, not the page shown inside it.
            this.OnTabReselected?.Invoke(this.CurrentPage);
        }

        /// <summary>
        /// OnTabReselectedイベントのイベントハンドラメソッド
        /// </summary>
        private async void OnTabReselectedInMainView(Xamarin.Forms.Page cur_page)
        {
            if (cur_page is NavigationPage cur_page_nav)
            {
                Xamarin.Forms.Page show_page = cur_page_nav.CurrentPage;
                // A top page whose context lacks IHandleViewMultiPage drops the reselect without
                // any effect.
                if (show_page.BindingContext is IHandleViewMultiPage context)
                {
                    await context.OnTabReselectedInMainView(show_page);
                }
            }
        }
    }
}
