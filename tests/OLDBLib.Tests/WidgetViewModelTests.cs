/*
 * Checks that WidgetViewModel loads matchdays from the served data into storage and the view,
 * steps between matchdays within the selected league's range, and reports each failure. The same
 * Recorder is passed twice to the view model, so its Calls log mixes the "show" and "hide"
 * progress calls with "header" calls, and Matches holds the last matches shown. Each test gets a
 * new data folder, and storage reads the same shared preferences as the view model.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using OLDBLib.Droid;
using OLDBLib.Shared.Download;
using OLDBLib.Shared.Model;
using OLDBLib.Shared.UI;
using WorldCupWidget.Droid;

namespace OLDBLib.Tests
{
    public class WidgetViewModelTests
    {
        private readonly Recorder _recorder = new Recorder();
        private readonly WorldCupStorage _storage;
        private readonly WidgetViewModel _viewModel;

        public WidgetViewModelTests()
        {
            Application.DataFolder = Replacement.NewFolder();
            Replacement.Use();
            _storage = new WorldCupStorage(new SharedPreferencesStorage(Application.Context));
            _viewModel = new WidgetViewModel(_recorder, OLDBDownloaderFactory.Create(), new OLDBParser(), _storage, _recorder);
        }

        [Fact]
        public async Task ShowsTheCurrentMatchdayFromTheServer()
        {
            await _viewModel.UpdateCurrentGroupOrderId();
            // UpdateCurrentGroupOrderId must run first, because it stores matchday 2, which
            // UpdateMatchday then shows; each call has its own show and hide pair.
            await _viewModel.UpdateMatchday();

            Assert.Equal(2, _storage.GetGroupOrderId("wm18"));
            Assert.Equal(new[] { "show", "hide", "show", "header wm18 2", "hide" }, _recorder.Calls);
            Assert.Equal(new[] { "Russland", "Uruguay" }, _recorder.Matches.Select(m => m.Team1.Name));
        }

        [Fact]
        public async Task ShowsTheWholeSeasonInKickOffOrder()
        {
            await _viewModel.UpdateAllMatches();

            // -1 is the group order id the header gets when all matches are shown.
            Assert.Contains("header wm18 -1", _recorder.Calls);
            Assert.Equal(6, _recorder.Matches.Count);
            Assert.Equal(_recorder.Matches.OrderBy(m => m.DateTimeUTC), _recorder.Matches);
            // The last match by kick-off belongs to matchday 3, the last served one.
            Assert.Equal(3, _recorder.Matches.Last().Group.OrderId);
        }

        [Fact]
        public void StepsMatchdaysWithinOneAndTheLeaguesLast()
        {
            _viewModel.PreviousMatchday();
            // On a fresh folder the stored matchday is 1, and Previous does not go below it.
            Assert.Equal(1, _storage.GetGroupOrderId("wm18"));
            _viewModel.NextMatchday();
            Assert.Equal(2, _storage.GetGroupOrderId("wm18"));

            _storage.PutGroupOrderId("wm18", 7);
            _viewModel.NextMatchday();
            // 7 is the last World Cup matchday, so Next keeps 7, while Previous still steps down.
            Assert.Equal(7, _storage.GetGroupOrderId("wm18"));
            _viewModel.PreviousMatchday();
            Assert.Equal(6, _storage.GetGroupOrderId("wm18"));

            // A stored league is read back as its own type, with its own last matchday.
            new SharedPreferencesStorage(Application.Context).Put("selected_league_key", new Bundesliga1());
            _storage.PutGroupOrderId("bl1", 7);
            _viewModel.NextMatchday();
            // Bundesliga1 allows matchday 8, so its last matchday is past 7.
            Assert.Equal(8, _storage.GetGroupOrderId("bl1"));
        }

        [Fact]
        public async Task EachFailureCallsItsCallbackAndHidesProgress()
        {
            Replacement.UseStopped();
            // Unlike _viewModel, this one is built after UseStopped.
            var viewModel = new WidgetViewModel(_recorder, OLDBDownloaderFactory.Create(), new OLDBParser(), _storage, _recorder);
            _storage.PutGroupOrderId("wm18", 4);
            var failed = "";
            viewModel.UpdatingCurrentGroupOrderIdFailed = () => failed += "group ";
            viewModel.UpdatingMatchdayFailed = () => failed += "matchday ";
            viewModel.UpdatingAllMatchesFailed = () => failed += "all";

            await viewModel.UpdateCurrentGroupOrderId();
            await viewModel.UpdateMatchday();
            await viewModel.UpdateAllMatches();

            // Each failed call runs only its own callback, once, in the order of the calls.
            Assert.Equal("group matchday all", failed);
            // A failed update leaves the stored matchday at 4.
            Assert.Equal(4, _storage.GetGroupOrderId("wm18"));
            Assert.Equal("hide", _recorder.Calls.Last());
            Assert.DoesNotContain(_recorder.Calls, c => c.StartsWith("header"));
            // Nothing was shown: no header, and Matches was never set.
            Assert.Null(_recorder.Matches);
        }
    }
}
