// Stand-in for UnityEngine's RuntimeAnimatorController: the clips of an animator controller, read
// from a controller file under Assets/Resources (Resources.Load keeps one per path, so every Animator
// that names it shares its clips and the events added to them).
// File format (Assets/Resources/Controller/<Name>.controller), the first clip is the default state:
//   <Controller><Clip name="Idle" length="1.0" loop="true"/><Clip name="Punch" length="0.5"/></Controller>
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal AnimationClip[] m_arrClips;

        public AnimationClip[] animationClips { get { return (AnimationClip[])m_arrClips.Clone(); } }

        public static RuntimeAnimatorController FromFile(string strFile)
        {
            return new RuntimeAnimatorController
            {
                name = System.IO.Path.GetFileNameWithoutExtension(strFile),
                m_arrClips = XElement.Load(strFile).Elements("Clip").Select(e => new AnimationClip
                {
                    name = (string)e.Attribute("name"),
                    length = float.Parse((string)e.Attribute("length"), CultureInfo.InvariantCulture),
                    m_bLoop = (bool?)e.Attribute("loop") ?? false,
                }).ToArray(),
            };
        }
    }
}
