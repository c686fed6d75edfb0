/*
 * Pop-up for minerals just gained, which PanelFriend fills with its reward sum. It plays a sound
 * each time it is enabled, and OK only returns it to the pool.
 */
using UnityEngine;

public class PanelMineral : PanelBase
{
    public UILabel m_rMineral;
    
    //=======================================================================================
    public void SetParam(int iMineral)
    {
        // Shows the amount with a plus sign and group separators, e.g. +1,500.
        m_rMineral.text = StringHelper.Plus("+", iMineral.ToString("N0"));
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
