/*
 * A preference screen that configures the widget. On creation it wraps the activity's shared
 * preferences in one storage object, inflates the preferences XML and attaches a change listener
 * to each of three preferences. Each listener writes its new value into that shared storage and
 * then finishes the hosting activity. Finishing the activity pauses the fragment, and OnPause then
 * broadcasts an update request to the widget provider so the widget redraws from the stored
 * settings.
 */
using Android.Preferences;
using OLDBLib.Droid;
using OLDBLib.Shared.Persistence;
using Preference = Android.Preferences.Preference;
using Context = Android.Content.Context;
using Android.App;
using Java.Lang;
using Android.Content;

namespace WorldCupWidget.Droid
{
    public class WidgetConfigFragment : PreferenceFragment
    {
        private WorldCupStorage _storage;

        public override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            // Storage is built first because every Init method and listener below reads or writes
            // it.
            _storage = new WorldCupStorage(new SharedPreferencesStorage(Activity));
            base.OnCreate(savedInstanceState);
            // Preferences must be inflated before the Init calls, or FindPreference finds nothing
            // and setting Value or the listener fails.
            AddPreferencesFromResource(Resource.Xml.preferences);
            InitSelectMatchdayPref();
            InitThemePref();
            InitShowAllMatchesPref();
        }

        public override void OnPause()
        {
            // This runs whenever the screen leaves the foreground, including right after a
            // listener finishes the activity, so each accepted change reaches the widget.
            UpdateWidget();
            base.OnPause();
        }

        private void InitSelectMatchdayPref()
        {
            ListPreference selectMatchdayPref = (ListPreference) FindPreference(Resources.GetString(Resource.String.show_matchday));
            string leagueShortcut = _storage.GetSelectedLeague().LeagueShortcut;
            // The matchday is stored per league shortcut, so the list shows the saved value for
            // the currently selected league.
            selectMatchdayPref.Value = _storage.GetGroupOrderId(leagueShortcut).ToString();
            selectMatchdayPref.OnPreferenceChangeListener = new MatchdayChangedListener(Activity, _storage);
        }

        private void InitThemePref()
        {
            ListPreference themePref = (ListPreference) FindPreference(Resources.GetString(Resource.String.widget_theme));
            themePref.OnPreferenceChangeListener = new ThemeChangedListener(Activity, _storage);
        }

        private void InitShowAllMatchesPref()
        {
            SwitchPreference showAllMatchesPref =
                (SwitchPreference) FindPreference(Resources.GetString(Resource.String.show_all_matches_bool));

            showAllMatchesPref.OnPreferenceChangeListener = new ShowAllMatchesChangedListener(Activity, _storage);
        }

        private void UpdateWidget()
        {
            // An explicit intent naming the provider class, so that provider is the receiver of
            // the broadcast.
            Intent updateWidgetIntent = new Intent(Activity, typeof(WorldCupWidgetProvider));
            updateWidgetIntent.SetAction("UPDATE_WIDGET");
            Activity.SendBroadcast(updateWidgetIntent);
        }

        protected class MatchdayChangedListener : Object, Preference.IOnPreferenceChangeListener
        {
            private readonly Activity _activity;
            private readonly WorldCupStorage _storage;

            public MatchdayChangedListener(Activity activity, WorldCupStorage storage)
            {
                _activity = activity;
                _storage = storage;
            }

            public bool OnPreferenceChange(Preference preference, Object newValue)
            {
                // List entry values arrive as strings, so "3" becomes 3. A non-numeric value would
                // throw a FormatException here.
                int selectedGroupOrderId = int.Parse(newValue.ToString());
                string leagueShortcut = _storage.GetSelectedLeague().LeagueShortcut;
                _storage.PutGroupOrderId(leagueShortcut, selectedGroupOrderId);
                // Closing the activity ends configuration after a single change.
                _activity.Finish();
                // Returning true tells the preference framework to accept the new value and
                // persist it as well.
                return true;
            }
        }

        protected class ThemeChangedListener : Object, Preference.IOnPreferenceChangeListener
        {
            private readonly Activity _activity;
            private readonly WorldCupStorage _storage;

            public ThemeChangedListener(Activity activity, WorldCupStorage storage)
            {
                _activity = activity;
                _storage = storage;
            }

            public bool OnPreferenceChange(Preference preference, Object newValue)
            {
                string newValueAsString = (string) newValue;
                string darkThemeValue = _activity.Resources.GetString(Resource.String.theme_dark);
                string lightThemeValue = _activity.Resources.GetString(Resource.String.theme_light);

                // A value that matches neither theme string leaves the stored theme unchanged, but
                // the change is still accepted and the activity still closes.
                if (newValueAsString.Equals(darkThemeValue))
                {
                    _storage.PutTheme(Theme.Dark);
                }
                else if (newValueAsString.Equals(lightThemeValue))
                {
                    _storage.PutTheme(Theme.Light);
                }

                _activity.Finish();
                return true;
            }
        }

        protected class ShowAllMatchesChangedListener : Object, Preference.IOnPreferenceChangeListener
        {
            private readonly Activity _activity;
            private readonly WorldCupStorage _storage;

            public ShowAllMatchesChangedListener(Activity activity, WorldCupStorage storage)
            {
                _activity = activity;
                _storage = storage;
            }

            public bool OnPreferenceChange(Preference preference, Object newValue)
            {
                // A switch preference delivers its new state as a boxed boolean, so the cast
                // unboxes it directly.
                _storage.PutShowAllMatches((bool) newValue);
                _activity.Finish();
                return true;
            }
        }
    }
}
