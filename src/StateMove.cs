/*
 * Move state. For an NPC owner it sends a synced crossfade to Idle with a random value between 1.0
 * and 2.0 on entry, and deletes that message on exit. Other actor types do nothing here.
 */
using UnityEngine;


public class StateMove : StateBase
{
    // ------------------------------------------------------

    public
    StateMove(Actor rOwner)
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
        // Uses a wider random range than StateBlock's 0.5 to 1.0. The value is drawn again on each
        // entry.
        if (m_rOwner.Type == ActorType.eNpc)
            Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.SyncCrossFade",
                                   m_rOwner.Id, m_rOwner.Id,
                                   "Idle", Random.Range(1.0f, 2.0f));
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
        // Matched by name, ids and "Idle", without the random value that was sent.
        if (m_rOwner.Type == ActorType.eNpc)
            Singleton<MessageSystem>.Ref.DeleteMessage("CompAnimator.SyncCrossFade",
                                     m_rOwner.Id, m_rOwner.Id,
                                     "Idle");
    }
}
