/*
 * Contracts for view models that follow their view's lifecycle: appearing, with
 * is_set_subscribe_mc defaulting to true, then disappearing and finalizing, with the current state
 * exposed. Multi-page views also handle current-page changes and a tab reselected in the main
 * view.
 */
using System.Threading.Tasks;

using Xamarin.Forms;
using FFImageLoading.Forms;

using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Systems;
using FenroTro.Services;
using static FenroTro.AppLogic.Common.Util;

namespace FenroTro.AppContents.ViewModel.Base
{
    public interface IHandleView
    {
        StateViewModel  Cur_state_view_model { get; }

        Task<bool>      OnViewAppearingAsync(VisualElement view, bool is_set_subscribe_mc = true);
        Task<bool>      OnViewDisappearingAsync(VisualElement view);
        Task            FinalizeAsync();
    }

    public interface IHandleViewMultiPage
    {
        Task OnViewCurrentPageChanged(VisualElement view_parent);

        Task OnTabReselectedInMainView(Page cur_page);
    }
}
