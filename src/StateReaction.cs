/*
 * Hit-reaction state. A ground reaction returns to Idle when its animation ends, and for an NPC
 * the animation-skip event also triggers a new behaviour. An air reaction pushes a grounded owner
 * slightly upward and plays Landing_Fall on the first floor contact made while not rising. On each
 * entry the owner is also asked to check its facing and to stop any combo.
 */
using UnityEngine;


public class StateReaction : StateBase
{
    private CharacterController m_rController = null;
    private CompCombat m_rCompCombat = null;
    private CompEvent m_rCompEvent = null;
    private CompCollide m_rCompCollide = null;

    // ------------------------------------------------------

    public
    StateReaction(Actor rOwner)
        : base(rOwner)
    {
    }

    // ------------------------------------------------------

    public override void
    OnStateInit()
    {
        m_rController = m_rOwner.GetComponent<CharacterController>();
        m_rCompCombat = m_rOwner.GetComponent<CompCombat>(CompType.eCombat);
        m_rCompEvent = m_rOwner.GetComponent<CompEvent>(CompType.eEvent);
        m_rCompCollide = m_rOwner.GetComponent<CompCollide>(CompType.eCollide);
    }

    // ------------------------------------------------------

    public override void
    OnStateEnter()
    {
        // The owner's current combat reaction type picks the branch, and eAir is the only airborne
        // case.
        if (m_rCompCombat.Reaction != ReactionType.eAir)
        {
            // Only NPCs subscribe to the skip event, so they can act again before the reaction
            // animation ends; other actor types wait for eAnimEnd.
            if (m_rOwner.Type == ActorType.eNpc)
                m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimSkip] += OnReactionSkip;
            m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] += OnReactionEnd;
        }
        else
        {
            if (m_rController.isGrounded == true)
                Singleton<MessageSystem>.Ref.SendMessage("CompMove.Push",
                                       m_rOwner.Id, m_rOwner.Id,
                                       Vector3.up * 0.05f);
            m_rCompCollide.OnDispatch += OnFallEnd;
        }

        // Sent on both branches, after the handlers are in place.
        Singleton<MessageSystem>.Ref.SendMessage("CompFlip.CheckFlip",
                               m_rOwner.Id, m_rOwner.Id);
        Singleton<MessageSystem>.Ref.SendMessage("CompCombo.StopCombo",
                               m_rOwner.Id, m_rOwner.Id);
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
        // All three are removed every time; in C#, removing a handler that was never added has no
        // effect.
        m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimSkip] -= OnReactionSkip;
        m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] -= OnReactionEnd;
        m_rCompCollide.OnDispatch -= OnFallEnd;
    }

    // ------------------------------------------------------

    public void
    OnReactionSkip(AnimationEvent rEvent)
    {
        // Sends Behave with no extra argument, unlike StateIdle, which passes null and a random
        // value.
        Singleton<MessageSystem>.Ref.SendMessage("CompBehavior.Behave",
                               m_rOwner.Id, m_rOwner.Id);
    }

    // ------------------------------------------------------

    public void
    OnReactionEnd(AnimationEvent rEvent)
    {
        Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade",
                               m_rOwner.Id, m_rOwner.Id, "Idle");
    }

    // ------------------------------------------------------

    public void
    OnFallEnd(Collider rCollider)
    {
        // Uses the same landing test as the jump states: the contact must be with the Floor tag
        // and the owner must not be moving upward.
        if (rCollider.tag != "Floor")
            return;
        
        if (m_rController.velocity.y > 0.0f)
            return;

        // Dropped at the first valid landing so Landing_Fall is requested only once.
        m_rCompCollide.OnDispatch -= OnFallEnd;

        Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade",
                               m_rOwner.Id, m_rOwner.Id, "Landing_Fall");
    }
}
