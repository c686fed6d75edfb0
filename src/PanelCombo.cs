/*
 * Lists the combo moves of one actor. SetParam returns the old grid items to the pool and pops the
 * prefab named by the ComboTable row for the actor's animation id into the grid. It then lays the
 * grid out and scrolls to the start.
 */
using UnityEngine;

public class PanelCombo : PanelBase
{
    public UIScrollView m_rList;
    public UIGrid m_rGrid;    

    //=======================================================================================
    public void SetParam(int iActorId)
    {
        // Clearing first keeps repeated opens from stacking lists.
        var rItems = m_rGrid.GetComponentsInChildren<ItemBase>();
        if(rItems.Length > 0)
        {
            foreach(var item in rItems)
                PanelPool.Ref.Push(item.gameObject);
        }

        var iAnimTid = TableSystem.Ref.ActorTable[iActorId].AnimTid;
        PanelPool.Ref.Pop(TableSystem.Ref.ComboTable[iAnimTid].Prefab, m_rGrid.transform);
        m_rGrid.Reposition();
        m_rList.SetDragAmount(0.0f, 0.0f, false);
    }

    //=======================================================================================
    public void OnClose()
    {
        PanelPool.Ref.Push(this.gameObject);
        SoundSystem.Ref.PlaySfx(0);
    }
}
