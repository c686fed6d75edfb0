// Stand-in for UnityEngine's RuntimeAnimatorController: the clips of an animator controller, read
// from a controller file under Assets/Resources and shared by every Animator that names it.
// File format (Assets/Resources/Controller/<Name>.controller), the first clip is the default state:
//   <Controller><Clip name="Idle" length="1.0" loop="true"/><Clip name="Punch" length="0.5"/></Controller>
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        static readonly Dictionary<string, RuntimeAnimatorController> s_rLoaded = new Dictionary<string, RuntimeAnimatorController>();
        static RuntimeAnimatorController() { Engine.OnReset += s_rLoaded.Clear; }

        internal AnimationClip[] m_arrClips;

        public AnimationClip[] animationClips { get { return (AnimationClip[])m_arrClips.Clone(); } }

        public static RuntimeAnimatorController FromFile(string strFile)
        {
            string strKey = System.IO.Path.GetFullPath(strFile);
            RuntimeAnimatorController rController;
            if (s_rLoaded.TryGetValue(strKey, out rController)) return rController;
            XElement rRoot = XDocument.Load(strKey).Root;
            rController = new RuntimeAnimatorController();
            rController.name = System.IO.Path.GetFileNameWithoutExtension(strKey);
            rController.m_arrClips = rRoot.Elements("Clip").Select(e => new AnimationClip
            {
                name = (string)e.Attribute("name"),
                length = float.Parse((string)e.Attribute("length"), CultureInfo.InvariantCulture),
                m_bLoop = (bool?)e.Attribute("loop") ?? false,
            }).ToArray();
            return s_rLoaded[strKey] = rController;
        }
    }
}
