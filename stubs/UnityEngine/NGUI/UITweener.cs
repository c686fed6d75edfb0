// Stand-in for NGUI's UITweener and TweenAlpha: a tween plays forward from 0 to 1 over duration
// seconds (ignoring the time scale, as NGUI does by default), then disables itself and
// runs onFinished. TweenAlpha fades the widget on its object from `from` to `to`.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1.0f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float m_fFactor;

	protected abstract void OnUpdate(float fFactor);

	public void ResetToBeginning()
	{
		m_fFactor = 0.0f;
		OnUpdate(0.0f);
	}

	public void PlayForward() { enabled = true; }

	protected internal override void EngineTick()
	{
		m_fFactor = duration > 0.0f ? Math.Min(m_fFactor + Time.unscaledDeltaTime / duration, 1.0f) : 1.0f;
		OnUpdate(m_fFactor);
		if (m_fFactor < 1.0f) { return; }
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1.0f;
	public float to = 1.0f;

	protected override void OnUpdate(float fFactor)
	{
		UIWidget rWidget = GetComponent<UIWidget>();
		if (rWidget != null) { rWidget.color.a = from + (to - from) * fFactor; }
	}
}
