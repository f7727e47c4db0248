/*
 * Draws the home-screen widget anew on every broadcast it receives: the system's periodic update,
 * or one of its own actions sent back by the widget's buttons. Update builds a fresh RemoteViews
 * for the stored theme, wires the buttons, runs the step chosen for the action on a
 * WidgetViewModel and then loads either one matchday or all matches. The provider passes itself to
 * the view model twice, so its IWidgetViews and IProgress methods are what the view model draws
 * through; they all write into _views. Only ShowProgress and HideProgress push _views to the home
 * screen, so headers and rows appear with the next progress call. The fields are set at the start
 * of Update and must be set before any callback runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Views;
using Android.Widget;
using OLDBLib.Droid;
using OLDBLib.Shared.Download;
using OLDBLib.Shared.Model;
using OLDBLib.Shared.Persistence;
using OLDBLib.Shared.UI;

namespace WorldCupWidget.Droid
{
    /// <summary>
    /// The home-screen widget: a header and one row per match of the stored matchday, or of the whole
    /// season, in the stored theme.
    /// </summary>
    [BroadcastReceiver(Label = "@string/app_name")]
    [IntentFilter(new[] { AppWidgetManager.ActionAppwidgetUpdate, UPDATE_WIDGET })]
    [MetaData(AppWidgetManager.MetaDataAppwidgetProvider, Resource = "@xml/appwidget_provider")]
    public class WorldCupWidgetProvider : AppWidgetProvider, IWidgetViews, IProgress
    {
        // These strings are both the intent actions CreateBroadcast puts on button clicks and the
        // cases OnReceive switches on; the previous and next actions are not in the IntentFilter
        // and arrive only because CreateBroadcast names this class explicitly.
        private const string UPDATE_WIDGET = "UPDATE_WIDGET";
        private const string PREVIOUS_MATCHDAY = "PREVIOUS_MATCHDAY";
        private const string NEXT_MATCHDAY = "NEXT_MATCHDAY";

        // State of one update on this receiver instance, filled in by Update and read by the
        // callbacks, CreateBroadcast and PushViews.
        private Context _context;
        private RemoteViews _views;
        private int _rowLayoutId;

        // The system update first lets the view model work out the current matchday, so the widget
        // moves on by itself as the tournament goes on.
        public override void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
            Update(context, viewModel => viewModel.UpdateCurrentGroupOrderId());
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // The base call comes first because it turns the system update action into OnUpdate;
            // that action has no case below, so it is never handled twice, and unknown actions are
            // ignored.
            base.OnReceive(context, intent);

            switch (intent.Action)
            {
                case UPDATE_WIDGET:
                    // The refresh button redraws the same matchday without any step before
                    // loading.
                    Update(context, viewModel => Task.CompletedTask);
                    break;
                case PREVIOUS_MATCHDAY:
                    // Stepping back or forward is synchronous, so the step returns an already
                    // finished task and the redraw follows at once.
                    Update(context, viewModel =>
                    {
                        viewModel.PreviousMatchday();
                        return Task.CompletedTask;
                    });
                    break;
                case NEXT_MATCHDAY:
                    Update(context, viewModel =>
                    {
                        viewModel.NextMatchday();
                        return Task.CompletedTask;
                    });
                    break;
            }
        }

        /// <summary>
        /// Runs the step, then draws the widget, holding the broadcast open until both are done.
        /// </summary>
        private async void Update(Context context, Func<WidgetViewModel, Task> step)
        {
            // GoAsync has to be called while OnReceive is still running, before the first await,
            // so the broadcast stays open through the downloads; the finally block calls Finish
            // whether the update succeeds or throws.
            var pendingResult = GoAsync();
            try
            {
                _context = context;
                var storage = new WorldCupStorage(new SharedPreferencesStorage(context));
                var viewModel = new WidgetViewModel(this, OLDBDownloaderFactory.Create(), new OLDBParser(), storage, this);
                // All three failures show the same short toast.
                viewModel.UpdatingCurrentGroupOrderIdFailed = ShowUpdateFailed;
                viewModel.UpdatingMatchdayFailed = ShowUpdateFailed;
                viewModel.UpdatingAllMatchesFailed = ShowUpdateFailed;

                // The theme picks both the widget layout and the row layout; any value other than
                // Dark draws the light pair.
                var darkTheme = storage.GetTheme() == Theme.Dark;
                // A new RemoteViews each time, so nothing from an earlier draw is kept and every
                // text, click and row must be set again here.
                _views = new RemoteViews(context.PackageName, darkTheme ? Resource.Layout.appwidget_dark : Resource.Layout.appwidget_light);
                _rowLayoutId = darkTheme ? Resource.Layout.match_row_dark_compact : Resource.Layout.match_row_light_compact;
                _views.SetTextViewText(Resource.Id.widgetHeadlineTV, context.GetString(Resource.String.widget_headline));
                // All requests use code 0, but each carries its own action, so Android keeps three
                // distinct PendingIntents instead of one overwriting another.
                _views.SetOnClickPendingIntent(Resource.Id.widgetPreviousIV, CreateBroadcast(PREVIOUS_MATCHDAY));
                _views.SetOnClickPendingIntent(Resource.Id.widgetNextIV, CreateBroadcast(NEXT_MATCHDAY));
                _views.SetOnClickPendingIntent(Resource.Id.widgetRefreshIV, CreateBroadcast(UPDATE_WIDGET));
                // The settings icon starts the activity directly instead of sending a broadcast
                // back to this receiver.
                _views.SetOnClickPendingIntent(Resource.Id.widgetSettingsIV, PendingIntent.GetActivity(context, 0,
                    new Intent(context, typeof(WidgetConfigActivity)), PendingIntentFlags.UpdateCurrent));

                // The step runs before the load so that the load picks up the matchday the step
                // chose, for example the next one after NEXT_MATCHDAY.
                await step(viewModel);
                // The show-all setting decides between loading the whole season and loading only
                // the current matchday.
                if (storage.GetShowAllMatches())
                {
                    await viewModel.UpdateAllMatches();
                }
                else
                {
                    await viewModel.UpdateMatchday();
                }
            }
            finally
            {
                pendingResult.Finish();
            }
        }

        private PendingIntent CreateBroadcast(string action)
        {
            // Uses the context stored by Update, so this must only run after Update has set
            // _context.
            var intent = new Intent(_context, typeof(WorldCupWidgetProvider));
            intent.SetAction(action);
            return PendingIntent.GetBroadcast(_context, 0, intent, PendingIntentFlags.UpdateCurrent);
        }

        private void ShowUpdateFailed()
        {
            Toast.MakeText(_context, Resource.String.toast_update_failed, ToastLength.Short).Show();
        }

        private void PushViews()
        {
            // UpdateAppWidget with a ComponentName replaces the views of every widget instance of
            // this provider at once.
            var provider = new ComponentName(_context, Java.Lang.Class.FromType(typeof(WorldCupWidgetProvider)));
            AppWidgetManager.GetInstance(_context).UpdateAppWidget(provider, _views);
        }

        public void UpdateWidgetHeader(string leagueShortcut, int groupOrderId)
        {
            // -1 stands for every matchday of the season.
            var groupName = groupOrderId == -1
                ? _context.GetString(Resource.String.all_matches)
                : $"{_context.GetString(Resource.String.group)} {groupOrderId}";
            _views.SetTextViewText(Resource.Id.widgetGroupNameTV, groupName);
        }

        public void UpdateMatches(List<Match> matches)
        {
            // Clearing the list first keeps repeated calls from stacking rows; the list ends up
            // with one row per match, in the order given.
            _views.RemoveAllViews(Resource.Id.widgetListView);
            foreach (var match in matches)
            {
                var row = new RemoteViews(_context.PackageName, _rowLayoutId);
                // Kick-off is stored in UTC and shown in device local time as day, month, then
                // 24-hour time; 15:00 UTC reads 17:00 on a UTC+2 device.
                row.SetTextViewText(Resource.Id.dateTimeTV, match.DateTimeUTC.ToLocalTime().ToString("dd.MM. HH:mm"));
                row.SetTextViewText(Resource.Id.nameTeam1TV, match.Team1.Name);
                row.SetTextViewText(Resource.Id.nameTeam2TV, match.Team2.Name);
                // Reading Score here builds it for the match on first use.
                row.SetTextViewText(Resource.Id.scoreTeam1TV, match.Score.OfTeam1AsString);
                row.SetTextViewText(Resource.Id.scoreTeam2TV, match.Score.OfTeam2AsString);
                _views.AddView(Resource.Id.widgetListView, row);
            }
        }

        public void ShowProgress()
        {
            // Visibility change and push go together because these two calls are the only places
            // the home screen receives _views.
            _views.SetViewVisibility(Resource.Id.widgetProgressBar, ViewStates.Visible);
            PushViews();
        }

        public void HideProgress()
        {
            _views.SetViewVisibility(Resource.Id.widgetProgressBar, ViewStates.Gone);
            PushViews();
        }
    }
}
