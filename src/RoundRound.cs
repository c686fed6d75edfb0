/*
 * Round state that shows the round banner with its number and sound, then moves on to eFight. The
 * banner is pooled again on exit.
 */
using UnityEngine;

public class RoundRound : RoundBase
{
	private GameObject			m_rRound		= null;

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
		// 라운드.
		m_rRound = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/Round");

		int					iRoundCount			= 0;
		if(Singleton<RoundData>.Ref.Mode != ModeType.eTimeattack)
		{
			// The count is kept between 1 and 3, so a fourth round in the same match still shows
			// 3. RoundFadeIn sets it to 0 for a new opponent, which makes the next banner show 1.
			int				iNewRoundCount		= Mathf.Clamp(Singleton<RoundData>.Ref.RoundCount + 1, 1, 3);
			Singleton<RoundData>.Ref.RoundCount	= iNewRoundCount;
			iRoundCount							= iNewRoundCount;
		}
		else
		{
			// Time attack shows the stage number instead, which is one more than StageCount.
			iRoundCount			= Singleton<RoundData>.Ref.StageCount + 1;
		}
		SfxRound			rRound	= m_rRound.GetComponent<SfxRound>();
		rRound.SetParam(iRoundCount);

		// 음향 재생.
		switch(iRoundCount)
		{
		// Numbers 1 to 10 each have their own clip; higher stage numbers play no sound.
		case 1:
			Singleton<SoundSystem>.Ref.PlaySfx(45);
			break;
		case 2:
			Singleton<SoundSystem>.Ref.PlaySfx(46);
			break;
		case 3:
			Singleton<SoundSystem>.Ref.PlaySfx(47);
			break;
		case 4:
			Singleton<SoundSystem>.Ref.PlaySfx(56);
			break;
		case 5:
			Singleton<SoundSystem>.Ref.PlaySfx(57);
			break;
		case 6:
			Singleton<SoundSystem>.Ref.PlaySfx(58);
			break;
		case 7:
			Singleton<SoundSystem>.Ref.PlaySfx(59);
			break;
		case 8:
			Singleton<SoundSystem>.Ref.PlaySfx(60);
			break;
		case 9:
			Singleton<SoundSystem>.Ref.PlaySfx(61);
			break;
		case 10:
			Singleton<SoundSystem>.Ref.PlaySfx(62);
			break;
		}

		// 전이.
		Singleton<MessageSystem>.Ref.SendMessage("CompRound.Change", Singleton<ActorData>.Ref.Player.Id, Singleton<ActorData>.Ref.Player.Id, RoundType.eFight, 2.0f);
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
		// 라운드 삭제.
		Singleton<PanelPool>.Ref.Push(m_rRound);
	}
}
