// Stand-in of Android.Runtime, Android.Resource and Xamarin.Forms.Platform.Android.Resource of Mono.Android.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }

        public bool IsApplication { get; set; }
    }
}

namespace Android
{
    public class Resource
    {
        public class Id
        {
            public const int Content = 16908290;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class Resource
    {
        public class Attribute
        {
            public static int actionBarSize = 2130772074;
        }
    }
}
