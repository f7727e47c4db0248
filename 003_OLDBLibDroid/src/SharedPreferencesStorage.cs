using Android.Content;
using Newtonsoft.Json;
using OLDBLib.Shared.Persistence;

namespace OLDBLib.Droid
{
    /// <summary>
    /// Keeps every value as a JSON string in the context's shared preferences.
    /// </summary>
    public class SharedPreferencesStorage : IStorage
    {
        private const string PREFERENCES_NAME = "oldblib_storage";

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            // The same TypeNameHandling as XamarinFormsStorage.
            TypeNameHandling = TypeNameHandling.Auto
        };

        private readonly ISharedPreferences _preferences;

        public SharedPreferencesStorage(Context context)
        {
            _preferences = context.GetSharedPreferences(PREFERENCES_NAME, FileCreationMode.Private);
        }

        public T Get<T>(string key)
        {
            var json = _preferences.GetString(key, null);
            // A missing key gives default(T): 0, false or null.
            return json == null ? default(T) : JsonConvert.DeserializeObject<T>(json, JsonSettings);
        }

        public void Put(string key, object obj)
        {
            // Declared as object, so Auto writes the $type of an object value such as a League.
            _preferences.Edit().PutString(key, JsonConvert.SerializeObject(obj, typeof(object), JsonSettings)).Apply();
        }

        public void Remove(string key)
        {
            _preferences.Edit().Remove(key).Apply();
        }

        public void Clear()
        {
            _preferences.Edit().Clear().Apply();
        }

        public bool IsEmpty()
        {
            return _preferences.All.Count == 0;
        }
    }
}
