/*
 * Checks that the SQLite-backed cache treats an entry set with a negative lifetime as missing, so
 * Replace refuses it while Add fills it once.
 */
using System;
using System.IO;
using JsonSerializer;
using MobileApp.Client.Shared.Cache;
using SQLite;
using Xunit;

namespace Tests.Server
{
    public class SQLiteSimpleCacheTests
    {
        [Fact]
        public void ExpiredEntry_ReadsAsMissing_AndAddOnlyFillsAMissingKey()
        {
            // A fresh file name keeps runs from sharing cache data.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            using (var cache = new SQLiteSimpleCache(new SQLiteConnectionString(path, storeDateTimeAsTicks: true), Json.Instance))
            {
                // A negative lifetime makes the entry already expired.
                Assert.True(cache.Set("phone", "+79001234567", TimeSpan.FromMilliseconds(-1)));
                Assert.Null(cache.Get<string>("phone"));
                Assert.False(cache.Replace("phone", "+7"));
                Assert.True(cache.Add("phone", "+79007654321"));
                Assert.False(cache.Add("phone", "+7"));
                Assert.Equal("+79007654321", cache.GetAsync<string>("phone").Result);
            }
            // Deleting only after the using block disposes the cache.
            File.Delete(path);
        }
    }
}
