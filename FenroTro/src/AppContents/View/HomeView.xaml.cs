/*
 * Code-behind for a Xamarin.Forms page that attaches a HomeViewModel through the app factory when
 * it is built. It passes the page's appearing and disappearing events to the binding context, but
 * only when that context implements IHandleView. Item visibility events from the ramen list go to
 * the view model's command, and a public method scrolls that list back to its first item.
 */
using System;
using System.Linq;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FenroTro.AppLogic.Systems;

using FenroTro.AppContents.ViewModel;
using FenroTro.AppContents.ViewModel.Base;

namespace FenroTro.AppContents.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomeView : ContentPage
	{
		public HomeView()
		{
			InitializeComponent ();
            // Runs after InitializeComponent, so the elements defined in XAML already exist when
            // the page is bound.
            FactorySys.Get.App_factory.ResolveAndBindPage<HomeViewModel>(this);
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            IHandleView ihandle = BindingContext as IHandleView;
            if ( ihandle != null )
            {
                await ihandle.OnViewAppearingAsync(this, true);
            }
        }
        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            IHandleView ihandle = BindingContext as IHandleView;
            if (ihandle != null)
            {
                await ihandle.OnViewDisappearingAsync(this);
            }
        }
        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            HomeViewModel hvm = BindingContext as HomeViewModel;
            if( hvm == null ) { return ; }
            // The command receives the whole event args, not just the item.
            hvm.OnItemAppearingInRamenList.Execute(e);
        }

        /// <summary>
        /// 一番上までの移動
        /// </summary>
        public void MoveToTopInRamenListView()
        {
            if( RamenListView == null ){ return ; }
            System.Collections.IEnumerable sources = RamenListView.ItemsSource;
            if( sources == null ){ return ; }
            // The source is non-generic, so it is cast before taking the first element. An empty
            // list or a null first item stops here without scrolling.
            object top = sources.Cast<object>()?.FirstOrDefault();
            if( top == null ){ return ; }
            RamenListView.ScrollTo(top, position: ScrollToPosition.Start, animated: false);
        }
    }
}
