/*
 * Plays whole matches from the lobby, decides each round by message instead of input and reads the
 * outcome from the data singletons and screen dumps. Fight taps through the menus to eFight, Ko
 * empties an actor's HP and waits for eOver, and Until drives Engine.Frame until its condition
 * holds, so each step waits on game state rather than on a fixed time.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Match end, progression and rewards: rounds are decided with the game's own
/// "CompParam.Sub" (a knockout) and "CompScore.Add" messages.
/// </summary>
public class EndingTests
{
    static RoundData Round => Singleton<RoundData>.Ref;
    static ActorData Actors => Singleton<ActorData>.Ref;
    static UserData User => Singleton<UserData>.Ref;

    /// <summary>
    /// fMax is seconds at 60 frames each, so the default allows 3600 Engine.Frame calls; when they
    /// run out before rDone holds, the assert fails and names the current round.
    /// </summary>
    static void Until(Func<bool> rDone, float fMax = 60f)
    {
        for (int i = (int)(fMax * 60); !rDone(); i--)
        {
            Assert.True(i > 0, "timed out at round " + Round.Round);
            Engine.Frame();
        }
    }

    static void Until(RoundType eRound) => Until(() => Round.Round == eRound);

    static void Send(Actor rActor, string strMessage, object rParam) =>
        Singleton<MessageSystem>.Ref.SendMessage(strMessage, rActor.Id, rActor.Id, rParam);

    /// <summary>
    /// Knocks the actor out in the fight and waits for the verdict.
    /// </summary>
    static void Ko(Actor rActor)
    {
        // 1000 is the full HP that FightTests finds on a fresh actor, so one subtraction knocks
        // the actor out.
        Send(rActor, "CompParam.Sub", new object[] { CompParam.ParamType.eHp, 1000f });
        Until(RoundType.eOver);
    }

    static void Fight(string strMode, string strName = null)
    {
        if (strName != null) { Game.Lobby(strName); }
        Game.Run($"tap Start\nwait 2\ntap {strMode}\nwait 2\ntap Robot0\ntap Ready");
        Until(RoundType.eFight);
    }

    static int Wins(Actor rActor) => rActor.GetComponent<CompActor>(CompType.eActor).WinCount;

    static void Lobby()
    {
        Until(() => SceneManager.GetActiveScene().name == "Lobby");
        Game.Run("wait 1");
    }

    [Fact]
    public void ChallengeAdvancesOnTwoWinsEndsOnTwoLossesPaysGoldFromScoreAndKeepsTheBest()
    {
        Fight("Challenge", "Cleo");
        // Kept for the restart at the end, which must read the same saved data.
        string strPrefs = Application.persistentDataPath;
        // Six adds of 205 make the 1,230 score shown below, which pays 12 gold.
        for (int i = 0; i < 6; i++) { Send(Actors.Player, "CompScore.Add", 205f); }
        Ko(Actors.Target);
        Until(RoundType.eFight);
        Ko(Actors.Target);
        Until(RoundType.eFight);
        // Two wins move to stage 1 with the next opponent, Actor01, and reset both win counts.
        Assert.Equal(1, Round.StageCount);
        Assert.Equal("Actor01(Clone)", Actors.Target.name);
        Assert.Equal(0, Wins(Actors.Player) + Wins(Actors.Target));
        Assert.Contains("Win1  value=false", Game.Screen("PanelPlayer"));

        Ko(Actors.Player);
        Until(RoundType.eFight);
        Ko(Actors.Player);
        Assert.Contains("YouLose", Game.Screen("Over(Clone)"));
        Until(RoundType.eResult);
        Assert.Matches("Score  text=\"1,230\"\\s+Reward  text=\"12\"", Game.Screen("Result(Clone)"));
        Assert.Equal(12, User.Gold);
        // One token per Challenge match: 27 after this one, 26 after the next.
        Assert.Equal(27, User.Token);
        Assert.Equal(1230, Singleton<ScoreData>.Ref.Challenge);
        Lobby();
        Assert.Matches("Token  text=\"27/28\"[^\n]*\n\\s+Gold  text=\"12\"", Game.Screen("PanelCoin"));

        // A lower score keeps the best; the server holds it for the next start.
        Fight("Challenge");
        Ko(Actors.Player);
        Until(RoundType.eFight);
        Ko(Actors.Player);
        Until(RoundType.eResult);
        Assert.Equal(26, User.Token);
        Lobby();
        // Restarting on the saved folder and waiting for ScoreData.Loaded shows 1230 still held,
        // not the second match's lower score.
        Game.Start(strPrefs);
        Until(() => Singleton<ScoreData>.Ref.Loaded);
        Assert.Equal(1230, Singleton<ScoreData>.Ref.Challenge);
    }

    [Fact]
    public void TimeattackSwapsTheOpponentEveryRoundCarriesTimeAndEndsOnALoss()
    {
        Game.Lobby("Tim");
        Game.Run("tap Start\nwait 2\ntap Timeattack\nwait 2\ntap Robot0\ntap Ready");
        Until(RoundType.eRound);
        Assert.Contains("Digit  spriteName=RoundFont1", Game.Screen("Round(Clone)"));
        Assert.Equal(0, Round.StageCount);
        Assert.Equal("Actor00(Clone)", Actors.Target.name);
        Until(RoundType.eFight);
        foreach (int iLeft in new[] { 30, 85 })
        {
            int iStage = Round.StageCount;
            Round.TimeCount = iLeft;
            Ko(Actors.Target);
            Assert.Contains("YouWin", Game.Screen("Over(Clone)"));
            // Read at the win, before the next round starts: 30 left carries 50, and 85 left gives
            // 105, capped at 99.
            int iCarried = Math.Min(Round.TimeCount + 20, 99);
            Until(RoundType.eReady);
            Assert.Equal(iStage + 1, Round.StageCount);
            Assert.Equal($"Actor0{iStage + 1}(Clone)", Actors.Target.name);
            Assert.Equal(iCarried, Round.TimeCount);
            Until(RoundType.eFight);
        }

        Ko(Actors.Player);
        Until(RoundType.eResult);
        Assert.Equal(3, Singleton<ScoreData>.Ref.Timeattack);
        Assert.Equal(27, User.Token);
    }

    [Fact]
    public void LanVersusEndsOnTwoWinsWithoutSwappingAndAWinPaysTenGold()
    {
        Fight("Challenge", "Vera");
        // Switched to versus after the fight began, so the rest of the match follows versus rules
        // though it was entered as Challenge.
        Round.Mode = ModeType.eVersus;
        Send(Actors.Player, "CompScore.Add", 250f);
        Ko(Actors.Target);
        Until(RoundType.eFight);
        Ko(Actors.Target);
        Until(RoundType.eResult);
        Assert.Equal("Actor00(Clone)", Actors.Target.name);
        Assert.Equal(0, Round.StageCount);
        // The 250 points pay the 2 and the match win pays the 10.
        Assert.Equal(2 + 10, User.Gold);
        Assert.Equal(27, User.Token);
        Assert.Equal(1, Singleton<ScoreData>.Ref.Versus);
    }
}
