// The widget's start: does the Android home screen's part on the Android stand-in. Its arguments are
// actions, run in order: update | click <view id name> | set <preference key> <value>.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Preferences;
using Android.Widget;
using WorldCupWidget.Droid;

var context = Application.Context;
var provider = new ComponentName(context, Java.Lang.Class.FromType(typeof(WorldCupWidgetProvider)));
var homeScreen = AppWidgetManager.GetInstance(context);

for (var i = 0; i < args.Length; i++)
{
    // Echoes the action with its arguments: one word for update, two for click, three otherwise,
    // so "set k v" echoes all three words.
    Console.WriteLine($"> {string.Join(' ', args.Skip(i).Take(args[i] == "update" ? 1 : args[i] == "click" ? 2 : 3))}");
    switch (args[i])
    {
        case "update":
            // SendBroadcast returns only once the receiver has finished, including its awaited
            // downloads, so Print below sees the finished widget.
            context.SendBroadcast(new Intent(context, typeof(WorldCupWidgetProvider)).SetAction(AppWidgetManager.ActionAppwidgetUpdate));
            break;
        // A click needs a view name and a widget already drawn; when either is missing the guard
        // fails and the usage branch exits with 2, and a name with no click handler throws from
        // the dictionary.
        case "click" when i + 1 < args.Length && homeScreen.GetShownViews(provider) != null:
            homeScreen.GetShownViews(provider).ClickIntents[args[++i]].Send();
            break;
        // Setting needs the settings screen open, holding exactly one PreferenceFragment; the
        // value is stored only when the change listener accepts it, and a switch value that is not
        // true or false throws when parsed.
        case "set" when i + 2 < args.Length && Activity.Foreground != null:
            var screen = (PreferenceFragment) Activity.Foreground.FragmentManager.Fragments.Single();
            var preference = screen.FindPreference(args[++i]);
            var value = args[++i];
            if (preference is SwitchPreference switchPreference && switchPreference.CallChangeListener(bool.Parse(value)))
            {
                switchPreference.Checked = bool.Parse(value);
            }
            else if (preference is ListPreference listPreference && listPreference.CallChangeListener(value))
            {
                listPreference.Value = value;
            }
            break;
        default:
            Console.Error.WriteLine("usage: update | click <view id name> (once the widget is drawn) | set <preference key> <value> (on the open settings screen)");
            return 2;
    }
    // The widget is printed after every action, so each step's effect shows in turn.
    Print(homeScreen.GetShownViews(provider));
}
return 0;

static void Print(RemoteViews views)
{
    // Before the first update, nothing has been pushed and the lookup gives null.
    if (views == null)
    {
        Console.WriteLine("(no widget drawn)");
        return;
    }
    // The group name may never have been set and prints empty, while the headline and progress bar
    // entries must exist, or the indexers throw.
    Console.WriteLine($"[{views.LayoutName}] {views.Texts["widgetHeadlineTV"]} | {views.Texts.GetValueOrDefault("widgetGroupNameTV")} | progress bar {views.Visibilities["widgetProgressBar"]}");
    // A widget drawn without rows prints only its header line.
    foreach (var row in views.Children.GetValueOrDefault("widgetListView") ?? new())
    {
        var t = row.Texts;
        Console.WriteLine($"  {t["dateTimeTV"]}  {t["nameTeam1TV"]} {t["scoreTeam1TV"]}:{t["scoreTeam2TV"]} {t["nameTeam2TV"]}");
    }
    if (Activity.Foreground != null)
    {
        Console.WriteLine($"settings screen open: {Activity.Foreground.GetType().Name}");
    }
}
