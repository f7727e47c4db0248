using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OLDBLib.Shared.Model;
using OLDBLib.Shared.Persistence;
using OLDBLib.Shared.UI;
using OpenLigaDB;

// The replacement URL, Application.Current and the Android stand-in's home screen are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OLDBLib.Tests
{
    /// <summary>
    /// The OpenLigaDB replacement, started once on a free 127.0.0.1 port.
    /// </summary>
    internal static class Replacement
    {
        private static readonly Lazy<string> Url = new Lazy<string>(() =>
        {
            var app = OpenLigaDbServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
            app.StartAsync().GetAwaiter().GetResult();
            return app.Urls.First() + "/api";
        });

        public static void Use() => Environment.SetEnvironmentVariable("OLDB_API_URL", Url.Value);

        /// <summary>Points the downloader at a port where nothing listens.</summary>
        public static void UseStopped() => Environment.SetEnvironmentVariable("OLDB_API_URL", "http://127.0.0.1:1/api");

        public static string DataFile(string league, int season) =>
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", league, season + ".json"));

        public static string NewFolder() => Directory.CreateTempSubdirectory("oldblib-tests").FullName;
    }

    /// <summary>
    /// Builds matches from OpenLigaDB JSON through OLDBParser.
    /// </summary>
    internal static class Matches
    {
        public static Match Of(int group, int team1, int team2, bool finished, string results = "", string goals = "")
        {
            return new OLDBParser().ParseMatches(
                $"[{{\"MatchIsFinished\":{finished.ToString().ToLowerInvariant()},\"Group\":{{\"GroupOrderID\":{group}}}," +
                $"\"Team1\":{{\"TeamId\":{team1}}},\"Team2\":{{\"TeamId\":{team2}}}," +
                $"\"MatchResults\":[{results}],\"Goals\":[{goals}]}}]").Single();
        }

        public static Match Finished(int group, int team1, int team2, int score1, int score2) =>
            Of(group, team1, team2, true, Result("Endergebnis", score1, score2));

        public static string Result(string name, int points1, int points2) =>
            $"{{\"ResultName\":\"{name}\",\"PointsTeam1\":{points1},\"PointsTeam2\":{points2}}}";

        public static string Goal(int score1, int score2) => $"{{\"ScoreTeam1\":{score1},\"ScoreTeam2\":{score2}}}";
    }

    /// <summary>
    /// The caller's part: views and progress handed in to the view model and the table manager.
    /// </summary>
    internal class Recorder : IWidgetViews, IProgress
    {
        public List<string> Calls { get; } = new List<string>();

        public List<Match> Matches { get; private set; }

        public void UpdateWidgetHeader(string leagueShortcut, int groupOrderId) => Calls.Add($"header {leagueShortcut} {groupOrderId}");

        public void UpdateMatches(List<Match> matches) => Matches = matches;

        public void ShowProgress() => Calls.Add("show");

        public void HideProgress() => Calls.Add("hide");
    }

    /// <summary>
    /// The caller's settings, as the example has them: Bundesliga 2017.
    /// </summary>
    internal class BundesligaStorage : OLDBStorage
    {
        public BundesligaStorage(IStorage storage) : base(storage)
        {
        }

        public override int GetLeagueSeason() => 2017;

        protected override League GetDefaultLeague() => new Bundesliga1();
    }
}
