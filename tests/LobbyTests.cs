using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void LobbyShowsCoinsNameRobotAndSavesChangedUserData()
    {
        Game.Lobby("Erin");
        string strPrefs = Application.persistentDataPath;
        // A new account starts with 28 of 28 tokens, shown as 28/28 in the coin panel.
        Assert.Contains("text=\"28/28\"", Game.Screen("PanelCoin"));
        Assert.Contains("text=\"Erin\"", Game.Screen("PanelProfile"));
        Assert.NotNull(GameObject.Find("LobbyActor07(Clone)"));
        // Gold is set directly and marked Dirty, and the one-second wait lets the game refresh the
        // Gold label and write UserData through EncryptPrefs. The next two asserts read both back.
        Singleton<UserData>.Ref.Gold = 500;
        Singleton<UserData>.Ref.Dirty = true;
        Game.Run("wait 1");
        Assert.Contains("text=\"500\"", Game.Screen("Gold"));
        Assert.Contains("\"m_iGold\":500", Singleton<EncryptPrefs>.Ref.GetString("UserData"));

        Game.Lobby("Erin");
        Assert.Equal(500, Singleton<UserData>.Ref.Gold);

        // Console output is captured around a Lobby reload with Admob.Show set, so the text
        // written for an interstitial can be checked; the old writer is put back before asserting.
        StringWriter rOut = new StringWriter();
        TextWriter rOld = Console.Out;
        Console.SetOut(rOut);
        Singleton<Admob>.Ref.Show = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Lobby");
        Game.Run("wait 1");
        Console.SetOut(rOld);
        Assert.Contains("interstitial", rOut.ToString());
    }

    [Fact]
    public void HelpOpensAndCloses()
    {
        Game.Lobby("Finn");
        Game.Run("tap Help\nwait 1");
        Assert.Contains("Close", Game.Screen("PanelHelp(Clone)"));
        Game.Run("tap Close\nwait 1");
        Assert.Null(GameObject.Find("PanelHelp(Clone)"));
    }

    [Fact]
    public void RankingsListTheScoresOfTwoAccountsInOrderWithTheOwnRank()
    {
        // Two accounts each save a challenge score. The higher score, 900001, must be listed
        // first, and the account still signed in sees itself at rank 2 with 900,000 printed with a
        // thousands separator.
        foreach (string strName in new[] { "Gail", "Hugo" })
        {
            Game.Lobby(strName);
            Singleton<ScoreData>.Ref.Challenge = strName == "Gail" ? 900001 : 900000;
            Singleton<ScoreData>.Ref.Dirty = true;
            Game.Run("wait 1");
        }
        Game.Run("tap Rankings\nwait 1\ntap Challenge\nwait 1");
        string strList = Game.Screen("ChallengeList");
        Assert.True(strList.IndexOf("Gail") < strList.IndexOf("Hugo"));
        Assert.Contains("text=\"2\"", Game.Screen("Mine"));
        Assert.Contains("text=\"900,000\"", Game.Screen("Mine"));
        Game.Run("tap Versus\nwait 1");
        Assert.DoesNotContain("ChallengeList", Game.Screen("PanelScore(Clone)"));
    }
}
