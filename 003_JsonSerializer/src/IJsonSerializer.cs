/*
 * Contract for converting objects to JSON text or bytes and back, with an optional fallback value.
 */
using System;

namespace JsonSerializer
{
    public interface IJsonSerializer
    {
        string Serialize(object data);

        T Deserialize<T>(string jsonString);

        T Deserialize<T>(byte[] jsonBytes);

        T Deserialize<T>(string jsonString, Func<T> defaultValue);

        byte[] SerializeToBytes(object data);
    }
}
