/*
 * Round state that puts both actors into their ready animation, resets the round timer for the
 * current mode and moves on to eRound. Without both actors it stops before any of this.
 */
using UnityEngine;

public class RoundReady : RoundBase
{
	private PanelTimer			m_rPanelTimer	= null;

	/// <summary>
	/// 초기화.
	/// </summary>
	public override void OnRoundInit()
	{
		m_rPanelTimer	= GameObject.Find("PanelTimer").GetComponent<PanelTimer>();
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
		Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rPlayer.Id, rPlayer.Id, "Event_Ready");
		Singleton<MessageSystem>.Ref.SendMessage("CompAnimator.CrossFade", rTarget.Id, rTarget.Id, "Event_Ready");

		// 타이머 설정.
		switch(Singleton<RoundData>.Ref.Mode)
		{
		case ModeType.eChallenge:
		case ModeType.eVersus:
			m_rPanelTimer.Reset(Constant.ROUND_TIME);
			break;

		case ModeType.eTimeattack:
			// Time attack carries the remaining time over plus 20, kept between 0 and ROUND_TIME.
			// For example, 15 seconds left gives 35 unless ROUND_TIME is lower.
			m_rPanelTimer.Reset(Mathf.Clamp(Singleton<RoundData>.Ref.TimeCount + 20, 0, Constant.ROUND_TIME));
			break;

		case ModeType.eTraining:
			m_rPanelTimer.Reset(-1);
			break;
		}

		// 전이.
		Singleton<MessageSystem>.Ref.SendMessage("CompRound.Change", rPlayer.Id, rPlayer.Id, RoundType.eRound, 1.0f);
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
