/*
 * Hold state. It subscribes to the owner's animation-end event on entry and crossfades to Idle
 * when the hold animation ends. The subscription is removed on exit, so the handler cannot fire
 * after the state is left.
 */
using UnityEngine;


public class StateHold : StateBase
{
    private CompEvent m_rCompEvent = null;

    // ------------------------------------------------------

    public
    StateHold(Actor rOwner)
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
        // Added once per entry and paired with the removal in OnStateExit, so repeated holds do
        // not stack handlers.
        m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] += OnHoldEnd;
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
        m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] -= OnHoldEnd;
    }

    // ------------------------------------------------------

    public void
    OnHoldEnd(AnimationEvent rEvent)
    {
        // Sends a message to the animator instead of switching state directly.
        Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade",
                               m_rOwner.Id, m_rOwner.Id, "Idle");
    }
}
