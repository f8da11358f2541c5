/*
 * Provides the favorites page: the constructor loads the XAML and hands the page to the app
 * factory with the FavoritesViewModel type. Appearing and disappearing are forwarded to the
 * binding context when it implements IHandleView. List item visibility is passed to that view
 * model's command, and MoveToTopInRamenListView scrolls the list back to its first item.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using FenroTro.AppContents.ViewModel;
using FenroTro.AppLogic.Systems;
using FenroTro.AppContents.ViewModel.Base;

namespace FenroTro.AppContents.View {
    // お気に入りページ
	public partial class FavoritesView : ContentPage
	{
        public FavoritesView ()
		{
			// Loads the XAML so named elements such as RamenListView are set before the page goes
			// to the factory.
			InitializeComponent ();
            // ViewModelの登録
            FactorySys.Get
                      .App_factory
                      .ResolveAndBindPage<FavoritesViewModel> ( this, null );
		}
        /// <summary>
        ///  ビューが表示されるときの処理
        /// </summary>
        protected override async void OnAppearing () {
            // 基底処理
            base.OnAppearing ();
            // ビューを表示する時の処理を実行
            var handle_view = this.BindingContext as IHandleView;
            // Any other binding context, or none, makes appearing a no-op.
            if ( handle_view != null )
                await handle_view.OnViewAppearingAsync ( this, true );
        }
        /// <summary>
        ///  ビューが破棄されるときの処理
        /// </summary>
        protected override async void OnDisappearing () {
            // 基底処理
            base.OnDisappearing ();
            // ビューを破棄する時の処理を実行
            var handle_view = this.BindingContext as IHandleView;
            if ( handle_view != null )
                await handle_view.OnViewDisappearingAsync ( this );
        }
        /// <summary>
        ///  リスト要素の初期化時の処理
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">リスト要素</param>
        private void OnItemAppearing ( object sender, ItemVisibilityEventArgs e ) {
            var view_model = base.BindingContext as FavoritesViewModel;
            // Without a FavoritesViewModel the event is ignored.
            if ( view_model == null ) return;
            // The whole event args object is passed, not only the item.
            view_model.OnItemAppearingInRamenList.Execute ( e );
        }
        /// <summary>
        ///  リスト要素の先頭に移動させる
        /// </summary>
        public void MoveToTopInRamenListView () {
            if ( RamenListView == null ) return;
            // A null ItemsSource, an empty one or a null first item all end as null and stop
            // below.
            var first_element = RamenListView
                                .ItemsSource
                                ?.Cast <object> ()
                                ?.FirstOrDefault ();
            if ( first_element == null ) return;
            // 移動させる
            this.RamenListView.ScrollTo ( first_element, ScrollToPosition.Start, false );
        }
    }
}
