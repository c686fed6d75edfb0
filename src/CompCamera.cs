/*
 * Frames the player and the target each LateUpdate by steering toward a computed point, smoothed
 * with SmoothDamp; it waits until both actors exist.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CompCamera : CompBase
{
    private const float SMOOTH = 0.05f;

    private Vector3 m_rStartPos = Vector3.zero;
	private Vector3 m_rVelocity = Vector3.zero;

    protected override void AddMessageListener()
    {
    }

    protected override void Awake()
	{
        base.Awake();
	}

	protected void Start()
	{
        m_rStartPos = transform.position;
	}

	protected void LateUpdate()
    {
        Actor rPlayer = Singleton<ActorData>.Ref.Player;
        Actor rTarget = Singleton<ActorData>.Ref.Target;
        if (null == rPlayer || null == rTarget)
            return;

        Vector3 vecPlayerPos = rPlayer.transform.position;
        Vector3 vecTargetPos = rTarget.transform.position;
        Vector3 vecCameraPos = transform.position;

        // x is the midpoint between the two actors, limited to the range -5 to 5.
        vecCameraPos.x = vecPlayerPos.x - (vecPlayerPos.x - vecTargetPos.x) * 0.5f;
        vecCameraPos.x = Mathf.Clamp(vecCameraPos.x, -5f, 5f);
        // Pulls back one unit plus their horizontal gap, so a gap of 3 gives z -4. The result
        // stays between -9 and the starting z.
        vecCameraPos.z = Mathf.Abs(vecPlayerPos.x - vecTargetPos.x) * -1f - 1f;
        vecCameraPos.z = Mathf.Clamp(vecCameraPos.z, -9f, m_rStartPos.z);
        // Raises the camera from its start by half of the higher actor's height above 0.06.
        if (vecPlayerPos.y > vecTargetPos.y)
            vecCameraPos.y = m_rStartPos.y + (vecPlayerPos.y - 0.06f) * 0.5f;
        else
            vecCameraPos.y = m_rStartPos.y + (vecTargetPos.y - 0.06f) * 0.5f;

        transform.position = Vector3.SmoothDamp(transform.position, vecCameraPos, ref m_rVelocity, SMOOTH);
    }

    /// <summary>
    /// Jumps straight back to the start position; the SmoothDamp velocity is kept.
    /// </summary>
    public void Reset()
    {
        transform.position = m_rStartPos;
    }
}
