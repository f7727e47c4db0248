// A stand-in of the Xamarin.Forms platform: keeps Application.Properties (string values) in a JSON file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    internal class FileDeserializer : IDeserializer
    {
        private readonly string _file;

        public FileDeserializer(string file)
        {
            _file = file;
        }

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            var properties = new Dictionary<string, object>();
            if (File.Exists(_file))
            {
                foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_file)))
                {
                    properties.Add(entry.Key, entry.Value);
                }
            }
            return Task.FromResult<IDictionary<string, object>>(properties);
        }

        /// <summary>Writes synchronously, so the file is complete when the returned task is.</summary>
        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_file)));
            var temp = _file + ".tmp";
            // A non-string value makes this cast throw InvalidCastException, while Xamarin.Forms
            // also saves other primitive values.
            File.WriteAllText(temp, JsonSerializer.Serialize(properties.ToDictionary(p => p.Key, p => (string)p.Value)));
            File.Move(temp, _file, true);
            return Task.CompletedTask;
        }
    }
}
