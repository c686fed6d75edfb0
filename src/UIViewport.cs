using UnityEngine;

/// <summary>
/// Attaching this script to a camera will allow the camera's viewport (rect: {0,0,1,1} by default)
/// to be sized by screen coordinates of the specified transforms.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Camera that will have its viewport rect adjusted.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Transform whose position will specify viewport's top-left corner.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Transform whose position will specify viewport's bottom-right corner.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Known resolution that will be considered 100% when computing the normal size.
	/// </summary>

	public float fullSize = 1f;
	/// <summary>
	/// The camera on this object, whose viewport is changed. It is separate from sourceCamera,
	/// which only projects the corners.
	/// </summary>
	Camera mCam;

    /// <summary>
    /// Cache the camera.
    /// </summary>

    void Start()
    {
        mCam = GetComponent<Camera>();

        // With no camera assigned, the corners are projected through the main camera.
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    /// <summary>
    /// Immediately following the update, set the camera's rect.
    /// </summary>

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            // Only topLeft's active state decides visibility. If it is inactive, the camera is
            // switched off and stays off until it becomes active again.
            if (topLeft.gameObject.activeInHierarchy)
            {
                // Calculate where the viewport must be in screen coordinates
                Vector3 sp0 = sourceCamera.WorldToScreenPoint(topLeft.position);
                // Screen y grows upward, so bottomRight gives the rect's origin y. On a 1000x800
                // screen, sp0 (100,600) and sp1 (500,200) give rect (0.1, 0.25, 0.4, 0.5).
                Vector3 sp1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

                // We want the camera to be the size of the rectangle given by the screen coordinates
                Rect rect = new Rect(sp0.x / Screen.width, sp1.y / Screen.height, (sp1.x - sp0.x) / Screen.width, (sp0.y - sp1.y) / Screen.height);

                // Update the size based on the calculated viewport height
                float size = fullSize * rect.height;

                // Adjust the camera's properties if something changes
                if (rect != mCam.rect) mCam.rect = rect;
                // The orthographic size scales with the viewport's height share. In that example,
                // fullSize 1 gives size 0.5.
                if (mCam.orthographicSize != size) mCam.orthographicSize = size;
                if (!mCam.enabled) mCam.enabled = true;
            }
            else
            {
                if (mCam.enabled) mCam.enabled = false;
            }
        }
    }
}
