/*
 * Lists the two colour schemes the widget can be drawn in.
 */
namespace OLDBLib.Shared.Persistence
{
    public enum Theme
    {
        Dark,
        Light
    }
}
