/*
 * Produces a standings table for the stored league, season and group order id: it downloads match
 * data, parses it and hands it to the injected TableCalculator. Each call cancels the token of the
 * previous one before starting. Any exception is written to the console, reported through
 * CalculationFailed and turned into a null result, and progress is hidden in every case.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using OLDBLib.Shared.Download;
using OLDBLib.Shared.Model;
using OLDBLib.Shared.Persistence;
using OLDBLib.Shared.UI;

namespace OLDBLib.Shared.Table
{
    public class TableManager
    {
        private TableCalculator _tableCalculator;
        private IOLDBDownloader _downloader;
        private OLDBParser _parser;
        private OLDBStorage _storage;
        private IProgress _progress;
        private CancellationTokenSource _cts;

        /// <summary>
        /// Defaults to a no-op so it can be invoked without a null check; callers assign their own
        /// handler to react to failures.
        /// </summary>
        public Action CalculationFailed = () => { };

        public TableManager(
            TableCalculator tableCalculator,
            IOLDBDownloader downloader,
            OLDBParser parser,
            OLDBStorage storage,
            IProgress progress)
        {
            _tableCalculator = tableCalculator;
            _downloader = downloader;
            _parser = parser;
            _storage = storage;
            _progress = progress;
        }

        public async Task<List<TableRow>> ShowLeagueTable()
        {
            _cts?.Cancel();
            _cts = new CancellationTokenSource();

            try
            {
                _progress.ShowProgress();

                var leagueShortcut = _storage.GetSelectedLeague().LeagueShortcut;
                var season = _storage.GetLeagueSeason();
                var groupOrderId = _storage.GetGroupOrderId(leagueShortcut);

                // This overload is given no group order id; the calculator applies groupOrderId
                // itself.
                var json = await _downloader.GetMatchData(leagueShortcut, season, _cts.Token);
                var matches = _parser.ParseMatches(json);
                var rows = _tableCalculator.Calculate(matches, groupOrderId);

                return rows;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                CalculationFailed();
                return null;
            }
            finally
            {
                _progress.HideProgress();
            }
        }
    }
}
