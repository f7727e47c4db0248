/*
 * Pins OLDBStorage to one tournament: the season is always 2018 and the default league is a
 * WorldCup2018, while the given IStorage is handed on to the base class.
 */
using OLDBLib.Shared.Model;
using OLDBLib.Shared.Persistence;

namespace WorldCupWidget.Droid
{
    /// <summary>
    /// The widget's settings: the 2018 World Cup.
    /// </summary>
    public class WorldCupStorage : OLDBStorage
    {
        public WorldCupStorage(IStorage storage) : base(storage)
        {
        }

        public override int GetLeagueSeason()
        {
            return 2018;
        }

        protected override League GetDefaultLeague()
        {
            return new WorldCup2018();
        }
    }
}
