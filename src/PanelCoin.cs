/*
 * Shows the player's token, gold and mineral counts and opens the store or options panel. The
 * Token, Gold and Mineral properties only hand back PanelStore's tab values for use as store ids.
 */
using UnityEngine;

public class PanelCoin : PanelBase
{
    public UILabel m_rToken;
    public UILabel m_rGold;    
    public UILabel m_rMineral;    

    public int Token
    { get{ return PanelStore.Token; }}
    public int Gold
    { get{ return PanelStore.Gold; }}
    public int Mineral
    { get{ return PanelStore.Mineral; }}

    //======================================================================================
    public void Start()
    {
        // Fills the labels from UserData when the panel starts; later changes need another
        // SetParam call.
        SetParam(UserData.Ref.Mineral, UserData.Ref.Gold, UserData.Ref.Token);
    }

    //=======================================================================================
    public void SetParam(int iMineral, int iGold, int iToken)
    {
        // Tokens show as count over cap, e.g. 3 with a cap of 5 shows 3/5.
        m_rToken.text    = iToken.ToString() + "/" + Constant.TOKEN_COUNT.ToString();
        m_rGold.text     = iGold.ToString("N0");
        m_rMineral.text  = iMineral.ToString("N0");
    }

    //=======================================================================================
    public void OnStore(int iStoreId)
    {
        var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelStore");
        rPanel.GetComponent<PanelStore>().SetParam(iStoreId);
    }

    //=======================================================================================
    public void OnOption()
    {
        PanelPool.Ref.Pop("Prefab/UI/Panel/PanelOption");
    }
}
