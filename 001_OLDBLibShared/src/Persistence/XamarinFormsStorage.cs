/*
 * Implements IStorage over Application.Current.Properties, storing every value as a JSON string
 * with Json.NET type-name handling set to Auto so abstract types such as League can be read back.
 * Each write replaces or adds the entry and then starts a save of the properties.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace OLDBLib.Shared.Persistence
{
    public class XamarinFormsStorage : IStorage
    {
        public T Get<T>(string key)
        {
            var properties = Application.Current.Properties;

            var keyExisting = properties.ContainsKey(key);
            if (!keyExisting)
            {
                // A missing key yields default(T): 0 for int, false for bool, null for reference
                // types.
                return default(T);
            }

            // The stored value is read as a string because Put stores JSON text.
            var restoredObject = JsonConvert.DeserializeObject<T>(properties[key] as string, new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto
            });

            return restoredObject;
        }

        public void Put(string key, object obj)
        {
            // Declared as object, so Auto writes the $type of an object value such as a League.
            var json = JsonConvert.SerializeObject(obj, typeof(object), new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto
            });

            var properties = Application.Current.Properties;
            var keyExisting = properties.ContainsKey(key);
            if (keyExisting)
            {
                properties[key] = json;
            }
            else
            {
                properties.Add(key, json);
            }

            Application.Current.SavePropertiesAsync();
        }

        public void Remove(string key)
        {
            // Like Put, Remove and Clear start the save without awaiting it.
            Application.Current.Properties.Remove(key);
            Application.Current.SavePropertiesAsync();
        }

        public void Clear()
        {
            Application.Current.Properties.Clear();
            Application.Current.SavePropertiesAsync();
        }

        public bool IsEmpty()
        {
            // Counts every key in Properties, including ones not written through Put.
            return Application.Current.Properties.Keys.Count == 0;
        }
    }
}
