/*
 * Gives scene stages a static Ref that points at whichever stage object ran Awake most recently;
 * subclasses must call base.Awake to be registered.
 */
using UnityEngine;


public class StageBase : MonoBehaviour
{
    // ------------------------------------------------------

    protected virtual void
    Awake()
    {
        m_rInstance = this;
    }
    private static StageBase m_rInstance = null;
    public static StageBase Ref { get { return m_rInstance; } }
}
