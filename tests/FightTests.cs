/*
 * Starts fights from the lobby and drives them with Game.Run input scripts or direct component
 * messages, checking animations, HP, Fp, NPC conditions and round verdicts. Fight returns a list
 * recording, in order, each animation the player's animator dispatches once the fight is on, and
 * tests clear it between scripts. Hit skips movement by placing both actors, forcing the target's
 * animation and calling CompCombat.OnHit itself, and Condition reads each behaviour check back
 * from the Blackboard.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static CompParam.ParamType;

public class FightTests
{
    static Actor P => ActorData.Ref.Player;
    static Actor T => ActorData.Ref.Target;
    static string Anim(Actor rActor) => rActor.GetComponent<CompAnimator>(CompType.eAnimator).AnimName;
    static float Param(Actor rActor, CompParam.ParamType e) => rActor.GetComponent<CompParam>(CompType.eParam).GetParamValue(e);
    static void Send(string strMessage, Actor rActor, object rParam = null) => Singleton<MessageSystem>.Ref.SendMessage(strMessage, rActor.Id, rActor.Id, rParam);

    /// <summary>
    /// iToken defaults to 1 so a mode that costs a token can start. Animations dispatched before
    /// the fight begins are not recorded.
    /// </summary>
    static List<string> Fight(string strMode, int iToken = 1)
    {
        Game.Lobby("A");
        Singleton<UserData>.Ref.Token = iToken;
        Game.Run($"tap Start\nwait 2\ntap {strMode}\nwait 2\ntap Robot0\ntap Ready\nwait 6");
        Assert.Equal(RoundType.eFight, Singleton<RoundData>.Ref.Round);
        var rAnims = new List<string>();
        P.GetComponent<CompAnimator>(CompType.eAnimator).OnDispatch += s => rAnims.Add(s);
        return rAnims;
    }

    static void Until(RoundType eRound)
    {
        for (int i = 0; i < 600 && Singleton<RoundData>.Ref.Round != eRound; ++i) Game.Run("wait 0.25");
        Assert.Equal(eRound, Singleton<RoundData>.Ref.Round);
    }

    [Fact]
    public void ChallengeFightCombosProjectileAndNpcAttacks()
    {
        List<string> rAnims = Fight("Challenge");
        var rNpcAnims = new List<string>();
        T.GetComponent<CompAnimator>(CompType.eAnimator).OnDispatch += s => rNpcAnims.Add(s);
        Assert.Contains("TimeFont9", Game.Screen("PanelTimer"));
        bool bCombo = false;
        for (int i = 0; i < 10; ++i)
        {
            Game.Run("stick Right\nwait 0.4\nstick None\ntap A\nwait 0.15\ntap A\nwait 0.2\ntap A\nwait 0.3");
            bCombo |= Game.Screen("PanelPlayer").Contains("Combo(Clone)");
        }
        Assert.True(bCombo);
        Assert.Contains("Attack_A_02", rAnims);
        Assert.True(P.GetComponent<CompScore>(CompType.eScore).TotalScore > 0);
        Assert.Contains(rNpcAnims, s => s.StartsWith("Attack_"));
        // No Fp is added in this fight, unlike in ComboTreeChainsKeysAndTheProjectileNeedsFury, so
        // the Fp gathered in the ten passes is what lets the Hadoken play.
        Game.Run("wait 1\nstick Down\nstick RightDown\nstick Right\ntap S");
        Assert.Equal("Hadoken", rAnims[^1]);
        // Cleared so only the target's reactions in the next 0.35 seconds count, and these must
        // come from the projectile.
        rNpcAnims.Clear();
        Game.Run("stick None\nwait 0.35");
        string strScreen = Game.Screen();
        Assert.Contains(rNpcAnims, s => s == "Reaction_Hit_02" || s == "Reaction_Block_02");
        Assert.Matches("PanelPlayer\n  Score  text=\"[0-9,]+\"\n  Hp  value=[0-9.]+\n  Fp  value=[0-9.]+", strScreen);
        Assert.Matches("PanelTarget\n  Score  text=\"[0-9,]*\"\n  Hp  value=0\\.[0-9]+\n  Fp  value=[0-9.]+", strScreen);
        Assert.Matches("Digit0  spriteName=TimeFont[0-9]\n  Digit1  spriteName=TimeFont[0-9]", strScreen);
    }

    [Fact]
    public void TrainingNeedsNoTokenHasNoTimerAnIdleNpcNoAutoBlockAndExitsFree()
    {
        Fight("Training", 0);
        Assert.Contains("TimeInfinite", Game.Screen("PanelTimer"));
        Assert.DoesNotContain("Digit", Game.Screen("PanelTimer"));
        // After five seconds the Training NPC is still in Idle and the player is unhurt.
        Game.Run("wait 5");
        Assert.Equal("Idle", Anim(T));
        Assert.Equal(1000, Param(P, eHp));
        Game.Run("stick Right\nwait 1\nstick None");
        Assert.Equal((P.transform.position.x + T.transform.position.x) / 2, Camera.main.transform.position.x, 2);
        Game.Run("tap A\nwait 0.15");
        Assert.Equal("Reaction_Hit_00", Anim(T));
        Assert.Equal(960, Param(T, eHp));
        Game.Run("pause\ntap Exit\nwait 3");
        // Exiting Training through pause spends nothing: tokens stay 0 and Start is enabled.
        Assert.Equal(0, Singleton<UserData>.Ref.Token);
        Assert.Contains("Start  isEnabled=true", Game.Screen("PanelMenu"));
    }

    [Fact]
    public void ComboTreeChainsKeysAndTheProjectileNeedsFury()
    {
        List<string> rAnims = Fight("Training");
        // Each tap comes soon enough after the last that the chain runs A_00, A_01, A_02 into B_00
        // and ends in Idle.
        Game.Run("tap A\nwait 0.1\ntap A\nwait 0.2\ntap A\nwait 0.25\ntap B\nwait 1.5");
        Assert.Equal(new[] { "Attack_A_00", "Attack_A_01", "Attack_A_02", "Attack_B_00", "Idle" }, rAnims);
        rAnims.Clear();
        // A, A, B branches to Attack_A_B; Up jumps, so A gives Attack_Jump_A; Down sits, and
        // releasing the stick before A stands back up for Attack_A_00.
        Game.Run("tap A\nwait 0.1\ntap A\nwait 0.1\ntap B\nwait 1.5\nstick Up\nwait 0.2\ntap A\nwait 1.5\nstick Down\nstick None\ntap A\nwait 1");
        Assert.Equal(new[] { "Attack_A_00", "Attack_A_01", "Attack_A_B", "Idle", "Jump", "Attack_Jump_A", "Landing_Jump", "Idle", "Idle_Sit", "Idle", "Attack_A_00", "Idle" }, rAnims);
        rAnims.Clear();
        Game.Run("tap A\nwait 0.05\nstick Right\nstick None\ntap A\nwait 1.5");
        Assert.Equal(new[] { "Attack_A_00", "Attack_A_01", "Idle" }, rAnims);
        rAnims.Clear();
        const string strHadoken = "stick Down\nstick RightDown\nstick Right\ntap S";
        Game.Run(strHadoken + "\nstick None\nwait 1.5");
        Assert.DoesNotContain("Hadoken", rAnims);
        // 100 Fp makes the same motion play the Hadoken, which then uses up all of it.
        Send("CompParam.Add", P, new object[] { eFp, 100f });
        Game.Run(strHadoken);
        Assert.Equal("Hadoken", rAnims[^1]);
        Assert.Equal(0, Param(P, eFp));
    }

    static string Hit(string strAnim, string strTargetAnim, float fDist = 1f)
    {
        Game.Run("wait 1");
        P.transform.position = new Vector3(0.5f, 0f, 0f);
        T.transform.position = new Vector3(0.5f + fDist, 0f, 0f);
        // A positive distance gets 0.05 seconds of frames first; the returned name is the reaction
        // OnHit chose, or the forced animation when the hit had no effect.
        if (fDist > 0) { Game.Run("wait 0.05"); }
        Send("CompAnimator.CrossFade", T, strTargetAnim);
        P.GetComponent<CompCombat>(CompType.eCombat).OnHit(new AnimationEvent { stringParameter = strAnim, intParameter = 0 });
        return Anim(T);
    }

    [Fact]
    public void HitsAreJudgedByRangeFacingStanceAndBlock()
    {
        Fight("Training");
        // 2 units off is out of reach, and -1 puts the target behind the player at x=-0.5; neither
        // hit changes Idle.
        Assert.Equal("Idle", Hit("Attack_A_00", "Idle", 2f));
        Assert.Equal("Idle", Hit("Attack_A_00", "Idle", -1f));
        Assert.Equal("Reaction_Hit_00", Hit("Attack_A_00", "Idle"));
        Assert.Equal(960, Param(T, eHp));
        Assert.Equal("Idle_Sit", Hit("Attack_Sit_A", "Idle_Sit"));
        Assert.Equal("Reaction_Sit_00", Hit("Attack_A_00", "Idle_Sit"));
        Assert.Equal("Reaction_Block_Sit_00", Hit("Attack_A_00", "Block_Sit"));
        Assert.Equal("Reaction_Sit_01", Hit("Attack_Jump_A", "Block_Sit"));
        Assert.Equal("Reaction_Block_00", Hit("Attack_A_00", "Block"));
        Assert.Equal("Reaction_Trip", Hit("Attack_Sit_B", "Block"));
        float fHp = Param(T, eHp);
        // With AutoBlock an idle target blocks A_00 at no HP cost, but Attack_Sit_A still hits it.
        Singleton<RoundData>.Ref.AutoBlock = true;
        Assert.Equal("Reaction_Block_00", Hit("Attack_A_00", "Idle"));
        Assert.Equal(fHp, Param(T, eHp));
        Assert.Equal("Reaction_Hit_00", Hit("Attack_Sit_A", "Idle"));
        // When the current animation already is the chosen reaction, _00 is appended; the air case
        // gives Reaction_Air_00 for eHit2 from Idle.
        Assert.Equal("Reaction_Hit_00_00", CombatHelper.Reaction(ActionType.eHit0, ReactionType.eStand, "Reaction_Hit_00", false));
        Assert.Equal("Reaction_Air_00", CombatHelper.Reaction(ActionType.eHit2, ReactionType.eAir, "Idle", false));
        Assert.Equal("Reaction_Block_Sit_00_00", CombatHelper.Reaction(ActionType.eHit0, ReactionType.eSit, "Reaction_Block_Sit_00", true));
    }

    static bool Condition(string strMessage, params string[] strParams)
    {
        Send("CompBehavior." + strMessage, T, strParams);
        return Singleton<Blackboard>.Ref.GetVar("Condition").BVal;
    }

    [Fact]
    public void BehaviourConditionsAndTheTreeDriveTheNpc()
    {
        Fight("Training");
        Assert.False(Condition("Condition_Range", "2.5", "2"));
        // Only the first argument changes, from 2.5 to 3.5 with 2 as the second, and that turns
        // the range check true.
        Assert.True(Condition("Condition_Range", "3.5", "2"));
        Assert.False(Condition("Condition_Param", "eFp", "50"));
        Send("CompParam.Add", T, new object[] { eFp, 60f });
        Assert.True(Condition("Condition_Param", "eFp", "50"));
        Assert.True(Condition("Condition_AnimName", "Block", "Idle"));
        Assert.False(Condition("Condition_TargetState", "eAction"));
        Game.Run("tap A");
        Assert.True(Condition("Condition_TargetState", "eAction"));
        Assert.True(Condition("Condition_Prob", "1", "0", "100"));
        Assert.True(Condition("Condition_Chance", "1"));
        Game.Run("wait 1");
        Singleton<Blackboard>.Ref.SetVar("Hadoken", true);
        Send("CompBehavior.Behave", T);
        Assert.Equal("Idle", Anim(T));
        Singleton<RoundData>.Ref.NpcBehave = true;
        Singleton<Blackboard>.Ref.SetVar("Hadoken", true);
        Send("CompBehavior.Behave", T);
        // With NpcBehave on, the target answers the Hadoken flag by blocking or jumping back, and
        // the flag is cleared.
        Assert.Contains(Anim(T), new[] { "Block", "Jump_Backward" });
        Assert.False(Singleton<Blackboard>.Ref.GetVar("Hadoken").BVal);
    }

    /// <summary>
    /// Waits for the next round's fight, where the target is back at 1000 HP, then stops the NPC
    /// and applies the damage; a target left standing has the clock set to 0, so the round ends on
    /// time within 1.1 seconds.
    /// </summary>
    static void Verdict(string strJudge, float fPlayerDamage, float fTargetDamage)
    {
        Until(RoundType.eFight);
        Assert.Equal(1000, Param(T, eHp));
        Singleton<RoundData>.Ref.NpcBehave = false;
        Send("CompParam.Sub", P, new object[] { eHp, fPlayerDamage });
        Send("CompParam.Sub", T, new object[] { eHp, fTargetDamage });
        if (fTargetDamage < 1000) { Singleton<RoundData>.Ref.TimeCount = 0; }
        Game.Run("wait 1.1");
        Assert.Equal(RoundType.eOver, Singleton<RoundData>.Ref.Round);
        Assert.Contains("spriteName=" + strJudge, Game.Screen("Over(Clone)"));
    }

    [Fact]
    public void RoundVerdictsFollowHpTimeAndWins()
    {
        Fight("Challenge");
        // First match: Perfect when the player takes no damage, TimeOver gives the target a round,
        // and a second player win ends the match as YouWin.
        Verdict("Perfect", 0, 1000);
        Verdict("TimeOver", 100, 0);
        Assert.Contains("Win1  value=true", Game.Screen("PanelTarget"));
        Verdict("YouWin", 100, 1000);
        Fight("Challenge");
        // Second match: with the player hurt, a knockout shows KO rather than Perfect, and a draw
        // on time counts a win for both, leaving each at 2.
        Verdict("KO", 100, 1000);
        Verdict("TimeOver", 100, 0);
        Verdict("Draw", 0, 0);
        Assert.Equal(2, P.GetComponent<CompActor>(CompType.eActor).WinCount);
        Assert.Equal(2, T.GetComponent<CompActor>(CompType.eActor).WinCount);
    }
}
