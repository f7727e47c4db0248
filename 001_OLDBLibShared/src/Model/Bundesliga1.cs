/*
 * A League with shortcut "bl1" and group order ids capped at 34.
 */
namespace OLDBLib.Shared.Model
{
    public class Bundesliga1 : League
    {
        public override string LeagueShortcut => "bl1";

        public override int MaxGroupOrderId => 34;
    }
}
