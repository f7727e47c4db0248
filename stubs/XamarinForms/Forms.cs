// A stand-in of the Xamarin.Forms platform: the entry point the platform packages provide as Forms.Init.
using System;
using System.IO;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>Where Init keeps Application.Properties unless it is given another file.</summary>
        public static string DefaultPropertiesFile => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OLDBLib", "properties.json");

        /// <summary>
        /// Installs the platform services and keeps Application.Properties in propertiesFile
        /// (DefaultPropertiesFile when null). Calling it again re-points to the new file; App instances
        /// created earlier keep the properties they already loaded.
        /// </summary>
        public static void Init(string propertiesFile = null)
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResourcesProvider());
            DependencyService.RegisterSingleton<IDeserializer>(new FileDeserializer(propertiesFile ?? DefaultPropertiesFile));
        }
    }
}
