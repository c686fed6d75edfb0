using UnityEngine;

/// <summary>
/// Brief fade that always leads to RoundFadeIn after 0.25 s.
/// </summary>
public class RoundFadeOut : RoundBase
{
	private GameObject			m_rFadeOut;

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
		// 페이드 아웃.
		m_rFadeOut = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/FadeOut");

		// 전이.
		Singleton<MessageSystem>.Ref.SendMessage("CompRound.Change", Singleton<ActorData>.Ref.Player.Id, Singleton<ActorData>.Ref.Player.Id, RoundType.eFadeIn, 0.25f);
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
		// FadeOut 삭제.
		Singleton<PanelPool>.Ref.Push(m_rFadeOut);
	}
}
