/*
 * Declares the delegate type for handlers of touch action events.
 */
using Xamarin.Forms;

namespace FenroTro.TouchTracking
{
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
