using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroTro.AppContents.View {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class TimerView :ContentPage {
  }
}
