/*
 * Drives one actor's entry in the upgrade list. SetParam shows the next level's power and gold
 * cost. OnUpgrade checks gold, opens PanelItemUpgrade to pick protection options and then checks
 * minerals. OnGacha plays the roll and applies its outcome through SetPower. m_iUpgradeLv always
 * holds the level being attempted, one above the level saved in UserData.UpgradeLevel, and
 * SetPower keeps both in step. A shortage opens a message whose OK leads to the store on the
 * matching currency tab.
 */
using UnityEngine;
using System.Collections;

public class ItemUpgrade : ItemBase
{
    public UISprite m_rIcon;
    public UILabel m_rLevel;
    public UILabel m_rPower;
    public UILabel m_rCost;
    public UIButton m_rUpgrade;

    /// <summary>
    /// Index into UserData.UpgradeLevel that SetPower writes back to.
    /// </summary>
    private int m_iActorId;
    /// <summary>
    /// Level being attempted. It is also the UpgradeTable row read for power, cost, rate and
    /// protection prices.
    /// </summary>
    private int m_iUpgradeLv;
    
    //=========================================================================================
	public void SetParam  (int iActorId, int iUpgradeLv)
    {
        m_iActorId      = iActorId;
        // Converts the saved level to the attempted one: saved 0 gives row 1, and saved
        // UPGRADE_LEVEL clamps to UPGRADE_LEVEL so the table lookup stays in range.
        m_iUpgradeLv    = Mathf.Clamp(iUpgradeLv + 1, 1, Constant.UPGRADE_LEVEL);
        
        m_rIcon.spriteName  = StringHelper.Plus("Actor", m_iActorId.ToString());
        m_rLevel.text       = StringHelper.Plus("+", m_iUpgradeLv.ToString());
        m_rPower.text       = StringHelper.Plus(TableSystem.Ref.UpgradeTable[m_iUpgradeLv].Power.ToString(), "%");
        m_rCost.text        = TableSystem.Ref.UpgradeTable[m_iUpgradeLv].Cost.ToString();
        // Compares the unclamped saved level, so a maxed actor still shows its top row but its
        // button is disabled.
        m_rUpgrade.isEnabled = iUpgradeLv < Constant.UPGRADE_LEVEL;
    }

    //=========================================================================================
    public void OnUpgrade()
    { 
        // Gold is checked before the option panel opens; minerals are checked only after options
        // are chosen, because their cost depends on them.
        if(UserData.Ref.Gold >= TableSystem.Ref.UpgradeTable[m_iUpgradeLv].Cost)
        {
            var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelItemUpgrade");
            rPanel.GetComponent<PanelItemUpgrade>().SetParam(m_iUpgradeLv, (bDrop, bInit)=>
            {
                var rUpgrade = TableSystem.Ref.UpgradeTable[m_iUpgradeLv];

                // Mineral cost is the sum of the selected protections; for example, Drop 3 and
                // Init 5 with both ticked costs 8.
                var iMineral = 0;
                if(bDrop == true) iMineral += rUpgrade.Drop;
                if(bInit == true) iMineral += rUpgrade.Init;

                if(UserData.Ref.Mineral >= iMineral)
                {
                    // The coroutine starts before the currencies are taken, but both deductions
                    // run in this same call, well before the roll resolves after its wait.
                    StartCoroutine(OnGacha(bDrop, bInit));
                
                    UserData.Ref.Gold -= rUpgrade.Cost;
                    UserData.Ref.Mineral -= iMineral;
                    UserData.Ref.Dirty = true;
                }
                else 
                {
                    var rMessage = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelMessage");
                    var strMessage = ScriptHelper.GetLocalizeById((int)STATIC_TBL_ID.MESSAGE_MINERAL_NOT_ENOUGH);
                    rMessage.GetComponent<PanelMessage>().SetParam(strMessage, ()=>
                    { 
                        var rStore = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelStore");
                            rStore.GetComponent<PanelStore>().SetParam(PanelStore.Mineral);
                    
                        // The upgrade panel is closed so the store takes its place.
                        PanelPool.Ref.Push(PanelPool.Ref.Get("PanelUpgrade"));
                    });                
                }
            });
        }
        else 
        {
            var rPanel   = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelMessage");
            var strMessage = ScriptHelper.GetLocalizeById((int)STATIC_TBL_ID.MESSAGE_GOLD_NOT_ENOUGH);
            rPanel.GetComponent<PanelMessage>().SetParam(strMessage, ()=>
            { 
                var rStore = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelStore");
                    rStore.GetComponent<PanelStore>().SetParam(PanelStore.Gold);
                
                PanelPool.Ref.Push(PanelPool.Ref.Get("PanelUpgrade"));
            });
        }
    }

    //=========================================================================================
    public IEnumerator OnGacha(bool bDrop, bool bInit)
    {
        PanelPool.Ref.Pop("Prefab/UI/Sfx/Upgrade");
        var rSound = SoundSystem.Ref.PlaySfx(2);        

        // The result is held back until the effect and sound have played for five seconds.
        yield return new WaitForSeconds(5.0f);
        SoundSystem.Ref.StopSfx(rSound);

        // A return of 0 from MathHelper.Prob for the row's Rate counts as success and advances one
        // level.
        if(MathHelper.Prob(TableSystem.Ref.UpgradeTable[m_iUpgradeLv].Rate) == 0)
        {
            PanelPool.Ref.Pop("Prefab/UI/Sfx/Success");

            SetPower(m_iUpgradeLv + 1);
            SoundSystem.Ref.PlaySfx(3);
        }
        else 
        {            
            // rUpgrade is read before any SetPower, so both checks below use the failed level's
            // row even after a drop changes m_iUpgradeLv.
            var rUpgrade = TableSystem.Ref.UpgradeTable[m_iUpgradeLv];
            // Without Drop protection the level falls by one. Without Init protection it resets to
            // 1, which saves 0; that check runs after the drop, so the reset wins.
            if(rUpgrade.Drop > 0 && bDrop == false) 
                SetPower(m_iUpgradeLv - 1);  
            
            if(rUpgrade.Init > 0 && bInit == false) 
                SetPower(1);            

            SoundSystem.Ref.PlaySfx(4);
        }
    }
    
    //=========================================================================================
    public void SetPower(int iUpgradeLv)
    {
        m_iUpgradeLv = iUpgradeLv;
        
        // Past the top level there is no row to show, so the labels keep their last values and
        // only the button changes.
        if(m_iUpgradeLv <= Constant.UPGRADE_LEVEL)
        {        
            m_rLevel.text = StringHelper.Plus("+", m_iUpgradeLv.ToString());
            m_rPower.text = StringHelper.Plus(TableSystem.Ref.UpgradeTable[m_iUpgradeLv].Power.ToString(), "%");
            m_rCost.text  = TableSystem.Ref.UpgradeTable[m_iUpgradeLv].Cost.ToString();
        }

        m_rUpgrade.isEnabled = m_iUpgradeLv <= Constant.UPGRADE_LEVEL;        
     
        // Stores the completed level, one below the attempted one, and marks the data for saving.
        UserData.Ref.UpgradeLevel[m_iActorId] = m_iUpgradeLv - 1;
        UserData.Ref.Dirty = true;       
    }
}
