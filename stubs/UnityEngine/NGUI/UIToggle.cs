// Stand-in for NGUI's UIToggle: an on/off value. A click flips it; turning on a toggle of a group
// (group != 0) turns off the other enabled toggles of that group, and a grouped toggle is never
// turned off directly. Before Start, setting value sets startsActive; Start applies startsActive.
// Every change runs onChange with UIToggle.current set to the toggle.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	static readonly List<UIToggle> s_rList = new List<UIToggle>();

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool m_bValue, m_bStarted;

	static UIToggle() { Engine.OnReset += () => { s_rList.Clear(); current = null; }; }

	public bool value
	{
		get { return m_bStarted ? m_bValue : startsActive; }
		set
		{
			if (!m_bStarted) { startsActive = value; }
			else if (group == 0 || value) { Set(value); }
		}
	}

	void OnEnable() { s_rList.Add(this); }
	void OnDisable() { s_rList.Remove(this); }

	void Start()
	{
		m_bStarted = true;
		m_bValue = !startsActive;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled) { value = !value; }
	}

	void Set(bool bValue)
	{
		if (bValue == m_bValue) { return; }
		if (bValue && group != 0)
		{
			foreach (UIToggle rToggle in s_rList.ToArray())
			{
				if (rToggle == this || rToggle.group != group) { continue; }
				if (rToggle.m_bStarted) { rToggle.Set(false); } else { rToggle.startsActive = false; }
			}
		}
		m_bValue = bValue;
		UIToggle rPrevious = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = rPrevious;
	}

	protected internal override string ScreenText() { return value ? "value=true" : "value=false"; }
}
