/*
 * Checks that TableManager turns match data into table rows, using the league calculator and the
 * tournament calculator on data from Replacement, and that it reports progress and failure.
 * LeagueTableCalculator is also tested directly on matches built by hand. ShowLeagueTable stores
 * the matchday as the bl1 group order id, because TableManager reads the matchday from storage
 * rather than taking it as an argument. The Recorder logs progress as "show" and "hide" strings,
 * so tests can check that progress is hidden whether the download succeeds or fails.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OLDBLib.Shared;
using OLDBLib.Shared.Download;
using OLDBLib.Shared.Model;
using OLDBLib.Shared.Table;
using Xamarin.Forms;
using static OLDBLib.Tests.Matches;

namespace OLDBLib.Tests
{
    public class TableTests
    {
        /// <summary>
        /// Team ids as they appear in the rows built from the served data.
        /// </summary>
        private const int Bayern = 40, Leverkusen = 6, Bremen = 134, Hertha = 54;
        private readonly BundesligaStorage _storage;
        private readonly Recorder _progress = new Recorder();

        public TableTests()
        {
            // Each test gets its own properties file, so the stored matchday and league start from
            // their defaults.
            Forms.Init(System.IO.Path.Combine(Replacement.NewFolder(), "properties.json"));
            _storage = new BundesligaStorage(new App().Storage);
        }

        private async Task<List<TableRow>> ShowLeagueTable(TableCalculator calculator, int matchday)
        {
            // The key is bl1 because the selected league defaults to Bundesliga1, so this is the
            // setting TableManager will read.
            _storage.PutGroupOrderId("bl1", matchday);
            return await new TableManager(calculator, OLDBDownloaderFactory.Create(), new OLDBParser(), _storage, _progress)
                .ShowLeagueTable();
        }

        [Fact]
        public async Task ShowsTheLeagueTableUpToTheStoredMatchday()
        {
            Replacement.Use();

            var rows = await ShowLeagueTable(new LeagueTableCalculator(), 3);

            // Matchday 3 is not played yet. Hertha and Leverkusen have a point each: the goal
            // difference ranks Hertha (1:2) above Leverkusen (2:4), though Leverkusen scored more.
            Assert.Equal(new[] { Bremen, Bayern, Hertha, Leverkusen }, rows.Select(r => r.TeamId));
            // A win gives 3 points and a draw 1: Bremen's 6 are two wins, and the 1 point each for
            // Hertha and Leverkusen is a draw.
            Assert.Equal(new[] { 6, 3, 1, 1 }, rows.Select(r => r.Points));
            Assert.All(rows, r => Assert.Equal(2, r.MatchesCount));
            // Bremen's two wins add up to 3 goals scored and none conceded.
            Assert.Equal((3, 0), (rows[0].GoalsPositive, rows[0].GoalsNegative));
            Assert.Equal(new[] { "show", "hide" }, _progress.Calls);
        }

        [Fact]
        public async Task TournamentTableCountsTheStoredGroupOnly()
        {
            Replacement.Use();

            var rows = await ShowLeagueTable(new TournamentTableCalculator(), 2);

            // Only group 2 counts, one match per team: Bremen's 3 and Bayern's 0 mean Bremen beat
            // Bayern, and Hertha and Leverkusen drew, so Bayern, second in the league table, is
            // last here.
            Assert.Equal(new[] { Bremen, Hertha, Leverkusen, Bayern }, rows.Select(r => r.TeamId));
            Assert.Equal(new[] { 3, 1, 1, 0 }, rows.Select(r => r.Points));
            Assert.All(rows, r => Assert.Equal(1, r.MatchesCount));
        }

        [Fact]
        public async Task FailedDownloadGivesNullAndHidesProgress()
        {
            Replacement.UseStopped();
            // The manager is built here, not through ShowLeagueTable, so CalculationFailed can be
            // set before the download is attempted.
            var manager = new TableManager(new LeagueTableCalculator(), OLDBDownloaderFactory.Create(), new OLDBParser(), _storage, _progress);
            var failed = 0;
            manager.CalculationFailed = () => failed++;

            // A failed download returns null, calls the callback exactly once, and still hides the
            // progress it showed.
            Assert.Null(await manager.ShowLeagueTable());
            Assert.Equal(1, failed);
            Assert.Equal(new[] { "show", "hide" }, _progress.Calls);
        }

        [Fact]
        public void RanksByPointsThenGoalDifferenceThenGoalsScored()
        {
            var matches = new List<Match>
            {
                Finished(1, 1, 2, 3, 1),
                Finished(1, 3, 4, 2, 0),
                Finished(2, 2, 4, 1, 1),
                Of(2, 1, 3, false), // not started: counts for nobody
                Finished(3, 1, 4, 0, 5), // after the selected matchday
            };

            // The 2 is the last matchday that counts, so the matchday-3 match is left out and the
            // unstarted match adds nothing. The counted results give team 1 3:1 and team 3 2:0,
            // both 3 points and +2, so team 1 leads on goals scored. Team 2 has 2:4 and team 4 has
            // 1:3, both 1 point and -2, so team 2 goes ahead on the same rule.
            var rows = new LeagueTableCalculator().Calculate(matches, 2);

            // 1 and 3 are level on points and difference: 1 scored more.
            Assert.Equal(new[] { 1, 3, 2, 4 }, rows.Select(r => r.TeamId));
            Assert.Equal(new[] { 3, 3, 1, 1 }, rows.Select(r => r.Points));
            Assert.Equal(new[] { 1, 1, 2, 2 }, rows.Select(r => r.MatchesCount));
            Assert.Equal((2, 4), (rows[2].GoalsPositive, rows[2].GoalsNegative));
        }
    }
}
