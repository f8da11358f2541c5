/*
 * Code-behind for a search page: the constructor binds a resolved SearchViewModel to the page, and
 * lifecycle events, search bar text changes and list item appearances are forwarded to that
 * binding context. Each forwarder does nothing when BindingContext is not of the expected type.
 * Two public helpers set the search bar's focus and scroll the ramen list back to its first item.
 */
using System.Linq;
using FenroTro.AppContents.ViewModel;
using FenroTro.AppContents.ViewModel.Base;
using FenroTro.AppLogic.Systems;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroTro.AppContents.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchView : ContentPage{
        public SearchView() {
            InitializeComponent();

            FactorySys.Get.App_factory.ResolveAndBindPage<SearchViewModel>(this, null);
        }

        /// <summary>画面に表示されたときにコールされるメソッド</summary>
        protected override async void OnAppearing() {
            base.OnAppearing();

            if(!(BindingContext is IHandleView handleView)) {
                return;
            }

            //画面に表示されたときの処理をViewModel側で実行する
            await handleView.OnViewAppearingAsync(this, true);
        }

        /// <summary>非表示のページに遷移する前にコールされるメソッド</summary>
        protected override async void OnDisappearing() {
            base.OnDisappearing();

            if(!(BindingContext is IHandleView handleView)) {
                return;
            }

            //非表示のページに遷移する前の処理をViewModel側で実行する
            await handleView.OnViewDisappearingAsync(this);
        }

        private void RamenSearchBarOnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs) {
            if(!(BindingContext is SearchViewModel vm)) {
                return;
            }

            // Passes the sender and event args through unchanged, so the view model receives the
            // same SearchBar instance and text values.
            vm.RamenSearchBarOnTextChanged(sender, textChangedEventArgs);
        }

        /// <summary>ラーメン検索バーのフォーカスのオン、オフ切り替え</summary>
        public void SetFocusRamenSearchBar(bool focus) {
            if(RamenSearchBar == null) {
                return;
            }

            // Checking IsFocused first means Focus or Unfocus is only called when the bar is not
            // already in the requested state.
            if(focus) {
                if(!RamenSearchBar.IsFocused) {
                    RamenSearchBar.Focus();
                }
            }
            else {
                if(RamenSearchBar.IsFocused) {
                    RamenSearchBar.Unfocus();
                }
            }
        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e) {
            if(!(BindingContext is SearchViewModel vm)) {
                return;
            }

            // The ItemVisibilityEventArgs itself is the command parameter, so the view model reads
            // the appearing item from it.
            vm.OnItemAppearingInRamenList.Execute(e);
        }

        /// <summary>ラーメンリストを最初の位置まで移動させる</summary>
        public void MoveToTopInRamenListView() {
            if(RamenListView == null) {
                return;
            }

            // ItemsSource is only an IEnumerable, so Cast<object> is needed to take its first
            // element; a null source or an empty list yields null.
            var item = RamenListView.ItemsSource?.Cast<object>()?.FirstOrDefault();

            if(item == null) {
                return;
            }

            // Scrolls without animation so the first item is placed at the top immediately.
            RamenListView.ScrollTo(item, ScrollToPosition.Start, false);
        }
    }
}
