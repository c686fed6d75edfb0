/*
 * Option dialog for one upgrade attempt. SetParam reads the UpgradeTable row for the level and
 * shows its success rate as a colored word, plus the mineral prices of Drop and Init protection.
 * OnOk closes the panel and passes the two toggle states to the caller's callback once.
 */
using UnityEngine;

public class PanelItemUpgrade : PanelBase
{
    public delegate void Dispatch(bool bDrop, bool bInit);
    public Dispatch OnDispatch;

    private int m_iUpgradeLv;

    public UILabel m_rSuccessRate;
    public UIButton m_rDrop;
    public UIButton m_rInit;
    public UIToggle m_rDropPrev;
    public UIToggle m_rInitPrev;
    public UILabel m_rDropCost;
    public UILabel m_rInitCost;

    /// <summary>
    /// Drop and Init return the fixed values 0 and 1 and are not read within this class.
    /// </summary>
    public int Drop
    { get{ return 0; }}
    public int Init
    { get{ return 1; }}

    //=======================================================================================
    public void SetParam(int iUpgradeLv, Dispatch OnGacha)
    {
        m_iUpgradeLv = iUpgradeLv;
        OnDispatch = OnGacha;

        var rUpgrade = TableSystem.Ref.UpgradeTable[m_iUpgradeLv];
        var iRate = rUpgrade.Rate;

        // Rates map to bands by lower bound, e.g. 45 shows Middle, and a negative rate matches no
        // branch and keeps the previous text. The bracketed hex codes are NGUI color markup.
        if(iRate >= 0 && iRate < 20)
        {
            m_rSuccessRate.text = "[E53214]Very Low[-]";
        }
        else if(iRate >= 20 && iRate < 30)
        {
            m_rSuccessRate.text = "[5D6459]Low[-]";
        }
        else if(iRate >= 30 && iRate < 60)
        {
            m_rSuccessRate.text = "[E5C015]Middle[-]";
        }
        else if(iRate >= 60 && iRate < 80)
        {
            m_rSuccessRate.text = "[56B70E]High[-]";
        }        
        else if(iRate >= 80 && iRate < 100)
        {
            m_rSuccessRate.text = "[56B70E]Very High[-]";
        }        
        else if(rUpgrade.Rate >= 100)
        {
            m_rSuccessRate.text = "[56B70E]100%[-]";
        }
        
        // A protection with no price cannot be chosen.
        m_rDrop.isEnabled   = rUpgrade.Drop > 0;
        m_rInit.isEnabled   = rUpgrade.Init > 0;
        
        // The toggles reset on every open, since the panel is pooled and reused.
        m_rDropPrev.value   = false;
        m_rInitPrev.value   = false;

        m_rDropCost.text    = rUpgrade.Drop.ToString();
        m_rInitCost.text    = rUpgrade.Init.ToString();
    }

    //=======================================================================================
    public void OnOk()
    {
        // The panel is closed before the callback runs, and that callback may open a shortage
        // message.
        OnClose();

        if(OnDispatch != null)
        { 
            OnDispatch(m_rDropPrev.value, m_rInitPrev.value);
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
