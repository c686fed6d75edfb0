/*
 * Finite-state machine for an actor. Awake builds one state object per handled StateType, Start
 * initialises them all and queues Idle, and Update runs the current state and then applies any
 * queued switch. Transitions come from a direct call or from the "CompState.Transition" listener
 * and never take effect in the middle of an update. Only one request is held, so the last one
 * before the switch wins.
 */
using System.Collections.Generic;
using System;
using UnityEngine.Networking;
using UnityEngine;

public class CompState : CompBase
{
    private StateBase m_rCurState;
    private StateBase m_rNextState;
    private Dictionary<StateType, StateBase> m_rStateDict = new Dictionary<StateType, StateBase>();

    public CompState() {}
    protected override void AddMessageListener()
    {
        m_rOwner.AddMessageListener("CompState.Transition", Transition);
    }

    protected override void Awake()
    {
        base.Awake();

        // StateType values without a case here get no entry, and a Transition to one of them
        // throws on the dictionary lookup.
        foreach (StateType eState in Enum.GetValues(typeof(StateType)))
        {
            switch (eState)
            {
                case StateType.eIdle:
                {
                    m_rStateDict.Add(eState, new StateIdle(m_rOwner));
                }
                break;
                case StateType.eMove:
                {
                    m_rStateDict.Add(eState, new StateMove(m_rOwner));
                }
                break;
                case StateType.eJump:
                {
                    m_rStateDict.Add(eState, new StateJump(m_rOwner));
                }
                break;
                case StateType.eLanding:
                {
                    m_rStateDict.Add(eState, new StateLanding(m_rOwner));
                }
                break;
                case StateType.eBlock:
                {
                    m_rStateDict.Add(eState, new StateBlock(m_rOwner));
                }
                break;
                case StateType.eDash:
                {
                    m_rStateDict.Add(eState, new StateDash(m_rOwner));
                }
                break;
                case StateType.eAction:
                {
                    m_rStateDict.Add(eState, new StateAction(m_rOwner));
                }
                break;
                case StateType.eReaction:
                {
                    m_rStateDict.Add(eState, new StateReaction(m_rOwner));
                }
                break;
                case StateType.eHold:
                {
                    m_rStateDict.Add(eState, new StateHold(m_rOwner));
                }
                break;
                case StateType.eEvent:
                {
                    m_rStateDict.Add(eState, new StateEvent(m_rOwner));
                }
                break;
            }
        }
    }

    protected void Start()
    {
        foreach (KeyValuePair<StateType, StateBase> Item in m_rStateDict)
        {
            Item.Value.OnStateInit(); 
        }

        // Only queues Idle; its OnStateEnter runs in the first Update.
        Transition(StateType.eIdle);
    }

    protected void Update()
    {
        // The update runs before the switch. A state that requests a transition inside
        // OnStateUpdate still finishes that update, and the new state is entered in the same frame
        // but first updated in the next.
        if (m_rCurState != null)
        {
            m_rCurState.OnStateUpdate();
        }

        if (m_rNextState != null)
        {
            if (m_rCurState != null)
            {
                m_rCurState.OnStateExit();
            }

            m_rCurState = m_rNextState;
            m_rNextState = null;
            m_rCurState.OnStateEnter();
        }
    }

    /// <summary>
    /// rParam must be a boxed StateType; any other type fails the cast.
    /// </summary>
    public void Transition(object rParam)
    {
        m_rNextState = m_rStateDict[(StateType)rParam];
    }

#region Serialize Functions
    private void UNetVersion()
    {
    }

    /// <summary>
    /// Adds no fields of its own, so the dirty flag is whatever the base reports.
    /// </summary>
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
