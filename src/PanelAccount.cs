/*
 * Collects email, password and name. OK stays disabled until all three inputs have text. On OK the
 * panel closes and writes a login flag, an id built from email and password, and the name to
 * EncryptPrefs. It then runs the caller's callback once.
 */
using UnityEngine;

public class PanelAccount : PanelBase
{    
    public delegate void Dispatch();
    public Dispatch OnDispatch;
    
    public UIInput m_rEmail;
    public UIInput m_rPass;
    public UIInput m_rName;
    public UIButton m_rOk;

    //=========================================================================================
    public void SetParam(Dispatch rDispatch)
    {
        OnDispatch = rDispatch;
    }

    //=========================================================================================
    public void Start()
    {
        m_rEmail.isSelected = true;
        // OK stays off until OnChange sees all fields filled.
        m_rOk.isEnabled = false;
    }

    //=========================================================================================
    public void OnChange()
    {
        if(m_rEmail.value.Length <= 0 || m_rPass.value.Length <= 0 || m_rName.value.Length <= 0)
        {
            m_rOk.isEnabled = false;    
        }
        else 
        {
            m_rOk.isEnabled = true;   
        }
    }

    //=========================================================================================
    public void OnOk()
    {
        OnClose();

        // Id is the email and password joined by an underscore, e.g. "a@b" and "pw" give "a@b_pw".
        var strId = m_rEmail.value + "_" + m_rPass.value;
        var strName = m_rName.value;

        EncryptPrefs.Ref.SetInt("Login", 1);
        EncryptPrefs.Ref.SetString("Id", strId);
        EncryptPrefs.Ref.SetString("Name", strName);

        if(OnDispatch != null)
        { 
            OnDispatch();
            // Cleared so a later OK on the reused panel does not repeat the callback.
            OnDispatch = null;
        }
    }

    //=========================================================================================
    public void OnClose()
    {
        PanelPool.Ref.Push(this.gameObject);
        SoundSystem.Ref.PlaySfx(0);
    }
}
