/*
 * A navigation page that, from either constructor, subscribes to its own Popped event and hands
 * each popped page to UISys for asynchronous finalization.
 */
using FenroTro.AppLogic.Systems;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroTro.AppContents.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage()
        {
            InitializeComponent();
            AddPoppedEventHandlerInNavigation();
        }
        public CustomNavigationPage(Page root) : base(root)
        {
            InitializeComponent();
            AddPoppedEventHandlerInNavigation();
        }
        private void AddPoppedEventHandlerInNavigation()
        {
            Popped += PoppedViewEventHandlerInNavigation;
        }
        private void PoppedViewEventHandlerInNavigation(object sender, NavigationEventArgs e)
        {
            // e.Page is the page just removed from the stack, not the new top page.
            UISys.Get.FinalizeAsyncPage(e.Page);
        }
    }
}
