// Stand-in for UnityEngine's Animator: plays one clip of its controller at a time (the first clip is
// the default state), advances it by Time.deltaTime and sends each AnimationEvent whose time it
// passes with SendMessage. Looping clips loop; others hold at their end. Fades are instant.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_rController;
        AnimationClip m_rClip;
        float m_fTime;
        bool m_bStart;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_rController; }
            set { m_rController = value; m_rClip = null; }
        }

        // Unity 5 puts an Animator back in its default state whenever it is enabled again.
        void OnEnable() { m_rClip = null; }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            AnimationClip rClip = m_rController == null ? null : System.Array.Find(m_rController.m_arrClips, c => c.name == stateName);
            if (rClip == null) { Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName); return; }
            bool bKeepTime = float.IsNegativeInfinity(normalizedTimeOffset);
            if (rClip == m_rClip && bKeepTime) return;
            Play(rClip, bKeepTime ? 0f : normalizedTimeOffset * rClip.length);
        }

        void Play(AnimationClip rClip, float fTime)
        {
            m_rClip = rClip;
            m_fTime = fTime;
            m_bStart = true;
        }

        protected internal override string ScreenText() => FormattableString.Invariant($"clip={m_rClip?.name} at {transform.position.x:0.##},{transform.position.y:0.##},{transform.position.z:0.##}");

        protected internal override void EngineTick()
        {
            if (!m_bStarted) return; // as in Unity, scripts have had Start before the first events
            if (m_rClip == null)
            {
                if (m_rController == null || m_rController.m_arrClips.Length == 0) return;
                Play(m_rController.m_arrClips[0], 0f);
            }
            AnimationClip rClip = m_rClip;
            float fLen = rClip.length, fFrom = m_fTime, fTo = fFrom + Time.deltaTime;
            var rFired = new List<AnimationEvent>();
            bool bStart = m_bStart;
            m_bStart = false;
            if (rClip.m_bLoop && fLen > 0f)
            {
                while (fTo >= fLen)
                {
                    Collect(rClip, fFrom, fLen, bStart, rFired);
                    fFrom = 0f; fTo -= fLen; bStart = true;
                }
            }
            else fTo = Mathf.Min(fTo, fLen);
            Collect(rClip, fFrom, fTo, bStart, rFired);
            m_fTime = fTo;
            foreach (AnimationEvent rEvent in rFired)
                gameObject.SendMessage(rEvent.functionName, rEvent);
        }

        // Events in (fFrom, fTo], or [fFrom, fTo] when the clip has just (re)started there.
        static void Collect(AnimationClip rClip, float fFrom, float fTo, bool bStart, List<AnimationEvent> rOut)
        {
            foreach (AnimationEvent rEvent in rClip.m_rEvents)
                if ((rEvent.time > fFrom || bStart && rEvent.time == fFrom) && rEvent.time <= fTo)
                    rOut.Add(rEvent.Copy());
        }
    }
}
