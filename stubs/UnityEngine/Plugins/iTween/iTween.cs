// Stand-in for iTween: tweens run as an iTween component on their target, ticking on
// Time.deltaTime with iTween's default easeOutExpo curve. ValueTo passes each value to "onupdate"
// (a delegate), AudioTo ramps "audiosource"'s volume; at the end "oncomplete", if given, is a
// method name sent to "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable m_rArgs;
	Action<float> m_rApply;
	float m_fTime, m_fElapsed;

	public static Hashtable Hash(params object[] rArgs)
	{
		Hashtable rHash = new Hashtable();
		for (int i = 0; i + 1 < rArgs.Length; i += 2) { rHash[rArgs[i]] = rArgs[i + 1]; }
		return rHash;
	}

	public static void ValueTo(GameObject rTarget, Hashtable rArgs)
	{
		float fFrom = Convert.ToSingle(rArgs["from"]), fTo = Convert.ToSingle(rArgs["to"]);
		Action<object> rUpdate = (Action<object>)rArgs["onupdate"];
		Launch(rTarget, rArgs).m_rApply = f => rUpdate(fFrom + (fTo - fFrom) * f);
	}

	public static void AudioTo(GameObject rTarget, Hashtable rArgs)
	{
		AudioSource rSource = (AudioSource)rArgs["audiosource"];
		float fFrom = rSource.volume, fTo = Convert.ToSingle(rArgs["volume"]);
		Launch(rTarget, rArgs).m_rApply = f => rSource.volume = fFrom + (fTo - fFrom) * f;
	}

	public static void Stop(GameObject rTarget)
	{
		foreach (iTween rTween in rTarget.GetComponents<iTween>())
		{
			rTween.enabled = false;
			Destroy(rTween);
		}
	}

	static iTween Launch(GameObject rTarget, Hashtable rArgs)
	{
		iTween rTween = rTarget.AddComponent<iTween>();
		rTween.m_rArgs = rArgs;
		rTween.m_fTime = Convert.ToSingle(rArgs["time"]);
		return rTween;
	}

	protected internal override void EngineTick()
	{
		m_fElapsed += Time.deltaTime;
		float fTime = m_fTime > 0.0f ? Math.Min(m_fElapsed / m_fTime, 1.0f) : 1.0f;
		m_rApply(fTime < 1.0f ? 1.0f - MathF.Pow(2.0f, -10.0f * fTime) : 1.0f);
		if (fTime < 1.0f) { return; }
		enabled = false;
		Destroy(this);
		if (m_rArgs["oncomplete"] is string strMethod) { ((GameObject)m_rArgs["oncompletetarget"]).SendMessage(strMethod, SendMessageOptions.DontRequireReceiver); }
	}
}
