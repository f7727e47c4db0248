/*
 * Opens the widget's settings screen by putting a new WidgetConfigFragment in place of the whole
 * content view when the activity is created; the fragment draws everything shown.
 */
using Android.App;
using Android.OS;

namespace WorldCupWidget.Droid
{
    /// <summary>
    /// Shows the widget's settings screen.
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class WidgetConfigActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            FragmentManager.BeginTransaction()
                .Replace(global::Android.Resource.Id.Content, new WidgetConfigFragment())
                .Commit();
        }
    }
}
