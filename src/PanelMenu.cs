using UnityEngine;

public class PanelMenu : PanelBase
{
    //===================================================================================
    public void OnHelp()
    {
        var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelHelp");
    }

    //===================================================================================
    public void OnFriend()
    {
        var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelFriend");
    }

    //===================================================================================
    public void OnScore()
    {
        var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelScore");
    }

    //===================================================================================
    public void OnUpgrade()
    {
        var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelUpgrade");
    }

    //===================================================================================
    public void OnStore()
    {
        var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelStore");
        rPanel.GetComponent<PanelStore>().SetParam(PanelStore.SuperCombo);
    }

    //===================================================================================
    public void OnStart()
    {
        var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelMode");        
    }
}
