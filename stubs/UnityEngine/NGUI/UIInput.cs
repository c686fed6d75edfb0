// Stand-in for NGUI's UIInput: a text value (changes run onChange); selecting it does nothing here,
// as there is no keyboard to focus.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string m_strValue = "";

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

	public bool isSelected { set { } }
}
