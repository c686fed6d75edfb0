/*
 * Round state shown when a round ends. On entry it awards the round by comparing the two actors'
 * HP, picks the judge sprite and sound, stops the timer and clears input. OnRoundUpdate then waits
 * until both actors are idle, plays the win or lose poses and chooses whether play continues
 * through eFadeOut or ends in eResult. m_bPose lets that update step run once per entry, and
 * OnRoundExit clears it. RoundFadeIn later reads the win counts raised here.
 */
using UnityEngine;

public class RoundOver : RoundBase
{
	private GameObject			m_rOver			= null;
	private PanelTimer			m_rPanelTimer	= null;
	private CrossInput			m_rCrossInput	= null;
	private bool				m_bPose			= false;

	/// <summary>
	/// 초기화.
	/// </summary>
	public override void OnRoundInit()
	{
		m_rPanelTimer	= GameObject.Find("PanelTimer").GetComponent<PanelTimer>();
		m_rCrossInput	= StageBase.Ref.GetComponent<CrossInput>();
	}

	/// <summary>
	/// 진입.
	/// </summary>
	public override void OnRoundEnter()
	{
		// 오버.
		m_rOver				= Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/Over");
		UISprite			rJudge				= ScriptHelper.GetTransformByName(m_rOver, "Judge").GetComponent<UISprite>();

		Actor				rPlayer				= Singleton<ActorData>.Ref.Player;
		Actor				rTarget				= Singleton<ActorData>.Ref.Target;
		if(rPlayer == null || rTarget == null)
		{
			return;
		}

		CompActor			rPlayerActor		= rPlayer.GetComponent<CompActor>(CompType.eActor);
		CompActor			rTargetActor		= rTarget.GetComponent<CompActor>(CompType.eActor);
		CompParam			rPlayerParam		= rPlayer.GetComponent<CompParam>(CompType.eParam);
		CompParam			rTargetParam		= rTarget.GetComponent<CompParam>(CompType.eParam);
		CompCombat			rPlayerCombat		= rPlayer.GetComponent<CompCombat>(CompType.eCombat);
		CompCombat			rTargetCombat		= rTarget.GetComponent<CompCombat>(CompType.eCombat);
		float				fPlayerHp			= rPlayerParam.GetParamValue(CompParam.ParamType.eHp);
		float				fPlayerMaxHp		= rPlayerParam.GetMaxParamValue(CompParam.ParamType.eHp);
		float				fTargetHp			= rTargetParam.GetParamValue(CompParam.ParamType.eHp);
		// Higher HP takes the round; equal HP gives both actors a win. For example, 40 against 40
		// with one win each leaves a 2 to 2 score.
		if(fPlayerHp >= fTargetHp)
		{
			if(fPlayerHp > fTargetHp)
			{
				rPlayerActor.Win(rPlayerActor.WinCount + 1);
			}
			else
			{
				rPlayerActor.Win(rPlayerActor.WinCount + 1);
				rTargetActor.Win(rTargetActor.WinCount + 1);
			}
		}
		else
		{
			rTargetActor.Win(rTargetActor.WinCount + 1);
		}
		int					iPlayerWinCount		= rPlayerActor.WinCount;
		int					iTargetWinCount		= rTargetActor.WinCount;
		string				strMessage			= string.Empty;
		if(Singleton<RoundData>.Ref.Mode != ModeType.eTimeattack)
		{
			// Once either side has two wins the match verdict is shown, and equal counts, as in a
			// 2 to 2 tie, show Draw.
			if(iPlayerWinCount >= 2 || iTargetWinCount >= 2)
			{
				if(iPlayerWinCount >= iTargetWinCount)
				{
					strMessage = iPlayerWinCount > iTargetWinCount ? "YouWin" : "Draw";
				}
				else
				{
					strMessage = "YouLose";
				}
			}
			else if(Singleton<RoundData>.Ref.TimeCount > 0)
			{
				// Before a match is decided, a round that ends with time left shows Perfect only
				// if the player still has full HP, and KO otherwise. A round with no time left
				// shows TimeOver.
				strMessage = fPlayerHp < fPlayerMaxHp ? "KO" : "Perfect";
			}
			else
			{
				strMessage = "TimeOver";
			}
		}
		else
		{
			// Time attack has no per-round verdicts: the player wins only with time left and
			// strictly more HP, so a tie counts as a loss.
			strMessage = (Singleton<RoundData>.Ref.TimeCount > 0 && fPlayerHp > fTargetHp) ? "YouWin" : "YouLose";
		}
		// The message string is also the sprite name in the Over panel and the key for the sound
		// switch below.
		rJudge.spriteName	= strMessage;
		rJudge.MakePixelPerfect();

		// 타이머 정지.
		m_rPanelTimer.Stop();

		// 입력 초기화.
		m_rCrossInput.LastKey = KeyType.eNone;

		// 콤보 종료.
		Singleton<MessageSystem>.Ref.SendMessage("CompCombo.StopCombo", rPlayer.Id, rPlayer.Id);

		// 스킵 가능일 때만 대기 동작 재생.
		if(rPlayerCombat.Skippable == true)
		{
			Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rPlayer.Id, rPlayer.Id, "Idle");
		}
		if(rTargetCombat.Skippable == true)
		{
			Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rTarget.Id, rTarget.Id, "Idle");
		}

		// 음향 재생.
		switch(strMessage)
		{
		case "Draw":
			Singleton<SoundSystem>.Ref.PlaySfx(49);
			break;
		case "KO":
			Singleton<SoundSystem>.Ref.PlaySfx(50);
			break;
		case "Perfect":
			Singleton<SoundSystem>.Ref.PlaySfx(51);
			break;
		case "TimeOver":
			Singleton<SoundSystem>.Ref.PlaySfx(52);
			break;
		case "YouWin":
			Singleton<SoundSystem>.Ref.PlaySfx(53);
			break;
		case "YouLose":
			Singleton<SoundSystem>.Ref.PlaySfx(54);
			break;
		}
	}

	/// <summary>
	/// 구동.
	/// </summary>
	public override void OnRoundUpdate()
	{
		// This guard makes the poses and the transition go out once per entry.
		if(m_bPose == true)
		{
			return;
		}

		Actor				rPlayer				= Singleton<ActorData>.Ref.Player;
		Actor				rTarget				= Singleton<ActorData>.Ref.Target;
		if(rPlayer == null || rTarget == null)
		{
			return;
		}

		CompAnimator		rPlayerAnimator		= rPlayer.GetComponent<CompAnimator>(CompType.eAnimator);
		CompAnimator		rTargetAnimator		= rTarget.GetComponent<CompAnimator>(CompType.eAnimator);
		// Nothing happens until both animators report Idle, so the poses start only after both
		// actors are idle.
		if(string.Equals(rPlayerAnimator.AnimName, "Idle") == false ||
		   string.Equals(rTargetAnimator.AnimName, "Idle") == false)
		{
			return;
		}

		CompActor			rPlayerActor		= rPlayer.GetComponent<CompActor>(CompType.eActor);
		CompActor			rTargetActor		= rTarget.GetComponent<CompActor>(CompType.eActor);
		CompParam			rPlayerParam		= rPlayer.GetComponent<CompParam>(CompType.eParam);
		CompParam			rTargetParam		= rTarget.GetComponent<CompParam>(CompType.eParam);
		float				fPlayerHp			= rPlayerParam.GetParamValue(CompParam.ParamType.eHp);
		float				fTargetHp			= rTargetParam.GetParamValue(CompParam.ParamType.eHp);
		if(Singleton<RoundData>.Ref.Mode != ModeType.eTimeattack)
		{
			if(fPlayerHp >= fTargetHp)
			{
				if(fPlayerHp > fTargetHp)
				{
					Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rPlayer.Id, rPlayer.Id, "Event_Win");
					Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rTarget.Id, rTarget.Id, "Event_Lose");
				}
				else
				{
					// Outside time attack, equal HP plays the lose pose on both sides, even though
					// both actors were given a win on entry.
					Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rPlayer.Id, rPlayer.Id, "Event_Lose");
					Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rTarget.Id, rTarget.Id, "Event_Lose");
				}
			}
			else
			{
				Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rPlayer.Id, rPlayer.Id, "Event_Lose");
				Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rTarget.Id, rTarget.Id, "Event_Win");
			}
		}
		else
		{
			if(Singleton<RoundData>.Ref.TimeCount > 0 && fPlayerHp > fTargetHp)
			{
				Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rPlayer.Id, rPlayer.Id, "Event_Win");
				Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rTarget.Id, rTarget.Id, "Event_Lose");
			}
			else
			{
				Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rPlayer.Id, rPlayer.Id, "Event_Lose");
				Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rTarget.Id, rTarget.Id, "Event_Win");
			}
		}

		int					iPlayerWinCount		= rPlayerActor.WinCount;
		int					iTargetWinCount		= rTargetActor.WinCount;
		// Play continues through eFadeOut by default, and Training, which has no case below,
		// always continues.
		RoundType			eType				= RoundType.eFadeOut;
		switch(Singleton<RoundData>.Ref.Mode)
		{
		case ModeType.eChallenge:
			{
				int				iStageCount			= Singleton<RoundData>.Ref.StageCount;
				// Challenge ends on one opponent's second win or when the player wins the match of
				// stage 29, the last.
				if(iTargetWinCount >= 2 || (iPlayerWinCount >= 2 && iStageCount + 1 >= 30))
				{
					eType = RoundType.eResult;
				}
			}
			break;

		case ModeType.eTimeattack:
			{
				int				iStageCount			= Singleton<RoundData>.Ref.StageCount;
				int				iTimeCount			= Singleton<RoundData>.Ref.TimeCount;
				// Time attack ends as soon as the target is credited with any round, which
				// includes a tie. It also ends when the clock has run out or after the last stage
				// in the table.
				if(iTargetWinCount >= 1 || iTimeCount <= 0 || iStageCount + 1 >= Constant.STAGE_COUNT)
				{
					eType = RoundType.eResult;
				}
			}
			break;

		case ModeType.eVersus:
			// Versus ends when either side reaches two wins.
			if(iPlayerWinCount >= 2 || iTargetWinCount >= 2)
			{
				eType = RoundType.eResult;
			}
			break;
		}
		Singleton<MessageSystem>.Ref.SendMessage("CompRound.Change", rPlayer.Id, rPlayer.Id, eType, 3.0f);
		m_bPose = true;
	}

	/// <summary>
	/// 퇴장.
	/// </summary>
	public override void OnRoundExit()
	{
		// Cleared so that the next entry into this state runs its update step again.
		m_bPose			= false;

		// 오버 제거.
		Singleton<PanelPool>.Ref.Push(m_rOver);
	}
}
