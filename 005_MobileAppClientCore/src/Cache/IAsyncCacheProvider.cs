/*
 * The async twin of ICacheProvider, which it extends, so an implementation must provide both the
 * blocking and the Task-returning members. Each write comes in three overloads: no expiry, an
 * absolute DateTime, or a relative TimeSpan. Each returns its outcome as a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MobileApp.Client.Core.Cache
{
    public interface IAsyncCacheProvider : ICacheProvider, IDisposable
    {
        Task<bool> AddAsync<T>(string key, T value);
        Task<bool> AddAsync<T>(string key, T value, DateTime expiresAt);
        Task<bool> AddAsync<T>(string key, T value, TimeSpan expiresIn);

        Task<T> GetAsync<T>(string key);
        /// <summary>
        /// Batch reads return a dictionary keyed by the requested keys. StorageItem uses only
        /// GetAsync and SetAsync.
        /// </summary>
        Task<IDictionary<string, T>> GetAllAsync<T>(IEnumerable<string> keys);

        Task<bool> SetAsync<T>(string key, T value);
        Task<bool> SetAsync<T>(string key, T value, DateTime expiresAt);
        Task<bool> SetAsync<T>(string key, T value, TimeSpan expiresIn);

        Task<bool> ReplaceAsync<T>(string key, T value);
        Task<bool> ReplaceAsync<T>(string key, T value, DateTime expiresAt);
        Task<bool> ReplaceAsync<T>(string key, T value, TimeSpan expiresIn);

        Task<bool> RemoveAsync(string key);
        Task<bool> RemoveAllAsync(IEnumerable<string> keys);

        Task<bool> FlushAllAsync();
    }
}
