/*
 * Stores each cache entry as a row keyed by string, with the value serialized by the injected JSON
 * serializer and an optional UTC expiry. Every get and write looks the key up through Find, which
 * deletes a row it sees as expired, so expiry is lazy: stale rows stay until a lookup of that key,
 * a removal or a flush. Add, Set and Replace share one Write path and differ only in the predicate
 * over whether a live entry exists. All sync members lock one object around the single connection,
 * and each async member runs its sync twin on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JsonSerializer;
using MobileApp.Client.Core.Cache;
using SQLite;

namespace MobileApp.Client.Shared.Cache
{
    /// <summary>
    /// Key/value cache in one sqlite table: the key, the value as JSON and an optional expiry (UTC).
    /// An expired entry reads as missing.
    /// </summary>
    public class SQLiteSimpleCache : IAsyncCacheProvider
    {
        [Table("SimpleCache")]
        public class CacheEntry
        {
            [PrimaryKey]
            public string Key { get; set; }

            public string Value { get; set; }

            /// <summary>
            /// Null means no expiry; Write converts the value to UTC so that Find can compare it
            /// with DateTime.UtcNow.
            /// </summary>
            public DateTime? ExpiresAt { get; set; }
        }

        private readonly SQLiteConnection _connection;
        private readonly IJsonSerializer _serializer;
        /// <summary>
        /// Serializes all use of _connection and makes the check-then-insert in Write atomic within
        /// this instance, so two Add calls for one key cannot both succeed.
        /// </summary>
        private readonly object _sync = new object();

        public SQLiteSimpleCache(SQLiteConnectionString connectionString, IJsonSerializer serializer)
        {
            _serializer = serializer;
            _connection = new SQLiteConnection(connectionString);
            // sqlite-net creates the table only when it is missing, so opening an existing
            // database keeps its rows.
            _connection.CreateTable<CacheEntry>();
        }

        /// <summary>
        /// Callers must hold _sync: the lookup and the delete of an expired row are not locked
        /// here.
        /// </summary>
        private CacheEntry Find(string key)
        {
            var entry = _connection.Find<CacheEntry>(key);
            // An expiry equal to now already counts as expired, and the row is deleted at once, so
            // a read can also write.
            if (entry?.ExpiresAt != null && entry.ExpiresAt <= DateTime.UtcNow)
            {
                _connection.Delete<CacheEntry>(key);
                return null;
            }
            return entry;
        }

        /// <summary>
        /// Writes the entry when the existing one (live entries only) allows it.
        /// </summary>
        private bool Write<T>(string key, T value, DateTime? expiresAt, Func<bool, bool> allowed)
        {
            // The predicate gets true only for a live entry: Add writes when it gets false,
            // Replace when it gets true, Set always. An expired row counts as absent, so Add over
            // it succeeds and Replace fails.
            lock (_sync)
            {
                if (!allowed(Find(key) != null))
                {
                    return false;
                }
                _connection.InsertOrReplace(new CacheEntry
                {
                    Key = key, Value = _serializer.Serialize(value), ExpiresAt = expiresAt?.ToUniversalTime()
                });
                return true;
            }
        }

        public bool Add<T>(string key, T value) => Write(key, value, null, exists => !exists);
        public bool Add<T>(string key, T value, DateTime expiresAt) => Write(key, value, expiresAt, exists => !exists);
        /// <summary>
        /// A negative or zero span stores the entry, yet the next read finds it expired and deletes
        /// it.
        /// </summary>
        public bool Add<T>(string key, T value, TimeSpan expiresIn) => Write(key, value, DateTime.UtcNow + expiresIn, exists => !exists);

        public bool Set<T>(string key, T value) => Write(key, value, null, exists => true);
        public bool Set<T>(string key, T value, DateTime expiresAt) => Write(key, value, expiresAt, exists => true);
        public bool Set<T>(string key, T value, TimeSpan expiresIn) => Write(key, value, DateTime.UtcNow + expiresIn, exists => true);

        public bool Replace<T>(string key, T value) => Write(key, value, null, exists => exists);
        public bool Replace<T>(string key, T value, DateTime expiresAt) => Write(key, value, expiresAt, exists => exists);
        public bool Replace<T>(string key, T value, TimeSpan expiresIn) => Write(key, value, DateTime.UtcNow + expiresIn, exists => exists);

        public T Get<T>(string key)
        {
            lock (_sync)
            {
                var entry = Find(key);
                // Missing and expired keys both give default(T), so a stored null or 0 cannot be
                // told apart from absence.
                return entry == null ? default(T) : _serializer.Deserialize<T>(entry.Value);
            }
        }

        public IDictionary<string, T> GetAll<T>(IEnumerable<string> keys)
        {
            lock (_sync)
            {
                var result = new Dictionary<string, T>();
                // Distinct looks each key up once; keys with no live entry are left out of the
                // result rather than mapped to default(T).
                foreach (var key in keys.Distinct())
                {
                    var entry = Find(key);
                    if (entry != null)
                    {
                        result[key] = _serializer.Deserialize<T>(entry.Value);
                    }
                }
                return result;
            }
        }

        public bool Remove(string key)
        {
            lock (_sync)
            {
                // Deletes without checking expiry, so removing an expired row still returns true.
                return _connection.Delete<CacheEntry>(key) > 0;
            }
        }

        public bool RemoveAll(IEnumerable<string> keys)
        {
            lock (_sync)
            {
                var removed = 0;
                // All deletes commit together in one transaction; removed counts the deleted rows,
                // so the result is false only when no key had a row, including for an empty key
                // list.
                _connection.RunInTransaction(() => removed = keys.Sum(key => _connection.Delete<CacheEntry>(key)));
                return removed > 0;
            }
        }

        public bool FlushAll()
        {
            lock (_sync)
            {
                _connection.DeleteAll<CacheEntry>();
                // Returns true even when the table was already empty.
                return true;
            }
        }

        /// <summary>
        /// The lock still applies on the pool thread, so async calls queue behind sync ones on the
        /// same instance.
        /// </summary>
        public Task<bool> AddAsync<T>(string key, T value) => Task.Run(() => Add(key, value));
        public Task<bool> AddAsync<T>(string key, T value, DateTime expiresAt) => Task.Run(() => Add(key, value, expiresAt));
        public Task<bool> AddAsync<T>(string key, T value, TimeSpan expiresIn) => Task.Run(() => Add(key, value, expiresIn));

        public Task<T> GetAsync<T>(string key) => Task.Run(() => Get<T>(key));
        /// <summary>
        /// The keys sequence is enumerated on the pool thread when the task runs, not at call time.
        /// </summary>
        public Task<IDictionary<string, T>> GetAllAsync<T>(IEnumerable<string> keys) => Task.Run(() => GetAll<T>(keys));

        public Task<bool> SetAsync<T>(string key, T value) => Task.Run(() => Set(key, value));
        public Task<bool> SetAsync<T>(string key, T value, DateTime expiresAt) => Task.Run(() => Set(key, value, expiresAt));
        public Task<bool> SetAsync<T>(string key, T value, TimeSpan expiresIn) => Task.Run(() => Set(key, value, expiresIn));

        public Task<bool> ReplaceAsync<T>(string key, T value) => Task.Run(() => Replace(key, value));
        public Task<bool> ReplaceAsync<T>(string key, T value, DateTime expiresAt) => Task.Run(() => Replace(key, value, expiresAt));
        public Task<bool> ReplaceAsync<T>(string key, T value, TimeSpan expiresIn) => Task.Run(() => Replace(key, value, expiresIn));

        public Task<bool> RemoveAsync(string key) => Task.Run(() => Remove(key));
        public Task<bool> RemoveAllAsync(IEnumerable<string> keys) => Task.Run(() => RemoveAll(keys));

        public Task<bool> FlushAllAsync() => Task.Run(() => FlushAll());

        public void Dispose()
        {
            lock (_sync)
            {
                // Taking the lock lets a call in progress finish before the connection closes.
                _connection.Dispose();
            }
        }
    }
}
