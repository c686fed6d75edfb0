/*
 * On-screen stick. A press records the thumb's rest position, and each drag moves the thumb to the
 * touch point, snaps it to centre inside deadZone and clamps it to radius. Once the offset reaches
 * actionZone, its angle is turned into one of eight 45-degree sectors numbered 1 to 8. Send fires
 * only when the sector changes. A release puts the thumb back at its rest position and sends 0,
 * and every number reaches the target as a KeyType.
 */
using UnityEngine;

/// <summary>
/// 조이스틱: 누르면 여기로옴! 꾹 누르고 방향패드 처럼 써주세요.
/// SendMessage to => target
/// SendMessage Method name is the same as your 'functionName' value.
/// </summary>

public class Joystick : MonoBehaviour
{
    public float radius = 100.0f, actionZone = 50.0f, deadZone = 2.0f;
    public GameObject target;
    public UISprite arrow;
    public string functionName;
    public Transform thumb;
    public Vector3 position;

    private Vector3 lastTouchPos = Vector3.zero;
    /// <summary>
    /// Last sector sent, or 0 when none; stops the same direction being resent on every drag.
    /// </summary>
    private int lastTouchKey = 0;

    public void OnPress(bool isPressed)
    {
        if (thumb == null) return;

        if (isPressed)
        {
            lastTouchPos = thumb.position;

            DoDrag();
        }
        else
        {
            position = Vector3.zero;
            thumb.position = lastTouchPos;

            Send(0);
            lastTouchKey = 0;
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (thumb == null) return;

        DoDrag();
    }

    public void DoDrag()
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
        Vector3 touchPos = ray.GetPoint(0.0f);

        Vector3 touchDelta = touchPos - lastTouchPos;

        if (touchDelta.x != 0.0f || touchDelta.y != 0.0f)
        {
            touchDelta = thumb.InverseTransformDirection(touchDelta);
            touchDelta = thumb.TransformDirection(touchDelta);
            touchDelta.z = 0.0f;
        }

        thumb.position = lastTouchPos + touchDelta;

        Vector3 thumbPos = thumb.position;
        thumbPos.z = 0.0f;
        thumb.position = thumbPos;

        // Measured in the thumb's local space, so radius, deadZone and actionZone are in the
        // parent's units.
        float fMag = thumb.localPosition.magnitude;

        if (fMag < deadZone)
        {
            thumb.localPosition = Vector3.zero;
            position = thumb.localPosition;
        }
        else if (fMag >= deadZone && fMag < radius)
        {
            position = thumb.localPosition;
        }
        else
        {
            thumb.localPosition = Vector3.ClampMagnitude(thumb.localPosition, radius);
            position = thumb.localPosition;
        }

        if (position.magnitude >= actionZone)
        {
            float touchAngle = Mathf.Atan2(position.y, position.x) * Mathf.Rad2Deg;
            touchAngle = (touchAngle > 0) ? touchAngle : touchAngle + 360;
            // Shifting by 22.5 degrees centres each sector on a direction. An offset of (50, 0)
            // gives 0, becomes 360 above, then 382.5, and wraps to 22.5, which lands in sector 1
            // (0 to 45). An offset of (0, 60) gives 90 plus 22.5, which lands in sector 3.
            touchAngle += 22.5f;
            touchAngle = (touchAngle < 360) ? touchAngle : touchAngle - 360;

            int iTouchKey = 0;

            for (int iCnt = 1; iCnt <= 8; iCnt++)
            {
                // An angle on a shared boundary goes to the lower sector because the loop stops at
                // the first match.
                if (touchAngle >= 45.0f * (iCnt - 1) && touchAngle <= 45.0f * iCnt)
                {
                    iTouchKey = iCnt;
                    break;
                }
            }

            if (iTouchKey > 0 && iTouchKey != lastTouchKey)
            {
                Send(iTouchKey);
                lastTouchKey = iTouchKey;
            }
        }
    }

    public void Send(int touchKey)
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }

        if (arrow != null)
        {
            // The arrow sprite is named after the key number, "Key0" at rest.
            arrow.spriteName = "Key" + touchKey;
        }

        if (target != null)
        {
            target.SendMessage(functionName, (KeyType)touchKey, SendMessageOptions.DontRequireReceiver);
        }
    }
}
