/*
 * Static shortcut that forwards each call to one shared JsonSerializer created at type
 * initialisation; it offers only the string-based operations, not the byte overloads.
 */
using System;

namespace JsonSerializer
{
    public static class Json
    {
        public static IJsonSerializer Instance { get; } = new JsonSerializer();

        public static string Serialize(object data)
        {
            return Instance.Serialize(data);
        }

        public static T Deserialize<T>(string jsonString)
        {
            return Instance.Deserialize<T>(jsonString);
        }

        public static T Deserialize<T>(string jsonString, Func<T> defaultValue)
        {
            return Instance.Deserialize<T>(jsonString, defaultValue);
        }
    }
}
