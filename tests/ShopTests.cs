using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Taps OK on the message panel by its path, so OK buttons on other open panels are not hit.
    /// </summary>
    const string OK = "tap PanelMessage(Clone)/OK";
    static UserData User => Singleton<UserData>.Ref;
    static string Message => Game.Screen("PanelMessage(Clone)");
    /// <summary>
    /// Comma-joined clip names of every AudioSource that is playing, or an empty string when
    /// nothing plays.
    /// </summary>
    static string Playing => string.Join(",", Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));

    [Fact]
    public void UpgradeSpendsGoldRunsTheGachaAndSavesTheLevel()
    {
        Game.Lobby("Ann");
        string strPrefs = Application.persistentDataPath;
        User.Gold = 100;
        // At level 0 the chance reads 100% and Reset stays off and disabled, and confirming the
        // upgrade costs 10 gold, taking 100 down to 90.
        Game.Run("tap Upgrade\nwait 1\ntap LevelUp\ntap Reset");
        Assert.Contains("text=\"[56B70E]100%[-]\"", Game.Screen("PanelItemUpgrade(Clone)"));
        Assert.Contains("Reset  isEnabled=false | value=false", Game.Screen("PanelItemUpgrade(Clone)"));
        Game.Run("tap PanelItemUpgrade(Clone)/OK\nwait 1");
        Assert.Equal(90, User.Gold);
        Assert.Contains("spriteName=Upgrade", Game.Screen("Upgrade(Clone)"));
        // After the 4.5-second gacha effect the item shows +2, because the label is the level plus
        // one; the level saved as 1 survives a restart from the same prefs folder.
        Game.Run("wait 4.5");
        Assert.Contains("spriteName=Success", Game.Screen("Success(Clone)"));
        Assert.Contains("text=\"+2\"", Game.Screen("ItemUpgrade(Clone)"));
        Assert.Contains("text=\"90\"", Game.Screen("PanelCoin/Gold"));

        Game.Start(strPrefs);
        Game.Run("wait 1\ntap Start\nwait 3");
        Assert.Equal(1, User.UpgradeLevel[0]);
    }

    [Fact]
    public void GachaFailureDropsAndResetsUnlessProtected()
    {
        Game.Lobby("Ben");
        User.Gold = 1000;
        User.Mineral = 100;
        User.UpgradeLevel[0] = 11;
        // Every upgrade rate is set to 0, so every gacha attempt below fails.
        foreach (UpgradeRecord rRecord in Singleton<TableSystem>.Ref.UpgradeTable.Values) { rRecord.Rate = 0; }
        Game.Run("tap Upgrade\nwait 1\ntap LevelUp");
        Assert.Contains("text=\"[E53214]Very Low[-]\"", Game.Screen("PanelItemUpgrade(Clone)"));
        // With Drop and Reset both taken at level 11, the two protections cost 17 + 34 minerals,
        // taking 100 down to 49, and the level stays 11.
        Game.Run("tap Drop\ntap Reset\ntap PanelItemUpgrade(Clone)/OK\nwait 6");
        Assert.Equal(new[] { 11, 100 - 17 - 34 }, new[] { User.UpgradeLevel[0], User.Mineral });
        // With only Reset taken, the failure drops the level by one, from 11 to 10.
        Game.Run("tap LevelUp\ntap Reset\ntap PanelItemUpgrade(Clone)/OK\nwait 6");
        Assert.Equal(10, User.UpgradeLevel[0]);
        // +11 is the first level that resets: its record, not the one below, decides.
        Game.Run("tap LevelUp\ntap PanelItemUpgrade(Clone)/OK\nwait 6");
        Assert.Equal(0, User.UpgradeLevel[0]);
        Assert.Contains("text=\"+1\"", Game.Screen("ItemUpgrade(Clone)"));
        // Gold fell by 120, 120 and 110 over the three attempts at levels 11, 11 and 10.
        Assert.Equal(1000 - 120 - 120 - 110, User.Gold);
    }

    [Fact]
    public void UpgradeWithoutEnoughGoldOrMineralsOpensTheStoreOnThatTab()
    {
        Game.Lobby("Cat");
        // At level 6 item 1 costs more gold than a new account holds, so the message opens the
        // store on the gold tab and closes the upgrade panel.
        User.UpgradeLevel[1] = 6;
        Game.Run("tap Upgrade\nwait 1\ntap LevelUp");
        Assert.Contains("Not enough gold", Message);
        Game.Run(OK + "\nwait 1");
        Assert.Contains("value=true", Game.Screen("GoldTab"));
        Assert.Null(GameObject.Find("PanelUpgrade(Clone)"));

        User.Gold = 1000;
        // With 1000 gold the Drop protection asks for minerals the account lacks; the refused
        // attempt leaves the gold and the level unchanged.
        Game.Run("tap PanelStore(Clone)/Close\ntap Upgrade\nwait 1\ntap LevelUp 2\ntap Drop\ntap PanelItemUpgrade(Clone)/OK");
        Assert.Contains("Not enough minerals", Message);
        Game.Run(OK + "\nwait 1");
        Assert.Contains("value=true", Game.Screen("MineralTab"));
        Assert.Equal(new[] { 1000, 6 }, new[] { User.Gold, User.UpgradeLevel[1] });
    }

    [Fact]
    public void StoreSellsTokensGoldAndSuperCombosAndAMineralPackIsUnpaid()
    {
        Game.Lobby("Dan");
        User.Mineral = 100;
        User.Token = 20;
        User.Gold = 300;
        // The super combo costs all 300 gold and unlocks robot 1, after which its buy button is
        // disabled.
        Game.Run("tap Store\nwait 1\ntap BuySuperCombo");
        Assert.Contains("Unlock this robot?", Message);
        Game.Run(OK);
        Assert.Equal(new[] { 0, 1 }, new[] { User.Gold, User.SuperCombo[1] });
        Assert.Contains("isEnabled=false", Game.Screen("SuperComboList/Grid/ItemSuperCombo(Clone)/BuySuperCombo"));
        Game.Run("tap TokenTab\ntap BuyToken");
        Assert.Contains("Buy 5 tokens?", Message);
        Game.Run(OK + "\ntap GoldTab\ntap BuyGold");
        Assert.Contains("Buy 100 gold?", Message);
        Game.Run(OK + "\nwait 1");
        // Tokens and gold together cost 20 minerals: minerals go from 100 to 80, tokens from 20 to
        // 25 and gold from 0 to 100.
        Assert.Equal(new[] { 80, 25, 100 }, new[] { User.Mineral, User.Token, User.Gold });
        Assert.Contains("text=\"25/28\"", Game.Screen("PanelCoin"));

        // StandInStore.Paid is not set here, so the mineral pack is declined: the loading panel
        // closes, the failure reason is shown and minerals stay at 80.
        Game.Run("tap MineralTab\ntap BuyMineral");
        Assert.Contains("Buy 100 minerals?", Message);
        Game.Run(OK + "\nwait 1");
        Assert.Null(GameObject.Find("PanelLoading(Clone)"));
        Assert.Contains("The purchase failed: PaymentDeclined", Message);
        Assert.Equal(80, User.Mineral);
    }

    [Fact]
    public void StoreWithoutEnoughCurrencyOpensTheRightTab()
    {
        Game.Lobby("Eve");
        // A new account lacks gold for the super combo, so the store switches to the gold tab and
        // hides the super combo list; buying gold then lacks minerals and moves on to the mineral
        // tab.
        Game.Run("tap Store\nwait 1\ntap BuySuperCombo");
        Assert.Contains("Not enough gold", Message);
        Game.Run(OK);
        Assert.Contains("value=true", Game.Screen("GoldTab"));
        Assert.DoesNotContain("SuperComboList", Game.Screen("PanelStore(Clone)"));
        Game.Run("tap BuyGold\n" + OK);
        Assert.Contains("value=true", Game.Screen("MineralTab"));
        Game.Run("tap SuperComboTab\ntap BuySuperCombo 5\n" + OK);
        Assert.Contains("value=true", Game.Screen("MineralTab"));
        Game.Run("tap TokenTab\ntap BuyToken");
        Assert.Contains("Not enough minerals", Message);
        Game.Run(OK);
        Assert.Contains("value=true", Game.Screen("MineralTab"));
    }

    [Fact]
    public void PaidMineralPackIsCreditedThroughProcessPurchase()
    {
        Game.Lobby("Fay");
        // With Paid set, the purchase succeeds, the 100 minerals arrive through ProcessPurchase,
        // and the loading panel closes.
        StandInStore.Paid = true;
        Game.Run("tap Mineral\nwait 1\ntap BuyMineral\n" + OK + "\nwait 1");
        Assert.Contains("text=\"+100\"", Game.Screen("PanelMineral(Clone)"));
        Assert.Equal(100, User.Mineral);
        Assert.Null(GameObject.Find("PanelLoading(Clone)"));
    }

    [Fact]
    public void OptionsKeepSoundSwitchesRemoveAdsAndShowEachRobotsCombos()
    {
        Game.Lobby("Gus");
        // Background music plays in the lobby by default.
        Assert.Equal("MainLobby", Playing);
        Game.Run("tap Option\nwait 1\ntap Bgm");
        // Each switch is stored in PlayerPrefs with 1 meaning on, and the thumb sits at 83 when
        // off and -83 when on.
        Assert.Equal(0, PlayerPrefs.GetInt("Bgm", 1));
        Assert.Equal("", Playing);
        Assert.Equal(83f, GameObject.Find("Bgm/Thumb").transform.localPosition.x);
        Game.Run("tap Bgm\ntap Sfx");
        Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("Bgm", 1), PlayerPrefs.GetInt("Sfx", 1) });
        Assert.Equal(-83f, GameObject.Find("Bgm/Thumb").transform.localPosition.x);
        Assert.Null(GameObject.Find("Restore"));

        User.Mineral = 100;
        Game.Run("tap RemoveAds");
        Assert.Contains("Remove ads for 100 minerals?", Message);
        Game.Run(OK + "\ntap Combo3\nwait 1");
        // Removing ads spends all 100 minerals and sets RemoveAds to 1.
        Assert.Equal(new[] { 1, 0 }, new[] { User.RemoveAds, User.Mineral });
        Assert.Contains("Down, RightDown, Right, S: hadoken", Game.Screen("PanelCombo(Clone)"));
        Game.Run("tap Back\ntap PanelOption(Clone)/Close");
        // Closing options brings the lobby music back because Bgm was switched on again, while Sfx
        // is still off when options reopen.
        Assert.Equal("MainLobby", Playing);
        Game.Run("tap Option\nwait 1");
        Assert.Contains("value=false", Game.Screen("Sfx"));
        Assert.Contains("isEnabled=false", Game.Screen("RemoveAds"));
    }

    [Fact]
    public void RemoveAdsWithoutMineralsOpensTheStoreAndRestoreNeedsTheOldSaveFile()
    {
        Game.Lobby("Hal");
        // With no minerals, confirming ad removal closes options and opens the store on the
        // mineral tab.
        Game.Run("tap Option\nwait 1\ntap RemoveAds\n" + OK + "\nwait 1");
        Assert.Contains("value=true", Game.Screen("MineralTab"));
        Assert.Null(GameObject.Find("PanelOption(Clone)"));
        Assert.Equal(0, User.RemoveAds);

        // A game.cfg of this size is placed in the prefs folder. Restoring then credits 300
        // minerals, sets Restore to 1 and hides the Restore button on the next visit.
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "game.cfg"), new byte[216 + 16 * 3]);
        Game.Run("tap PanelStore(Clone)/Close\ntap Option\nwait 1\ntap RestorePurchase");
        Assert.Equal(new[] { 300, 1 }, new[] { User.Mineral, User.Restore });
        Assert.Contains("text=\"+300\"", Game.Screen("PanelMineral(Clone)"));
        Game.Run("tap Option\nwait 1");
        Assert.Null(GameObject.Find("Restore"));
    }
}
