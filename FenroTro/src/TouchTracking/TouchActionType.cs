/*
 * Kinds of touch action; Entered is 0 and each following member adds one.
 */
namespace FenroTro.TouchTracking
{
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }
}
