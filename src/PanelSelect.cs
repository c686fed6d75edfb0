/*
 * Runs the character-select panel in a networked lobby, passing choices and readiness through the
 * local LobbyActor. Each time it opens, it plays the stage-in effect and resets the ready
 * controls. It also shows a lock on every robot slot whose SuperCombo count is below 1.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PanelSelect : PanelBase {
	// Members

	public GameObject m_rHitArea;
	public UIButton m_rPlayerReady;

	public UISprite[] m_rLocks;

	// Property

	public int Actor0 { get { return (int)ActorType.eCharacter0; } }
	public int Actor1 { get { return (int)ActorType.eCharacter1; } }
	public int Actor2 { get { return (int)ActorType.eCharacter2; } }
	public int Actor3 { get { return (int)ActorType.eCharacter3; } }
	public int Actor4 { get { return (int)ActorType.eCharacter4; } }
	public int Actor5 { get { return (int)ActorType.eCharacter5; } }
	public int Actor6 { get { return (int)ActorType.eCharacter6; } }
	public int Actor7 { get { return (int)ActorType.eCharacter7; } }
	public int Actor8 { get { return (int)ActorType.eCharacter8; } }

	// MonoBehaviour

	public void OnEnable() {
		Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/StageIn2");
		m_rHitArea.SetActive(false);
		m_rPlayerReady.isEnabled = true;

		for(int i=0; i<Constant.ROBOT_COUNT; ++i) {
			// m_rLocks needs at least ROBOT_COUNT entries, one per slot in SuperCombo order.
			m_rLocks[i].gameObject.SetActive(Singleton<UserData>.Ref.SuperCombo[i] < 1);
		}
	}

	// Methods

	public void OnSelect(int iActorId) {
		if(UIToggle.current.value == false) {
			return;
		}

		LobbyActor rLobbyActor = Singleton<ActorData>.Ref.LobbyPlayer;
		if(rLobbyActor == null) {
			return;
		}
		// The choice is sent to the server as a command rather than applied locally.
		rLobbyActor.CmdActorId(iActorId);
	}

	public void OnPlayerReady() {
		LobbyActor rLobbyActor = Singleton<ActorData>.Ref.LobbyPlayer;
		if(rLobbyActor == null) {
			return;
		}
		rLobbyActor.SendReadyToBeginMessage();

		// Once ready is sent, the hit area stays shown and the ready button disabled until the
		// panel is enabled again.
		m_rHitArea.SetActive(true);
		m_rPlayerReady.isEnabled = false;

		Singleton<SoundSystem>.Ref.PlaySfx((int)SfxType.eEtc1);
	}

	public void OnClose() {
		LobbyActor rLobbyActor = Singleton<ActorData>.Ref.LobbyPlayer;
		if(rLobbyActor == null) {
			return;
		}

		if(rLobbyActor.isServer) {
			rLobbyActor.RpcExit();
		}
		else {
			// A client clears the network scene name and stops after the stage-out effect, while
			// the host calls RpcExit on its lobby actor.
			NetworkManager.networkSceneName = string.Empty;

			GameObject rSfxStage = Singleton<PanelPool>.Ref.Pop(@"Prefab/UI/Sfx/StageOut");
			rSfxStage.GetComponent<SfxStage>().SetParam(delegate {
				NetworkSystem.Ref.Stop();
			});
		}
		Singleton<SoundSystem>.Ref.PlaySfx((int)SfxType.eEtc6);
	}
}
