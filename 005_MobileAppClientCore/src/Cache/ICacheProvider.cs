/*
 * A string-keyed cache with generic values. Writes come as Add, Set and Replace, each with no
 * expiry, an absolute DateTime or a relative TimeSpan, and each returns a bool outcome. Reads take
 * one key or a batch, and removal works by key, by key list or for everything.
 */
using System;
using System.Collections.Generic;

namespace MobileApp.Client.Core.Cache
{
    public interface ICacheProvider : IDisposable
    {
        bool Add<T>(string key, T value);
        bool Add<T>(string key, T value, DateTime expiresAt);
        bool Add<T>(string key, T value, TimeSpan expiresIn);

        T Get<T>(string key);
        IDictionary<string, T> GetAll<T>(IEnumerable<string> keys);

        bool Set<T>(string key, T value);
        bool Set<T>(string key, T value, DateTime expiresAt);
        bool Set<T>(string key, T value, TimeSpan expiresIn);

        bool Replace<T>(string key, T value);
        bool Replace<T>(string key, T value, DateTime expiresAt);
        bool Replace<T>(string key, T value, TimeSpan expiresIn);

        bool Remove(string key);

        bool RemoveAll(IEnumerable<string> keys);

        bool FlushAll();
    }
}
