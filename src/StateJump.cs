/*
 * Jump state. If the owner is grounded on entry it gets a small upward push; then the state
 * listens to collisions. On the first floor contact made while not moving upward, it stops any
 * running combo and crossfades to the Landing_Jump animation. The collision handler is removed
 * either at that landing or on exit.
 */
using UnityEngine;


public class StateJump : StateBase
{
    private CharacterController m_rController = null;
    private CompCollide m_rCompCollide = null;

    // ------------------------------------------------------

    public
    StateJump(Actor rOwner)
        : base(rOwner)
    {
    }

    // ------------------------------------------------------

    public override void
    OnStateInit()
    {
        m_rController = m_rOwner.GetComponent<CharacterController>();
        m_rCompCollide = m_rOwner.GetComponent<CompCollide>(CompType.eCollide);
    }

    // ------------------------------------------------------

    public override void
    OnStateEnter()
    {
        // A jump entered while already airborne gets no push.
        if (m_rController.isGrounded == true)
            Singleton<MessageSystem>.Ref.SendMessage("CompMove.Push",
                                   m_rOwner.Id, m_rOwner.Id,
                                   Vector3.up * 0.05f);
        m_rCompCollide.OnDispatch += OnJumpEnd;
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
        m_rCompCollide.OnDispatch -= OnJumpEnd;
    }

    // ------------------------------------------------------

    public void
    OnJumpEnd(Collider rCollider)
    {
        if (rCollider.tag != "Floor")
            return;
        
        // A floor contact while rising, where velocity.y is above zero, is ignored; a value of
        // zero counts as landing.
        if (m_rController.velocity.y > 0.0f)
            return;

        // Removed at the first landing so the stop and crossfade are sent once per jump.
        m_rCompCollide.OnDispatch -= OnJumpEnd;
        
        // The combo is stopped before the landing crossfade is requested.
        Singleton<MessageSystem>.Ref.SendMessage("CompCombo.StopCombo",
                               m_rOwner.Id, m_rOwner.Id);

        Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade",
                               m_rOwner.Id, m_rOwner.Id, "Landing_Jump");
    }
}
