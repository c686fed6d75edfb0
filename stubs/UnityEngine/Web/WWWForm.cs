// Stand-in for UnityEngine's WWWForm: the fields a WWW posts, url-encoded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_rFields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_rFields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }
}
