// Stand-in for UnityEngine's AnimationClip and AnimationEvent: a clip asset with a name, a length,
// a loop flag and the events AddEvent copied into it (kept sorted by time).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        internal bool m_bLoop;
        internal List<AnimationEvent> m_rEvents = new List<AnimationEvent>();

        public float length { get; internal set; }

        public AnimationEvent[] events
        {
            get { return m_rEvents.ConvertAll(e => e.Copy()).ToArray(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            int i = m_rEvents.FindLastIndex(e => e.time <= evt.time) + 1;
            m_rEvents.Insert(i, evt.Copy());
        }
    }

    public class AnimationEvent
    {
        public string functionName;
        public string stringParameter;
        public int intParameter;
        public float time;

        internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
    }
}
