// A stand-in of the Xamarin.Forms platform: plain IPlatformServices for a process without a UI thread.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    internal class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public string RuntimePlatform => "StandIn";

        /// <summary>
        /// Runs the action at once on the calling thread, whereas Xamarin.Forms platforms post it
        /// to the UI thread.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => GetHash(input);

        public Color GetNamedColor(string name) => Color.Default;

        public Ticker CreateTicker() => throw new NotImplementedException();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotImplementedException();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotImplementedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotImplementedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotImplementedException();

        public void OpenUriAction(Uri uri) => throw new NotImplementedException();

        public void QuitApplication() => throw new NotImplementedException();

        /// <summary>
        /// Throws, so Device.StartTimer cannot run here, unlike on a Xamarin.Forms platform.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotImplementedException();
    }

    internal class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
