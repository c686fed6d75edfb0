/*
 * Shows one token pack priced in minerals and sells it through a message panel. A purchase raises
 * the user's token count up to Constant.TOKEN_COUNT; if minerals fall short, the panel opens the
 * mineral store instead.
 */
using UnityEngine;

public class ItemToken : ItemBase
{
    public UISprite m_rIcon;
    public UILabel m_rCost;
    public UILabel m_rCount;

    private int m_iTokenId = -1;

    public void SetParam(int iTokenId)
    {
        m_iTokenId = iTokenId;
        m_rIcon.spriteName = Singleton<TableSystem>.Ref.TokenTable[m_iTokenId].Name;
        m_rIcon.MakePixelPerfect();
        m_rCost.text = Singleton<TableSystem>.Ref.TokenTable[m_iTokenId].Cost.ToString("N0");
        m_rCount.text = Singleton<TableSystem>.Ref.TokenTable[m_iTokenId].Count.ToString("N0");
    }
    public void OnPurchase()
    {
        GameObject rMessage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");

        // Minerals are compared with the pack cost before the message opens.
        if (Singleton<UserData>.Ref.Mineral >= Singleton<TableSystem>.Ref.TokenTable[m_iTokenId].Cost)
        {
            rMessage.GetComponent<PanelMessage>().SetParam(
                string.Format(ScriptHelper.GetLocalizeById((int)STATIC_TBL_ID.MESSAGE_TOKEN_PURCHASE_MSG), m_rCount.text),
                delegate()
                {
                    Singleton<UserData>.Ref.Mineral -= Singleton<TableSystem>.Ref.TokenTable[m_iTokenId].Cost;
                    // Clamp caps the new total at Constant.TOKEN_COUNT while the full cost is
                    // still taken, so tokens past the cap are not kept. E.g. with a cap of 5,
                    // holding 4 and buying 3 leaves 5.
                    Singleton<UserData>.Ref.Token = Mathf.Clamp(Singleton<UserData>.Ref.Token + Singleton<TableSystem>.Ref.TokenTable[m_iTokenId].Count, 0, Constant.TOKEN_COUNT);
                    Singleton<UserData>.Ref.Dirty = true;

                    Singleton<SoundSystem>.Ref.PlaySfx((int)STATIC_TBL_ID.SOUND_USE_STONE);
                });
        }
        else
        {
            rMessage.GetComponent<PanelMessage>().SetParam(
                ScriptHelper.GetLocalizeById((int)STATIC_TBL_ID.MESSAGE_MINERAL_NOT_ENOUGH),
                delegate()
                {
                    // The literal key equals the typeof(PanelStore).Name used by the other items.
                    GameObject rStore = Singleton<PanelPool>.Ref.Get("PanelStore");
                    rStore.GetComponent<PanelStore>().SetParam(PanelStore.Mineral);
                });
        }
    }
}
