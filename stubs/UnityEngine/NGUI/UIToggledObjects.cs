// Stand-in for NGUI's UIToggledObjects: the objects of its activate list follow the value of the
// UIToggle on its object, on while it is on and off while it is off.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();

	void Awake()
	{
		GetComponent<UIToggle>().onChange.Add(EventDelegate.FromBinding(this, "Toggle", null, null));
	}

	void Toggle()
	{
		foreach (GameObject rObject in activate) { rObject.SetActive(UIToggle.current.value); }
	}
}
