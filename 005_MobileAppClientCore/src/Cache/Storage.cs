/*
 * Backs IStorage with the async cache. Each StorageItem holds a provider and one fixed key, and
 * its Get and Set pass straight through to GetAsync and SetAsync under that key.
 */
using System;
using System.Threading.Tasks;

namespace MobileApp.Client.Core.Cache
{
    public class StorageItem<T> : IStorageItem<T>
    {
        protected IAsyncCacheProvider CacheProvider { get; }

        protected string Name { get; }

        public StorageItem(IAsyncCacheProvider cacheProvider, string name)
        {
            CacheProvider = cacheProvider;
            Name = name;
        }

        public Task<T> Get()
        {
            return CacheProvider.GetAsync<T>(Name);
        }

        public Task Set(T item)
        {
            // The provider's Task<bool> is handed back as a plain Task, so callers awaiting Set
            // never see its success flag.
            return CacheProvider.SetAsync(Name, item);
        }
    }

    public class Storage : IStorage
    {
        public IStorageItem<string> AppLanguageShortName { get; }
        public IStorageItem<string> PhoneNumber { get; }
        public IStorageItem<Guid> DeviceGuid { get; }

        public Storage(IAsyncCacheProvider provider)
        {
            // Each key is the same as its property name, so renaming a key leaves values stored
            // under the old key unreachable.
            AppLanguageShortName = new StorageItem<string>(provider, "AppLanguageShortName");
            PhoneNumber = new StorageItem<string>(provider, "PhoneNumber");
            DeviceGuid = new StorageItem<Guid>(provider, "DeviceGuid");
        }
    }
}
