// Stand-in for UnityEngine's JsonUtility on System.Text.Json: as Unity, public fields only (no
// properties), nested serializable classes and lists, text unescaped; fields missing from the
// text keep their defaults.
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_rOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { rInfo =>
            {
                foreach (var rProperty in rInfo.Properties.Where(r => r.AttributeProvider is PropertyInfo).ToList()) { rInfo.Properties.Remove(rProperty); }
            } } },
        };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_rOptions); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_rOptions); }
    }
}
