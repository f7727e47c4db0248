/*
 * Maps app settings onto string keys in an IStorage: the current group order id per league, cached
 * matchday JSON per league and group, the show-all-matches flag, the theme and the selected
 * league. Subclasses supply the season and the default league. Getters turn missing values into
 * defaults.
 */
using OLDBLib.Shared.Model;
using OLDBLib.Shared.Persistence;


namespace OLDBLib.Shared.Persistence
{
    public abstract class OLDBStorage
    {
        private IStorage _storage;

        public abstract int GetLeagueSeason();

        protected abstract League GetDefaultLeague();

        private const string SELECTED_LEAGUE_KEY = "selected_league_key";

        private const string SHOW_ALL_MATCHES_KEY = "show_all_matches_key";

        private const string THEME_KEY = "theme_key";

        public OLDBStorage(IStorage storage)
        {
            _storage = storage;
        }

        private string GetCurrentGroupOrderIdKey(string leagueShortcut)
        {
            // For example "bl1" gives current_groupOrderId_bl1, so each league keeps its own
            // position.
            return $"current_groupOrderId_{leagueShortcut}";
        }

        private string GetMatchdayKey(string leagueShortcut, int groupOrderId)
        {
            // For example "bl1" and 5 give matchday_bl1_5.
            return $"matchday_{leagueShortcut}_{groupOrderId}";
        }

        public int GetGroupOrderId(string leagueShortcut)
        {
            var currentGroupOrderIdKey = GetCurrentGroupOrderIdKey(leagueShortcut);
            var currentGroupOrderId = _storage.Get<int>(currentGroupOrderIdKey);

            const int firstGroupOrderIdForLeague = 1;

            // Missing keys come back as 0 from XamarinFormsStorage, so 0 or a negative value falls
            // back to group order id 1.
            var currentGroupNotSet = currentGroupOrderId <= 0;
            return currentGroupNotSet ? firstGroupOrderIdForLeague : currentGroupOrderId;
        }

        public void PutGroupOrderId(string leagueShortcut, int groupOrderId)
        {
            var currentGroupOrderIdKey = GetCurrentGroupOrderIdKey(leagueShortcut);
            _storage.Put(currentGroupOrderIdKey, groupOrderId);
        }

        public string GetMatchday(string leagueShortcut, int groupOrderId)
        {
            var matchDayKey = GetMatchdayKey(leagueShortcut, groupOrderId);
            return _storage.Get<string>(matchDayKey);
        }

        public void PutMatchday(string leagueShortcut, int groupOrderId, string matchdayJson)
        {
            var matchDayKey = GetMatchdayKey(leagueShortcut, groupOrderId);
            _storage.Put(matchDayKey, matchdayJson);
        }

        public bool GetShowAllMatches()
        {
            return _storage.Get<bool>(SHOW_ALL_MATCHES_KEY);
        }

        public void PutShowAllMatches(bool showAllMatches)
        {
            _storage.Put(SHOW_ALL_MATCHES_KEY, showAllMatches);
        }

        public Theme GetTheme()
        {
            return _storage.Get<Theme>(THEME_KEY);
        }

        public void PutTheme(Theme theme)
        {
            _storage.Put(THEME_KEY, theme);
        }

        public League GetSelectedLeague()
        {
            // XamarinFormsStorage writes a $type entry for object values, which lets this read
            // rebuild the concrete League subclass such as Bundesliga1.
            var selectedLeague = _storage.Get<League>(SELECTED_LEAGUE_KEY);
            var noLeagueSelectedYet = selectedLeague == null;

            return noLeagueSelectedYet ? GetDefaultLeague() : selectedLeague;
        }
    }
}
