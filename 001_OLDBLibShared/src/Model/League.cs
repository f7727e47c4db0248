/*
 * Base for leagues: subclasses supply the shortcut and highest group order id.
 */
namespace OLDBLib.Shared.Model
{
    public abstract class League
    {
        public abstract string LeagueShortcut { get; }

        public abstract int MaxGroupOrderId { get; }
    }
}
