/*
 * Round state entered after the fade-out: it shows the fade-in effect, brings in the next opponent
 * when a match has been settled, restarts both actors, resets the camera and moves on to eReady.
 * The camera is looked up once in OnRoundInit. The fade panel popped on entry is pooled again on
 * exit.
 */
using UnityEngine;
using UnityEngine.Networking;

public class RoundFadeIn : RoundBase
{
	private GameObject			m_rFadeIn;
	private CompCamera			m_rCompCamera;

	/// <summary>
	/// 초기화.
	/// </summary>
	public override void OnRoundInit()
	{
		// 필요한 객체 참조.
		m_rCompCamera		= Camera.main.GetComponent<CompCamera>();
	}

	/// <summary>
	/// 진입.
	/// </summary>
	public override void OnRoundEnter()
	{
		// 페이드 인.
		m_rFadeIn = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/FadeIn");

		// 캐릭터 설정.
		Actor						rPlayer				= Singleton<ActorData>.Ref.Player;
		Actor						rTarget				= Singleton<ActorData>.Ref.Target;
		// Without both actors nothing else runs and no transition to eReady is sent.
		if(rPlayer == null || rTarget == null)
		{
			return;
		}
		switch(Singleton<RoundData>.Ref.Mode)
		{
		case ModeType.eChallenge:
			CompActor				rPlayerActor		= rPlayer.GetComponent<CompActor>(CompType.eActor);
			CompActor				rTargetActor		= rTarget.GetComponent<CompActor>(CompType.eActor);
			int						iPlayerWinCount		= rPlayerActor.WinCount;
			int						iTargetWinCount		= rTargetActor.WinCount;
			// The opponent is replaced only when the player has won the match; otherwise the next
			// round is fought against the same target with its win count kept.
			if(iPlayerWinCount >= 2 || iTargetWinCount >= 2)
			{
				if(iPlayerWinCount > iTargetWinCount)
				{
					Singleton<ObjectPool>.Ref.Push(rTarget.gameObject);
					Singleton<RoundData>.Ref.StageCount++;

					// The modulo wraps around the opponent table, so the stage count STAGE_COUNT
					// reuses entry 0.
					int				iIndex				= Singleton<RoundData>.Ref.StageCount % Constant.STAGE_COUNT;
					GameObject		rObject				= Singleton<ObjectPool>.Ref.Pop(Singleton<TableSystem>.Ref.ActorTable[iIndex].Prefab, Vector3.zero);
					rObject.GetComponent<Actor>().m_eType = ActorType.eNpc;
					NetworkServer.SpawnWithClientAuthority(rObject, rPlayer.gameObject);
					Actor			rActor				= rObject.GetComponent<Actor>();
					Singleton<ActorData>.Ref.Target		= rActor;
					rTarget								= rActor;
					rTargetActor						= rTarget.GetComponent<CompActor>(CompType.eActor);
					Singleton<RoundData>.Ref.RoundCount	= 0;
					// Both win counters restart for the new match; if the new actor has no
					// CompActor, the target panel's counter is cleared directly.
					rPlayerActor.Win(0);
					if(rTargetActor != null)
					{
						rTargetActor.Win(0);
					}
					else
					{
						GameObject	rPanelTarget		= GameObject.Find("PanelTarget");
						rPanelTarget.GetComponent<PanelActor>().ChangeWin(0);
					}
				}
			}
			break;

		case ModeType.eTimeattack:
			Singleton<ObjectPool>.Ref.Push(rTarget.gameObject);
			Singleton<RoundData>.Ref.StageCount++;

			int					iStageCount			= Singleton<RoundData>.Ref.StageCount;
			// There is no modulo here. RoundOver goes to eResult instead of eFadeOut once
			// StageCount + 1 reaches STAGE_COUNT, which keeps this index inside the table after
			// the increment.
			GameObject			rNewObject			= Singleton<ObjectPool>.Ref.Pop(Singleton<TableSystem>.Ref.ActorTable[iStageCount].Prefab, Vector3.zero);
			rNewObject.GetComponent<Actor>().m_eType = ActorType.eNpc;
			NetworkServer.SpawnWithClientAuthority(rNewObject, rPlayer.gameObject);
			Actor				rNewActor			= rNewObject.GetComponent<Actor>();
			Singleton<ActorData>.Ref.Target			= rNewActor;
			rTarget									= rNewActor;
			Singleton<RoundData>.Ref.RoundCount		= 0;
			break;
		}

		// Deactivating and then reactivating both objects runs their components' OnDisable and
		// OnEnable again.
		rPlayer.gameObject.SetActive(false);
		rTarget.gameObject.SetActive(false);
		rPlayer.gameObject.SetActive(true);
		rTarget.gameObject.SetActive(true);

		// 카메라 초기화.
		m_rCompCamera.Reset();

		// 전이.
		Singleton<MessageSystem>.Ref.SendMessage("CompRound.Change", rPlayer.Id, rPlayer.Id, RoundType.eReady, 0.25f);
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
		// FadeIn 삭제.
		Singleton<PanelPool>.Ref.Push(m_rFadeIn);
	}
}
