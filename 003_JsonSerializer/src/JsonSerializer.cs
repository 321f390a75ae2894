/*
 * Wraps Newtonsoft.Json behind IJsonSerializer using one shared settings object. Every
 * string-based deserialize call funnels into TryDeserialize, which turns null, empty or unparsable
 * input into default(T) instead of throwing. The byte overloads convert through the UTF-8
 * extension methods and then reuse the string paths.
 */
using System;

namespace JsonSerializer
{
    internal class JsonSerializer : IJsonSerializer
    {
        /// <summary>
        /// Shared by every instance and call; MicrosoftDateFormat writes DateTime values as
        /// \/Date(milliseconds)\/ rather than ISO 8601.
        /// </summary>
        private static readonly Newtonsoft.Json.JsonSerializerSettings Settings = 
            new Newtonsoft.Json.JsonSerializerSettings
            {
                DateFormatHandling = Newtonsoft.Json.DateFormatHandling.MicrosoftDateFormat,
            };

        private Action<Exception> DeserializeException;

        public string Serialize(object data)
        {
            // Null gives "" rather than "null"; that empty string later deserializes to default(T)
            // through the early exit in TryDeserialize.
            if (data == null) return string.Empty;

            return Newtonsoft.Json.JsonConvert.SerializeObject(data, Settings);
        }

        public T Deserialize<T>(string jsonString)
        {
            T result;

            TryDeserialize<T>(jsonString, out result);

            return result;
        }

        public T Deserialize<T>(byte[] jsonBytes)
        {
            return this.DeserializeFromBytes<T>(jsonBytes);
        }

        public T Deserialize<T>(string jsonString, Func<T> defaultValue)
        {
            T value;

            if (!TryDeserialize<T>(jsonString, out value))
            {
                // Called only on failure, so a successful parse of the literal null still returns
                // default rather than the fallback.
                return defaultValue();
            }

            return value;
        }

        public byte[] SerializeToBytes(object data)
        {
            return this.GetSerializedBytes(data);
        }

        public bool TryDeserialize<T>(string jsonString, out T value)
        {
            Exception exception;

            return TryDeserialize<T>(jsonString, out value, out exception);
        }

        public bool TryDeserialize<T>(string jsonString, out T value, out Exception exception)
        {
            exception = null;
            value = default(T);

            if (string.IsNullOrEmpty(jsonString)) return false;

            try
            {
                value = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonString, Settings);

                return true;
            }
            catch (Exception ex)
            {
                // Wraps the parse error with a message naming the target type, e.g.
                // typeof(System.Int32), so a failure shows which T was requested.
                exception = new AggregateException(string.Format("typeof({0})", typeof(T)), ex);

                DeserializeException?.Invoke(exception);

                return false;
            }
        }
    }

    public static class SerializerExtensions
    {
        #region IJsonSerializer extensions

        public static T DeserializeFromBytes<T>(this IJsonSerializer serializer, byte[] data, System.Text.Encoding encoding = null)
        {
            encoding = encoding ?? System.Text.Encoding.UTF8;

            // Decodes the whole array, then defers to the string overload, so an empty array
            // yields default(T).
            var jsonString = encoding.GetString(data, 0, data.Length);

            return serializer.Deserialize<T>(jsonString);
        }

        public static byte[] GetSerializedBytes(this IJsonSerializer serializer, object obj, System.Text.Encoding encoding = null)
        {
            encoding = encoding ?? System.Text.Encoding.UTF8;

            var jsonString = serializer.Serialize(obj);

            return encoding.GetBytes(jsonString);
        }

        #endregion
    }
}
