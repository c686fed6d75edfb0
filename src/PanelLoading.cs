/*
 * Loading screen whose cancel button appears only when SetParam gets a callback; OnCancel runs
 * that callback once.
 */
using UnityEngine;

public class PanelLoading : PanelBase
{
    public delegate void Dispatch();
    public Dispatch OnDispatch;

    public GameObject m_rCancel;

    //======================================================================================
    public void SetParam(Dispatch rCancel)
    {
        OnDispatch = rCancel;
        m_rCancel.SetActive(OnDispatch != null);
    }

    //=======================================================================================
    public void OnEnable()
    {
        // Each activation hides the cancel button, so a reused panel shows it only after SetParam
        // supplies a callback.
        m_rCancel.SetActive(false);
    }

    //=======================================================================================
    public void OnCancel()
    {
        // The panel does not close itself; the callback must push it back to the pool. The sound
        // plays only when a callback ran.
        if(OnDispatch != null)
        { 
            OnDispatch();
            OnDispatch = null;
            SoundSystem.Ref.PlaySfx(0);

        }
    }
}
