/*
 * Shows one actor's super combo with its name and price, and sells it once. The buy button is
 * enabled only while the user's SuperCombo entry for that actor is 0 or less, and a purchase sets
 * it to 1. The price shows minerals when the table's Mineral is above 0, otherwise gold. Buying
 * needs both table amounts; otherwise the message panel sends the player to the matching store
 * tab.
 */
using UnityEngine;


public class ItemSuperCombo : ItemBase
{
    private const int SUPER_COMBO_COST = 300;
    public UISprite m_rActor;
    public UILabel m_rName;
    public UISprite m_rGold;
    public UISprite m_rMineral;
    public UILabel m_rCost;
    public UIButton m_rPurchase;

    private int m_iActorId = -1;

    public void SetParam(int iActorId)
    {
        m_iActorId = iActorId;
        m_rActor.spriteName = StringHelper.Plus("Actor", iActorId.ToString());
        m_rName.text = Singleton<TableSystem>.Ref.SuperComboTable[m_iActorId].Name;

        m_rPurchase.isEnabled = (Singleton<UserData>.Ref.SuperCombo[m_iActorId] <= 0);

        int iGold = Singleton<TableSystem>.Ref.SuperComboTable[m_iActorId].Gold;
        int iMineral = Singleton<TableSystem>.Ref.SuperComboTable[m_iActorId].Mineral;

        // Display picks one currency, so a record with both Gold and Mineral set shows only the
        // mineral price, while OnPurchase checks and charges both.
        if (iMineral > 0)
        {
            m_rGold.gameObject.SetActive(false);
            m_rMineral.gameObject.SetActive(true);
            m_rCost.text = iMineral.ToString("N0");
        }
        else
        {
            m_rGold.gameObject.SetActive(true);
            m_rMineral.gameObject.SetActive(false);
            m_rCost.text = iGold.ToString("N0");
        }
    }
    public void OnPurchase()
    {
        // The needed amounts are read when the button is pressed and captured by the delegates
        // below.
        int iNeedGold = Singleton<TableSystem>.Ref.SuperComboTable[m_iActorId].Gold;
        int iNeedMineral = Singleton<TableSystem>.Ref.SuperComboTable[m_iActorId].Mineral;

        GameObject rMessage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
        if (Singleton<UserData>.Ref.Gold >= iNeedGold && Singleton<UserData>.Ref.Mineral >= iNeedMineral)
        {
            rMessage.GetComponent<PanelMessage>().SetParam(
                ScriptHelper.GetLocalizeById((int)STATIC_TBL_ID.MESSAGE_SUPER_COMBO_PURCHASE_MSG),
                delegate()
                {
                    m_rPurchase.isEnabled = false;
                    Singleton<UserData>.Ref.Gold -= iNeedGold;
                    Singleton<UserData>.Ref.Mineral -= iNeedMineral;
                    Singleton<UserData>.Ref.SuperCombo[m_iActorId] = 1;
                    Singleton<UserData>.Ref.Dirty = true;

                    Singleton<SoundSystem>.Ref.PlaySfx((int)STATIC_TBL_ID.SOUND_BUY);
                });
        }
        else if (iNeedMineral > 0)
        {
            // When the check fails and the record costs minerals, the mineral store opens even if
            // gold is also short. E.g. Gold 500 and Mineral 0 with 300 gold held falls through to
            // the gold store branch.
            rMessage.GetComponent<PanelMessage>().SetParam(
                ScriptHelper.GetLocalizeById((int)STATIC_TBL_ID.MESSAGE_MINERAL_NOT_ENOUGH),
                delegate()
                {
                    GameObject rStore = Singleton<PanelPool>.Ref.Get(typeof(PanelStore).Name);
                    rStore.GetComponent<PanelStore>().SetParam(PanelStore.Mineral);
                });
        }
        else
        {
            rMessage.GetComponent<PanelMessage>().SetParam(
                ScriptHelper.GetLocalizeById((int)STATIC_TBL_ID.MESSAGE_GOLD_NOT_ENOUGH),
                delegate()
                {
                    GameObject rStore = Singleton<PanelPool>.Ref.Get(typeof(PanelStore).Name);
                    rStore.GetComponent<PanelStore>().SetParam(PanelStore.Gold);
                });
        }
    }
}
