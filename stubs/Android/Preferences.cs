// Stand-in of the Android.Preferences types of Mono.Android that the widget app calls: a preference screen
// built from its xml, whose preferences call their change listener when tapped.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.Res;

namespace Android.Preferences
{
    public class PreferenceFragment : Fragment
    {
        private readonly List<Preference> _preferences = new List<Preference>();

        public void AddPreferencesFromResource(int preferencesResId)
        {
            foreach (var element in Resources.Load(preferencesResId).Descendants())
            {
                Preference preference;
                switch (element.Name.LocalName)
                {
                    case "ListPreference":
                        preference = new ListPreference();
                        break;
                    case "SwitchPreference":
                        preference = new SwitchPreference();
                        break;
                    default:
                        continue;
                }
                preference.Key = Resources.Resolve((string) element.Attribute(Resources.AndroidNs + "key"));
                _preferences.Add(preference);
            }
        }

        public Preference FindPreference(string key)
        {
            return _preferences.FirstOrDefault(p => p.Key == key);
        }
    }

    public class Preference : Java.Lang.Object
    {
        public string Key { get; internal set; }

        public IOnPreferenceChangeListener OnPreferenceChangeListener { get; set; }

        /// <summary>
        /// What a tap does: asks the listener whether the new value may be kept.
        /// </summary>
        public bool CallChangeListener(Java.Lang.Object newValue)
        {
            return OnPreferenceChangeListener?.OnPreferenceChange(this, newValue) ?? true;
        }

        public interface IOnPreferenceChangeListener
        {
            bool OnPreferenceChange(Preference preference, Java.Lang.Object newValue);
        }
    }

    public class ListPreference : Preference
    {
        public string Value { get; set; }
    }

    public class SwitchPreference : Preference
    {
        public bool Checked { get; set; }
    }
}
