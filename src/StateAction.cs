/*
 * Actor state for an attack action. Entering it arms the way back out: a ground action crossfades
 * to Idle when its animation ends, while an air action gives a small upward push if the owner is
 * still grounded and plays the jump landing on a floor contact with no upward speed. It also warns
 * a nearby opponent: a local player opponent is told to block and a controllable NPC is told to
 * behave. The block is released on exit, and the handlers added on enter are removed.
 */
using UnityEngine;


public class StateAction : StateBase
{
    /// <summary>
    /// Sent as the first element of the block message payload, next to the on or off flag.
    /// </summary>
    public const int ACTION = 1;

    private CharacterController m_rController = null;
    private CompCombat m_rCompCombat = null;
    private CompEvent m_rCompEvent = null;
    private CompCollide m_rCompCollide = null;

    // ------------------------------------------------------

    public
    StateAction(Actor rOwner)
        : base(rOwner)
    {
    }

    // ------------------------------------------------------

    public override void
    OnStateInit()
    {
        // Cached once. OnStateEnter and the handlers use these without null checks, so the owner
        // must carry all four components.
        m_rController = m_rOwner.GetComponent<CharacterController>();
        m_rCompCombat = m_rOwner.GetComponent<CompCombat>(CompType.eCombat);
        m_rCompEvent = m_rOwner.GetComponent<CompEvent>(CompType.eEvent);
        m_rCompCollide = m_rOwner.GetComponent<CompCollide>(CompType.eCollide);
    }

    // ------------------------------------------------------

    public override void
    OnStateEnter()
    {
        // The owner's combat reaction decides which end condition is armed; only one of the two
        // handlers is subscribed on each entry.
        if (m_rCompCombat.Reaction != ReactionType.eAir)
            m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] += OnActionEnd;
        else
        {
            // An action entered while already airborne gets no push and simply waits for the
            // floor.
            if (m_rController.isGrounded == true)
                Singleton<MessageSystem>.Ref.SendMessage("CompMove.Push",
                                       m_rOwner.Id, m_rOwner.Id,
                                       Vector3.up * 0.05f);
            m_rCompCollide.OnDispatch += OnJumpEnd;
        }

        // A local player's opponent is Target; any other owner's opponent is Player.
        Actor rOpp = m_rOwner.isLocalPlayer ? ActorData.Ref.Target : ActorData.Ref.Player;
        float fDistX = Mathf.Abs(m_rOwner.transform.position.x - rOpp.transform.position.x);
        float fDistY = Mathf.Abs(m_rOwner.transform.position.y - rOpp.transform.position.y);
        // The range is a box, not a circle: an opponent 1.5 away in x and 2.5 in y is out of
        // range, while one 2.0 away on both axes is in range.
        if (fDistX <= 2.0f && fDistY <= 2.0f)
        {
            switch (rOpp.Type)
            {
                // A player opponent that is not local gets no message here.
                case ActorType.ePlayer:
                    if (rOpp.isLocalPlayer == true)
                        Singleton<MessageSystem>.Ref.SendMessage("CompController.Block",
                                               m_rOwner.Id, rOpp.Id,
                                               new object[] { ACTION, true });
                    break;

                case ActorType.eNpc:
                    CompCombat rOppCombat = rOpp.GetComponent<CompCombat>(CompType.eCombat);
                    if (rOppCombat.Controllable == true)
                        Singleton<MessageSystem>.Ref.SendMessage("CompBehavior.Behave",
                                               m_rOwner.Id, rOpp.Id);
                    break;
            }
        }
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
        // In C#, removing a delegate that was never added changes nothing, so both handlers can be
        // removed whichever branch OnStateEnter took.
        m_rCompEvent.OnDispatch[(int)CompEvent.EventType.eAnimEnd] -= OnActionEnd;
        m_rCompCollide.OnDispatch -= OnJumpEnd;

        // The release goes to a local player opponent whatever the distance, so it also clears a
        // block that was sent on entry.
        Actor rOpp = m_rOwner.isLocalPlayer ? ActorData.Ref.Target : ActorData.Ref.Player;
        if (rOpp.isLocalPlayer == true)
            Singleton<MessageSystem>.Ref.SendMessage("CompController.Block",
                                   m_rOwner.Id, rOpp.Id,
                                   new object[] { ACTION, false });
    }

    // ------------------------------------------------------

    public void
    OnActionEnd(AnimationEvent rEvent)
    {
        Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade",
                               m_rOwner.Id, m_rOwner.Id, "Idle");
    }

    // ------------------------------------------------------

    public void
    OnJumpEnd(Collider rCollider)
    {
        // Ignores collisions with anything not tagged Floor, and any floor contact while still
        // rising.
        if (rCollider.tag != "Floor")
            return;

        if (m_rController.velocity.y > 0.0f)
            return;

        // Unsubscribes at the first valid landing, so Landing_Jump is requested only once.
        m_rCompCollide.OnDispatch -= OnJumpEnd;

        Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade",
                               m_rOwner.Id, m_rOwner.Id, "Landing_Jump");
    }
}
