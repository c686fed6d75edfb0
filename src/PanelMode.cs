/*
 * Handles the mode-selection buttons. Each handler first returns this panel to the pool. It then
 * either starts a session for the chosen mode or, when the user has no tokens, shows a message
 * whose confirm action opens the store on its token page. Challenge, time attack and training host
 * a one-player game on localhost, while matchmaking sets two players and calls StartMatch.
 * Training skips the token check, and LAN only opens its own panel.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PanelMode : PanelBase {

	// Methods

	public void OnChallenge() {
		OnClose();

		// Only a positive token count lets the mode start; the count is checked here but not
		// reduced.
		if(Singleton<UserData>.Ref.Token > 0) {
			Singleton<RoundData>.Ref.Mode = ModeType.eChallenge;

			NetworkSystem.Ref.networkAddress = "localhost";
			// The chained assignment sets both limits to 1, so the host session admits the local
			// player alone.
			NetworkSystem.Ref.maxPlayers = NetworkSystem.Ref.minPlayers = 1;

			NetworkSystem.Ref.StartHost();

			GameObject rPanelLoading = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelLoading");
			// The delegate given to the loading panel stops the network session and returns the
			// loading panel, looked up by name, to the pool.
			rPanelLoading.GetComponent<PanelLoading>().SetParam(delegate {
				NetworkSystem.Ref.Stop();
				Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("PanelLoading"));
			});
		}
		else {
			GameObject rPanelMessage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
			// Localized message 12 is shown, and its delegate opens the store on the token page.
			rPanelMessage.GetComponent<PanelMessage>().SetParam(ScriptHelper.GetLocalizeById(12), delegate {
				GameObject rPanelStore = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelStore");
				rPanelStore.GetComponent<PanelStore>().SetParam(PanelStore.Token);
			});
		}
	}

	public void OnTimeattack() {
		OnClose();

		if(Singleton<UserData>.Ref.Token > 0) {
			Singleton<RoundData>.Ref.Mode = ModeType.eTimeattack;

			NetworkSystem.Ref.networkAddress = "localhost";
			NetworkSystem.Ref.maxPlayers = NetworkSystem.Ref.minPlayers = 1;

			NetworkSystem.Ref.StartHost();

			GameObject rPanelLoading = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelLoading");
			rPanelLoading.GetComponent<PanelLoading>().SetParam(delegate {
				NetworkSystem.Ref.Stop();
				Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("PanelLoading"));
			});
		}
		else {
			GameObject rPanelMessage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
			rPanelMessage.GetComponent<PanelMessage>().SetParam(ScriptHelper.GetLocalizeById(12), delegate {
				GameObject rPanelStore = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelStore");
				rPanelStore.GetComponent<PanelStore>().SetParam(PanelStore.Token);
			});
		}
	}

	public void OnMatchmaking() {
		OnClose();

		if(Singleton<UserData>.Ref.Token > 0) {
			Singleton<RoundData>.Ref.Mode = ModeType.eVersus;
			// Unlike the single-player modes, no network address is set before matchmaking, and
			// both player limits are 2.
			NetworkSystem.Ref.maxPlayers = NetworkSystem.Ref.minPlayers = 2;

			NetworkSystem.Ref.StartMatch();

			GameObject rPanelLoading = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelLoading");
			rPanelLoading.GetComponent<PanelLoading>().SetParam(delegate {
				NetworkSystem.Ref.Stop();
				Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("PanelLoading"));
			});
		}
		else {
			GameObject rPanelMessage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
			rPanelMessage.GetComponent<PanelMessage>().SetParam(ScriptHelper.GetLocalizeById(12), delegate {
				GameObject rPanelStore = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelStore");
				rPanelStore.GetComponent<PanelStore>().SetParam(PanelStore.Token);
			});
		}
	}

	public void OnLAN() {
		OnClose();

		if(Singleton<UserData>.Ref.Token > 0) {
			Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelLAN");
		}
		else {
			GameObject rPanelMessage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
			rPanelMessage.GetComponent<PanelMessage>().SetParam(ScriptHelper.GetLocalizeById(12), delegate {
				GameObject rPanelStore = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelStore");
				rPanelStore.GetComponent<PanelStore>().SetParam(PanelStore.Token);
			});
		}
	}

	public void OnTraining() {
		OnClose();

		Singleton<RoundData>.Ref.Mode = ModeType.eTraining;
		// Training sets both round flags to false each time it is entered, so earlier settings do
		// not carry into the session.
		Singleton<RoundData>.Ref.AutoBlock = false;
		Singleton<RoundData>.Ref.NpcBehave = false;

		NetworkSystem.Ref.networkAddress = "localhost";
		NetworkSystem.Ref.maxPlayers = NetworkSystem.Ref.minPlayers = 1;

		NetworkSystem.Ref.StartHost();

		GameObject rPanelLoading = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelLoading");
		rPanelLoading.GetComponent<PanelLoading>().SetParam(delegate {
			NetworkSystem.Ref.Stop();
			Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("PanelLoading"));
		});
	}

	public void OnClose() {
		// The panel goes back to the pool before any new panel is popped, and the close sound
		// plays for every handler.
		Singleton<PanelPool>.Ref.Push(gameObject);
		Singleton<SoundSystem>.Ref.PlaySfx((int)SfxType.eEtc6);
	}
}
