/*
 * Proximity triggers measured between the shared player and target, not between the owner and
 * anything. Each Update tests three square zones of half-width 1.0, 1.5 and 2.0 on x and y. For
 * each zone, an enter/stay list pair turns "inside this frame" into a single enter event that
 * fires again only after the player has left that zone. The enter handlers check combat state,
 * animation and falling speed. They then either crossfade the owner to Idle or set the blackboard
 * "Hit" flag and ask the owner's behaviour to run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking;
using UnityEngine;

public class CompTrigger : CompBase
{
    private CharacterController m_rController;
    private CompCombat m_rCompCombat;

    private List<Actor> m_rMoveEnterList = new List<Actor>();
    private List<Actor> m_rMoveStayList = new List<Actor>();

    private List<Actor> m_rLiftEnterList = new List<Actor>();
    private List<Actor> m_rLiftStayList = new List<Actor>();

    private List<Actor> m_rJumpEnterList = new List<Actor>();
    private List<Actor> m_rJumpStayList = new List<Actor>();

    public CompTrigger() {}
    protected override void AddMessageListener()
    {
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected void Start()
    {
        m_rController = m_rOwner.GetComponent<CharacterController>();
        m_rCompCombat = m_rOwner.GetComponent<CompCombat>(CompType.eCombat);
    }

    protected void Update()
    {
        Actor rPlayer = Singleton<ActorData>.Ref.Player;
        Actor rTarget = Singleton<ActorData>.Ref.Target;

        // Without both actors no zone is tested; the enter lists are already empty from the
        // previous frame's clear.
        if (rPlayer == null || rTarget == null) return;

        // Example: a horizontal gap of 1.2 and a vertical gap of 0.3 fall inside the lift and jump
        // zones but not the move zone.
        float fDistX = Mathf.Abs(rPlayer.transform.position.x - rTarget.transform.position.x);
        float fDistY = Mathf.Abs(rPlayer.transform.position.y - rTarget.transform.position.y);

        // Move
        if (fDistX <= 1.0f && fDistY <= 1.0f)
        {
            m_rMoveEnterList.Add(rPlayer);
        }

        // Lift
        if (fDistX <= 1.5f && fDistY <= 1.5f)
        {
            m_rLiftEnterList.Add(rPlayer);
        }

        // Jump
        if (fDistX <= 2.0f && fDistY <= 2.0f)
        {
            m_rJumpEnterList.Add(rPlayer);
        }

        // Move Enter
        foreach (Actor Item in m_rMoveEnterList.Except(m_rMoveStayList).ToList())
        {
            m_rMoveStayList.Add(Item);
            OnMoveEnter();
        }

        // Actors no longer inside are forgotten, which rearms the enter event for their next
        // arrival.
        foreach (Actor Item in m_rMoveStayList.Except(m_rMoveEnterList).ToList())
        {
            m_rMoveStayList.Remove(Item);
        }

        // Lift Enter
        foreach (Actor Item in m_rLiftEnterList.Except(m_rLiftStayList).ToList())
        {
            m_rLiftStayList.Add(Item);
            OnLiftEnter();
        }

        foreach (Actor Item in m_rLiftStayList.Except(m_rLiftEnterList).ToList())
        {
            m_rLiftStayList.Remove(Item);
        }

        // Jump Enter
        foreach (Actor Item in m_rJumpEnterList.Except(m_rJumpStayList).ToList())
        {
            m_rJumpStayList.Add(Item);
            OnJumpEnter();
        }

        foreach (Actor Item in m_rJumpStayList.Except(m_rJumpEnterList).ToList())
        {
            m_rJumpStayList.Remove(Item);
        }

        // Enter lists hold only this frame's results; the stay lists carry state into the next
        // frame.
        m_rMoveEnterList.Clear();
        m_rLiftEnterList.Clear();
        m_rJumpEnterList.Clear();
    }

    public void OnMoveEnter()
    {
        if (!m_rCompCombat.Controllable) return;

        Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.SyncCrossFade", m_rOwner.Id, m_rOwner.Id, "Idle");
    }

    public void OnLiftEnter()
    {
        if (!m_rCompCombat.Controllable) return;

        Actor rPlayer = Singleton<ActorData>.Ref.Player;

        // Lift Check
        if (!CombatHelper.Lift(rPlayer.GetComponent<CompAnimator>(CompType.eAnimator).AnimName))
        {
            return;
        }

        // Cancel Jump
        if (rPlayer.GetComponent<CharacterController>().velocity.y >= 0.0f)
        {
            return;
        }
        
        Singleton<Blackboard>.Ref.SetVar("Hit", true);
        Singleton<MessageSystem>.Ref.SendMessage("CompBehavior.Behave", m_rOwner.Id, m_rOwner.Id);
    }

    public void OnJumpEnter()
    {
        // Only an owner in the jump state that is moving downward can land a hit here.
        if (m_rCompCombat.State != StateType.eJump) return;

        // Cancel Jump
        if (m_rController.velocity.y >= 0.0f)
        {
            return;
        }

        // With a positive x scale the player must be at or to the right of the owner, and with
        // zero or negative scale at or to the left, or no hit is sent.
        if (transform.localScale.x > 0.0f)
        {
            if (m_rOwner.transform.position.x > Singleton<ActorData>.Ref.Player.transform.position.x)
            {
                return;
            }
        }
        else
        {
            if (m_rOwner.transform.position.x < Singleton<ActorData>.Ref.Player.transform.position.x)
            {
                return;
            }
        }

        Singleton<Blackboard>.Ref.SetVar("Hit", true);
        Singleton<MessageSystem>.Ref.SendMessage("CompBehavior.Behave", m_rOwner.Id, m_rOwner.Id);
    }

#region Serialize Functions
    private void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool bDirty = false;

        bool _bDirty = base.OnSerialize(writer, forceAll);

        return bDirty || _bDirty;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
#endregion
}
