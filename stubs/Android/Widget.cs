// Stand-in of the Android.Appwidget, Android.Widget and Android.Views types of Mono.Android that the widget
// app calls: the home screen keeps the last views of each provider, and the views record what is set on them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Views;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }
}

namespace Android.Appwidget
{
    public class AppWidgetManager : Java.Lang.Object
    {
        public const string ActionAppwidgetUpdate = "android.appwidget.action.APPWIDGET_UPDATE";
        public const string MetaDataAppwidgetProvider = "android.appwidget.provider";
        private static readonly AppWidgetManager Instance = new AppWidgetManager();
        private readonly ConcurrentDictionary<Type, Android.Widget.RemoteViews> _views = new ConcurrentDictionary<Type, Android.Widget.RemoteViews>();

        public static AppWidgetManager GetInstance(Context context)
        {
            return Instance;
        }

        public void UpdateAppWidget(ComponentName provider, Android.Widget.RemoteViews views)
        {
            // Keeps the RemoteViews object itself, so later changes to it show up without another
            // call, whereas Android copies the views when UpdateAppWidget is called.
            _views[provider.ComponentType] = views;
        }

        /// <summary>
        /// What the home screen shows for the provider, null before its first update.
        /// </summary>
        public Android.Widget.RemoteViews GetShownViews(ComponentName provider)
        {
            return _views.TryGetValue(provider.ComponentType, out var views) ? views : null;
        }
    }

    public class AppWidgetProvider : BroadcastReceiver
    {
        /// <summary>
        /// The one widget that the home screen holds.
        /// </summary>
        private static readonly int[] AppWidgetIds = { 1 };

        public override void OnReceive(Context context, Intent intent)
        {
            // Only the update action is handled, with the fixed id list, whereas Android also
            // handles the deleted, enabled, disabled and options-changed actions and reads the ids
            // from the intent.
            if (intent.Action == AppWidgetManager.ActionAppwidgetUpdate)
            {
                OnUpdate(context, AppWidgetManager.GetInstance(context), AppWidgetIds);
            }
        }

        public virtual void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
        }
    }
}

namespace Android.Widget
{
    public class RemoteViews : Java.Lang.Object
    {
        private readonly HashSet<string> _viewIds;

        public RemoteViews(string packageName, int layoutId)
        {
            LayoutName = Resources.Instance.Name(layoutId).Substring("layout/".Length);
            _viewIds = Resources.Instance.Load(layoutId).Descendants()
                .Select(e => ((string) e.Attribute(Resources.AndroidNs + "id"))?.Split('/').Last())
                .Where(id => id != null).ToHashSet();
        }

        public string LayoutName { get; private set; }

        public Dictionary<string, string> Texts { get; } = new Dictionary<string, string>();

        public Dictionary<string, ViewStates> Visibilities { get; } = new Dictionary<string, ViewStates>();

        public Dictionary<string, PendingIntent> ClickIntents { get; } = new Dictionary<string, PendingIntent>();

        public Dictionary<string, List<RemoteViews>> Children { get; } = new Dictionary<string, List<RemoteViews>>();

        public void SetTextViewText(int viewId, string text)
        {
            Texts[ViewName(viewId)] = text;
        }

        public void SetViewVisibility(int viewId, ViewStates visibility)
        {
            Visibilities[ViewName(viewId)] = visibility;
        }

        public void SetOnClickPendingIntent(int viewId, PendingIntent pendingIntent)
        {
            ClickIntents[ViewName(viewId)] = pendingIntent;
        }

        public void RemoveAllViews(int viewId)
        {
            Children[ViewName(viewId)] = new List<RemoteViews>();
        }

        public void AddView(int viewId, RemoteViews nestedView)
        {
            var name = ViewName(viewId);
            if (!Children.ContainsKey(name))
            {
                Children[name] = new List<RemoteViews>();
            }
            Children[name].Add(nestedView);
        }

        /// <summary>
        /// Refuses an id that the layout lacks, as inflating the views would.
        /// </summary>
        private string ViewName(int viewId)
        {
            var name = Resources.Instance.Name(viewId).Substring("id/".Length);
            return _viewIds.Contains(name) ? name : throw new ArgumentException($"{LayoutName} has no view {name}");
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        /// <summary>
        /// The text of the last toast shown.
        /// </summary>
        public static string LastShown { get; set; }

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return new Toast(context.GetString(resId));
        }

        /// <summary>
        /// Only prints the text and records it, ignoring the duration, whereas Android shows the
        /// toast on screen.
        /// </summary>
        public void Show()
        {
            LastShown = _text;
            Console.WriteLine($"Toast: {_text}");
        }
    }
}
