/*
 * Landing state. It waits for the landing animation to end through the owner's animation-end event
 * and then crossfades to Idle. The handler is added on entry and removed on exit.
 */
using UnityEngine;


public class StateLanding : StateBase
{
    private CompEvent m_rCompEvent = null;

    // ------------------------------------------------------

    public
    StateLanding(Actor rOwner)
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
        // Paired with the removal in OnStateExit, so each visit has exactly one subscription.
        m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] += OnLandingEnd;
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
        m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] -= OnLandingEnd;
    }

    // ------------------------------------------------------

    public void
    OnLandingEnd(AnimationEvent rEvent)
    {
        // Sends the crossfade to the owner's own animator; the state does not change itself.
        Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade",
                               m_rOwner.Id, m_rOwner.Id, "Idle");
    }
}
