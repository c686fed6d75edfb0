// Stand-in for UnityEngine's PlayerPrefs (a file under persistentDataPath) and Resources (Assets/Resources beside the program;
// a .wav there gives an AudioClip whose length its plain 44-byte PCM header tells).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_rPrefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.xml");
        internal static void Reset() => s_rPrefs = null;
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (s_rPrefs != null) return s_rPrefs;
                s_rPrefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (XElement e in XElement.Load(FilePath).Elements())
                        s_rPrefs[(string)e.Attribute("key")] = e.Name.LocalName == "int" ? int.Parse(e.Value) : e.Value;
                return s_rPrefs;
            }
        }
        /// <summary>
        /// Every set rewrites the whole XML file at once, where Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string strKey, object rValue) { Prefs[strKey] = rValue; Save(); }
        static void Save() => new XElement("Prefs", Prefs.Select(p => new XElement(p.Value is int ? "int" : "string",
            new XAttribute("key", p.Key), p.Value))).Save(FilePath);
        public static bool HasKey(string strKey) => Prefs.ContainsKey(strKey);
        public static void SetInt(string strKey, int iValue) => Set(strKey, iValue);
        public static void SetString(string strKey, string strValue) => Set(strKey, strValue ?? "");
        public static int GetInt(string strKey, int iDefault = 0) => Prefs.TryGetValue(strKey, out object o) && o is int i ? i : iDefault;
        public static string GetString(string strKey, string strDefault = "") => Prefs.TryGetValue(strKey, out object o) && o is string s ? s : strDefault;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_rCache = new Dictionary<string, Object>();
        internal static string AssetsPath => Path.Combine(AppContext.BaseDirectory, "Assets");

        public static Object Load(string strPath)
        {
            if (s_rCache.TryGetValue(strPath, out Object rCached) && rCached) return rCached;
            string strBase = Path.Combine(AssetsPath, "Resources", strPath);
            Object rAsset = null;
            if (File.Exists(strBase + ".xml")) rAsset = new TextAsset(File.ReadAllText(strBase + ".xml")) { name = Path.GetFileName(strPath) };
            else if (File.Exists(strBase + ".prefab")) rAsset = Loader.LoadPrefab(strBase + ".prefab");
            else if (File.Exists(strBase + ".controller"))
                rAsset = (Object)Type.GetType("UnityEngine.RuntimeAnimatorController")?.GetMethod("FromFile")?.Invoke(null, new object[] { strBase + ".controller" });
            else if (File.Exists(strBase + ".wav"))
            {
                byte[] rWav = File.ReadAllBytes(strBase + ".wav");
                rAsset = new AudioClip { name = Path.GetFileName(strPath), length = (float)BitConverter.ToInt32(rWav, 40) / BitConverter.ToInt32(rWav, 28) };
            }
            if (rAsset != null) s_rCache[strPath] = rAsset;
            return rAsset;
        }
    }
}
