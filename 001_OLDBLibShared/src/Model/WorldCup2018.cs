namespace OLDBLib.Shared.Model
{
    /// <summary>
    /// Three group matchdays, round of 16, quarter-finals, semi-finals and finals.
    /// </summary>
    public class WorldCup2018 : League
    {
        public override string LeagueShortcut => "wm18";

        public override int MaxGroupOrderId => 7;
    }
}
