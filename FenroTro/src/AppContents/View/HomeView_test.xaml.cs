/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroTro.AppContents.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView_test : ContentPage
    {
        public HomeView_test()
        {
            // Builds the XAML-declared elements, so this must run before they are used.
            InitializeComponent();
        }
    }
}
