/*
 * Drives a widget for the selected league: each Update method cancels its own previous token,
 * shows progress, downloads JSON, parses it and either stores the result or passes matches and a
 * header to IWidgetViews. Exceptions inside each try are logged and reported through the matching
 * failure action instead of thrown. PreviousMatchday and NextMatchday only move the stored group
 * order id between 1 and the league's MaxGroupOrderId; a later UpdateMatchday call is what shows
 * the new matchday. Running UpdateCurrentGroupOrderId before UpdateMatchday makes that call show
 * the league's current group.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using OLDBLib.Shared.Download;
using OLDBLib.Shared.Model;
using OLDBLib.Shared.Persistence;
using OLDBLib.Shared.UI;

namespace OLDBLib.Shared.UI
{
    public class WidgetViewModel
    {
        /// <summary>
        /// One source per operation, so starting one kind of update cancels only an earlier update
        /// of the same kind.
        /// </summary>
        private CancellationTokenSource _currentGroupOrderIdCts;
        private CancellationTokenSource _matchdayCts;
        private CancellationTokenSource _allMatchesCts;

        public WidgetViewModel(
            IWidgetViews widgetViews,
            IOLDBDownloader downloader,
            OLDBParser parser,
            OLDBStorage storage,
            IProgress progress)
        {
            WidgetViews = widgetViews;
            Downloader = downloader;
            Parser = parser;
            Storage = storage;
            Progress = progress;
        }

        public IWidgetViews WidgetViews { get; private set; }

        public IOLDBDownloader Downloader { get; private set; }

        public OLDBParser Parser { get; private set; }

        public OLDBStorage Storage { get; private set; }

        public IProgress Progress { get; private set; }

        /// <summary>
        /// No-op defaults let the methods invoke them without null checks.
        /// </summary>
        public Action UpdatingCurrentGroupOrderIdFailed = () => { };
        public Action UpdatingMatchdayFailed = () => { };
        public Action UpdatingAllMatchesFailed = () => { };

        public async Task UpdateCurrentGroupOrderId()
        {
            _currentGroupOrderIdCts?.Cancel();
            _currentGroupOrderIdCts = new CancellationTokenSource();

            try
            {
                Progress.ShowProgress();

                var leagueShortcut = GetLeagueShortcut();
                var json = await Downloader.GetCurrentGroup(leagueShortcut, _currentGroupOrderIdCts.Token);
                // Only the group's OrderId is kept; it is stored under the league, overwriting any
                // position set by PreviousMatchday or NextMatchday.
                var currentGroupOrderId = Parser.ParseGroup(json).OrderId;
                Storage.PutGroupOrderId(leagueShortcut, currentGroupOrderId);
            }
            catch (Exception e)
            {
                Progress.HideProgress();
                Console.WriteLine(e);
                UpdatingCurrentGroupOrderIdFailed();
            }
            finally
            {
                Progress.HideProgress();
            }
        }

        public async Task UpdateMatchday()
        {
            _matchdayCts?.Cancel();
            _matchdayCts = new CancellationTokenSource();

            // These reads sit outside the try, so an exception here reaches the caller rather than
            // UpdatingMatchdayFailed.
            var season = Storage.GetLeagueSeason();
            var leagueShortcut = GetLeagueShortcut();
            var groupOrderId = Storage.GetGroupOrderId(leagueShortcut);

            try
            {
                Progress.ShowProgress();

                var json = await Downloader.GetMatchData(leagueShortcut, season, groupOrderId, _matchdayCts.Token);
                var matches = Parser.ParseMatches(json);

                // The views change only after download and parse both succeed, so a failure in
                // either never updates them.
                WidgetViews.UpdateWidgetHeader(leagueShortcut, groupOrderId);
                WidgetViews.UpdateMatches(matches);
            }

            catch (Exception e)
            {
                Progress.HideProgress();
                Console.WriteLine(e);
                UpdatingMatchdayFailed();
            }
            finally
            {
                Progress.HideProgress();
            }
        }

        public async Task UpdateAllMatches()
        {
            _allMatchesCts?.Cancel();
            _allMatchesCts = new CancellationTokenSource();

            var season = Storage.GetLeagueSeason();
            var leagueShortcut = GetLeagueShortcut();

            try
            {
                Progress.ShowProgress();

                var json = await Downloader.GetMatchData(leagueShortcut, season, _allMatchesCts.Token);
                var allMatches = Parser.ParseMatches(json);
                // Sorted by DateTimeUTC ascending, so the list runs from earliest to latest
                // regardless of the order in the JSON.
                var orderedMatches = allMatches.OrderBy(m => m.DateTimeUTC).ToList();


                // Passes -1 in place of a stored group order id.
                WidgetViews.UpdateWidgetHeader(leagueShortcut, -1);
                WidgetViews.UpdateMatches(orderedMatches);
            }

            catch (Exception e)
            {
                Progress.HideProgress();
                Console.WriteLine(e);
                UpdatingAllMatchesFailed();
            }
            finally
            {
                Progress.HideProgress();
            }
        }

        public void PreviousMatchday()
        {
            var leagueShortcut = GetLeagueShortcut();
            var groupOrderId = Storage.GetGroupOrderId(leagueShortcut);
            var firstGroupOrderIdForLeague = 1;

            // Stored ids never read below 1, so equality with 1 is enough to stop: 5 becomes 4, 1
            // stays 1.
            var isFirstMatchday = groupOrderId == firstGroupOrderIdForLeague;
            if (isFirstMatchday)
            {
                return;
            }

            groupOrderId--;
            Storage.PutGroupOrderId(leagueShortcut, groupOrderId);
        }

        public void NextMatchday()
        {
            var leagueShortcut = GetLeagueShortcut();
            var maxGroupOrderId = Storage.GetSelectedLeague().MaxGroupOrderId;
            var groupOrderId = Storage.GetGroupOrderId(leagueShortcut);
            // For Bundesliga1 the cap is 34: 33 becomes 34, 34 stays 34.
            var isLastMatchday = groupOrderId == maxGroupOrderId;

            if (isLastMatchday)
            {
                return;
            }

            groupOrderId++;
            Storage.PutGroupOrderId(leagueShortcut, groupOrderId);
        }

        private string GetLeagueShortcut()
        {
            return Storage.GetSelectedLeague().LeagueShortcut;
        }
    }
}
