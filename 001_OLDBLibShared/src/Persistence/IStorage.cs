/*
 * Declares a keyed object store with typed reads, removal, clearing and an emptiness check.
 */
namespace OLDBLib.Shared.Persistence
{
    public interface IStorage
    {
        T Get<T>(string key);

        void Put(string key, object obj);

        void Remove(string key);

        void Clear();

        bool IsEmpty();
    }
}
