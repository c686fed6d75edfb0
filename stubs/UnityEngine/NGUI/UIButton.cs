// Stand-in for NGUI's UIButton: a click (OnClick) runs its onClick list while it is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool m_bEnabled = true;

	public bool isEnabled
	{
		get { return enabled && m_bEnabled; }
		set { m_bEnabled = value; }
	}

	void OnClick()
	{
		if (isEnabled) { EventDelegate.Execute(onClick); }
	}

	protected internal override string ScreenText() { return isEnabled ? "isEnabled=true" : "isEnabled=false"; }
}
