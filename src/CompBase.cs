/*
 * Base for actor components: Awake stores the sibling Actor before calling AddMessageListener, so
 * overrides can register on it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CompBase : NetworkBehaviour
{
    protected Actor m_rOwner;

    protected virtual void AddMessageListener()
    {
    }

    protected virtual void Awake()
    {
        m_rOwner = gameObject.GetComponent("Actor") as Actor;

        AddMessageListener();
	}
}
