/*
 * Idle state. For an NPC it sends itself a behaviour message with a null argument and a random
 * value from 0 to 2, and deletes that message on exit. Other actor types do nothing here.
 */
using UnityEngine;


public class StateIdle : StateBase
{
    // ------------------------------------------------------

    public
    StateIdle(Actor rOwner)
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
        // The float overload of Random.Range can return either end, so the value lies in 0 to 2
        // inclusive and changes on each entry.
        if (m_rOwner.Type == ActorType.eNpc)
            Singleton<MessageSystem>.Ref.SendMessage("CompBehavior.Behave",
                                   m_rOwner.Id, m_rOwner.Id, null,
                                   Random.Range(0.0f, 2.0f));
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
        // Matched by name, ids and the null argument, without the random value.
        if (m_rOwner.Type == ActorType.eNpc)
            Singleton<MessageSystem>.Ref.DeleteMessage("CompBehavior.Behave",
                                     m_rOwner.Id, m_rOwner.Id, null);
    }
}
