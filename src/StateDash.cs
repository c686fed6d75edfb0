/*
 * Dash state. On entry it subscribes to the owner's animation-end event, and when the dash
 * animation ends it asks the animator to crossfade to Idle. The subscription is dropped on exit.
 */
using UnityEngine;


public class StateDash : StateBase
{
    private CompEvent m_rCompEvent = null;

    // ------------------------------------------------------

    public
    StateDash(Actor rOwner)
        : base(rOwner)
    {
    }

    // ------------------------------------------------------

    public override void
    OnStateInit()
    {
        m_rCompEvent = m_rOwner.GetComponent<CompEvent>(CompType.eEvent);
    }

    // ------------------------------------------------------

    public override void
    OnStateEnter()
    {
        // Adding here and removing on exit keeps one handler per visit, so entering the state
        // again does not stack calls to OnDashEnd.
        m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] += OnDashEnd;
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
        m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] -= OnDashEnd;
    }

    // ------------------------------------------------------

    public void
    OnDashEnd(AnimationEvent rEvent)
    {
        // The handler changes no state itself; it only sends the crossfade message to the owner's
        // animator.
        Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade",
                               m_rOwner.Id, m_rOwner.Id, "Idle");
    }
}
