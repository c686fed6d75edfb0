/*
 * Help panel whose close returns it to the pool without the close sound the other panels play.
 */
using UnityEngine;

public class PanelHelp : PanelBase
{
    //=======================================================================================
    public void OnClose()
    {
        PanelPool.Ref.Push(this.gameObject);
    }
}
