/*
 * Passes the collider from each CharacterController hit to OnDispatch subscribers, if any, and
 * registers no message handlers.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CompCollide : CompBase
{
    public delegate void Dispatch(Collider rCollider);
    public Dispatch OnDispatch;

    protected override void AddMessageListener()
    {
    }

    protected override void Awake()
	{
        base.Awake();
	}

    public void OnControllerColliderHit(ControllerColliderHit rHit)
    {
        if (null != OnDispatch)
            OnDispatch(rHit.collider);
    }
}
