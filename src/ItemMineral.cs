/*
 * Shows one mineral pack and starts a store purchase for it. No balance changes here; once the
 * player accepts the message, the pack's ProductId goes to PurchaseSystem.
 */
using UnityEngine;

public class ItemMineral : ItemBase
{
    public UISprite m_rIcon;
    public UILabel m_rCost;
    public UILabel m_rCount;

    private int m_iMineralId = -1;

    public void SetParam(int iMineralId)
    {
        m_iMineralId = iMineralId;
        m_rIcon.spriteName = Singleton<TableSystem>.Ref.MineralTable[m_iMineralId].Name;
        m_rIcon.MakePixelPerfect();
        // MineralRecord.Cost is a string, so it is shown as stored rather than N0-formatted like
        // Count.
        m_rCost.text = Singleton<TableSystem>.Ref.MineralTable[m_iMineralId].Cost;
        m_rCount.text = Singleton<TableSystem>.Ref.MineralTable[m_iMineralId].Count.ToString("N0");
    }
    public void OnPurchase()
    {
        GameObject rMessage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
        rMessage.GetComponent<PanelMessage>().SetParam(
            string.Format(ScriptHelper.GetLocalizeById((int)STATIC_TBL_ID.MESSAGE_MINERAL_PURCHASE_MSG), m_rCount.text),
            delegate()
            {
                // The loading panel is popped before the purchase request is made.
                Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelLoading");

                Singleton<PurchaseSystem>.Ref.BuyProductID(Singleton<TableSystem>.Ref.MineralTable[m_iMineralId].ProductId);
            });
    }
}
