// Stand-in for NGUI's UICamera: marks the UI's event camera; the Player, which delivers the touch
// events here, sets the camera and screen position of the event it sends.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static Vector2 lastEventPosition;

	static UICamera() { Engine.OnReset += () => { currentCamera = null; lastEventPosition = new Vector2(); }; }
}
