/*
 * Drives WorldCupWidgetProvider the way the home screen would: it sends update broadcasts and
 * click intents, then reads the RemoteViews last shown for the provider. The constructor gives
 * each test a new data folder and the served data. It also builds a WorldCupStorage over the same
 * shared preferences the widget uses, so the test can set and check the stored matchday. Choose
 * clicks the widget's settings icon, takes the activity that comes to the foreground and calls a
 * preference's change listener with a value, as a tap would.
 */
using System.Linq;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using OLDBLib.Droid;
using WorldCupWidget.Droid;
using Resource = WorldCupWidget.Droid.Resource;

namespace OLDBLib.Tests
{
    /// <summary>
    /// The settings screen and the widget, on the Android stand-in as the home screen runs them.
    /// </summary>
    public class WidgetAppTests
    {
        private readonly Context _context = Application.Context;
        private readonly WorldCupStorage _storage;

        public WidgetAppTests()
        {
            Application.DataFolder = Replacement.NewFolder();
            Replacement.Use();
            // LastShown is static, so it is reset here so that a toast from an earlier test cannot
            // satisfy or break this one.
            Toast.LastShown = null;
            _storage = new WorldCupStorage(new SharedPreferencesStorage(_context));
        }

        /// <summary>
        /// The lookup runs again on every access, so after a click or a broadcast it returns the
        /// views the widget drew last.
        /// </summary>
        private RemoteViews Widget => AppWidgetManager.GetInstance(_context)
            .GetShownViews(new ComponentName(_context, Java.Lang.Class.FromType(typeof(WorldCupWidgetProvider))));

        private void Update() => _context.SendBroadcast(
            new Intent(_context, typeof(WorldCupWidgetProvider)).SetAction(AppWidgetManager.ActionAppwidgetUpdate));

        /// <summary>
        /// ClickIntents is keyed by view id name; Send delivers that view's pending intent.
        /// </summary>
        private void Click(string view) => Widget.ClickIntents[view].Send();

        /// <summary>Opens the settings screen through the widget and taps a preference.</summary>
        private (Activity, bool) Choose(int keyId, Java.Lang.Object value)
        {
            Click("widgetSettingsIV");
            var screen = Activity.Foreground;
            // Single throws unless the settings screen holds exactly one fragment.
            var fragment = (PreferenceFragment) screen.FragmentManager.Fragments.Single();
            // The bool is the listener's answer: true means the new value is accepted.
            return (screen, fragment.FindPreference(_context.GetString(keyId)).CallChangeListener(value));
        }

        /// <summary>
        /// Each row reads as "team1 score1:score2 team2", with "-:-" for a match not played yet.
        /// </summary>
        private string[] Rows => Widget.Children["widgetListView"]
            .Select(r => $"{r.Texts["nameTeam1TV"]} {r.Texts["scoreTeam1TV"]}:{r.Texts["scoreTeam2TV"]} {r.Texts["nameTeam2TV"]}").ToArray();

        [Fact]
        public void UpdateDrawsTheCurrentMatchday()
        {
            Update();

            // With no stored theme the widget and its rows use the dark layouts.
            Assert.Equal("appwidget_dark", Widget.LayoutName);
            Assert.Equal("World Cup 2018", Widget.Texts["widgetHeadlineTV"]);
            // Matchday 2 is the current matchday the server reports.
            Assert.Equal("Matchday 2", Widget.Texts["widgetGroupNameTV"]);
            Assert.Equal(new[] { "Russland 3:1 Ägypten", "Uruguay 1:1 Saudi-Arabien" }, Rows);
            Assert.All(Widget.Children["widgetListView"], r => Assert.Equal("match_row_dark_compact", r.LayoutName));
            Assert.Equal(ViewStates.Gone, Widget.Visibilities["widgetProgressBar"]);
            // A successful update shows no toast.
            Assert.Null(Toast.LastShown);
        }

        [Fact]
        public void SettingsScreenStoresTheChoiceClosesAndRedraws()
        {
            Update();

            var (screen, kept) = Choose(Resource.String.show_matchday, "3");

            Assert.True(kept);
            Assert.Equal(3, _storage.GetGroupOrderId("wm18"));
            // Accepting a choice finishes the settings screen, so no activity is left in the
            // foreground, and the widget is drawn again with the new matchday.
            Assert.True(screen.IsFinishing);
            Assert.Null(Activity.Foreground);
            Assert.Equal("Matchday 3", Widget.Texts["widgetGroupNameTV"]);
            Assert.Equal(new[] { "Uruguay -:- Russland", "Saudi-Arabien -:- Ägypten" }, Rows);
        }

        [Fact]
        public void ThemeChoiceSwitchesLayoutAndAnUnknownValueStoresNothing()
        {
            Update();

            Choose(Resource.String.widget_theme, "light");
            Assert.Equal("appwidget_light", Widget.LayoutName);
            Assert.All(Widget.Children["widgetListView"], r => Assert.Equal("match_row_light_compact", r.LayoutName));

            // "blue" is not a theme the listener knows: the screen still finishes, but the layout
            // stays light, so nothing was stored.
            var (screen, _) = Choose(Resource.String.widget_theme, "blue");
            Assert.True(screen.IsFinishing);
            Assert.Equal("appwidget_light", Widget.LayoutName);
        }

        [Fact]
        public void ShowAllMatchesDrawsTheSeasonInKickOffOrder()
        {
            Update();

            // The rows come from all three matchdays, sorted by kick-off.
            Choose(Resource.String.show_all_matches_bool, true);

            Assert.Equal("All matches", Widget.Texts["widgetGroupNameTV"]);
            Assert.Equal(new[]
            {
                "Russland 5:0 Saudi-Arabien", "Ägypten 0:1 Uruguay", "Russland 3:1 Ägypten",
                "Uruguay 1:1 Saudi-Arabien", "Uruguay -:- Russland", "Saudi-Arabien -:- Ägypten"
            }, Rows);
        }

        [Fact]
        public void PreviousAndNextStopAtTheFirstAndLastMatchday()
        {
            Update();
            // Set after Update so the click starts from matchday 1; Previous there stays at 1.
            _storage.PutGroupOrderId("wm18", 1);

            Click("widgetPreviousIV");
            Assert.Equal("Matchday 1", Widget.Texts["widgetGroupNameTV"]);
            Click("widgetNextIV");
            Assert.Equal("Matchday 2", Widget.Texts["widgetGroupNameTV"]);

            // 7 is the last World Cup matchday, so Next keeps 7, and the served data has no
            // matches for it, which leaves the list empty.
            _storage.PutGroupOrderId("wm18", 7);
            Click("widgetNextIV");
            Assert.Equal("Matchday 7", Widget.Texts["widgetGroupNameTV"]);
            Assert.Empty(Widget.Children["widgetListView"]);
        }

        [Fact]
        public void ServerDownShowsToastAndHidesProgress()
        {
            Replacement.UseStopped();

            Update();

            // A failed update shows the toast and still hides the progress bar.
            Assert.Equal("Update failed", Toast.LastShown);
            Assert.Equal(ViewStates.Gone, Widget.Visibilities["widgetProgressBar"]);
        }
    }
}
