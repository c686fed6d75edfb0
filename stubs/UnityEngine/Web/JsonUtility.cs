// Stand-in for UnityEngine's JsonUtility on System.Text.Json: as Unity, public fields and lists,
// text unescaped; fields missing from the text keep their defaults.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_rOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_rOptions); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_rOptions); }
    }
}
