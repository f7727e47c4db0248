// Stand-in of the Android.App and Android.OS types of Mono.Android that the widget app calls: activities,
// fragments and pending intents run in this process.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.App
{
    using Android.OS;

    public class Application : Context
    {
        public static Context Context { get; } = new Application();

        /// <summary>
        /// Where the device keeps the app's files, so separate runs see the same settings.
        /// </summary>
        public static string DataFolder { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "android-stand-in");
    }

    public class Activity : Context
    {
        /// <summary>
        /// The activity on screen, null once it has finished.
        /// </summary>
        public static Activity Foreground { get; private set; }

        public Activity()
        {
            FragmentManager = new FragmentManager(this);
        }

        public FragmentManager FragmentManager { get; private set; }

        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// Pauses the activity and its fragments.
        /// </summary>
        public void Finish()
        {
            IsFinishing = true;
            if (Foreground == this)
            {
                Foreground = null;
            }
            foreach (var fragment in FragmentManager.Fragments)
            {
                fragment.OnPause();
            }
        }

        /// <summary>
        /// Start runs only OnCreate; Android also runs OnStart and OnResume before the activity is
        /// on screen.
        /// </summary>
        internal void Start()
        {
            Foreground = this;
            OnCreate(null);
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }

        public Android.Content.Res.Resources Resources => Activity.Resources;

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnPause()
        {
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly Activity _activity;

        internal FragmentManager(Activity activity)
        {
            _activity = activity;
        }

        public IList<Fragment> Fragments { get; } = new List<Fragment>();

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        internal void Attach(Fragment fragment)
        {
            Fragments.Clear();
            Fragments.Add(fragment);
            fragment.Activity = _activity;
            fragment.OnCreate(null);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private Fragment _fragment;

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// The container id is ignored and Commit attaches and creates the fragment before
        /// returning, whereas Android places the fragment in that container and carries out a
        /// committed transaction later on the main thread.
        /// </summary>
        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            _fragment = fragment;
            return this;
        }

        /// <summary>
        /// Attaches and creates the fragment at once.
        /// </summary>
        public int Commit()
        {
            _manager.Attach(_fragment);
            return 0;
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728
    }

    public class PendingIntent : Java.Lang.Object
    {
        private readonly Context _context;
        private readonly Intent _intent;
        private readonly bool _startsActivity;

        private PendingIntent(Context context, Intent intent, bool startsActivity)
        {
            _context = context;
            _intent = intent;
            _startsActivity = startsActivity;
        }

        /// <summary>
        /// Both factories ignore requestCode and flags and always make a new object, whereas
        /// Android reuses a matching PendingIntent and UpdateCurrent replaces its extras.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, intent, false);
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, intent, true);
        }

        /// <summary>
        /// Runs the broadcast or activity start before returning; Android delivers it
        /// asynchronously.
        /// </summary>
        public void Send()
        {
            if (_startsActivity)
            {
                _context.StartActivity(_intent);
            }
            else
            {
                _context.SendBroadcast(_intent);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string Resource { get; set; }
    }
}
