/*
 * Main menu whose buttons each pop one panel from the pool by prefab path: help, friends, scores,
 * upgrades, mode selection or the store.
 */
using UnityEngine;

public class PanelMenu : PanelBase
{
    //===================================================================================
    public void OnHelp()
    {
        PanelPool.Ref.Pop("Prefab/UI/Panel/PanelHelp");
    }

    //===================================================================================
    public void OnFriend()
    {
        PanelPool.Ref.Pop("Prefab/UI/Panel/PanelFriend");
    }

    //===================================================================================
    public void OnScore()
    {
        PanelPool.Ref.Pop("Prefab/UI/Panel/PanelScore");
    }

    //===================================================================================
    public void OnUpgrade()
    {
        PanelPool.Ref.Pop("Prefab/UI/Panel/PanelUpgrade");
    }

    //===================================================================================
    public void OnStore()
    {
        var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelStore");
        // The store opens on its SuperCombo tab here, while the coin bar passes its own tab ids.
        rPanel.GetComponent<PanelStore>().SetParam(PanelStore.SuperCombo);
    }

    //===================================================================================
    public void OnStart()
    {
        PanelPool.Ref.Pop("Prefab/UI/Panel/PanelMode");        
    }
}
