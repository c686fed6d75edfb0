/*
 * Drives the actor's Animator from animation names that arrive as owner messages. It keeps the
 * current name, tells OnDispatch subscribers about each change, and sends a CompState.Transition
 * message with the state that the animation table gives for that name. CrossFade only applies the
 * change on this machine. SyncCrossFade also, on the authoritative object, sends a command with
 * two x positions. The server checks them and relays them by client RPC, so other copies replay
 * the animation and, for jump, dash and action states, snap both positions.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class CompAnimator : CompBase
{
    /// <summary>
    /// Callback signature; subscribers receive the new animation name each time it actually
    /// changes.
    /// </summary>
    public delegate void Dispatch(string strAnimName);
    public Dispatch OnDispatch;

	private Dictionary<string, Anim> m_rAnimDict;

	private Animator m_rAnimator;
	private CompController m_rCompController;
    /// <summary>
    /// Starts as "Idle", so the first OnEnable request for "Idle" hits the equality check and does
    /// nothing.
    /// </summary>
    private string m_strAnimName = "Idle";
    public string AnimName
    {
        get { return m_strAnimName; }
    }

    protected override void AddMessageListener()
    {
        m_rOwner.AddMessageListener("CompAnimator.CrossFade", CrossFade);
        m_rOwner.AddMessageListener("CompAnimator.SyncCrossFade", SyncCrossFade);
    }

	protected override void Awake()
	{
		base.Awake();

		// Two table lookups: the actor row gives an animation table id, and that row gives the
		// name-to-Anim map used for every state lookup. A name missing from the map throws in
		// CrossFade and SyncCrossFade.
		int nAnimTid = Singleton<TableSystem>.Ref.ActorTable[m_rOwner.TableId].AnimTid;
		m_rAnimDict = Singleton<TableSystem>.Ref.AnimTable[nAnimTid].AnimDict;

		m_rAnimator = gameObject.GetComponent<Animator>();
    }

    protected void OnEnable()
    {
        CrossFade("Idle");
    }

	protected void Start ()
	{
		m_rCompController = m_rOwner.GetComponent<CompController>(CompType.eController);
	}

    public void CrossFade(object rParam)
    {
        string strAnimName = (string)rParam;
        // Asking for the current name again does nothing: no dispatch, no crossfade, no state
        // message.
        if (m_strAnimName == strAnimName)
            return;

        m_strAnimName = strAnimName;

        if (null != OnDispatch)
            OnDispatch(m_strAnimName);

        m_rAnimator.CrossFade(m_strAnimName, 0.1f);

        StateType eState = m_rAnimDict[m_strAnimName].State;
		Singleton<MessageSystem>.Ref.SendMessage("CompState.Transition", m_rOwner.Id, m_rOwner.Id, eState);
        if (isLocalPlayer)
        {
            // When the local player returns to Idle and the controller's last key is a combo arrow
            // key, that key is sent again as a KeyDown for the controller to handle.
            if (string.Equals(m_strAnimName, "Idle") && CombatHelper.ComboArrowKey(m_rCompController.LastKey))
                Singleton<MessageSystem>.Ref.SendMessage("CompController.KeyDown", m_rOwner.Id, m_rOwner.Id, m_rCompController.LastKey);
        }
    }

    public void SyncCrossFade(object rParam)
    {
        string strAnimName = (string)rParam;
        if (m_strAnimName == strAnimName)
            return;

        m_strAnimName = strAnimName;

        if (null != OnDispatch)
            OnDispatch(m_strAnimName);

        m_rAnimator.CrossFade(m_strAnimName, 0.1f);

        StateType eState = m_rAnimDict[m_strAnimName].State;
        Singleton<MessageSystem>.Ref.SendMessage("CompState.Transition", m_rOwner.Id, m_rOwner.Id, eState);
        if (isLocalPlayer)
        {
            if (string.Equals(m_strAnimName, "Idle") && CombatHelper.ComboArrowKey(m_rCompController.LastKey))
                Singleton<MessageSystem>.Ref.SendMessage("CompController.KeyDown", m_rOwner.Id, m_rOwner.Id, m_rCompController.LastKey);
        }

        // Only the authoritative copy reports the change, with this actor's x in the Vector2's x
        // and a counterpart's x in its y. The local player pairs with ActorData Target, and any
        // other authoritative actor pairs with ActorData Player.
        if (hasAuthority)
        {
            Actor rTarget = isLocalPlayer ? Singleton<ActorData>.Ref.Target : Singleton<ActorData>.Ref.Player;
            if (null != rTarget)
                CmdSyncCrossFade(m_strAnimName, new Vector2(transform.position.x, rTarget.transform.position.x));
        }
    }

	[Command]
    public void CmdSyncCrossFade(string strAnimName, Vector2 rPos)
	{
        // Unknown or null names and NaN or infinite positions are dropped here instead of being
        // relayed.
        if (null == strAnimName || !m_rAnimDict.ContainsKey(strAnimName))
            return;

        if (!IsFinite(rPos.x) || !IsFinite(rPos.y))
            return;

		RpcSyncCrossFade(strAnimName, rPos);
    }

    private static bool IsFinite(float fValue)
    {
        return !float.IsNaN(fValue) && !float.IsInfinity(fValue);
    }

    [ClientRpc]
    public void RpcSyncCrossFade(string strAnimName, Vector2 rPos)
    {
        // The authoritative client already applied this in SyncCrossFade, so it ignores the
        // broadcast. Other copies have no equality check, so the same name is replayed.
        if (hasAuthority)
            return;

        Anim rAnim;
        if (null == strAnimName || !m_rAnimDict.TryGetValue(strAnimName, out rAnim))
            return;

        if (!IsFinite(rPos.x) || !IsFinite(rPos.y))
            return;

        m_strAnimName = strAnimName;

        if (null != OnDispatch)
            OnDispatch(m_strAnimName);

        m_rAnimator.CrossFade(m_strAnimName, 0.1f);

        StateType eState = rAnim.State;
        Singleton<MessageSystem>.Ref.SendMessage("CompState.Transition", m_rOwner.Id, m_rOwner.Id, eState);

        // Only jump, dash and action snap positions, keeping y and z. For example, rPos (2, -1)
        // moves this actor to x 2 and ActorData Player to x -1.
        switch (eState)
        {
            case StateType.eJump:
            case StateType.eDash:
            case StateType.eAction:
            {
                transform.position = new Vector3(rPos.x, transform.position.y, transform.position.z);
                Actor rTarget = Singleton<ActorData>.Ref.Player;
                if (null != rTarget)
                    rTarget.transform.position = new Vector3(rPos.y, rTarget.transform.position.y, rTarget.transform.position.z);
                break;
            }
        }
    }
}
