/*
 * Starts the game at the Login scene with a fresh prefs folder and checks the sign-in screen: that
 * the tables load, which buttons appear, and that email sign-in is stored so a restart with the
 * same prefs folder signs in without input.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LoginTests
{
    [Fact]
    public void StartLoadsEveryTableAndOffersSignIn()
    {
        Game.Start();
        TableSystem rTables = Singleton<TableSystem>.Ref;
        Assert.Equal(10, rTables.ActorTable.Count);
        Assert.All(new System.Collections.ICollection[] { rTables.AnimTable, rTables.ComboTable, rTables.HitTable, rTables.BlockTable, rTables.BehaviorTable, rTables.HadokenTable, rTables.SfxTable, rTables.SuperComboTable, rTables.TokenTable, rTables.GoldTable, rTables.MineralTable, rTables.UpgradeTable, rTables.FriendTable, rTables.SoundTable, rTables.LocalizeTable }, t => Assert.NotEmpty(t));
        Assert.Equal(26, rTables.UpgradeTable.Count);
        Assert.Contains("Facebook", Game.Screen("PanelStart"));
        Assert.Contains("Email", Game.Screen("PanelStart"));
        // The panel's own name contains the word Start, so it is removed first; only then does the
        // check prove that no Start button is offered before sign-in.
        Assert.DoesNotContain("Start", Game.Screen("PanelStart").Replace("PanelStart", ""));
    }

    [Fact]
    public void EmailSignInNeedsEveryFieldThenEntersTheLobbyAndSignsInByItselfNextTime()
    {
        Game.Start();
        string strPrefs = Application.persistentDataPath;
        Game.Run("tap Email\ntype Address bob@example.com\ntype Password pw");
        // OK stays disabled until address, password and name have all been typed.
        Assert.Contains("isEnabled=false", Game.Screen("OK"));
        Game.Run("type Name Bob");
        Assert.Contains("isEnabled=true", Game.Screen("OK"));
        Game.Run("tap OK\nwait 1");
        Assert.Contains("Start", Game.Screen("PanelStart"));
        Assert.Equal("Bob", Singleton<UserData>.Ref.Name);
        Assert.Equal(28, Singleton<UserData>.Ref.Token);
        Game.Run("tap Start\nwait 3");
        Assert.Contains("text=\"Bob\"", Game.Screen("PanelProfile"));

        // Restarting with the kept prefs folder signs in by itself, and the stored Id joins the
        // address and the password with an underscore.
        Game.Start(strPrefs);
        Game.Run("wait 1");
        Assert.Contains("Start", Game.Screen("PanelStart"));
        Assert.Equal("bob@example.com_pw", Singleton<UserData>.Ref.Id);
    }
}
