using UnityEngine;

public class PanelMineral : PanelBase
{
    public UILabel m_rMineral;
    
    //=======================================================================================
    public void SetParam(int iMeneral)
    {
        m_rMineral.text = StringHelper.Plus("+", iMeneral.ToString("N0"));
    }
    
    //=======================================================================================
    public void OnEnable()
    {
        SoundSystem.Ref.PlaySfx(10);
    }

    //=======================================================================================
    public void OnOk()
    {
        OnClose();
    }

    //=======================================================================================
    public void OnClose()
    {
        PanelPool.Ref.Push(this.gameObject);
        SoundSystem.Ref.PlaySfx(0);
    }
}
