/*
 * Event state. When it is entered with the animator on "Event_Ready", it waits for that animation
 * to end and then crossfades to Idle. Any other event animation gets no end handler here and stays
 * until something else moves the actor on.
 */
using UnityEngine;


public class StateEvent : StateBase
{
    private CompAnimator m_rCompAnimator = null;
    private CompEvent m_rCompEvent = null;

    // ------------------------------------------------------

    public
    StateEvent(Actor rOwner)
        : base(rOwner)
    {
    }

    // ------------------------------------------------------

    public override void
    OnStateInit()
    {
        m_rCompAnimator = m_rOwner.GetComponent<CompAnimator>(CompType.eAnimator);
        m_rCompEvent = m_rOwner.GetComponent<CompEvent>(CompType.eEvent);
    }

    // ------------------------------------------------------

    public override void
    OnStateEnter()
    {
        // This is an exact, case-sensitive comparison with the animator's current animation name.
        if (m_rCompAnimator.AnimName == "Event_Ready")
            m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] += OnEventEnd;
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
        // Removed every time; removing a handler that was not added leaves the event unchanged.
        m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] -= OnEventEnd;
    }

    // ------------------------------------------------------

    public void
    OnEventEnd(AnimationEvent rEvent)
    {
        Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade",
                               m_rOwner.Id, m_rOwner.Id, "Idle");
    }
}
