/*
 * Base for actor states: it holds the owning Actor and offers empty hooks for init, enter, update
 * and exit that each state overrides as needed. Subclasses cache components in OnStateInit and use
 * them in OnStateEnter, so init must run first.
 */
using UnityEngine;


public class StateBase
{
    /// <summary>
    /// The actor whose components and id every state method works with; it is set once by the
    /// constructor.
    /// </summary>
    protected Actor m_rOwner = null;

    // ------------------------------------------------------

    public
    StateBase(Actor rOwner)
    {
        m_rOwner = rOwner;
    }

    // ------------------------------------------------------

    virtual public void
    OnStateInit()
    {
    }

    // ------------------------------------------------------

    virtual public void
    OnStateEnter()
    {
    }

    // ------------------------------------------------------

    virtual public void
    OnStateUpdate()
    {
    }

    // ------------------------------------------------------

    virtual public void
    OnStateExit()
    {
    }
}
