using System.Linq;
using OLDBLib.Shared.Model;
using static OLDBLib.Tests.Matches;

namespace OLDBLib.Tests
{
    public class ModelTests
    {
        [Fact]
        public void ParsesMatchesWithTheirScores()
        {
            var matches = new OLDBParser().ParseMatches(Replacement.DataFile("wm18", 2018));

            Assert.Equal(6, matches.Count);
            var opener = matches[0];
            Assert.Equal(("Russland", "Saudi-Arabien", 1), (opener.Team1.Name, opener.Team2.Name, opener.Group.OrderId));
            Assert.Equal("Moskau", opener.Location.City);
            Assert.Equal(("5", "0"), (opener.Score.OfTeam1AsString, opener.Score.OfTeam2AsString));
            // The final result is listed before the half-time result here: it is taken by its name.
            Assert.Equal((0, 1), (matches[1].Score.OfTeam1, matches[1].Score.OfTeam2));
            // Running: the goals give 1:1, the half-time result 1:0.
            var running = matches.Single(m => !m.IsFinished && m.Goals.Any());
            Assert.True(running.IsRunning());
            Assert.Equal((1, 1), (running.Score.OfTeam1, running.Score.OfTeam2));
            Assert.Equal(2, new OLDBParser().ParseGroup("{\"GroupOrderID\":2,\"GroupName\":\"2. Spieltag\"}").OrderId);
        }

        [Theory]
        [InlineData(true, "Halbzeitergebnis:1:0,Nach Verlängerung:2:1", "", "2", "1")] // no final result by name: the last
        [InlineData(true, "", "", "-", "-")] // finished without results
        [InlineData(true, "Endergebnis:0:0", "", "0", "0")] // finished without goals
        [InlineData(false, "Halbzeitergebnis:0:0", "", "0", "0")] // running without goals
        [InlineData(false, "", "1:0,0:0", "1", "0")] // a 0:0 entry does not reset the score
        [InlineData(false, "", "0:0", "-", "-")] // running, every goal entry 0:0
        [InlineData(false, "", "", "-", "-")] // not started
        public void ScoreFollowsTheMatchState(bool finished, string results, string goals, string score1, string score2)
        {
            var resultsJson = string.Join(",", results.Split(',', System.StringSplitOptions.RemoveEmptyEntries)
                .Select(r => r.Split(':')).Select(r => Result(r[0], int.Parse(r[1]), int.Parse(r[2]))));
            var goalsJson = string.Join(",", goals.Split(',', System.StringSplitOptions.RemoveEmptyEntries)
                .Select(g => g.Split(':')).Select(g => Goal(int.Parse(g[0]), int.Parse(g[1]))));

            var score = Of(1, 1, 2, finished, resultsJson, goalsJson).Score;

            Assert.Equal((score1, score2), (score.OfTeam1AsString, score.OfTeam2AsString));
        }
    }
}
