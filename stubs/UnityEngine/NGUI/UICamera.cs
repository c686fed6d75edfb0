// Stand-in for NGUI's UICamera: marks the UI's event camera; the Player, which delivers the touch
// events here, sets the camera and screen position of the event it sends, and asks Hit which object
// a touch on an object reaches.
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static Vector2 lastEventPosition;

	static UICamera() { Engine.OnReset += () => { currentCamera = null; lastEventPosition = new Vector2(); }; }

	// The object that a touch on rObject reaches, or null. NGUI sends a touch to the topmost widget
	// collider under it: here the last widget with a BoxCollider drawn after rObject (a child of it,
	// or an object the text screen lists later) whose box holds rObject's position, else rObject. A
	// disabled UIButton's collider is off: its object takes no touch.
	public static GameObject Hit(GameObject rObject)
	{
		Vector3 v = rObject.transform.position;
		GameObject rHit = rObject;
		foreach (GameObject g in Engine.Drawn().SkipWhile(g => g != rObject).Skip(1))
		{
			BoxCollider rBox = g.GetComponent<BoxCollider>();
			if (rBox == null || g.GetComponent<UIWidget>() == null) { continue; }
			rBox.GetBox(out Vector3 vMin, out Vector3 vMax);
			if (v.x >= vMin.x && v.x <= vMax.x && v.y >= vMin.y && v.y <= vMax.y) { rHit = g; }
		}
		UIButton rButton = rHit.GetComponent<UIButton>();
		return rButton != null && !rButton.isEnabled ? null : rHit;
	}
}
