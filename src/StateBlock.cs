/*
 * Block state. For an NPC owner it sends a synced crossfade to Idle with a random value between
 * 0.5 and 1.0 on entry, and deletes the matching message on exit. Other actor types get no
 * behaviour from this state.
 */
using UnityEngine;


public class StateBlock : StateBase
{
    // ------------------------------------------------------

    public
    StateBlock(Actor rOwner)
        : base(rOwner)
    {
    }

    // ------------------------------------------------------

    public override void
    OnStateInit()
    {
    }

    // ------------------------------------------------------

    public override void
    OnStateEnter()
    {
        // The random value differs on each entry. The delete on exit matches on name, ids and
        // "Idle" only, without the value.
        if (m_rOwner.Type == ActorType.eNpc)
            Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.SyncCrossFade",
                                   m_rOwner.Id, m_rOwner.Id,
                                   "Idle", Random.Range(0.5f, 1.0f));
    }

    // ------------------------------------------------------

    public override void
    OnStateUpdate()
    {
    }

    // ------------------------------------------------------

    public override void
    OnStateExit()
    {
        if (m_rOwner.Type == ActorType.eNpc)
            Singleton<MessageSystem>.Ref.DeleteMessage("CompAnimator.SyncCrossFade",
                                     m_rOwner.Id, m_rOwner.Id,
                                     "Idle");
    }
}
