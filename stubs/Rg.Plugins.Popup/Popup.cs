// Stand-in for Rg.Plugins.Popup: a popup page type and a navigation service that keeps a real
// popup stack, sending Appearing/Disappearing as pages are pushed and removed. Pushing throws until
// the platform's Popup.Init (stubs/Android) has run.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>Tapping outside the popup closes it unless this returns false.</summary>
        protected virtual bool OnBackgroundClicked() => true;

        public bool SendBackgroundClick() => OnBackgroundClicked();
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation : Contracts.IPopupNavigation
    {
        public static Contracts.IPopupNavigation Instance { get; } = new PopupNavigation();

        /// <summary>Set by Popup.Init on the platform (stubs/Android).</summary>
        internal static bool Is_initialized { get; set; }

        readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => _stack;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (!Is_initialized)
            {
                throw new System.InvalidOperationException("A popup was pushed before Popup.Init ran.");
            }
            page.Parent = Application.Current?.MainPage;
            _stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
            => _stack.Count == 0 ? Task.CompletedTask : RemovePageAsync(_stack.Last(), animate);

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page != null && _stack.Remove(page))
            {
                page.SendDisappearing();
                page.Parent = null;
            }
            return Task.CompletedTask;
        }
    }
}
