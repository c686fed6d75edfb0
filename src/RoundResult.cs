/*
 * Round state that settles a finished game. It turns the player's total score into gold, spends a
 * play token, updates the mode's best record and marks user and score data dirty. It then shows
 * the result panel, whose callback ends the game through RpcExit only on the server side.
 */
using UnityEngine;

public class RoundResult : RoundBase
{
	// 1데미지당 획득 금액.
	private const int			GOLD_PER_DAMAGE	= 100;

	/// <summary>
	/// 초기화.
	/// </summary>
	public override void OnRoundInit()
	{
	}

	/// <summary>
	/// 진입.
	/// </summary>
	public override void OnRoundEnter()
	{
		// 캐릭터 설정.
		Actor				rPlayer				= Singleton<ActorData>.Ref.Player;
		Actor				rTarget				= Singleton<ActorData>.Ref.Target;
		if(rPlayer == null || rTarget == null)
		{
			return;
		}

		CompActor			rPlayerActor		= rPlayer.GetComponent<CompActor>(CompType.eActor);
		CompActor			rTargetActor		= rTarget.GetComponent<CompActor>(CompType.eActor);
		CompScore			rPlayerScore		= rPlayer.GetComponent<CompScore>(CompType.eScore);
		CompRound			rPlayerRound		= rPlayer.GetComponent<CompRound>(CompType.eRound);

		// 점수 획득.
		int					iTotalScore			= rPlayerScore.TotalScore;
		// Integer division drops the remainder, so a score of 2,550 gives 25 gold.
		int					iGetGold			= iTotalScore / GOLD_PER_DAMAGE;
		int					iToken				= Singleton<UserData>.Ref.Token;

		// 모드별 설정.
		switch(Singleton<RoundData>.Ref.Mode)
		{
		case ModeType.eChallenge:
			iToken--;
			if(iTotalScore > Singleton<ScoreData>.Ref.Challenge)
			{
				Singleton<ScoreData>.Ref.Challenge	= iTotalScore;
				Singleton<ScoreData>.Ref.Dirty		= true;
			}
			break;

		case ModeType.eTimeattack:
			iToken--;
			// StageCount + 1 is the same stage number that RoundRound displays.
			int				iStageCount			= Singleton<RoundData>.Ref.StageCount + 1;
			if(iStageCount > Singleton<ScoreData>.Ref.Timeattack)
			{
				Singleton<ScoreData>.Ref.Timeattack	= iStageCount;
				Singleton<ScoreData>.Ref.Dirty		= true;
			}
			break;

		case ModeType.eVersus:
			// Only an outright versus win, two wins against fewer than two, adds 10 gold and a
			// versus victory, and it costs a token only in LAN mode. Any other versus result costs
			// one token.
			if(rPlayerActor.WinCount >= 2 && rTargetActor.WinCount < 2)
			{
				iGetGold		+= 10;
				if(NetworkSystem.Ref.LanMode == true)
				{
					iToken--;
				}
				Singleton<ScoreData>.Ref.Versus++;
				Singleton<ScoreData>.Ref.Dirty		= true;
			}
			else
			{
				iToken--;
			}
			break;
		}
		Singleton<UserData>.Ref.Gold	= Singleton<UserData>.Ref.Gold + iGetGold;
		// The clamp keeps tokens between 0 and TOKEN_COUNT, so spending at zero leaves zero;
		// Training spends none.
		Singleton<UserData>.Ref.Token	= Mathf.Clamp(iToken, 0, Constant.TOKEN_COUNT);
		Singleton<UserData>.Ref.Dirty	= true;

		// 패널 설정.
		GameObject				rPanel		= Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/Result");
		SfxResult				rResult		= rPanel.GetComponent<SfxResult>();
		rResult.SetParam(iTotalScore, iGetGold, delegate()
		{
			if(rPlayer.isServer == true)
			{
				rPlayerRound.RpcExit();
			}
		});
	}

	/// <summary>
	/// 구동.
	/// </summary>
	public override void OnRoundUpdate()
	{
	}

	/// <summary>
	/// 퇴장.
	/// </summary>
	public override void OnRoundExit()
	{
	}
}
