// Stand-in for NGUI's UIInput: a text value (changes run onChange) and the input selection.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	static UIInput s_rSelected;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	string m_strValue = "";

	static UIInput() { Engine.OnReset += () => s_rSelected = null; }

	public string value
	{
		get { return m_strValue; }
		set
		{
			if ((value ?? "") == m_strValue) { return; }
			m_strValue = value ?? "";
			EventDelegate.Execute(onChange);
		}
	}

	public bool isSelected
	{
		get { return s_rSelected == this; }
		set
		{
			if (value) { s_rSelected = this; }
			else if (s_rSelected == this) { s_rSelected = null; }
		}
	}
}
