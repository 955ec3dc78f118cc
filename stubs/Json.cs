// replacement for the outside CaldeLia.Japi.Json library, handing on to Newtonsoft.Json
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CaldeLia.Japi.Json {

    public static class JSON {
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new VersionConverter() } });

        /// <summary>
        /// reads an object from utf-8 json
        /// </summary>
        public static T Read<T>(Stream stream, bool closestream) {
            using(StreamReader reader = new StreamReader(stream, Encoding.UTF8, true, 4096, !closestream))
                return serializer.Deserialize<T>(new JsonTextReader(reader));
        }

        /// <summary>
        /// writes an object as utf-8 json
        /// </summary>
        public static void Write<T>(Stream stream, T data, bool closestream) {
            using(StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, !closestream))
                serializer.Serialize(writer, data);
        }
    }
}
