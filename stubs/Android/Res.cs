// Stand-in of the device's resource table: ids map to names through the app's generated designer, and
// strings, xml/ and layout/ files are read from the Resources/ folders copied to the output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content.Res
{
    public class Resources
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly Lazy<Resources> Table = new Lazy<Resources>(() => new Resources());
        private readonly Dictionary<int, string> _names = new Dictionary<int, string>();
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        private readonly string[] _folders;

        private Resources()
        {
            var designer = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetCustomAttribute<ResourceDesignerAttribute>())
                .First(a => a != null && a.IsApplication);
            var designerType = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(designer.FullName)).First(t => t != null);
            // As the runtime does at start, hands the app's ids on to the libraries' designers.
            designerType.GetMethod("UpdateIdValues")?.Invoke(null, null);
            foreach (var kind in designerType.GetNestedTypes())
            {
                foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    _names[(int) field.GetValue(null)] = $"{kind.Name.ToLowerInvariant()}/{field.Name}";
                }
            }

            _folders = Directory.GetDirectories(Path.Combine(AppContext.BaseDirectory, "Resources"));
            foreach (var file in _folders.SelectMany(f => Directory.GetFiles(Path.Combine(f, "values"), "*.xml")))
            {
                foreach (var element in XDocument.Load(file).Root.Elements("string"))
                {
                    _strings[(string) element.Attribute("name")] = element.Value;
                }
            }
        }

        internal static Resources Instance => Table.Value;

        public string GetString(int id)
        {
            return Resolve("@" + Name(id));
        }

        /// <summary>
        /// The name of an id as kind/name, e.g. layout/appwidget_dark.
        /// </summary>
        internal string Name(int id)
        {
            return _names.TryGetValue(id, out var name) ? name : throw new NotFoundException($"Resource ID #0x{id:x}");
        }

        /// <summary>
        /// Loads a layout/ or xml/ file by its id.
        /// </summary>
        internal XDocument Load(int id)
        {
            var name = Name(id);
            return XDocument.Load(_folders.Select(f => Path.Combine(f, name + ".xml")).First(File.Exists));
        }

        /// <summary>
        /// A value as written in a resource file: @string/ references are followed.
        /// </summary>
        internal string Resolve(string value)
        {
            return value != null && value.StartsWith("@string/") ? Resolve(_strings[value.Substring(8)]) : value;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
