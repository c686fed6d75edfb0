/*
 * Shows one gold pack from the gold table and runs its purchase. When the button is pressed,
 * minerals are compared with the pack cost. A message panel then either offers the trade or points
 * the player to the mineral store.
 */
using UnityEngine;

public class ItemGold : ItemBase
{
    public UISprite m_rIcon;
    public UILabel m_rCost;
    public UILabel m_rCount;

    private int m_iGoldId = -1;

    public void SetParam(int iGoldId)
    {
        m_iGoldId = iGoldId;
        m_rIcon.spriteName = Singleton<TableSystem>.Ref.GoldTable[m_iGoldId].Name;
        m_rIcon.MakePixelPerfect();
        // Cost and Count use N0 grouping, e.g. 12000 becomes 12,000 under a comma-grouping
        // culture. The formatted count text is reused in the purchase message.
        m_rCost.text = Singleton<TableSystem>.Ref.GoldTable[m_iGoldId].Cost.ToString("N0");
        m_rCount.text = Singleton<TableSystem>.Ref.GoldTable[m_iGoldId].Count.ToString("N0");
    }
    public void OnPurchase()
    {
        GameObject rMessage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");

        if (Singleton<UserData>.Ref.Mineral >= Singleton<TableSystem>.Ref.GoldTable[m_iGoldId].Cost)
        {
            rMessage.GetComponent<PanelMessage>().SetParam(
                string.Format(ScriptHelper.GetLocalizeById((int)STATIC_TBL_ID.MESSAGE_GOLD_PURCHASE_MSG), m_rCount.text),
                delegate()
                {
                    // The delegate applies the trade with Cost and Count read from the table at
                    // that moment, taking minerals and adding gold.
                    Singleton<UserData>.Ref.Mineral -= Singleton<TableSystem>.Ref.GoldTable[m_iGoldId].Cost;
                    Singleton<UserData>.Ref.Gold += Singleton<TableSystem>.Ref.GoldTable[m_iGoldId].Count;
                    Singleton<UserData>.Ref.Dirty = true;

                    Singleton<SoundSystem>.Ref.PlaySfx((int)STATIC_TBL_ID.SOUND_GOLD);
                });
        }
        else
        {
            rMessage.GetComponent<PanelMessage>().SetParam(
                ScriptHelper.GetLocalizeById((int)STATIC_TBL_ID.MESSAGE_MINERAL_NOT_ENOUGH),
                delegate()
                {
                    GameObject rStore = Singleton<PanelPool>.Ref.Get(typeof(PanelStore).Name);
                    rStore.GetComponent<PanelStore>().SetParam(PanelStore.Mineral);
                });
        }
    }
}
