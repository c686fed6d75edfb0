using UnityEngine;

public class RoundFight : RoundBase
{
	private GameObject			m_rFight		= null;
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
		// 파이트.
		m_rFight		= Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/Fight");

		// 공격 시작.
		if(Singleton<ActorData>.Ref.Target.Type == ActorType.eNpc)
		{
			// The NPC starts acting after a random 0 to 2 s delay so openings vary.
			Singleton<MessageSystem>.Ref.SendMessage("CompBehavior.Behave", Singleton<ActorData>.Ref.Player.Id, Singleton<ActorData>.Ref.Target.Id, null, Random.Range(0.0f, 2.0f));
		}

		// 타이머 시작.
		m_rPanelTimer.Play();

		// 음향 재생.
		Singleton<SoundSystem>.Ref.PlaySfx(48);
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
		// 파이트 제거.
		Singleton<PanelPool>.Ref.Push(m_rFight);
	}
}
