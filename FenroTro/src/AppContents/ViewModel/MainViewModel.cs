/*
 * Supplies localized captions for the main tabs, read once from the client database text table at
 * construction, and passes page lifecycle events on to the base view model.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Autofac;
using FenroTro.AppContents.ViewModel.Base;
using FenroTro.AppContents.View;
using FenroTro.Localization;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Systems;
using Xamarin.Forms;

namespace FenroTro.AppContents.ViewModel
{
	internal class MainViewModel : BaseViewModel
	{
		public string Home_text { set; get; }
		public string Search_text { set; get; }
		public string Favorites_text { set; get; }
		public string My_page_text { set; get; }

		public MainViewModel()
		{
			Init();
		}

		private void Init()
		{
			// These are plain auto-properties with no change notification, so bindings see the
			// captions as fixed after construction.
			Home_text = ClientDB.GetText("TXT_ID_RAMEN_LIKE");
			Search_text = ClientDB.GetText("TXT_ID_SEARCH");
			Favorites_text = ClientDB.GetText("TXT_ID_FAVORITES");
			My_page_text = ClientDB.GetText("TXT_ID_MY_PAGE");
		}

		// Page - Life Cycle
		#region [Life Cycle]
		public override Task InitializeAsync(object navigationData)
		{
			return base.InitializeAsync(navigationData);
		}

		public override Task<bool> OnViewAppearingAsync(VisualElement view, bool is_set_subscribe_mc)
		{
			// Passes true as is_set_subscribe_mc whatever the caller gave, and returns the base
			// task on both branches.
			Task<bool> task_on_view_appearing_async_ = base.OnViewAppearingAsync(view, true);
			if (task_on_view_appearing_async_.Result == false)
			{
				return task_on_view_appearing_async_;
			}

			return task_on_view_appearing_async_;
		}

		public override Task<bool> OnViewDisappearingAsync(VisualElement view)
		{
			Task<bool> task_on_view_disappearing_async_ = base.OnViewDisappearingAsync(view);
			if (task_on_view_disappearing_async_.Result == false)
			{
				return task_on_view_disappearing_async_;
			}

			return task_on_view_disappearing_async_;
		}
		#endregion

	}
}
