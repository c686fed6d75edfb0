/*
 * Message box showing one text. OK closes it and runs an optional callback once, while OnClose
 * alone skips the callback.
 */
using UnityEngine;

public class PanelMessage : PanelBase
{
    public delegate void Dispatch();
    public Dispatch OnDispatch;

    public UILabel m_rMessage;

    //======================================================================================
    public void SetParam(string strMessage, Dispatch rDispatch = null)
    {
        m_rMessage.text = strMessage;
        // With a null callback, the default, OK only closes the panel.
        OnDispatch = rDispatch;
    }

    //======================================================================================
    public void OnOk()
    {
        OnClose();

        if(OnDispatch != null)
        {
            OnDispatch();
            OnDispatch = null;
        }
    }

    //=======================================================================================
    public void OnClose()
    {
        PanelPool.Ref.Push(this.gameObject);
        SoundSystem.Ref.PlaySfx(0);
    }
}
