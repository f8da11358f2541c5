/*
 * A ListView that adds only an IsEnableScroll flag, true by default.
 */
using Xamarin.Forms;

namespace FenroTro.AppContents.Controls
{
    public class CustomListView : ListView
    {
        public bool IsEnableScroll { get; set; } = true;
    }
}
