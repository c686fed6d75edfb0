// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_rGameObject;
        internal bool m_bAwoken, m_bLive, m_bStarted;
        public GameObject gameObject => m_rGameObject;
        public Transform transform => m_rGameObject.transform;
        public override string name { get => m_rGameObject.name; set => m_rGameObject.name = value; }
        public string tag { get => m_rGameObject.tag; set => m_rGameObject.tag = value; }

        public T GetComponent<T>() => m_rGameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_rGameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool bInactive = false) => m_rGameObject.GetComponentsInChildren<T>(bInactive);

        // Contract 2: engine-internal work each frame, for every enabled component on an active object.
        protected internal virtual void EngineTick() { }
        // Contract 3: what this component shows on the text screen, or null.
        protected internal virtual string ScreenText() => null;
    }

    public class Behaviour : Component
    {
        bool m_bEnabled = true;
        public bool enabled
        {
            get => m_bEnabled;
            set { if (m_bEnabled == value) return; m_bEnabled = value; if (m_bAwoken) Engine.ChangeEnabled(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator rRoutine) => Engine.StartCoroutine(this, rRoutine);
        public Coroutine StartCoroutine(string strMethod)
        {
            MethodInfo m = Engine.FindMethod(GetType(), strMethod, null);
            if (m == null) { Debug.LogError($"Coroutine '{strMethod}' couldn't be started!"); return null; }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
        }
        public void StopAllCoroutines() => Engine.s_rCoroutines.ForEach(co => { if (co.m_rOwner == this) co.m_bDone = true; });

        public void InvokeRepeating(string strMethod, float fTime, float fRate) => Engine.s_rInvokes.Add(new Engine.Invocation { m_rOwner = this, m_strName = strMethod, m_dDue = Engine.s_dTime + fTime, m_fRate = fRate });
        public void CancelInvoke(string strMethod) => Engine.s_rInvokes.ForEach(i => { if (i.m_rOwner == this && i.m_strName == strMethod) i.m_bDone = true; });

    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_fSeconds;
        public WaitForSeconds(float fSeconds) { m_fSeconds = fSeconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_rOwner;
        internal readonly Stack<IEnumerator> m_rStack = new Stack<IEnumerator>();
        internal bool m_bDone;
        internal object m_rWait;
        internal double m_dUntil;
        internal int m_iFrame;
    }
}
