// Stand-in for NGUI's UISlider: a 0-1 value, shown on the text screen.
using System;
using System.Globalization;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float m_fValue = 1.0f;

	public float value
	{
		get { return m_fValue; }
		set { m_fValue = Math.Clamp(value, 0.0f, 1.0f); }
	}

	protected internal override string ScreenText() { return "value=" + m_fValue.ToString("0.##", CultureInfo.InvariantCulture); }
}
