/*
 * Pauses the game while open by zeroing Time.timeScale, except in versus rounds, and restores
 * normal speed in OnClose. Exiting costs one token outside training. It ends the round through the
 * server actor's RPC or, on a client, by stopping the network after the stage-out effect.
 */
using UnityEngine;

public class PanelPause : PanelBase {

	// MonoBehaviour

	public void OnEnable() {
		if(Singleton<RoundData>.Ref.Mode != ModeType.eVersus) {
			Time.timeScale = 0.0f;
		}
	}

	// Methods

	public void OnContinue() {
		OnClose();
	}

	public void OnCombo() {
		GameObject rPanelCombo = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelCombo");
		rPanelCombo.GetComponent<PanelCombo>().SetParam(Singleton<ActorData>.Ref.Player.TableId);
	}

	public void OnExit() {
		OnClose();

		if(Singleton<RoundData>.Ref.Mode != ModeType.eTraining) {
			// The clamp keeps the count between 0 and TOKEN_COUNT, so exiting with 0 tokens leaves
			// 0.
			Singleton<UserData>.Ref.Token = Mathf.Clamp(Singleton<UserData>.Ref.Token - 1, 0, Constant.TOKEN_COUNT);
			Singleton<UserData>.Ref.Dirty = true;
		}
		Actor rRoundActor = Singleton<ActorData>.Ref.Player;
		if(rRoundActor != null) {
			if(rRoundActor.isServer) {
				rRoundActor.GetComponent<CompRound>(CompType.eRound).RpcExit();
			}
			else {
				GameObject rSfxStage = Singleton<PanelPool>.Ref.Pop(@"Prefab/UI/Sfx/StageOut");
				rSfxStage.GetComponent<SfxStage>().SetParam(delegate {
					NetworkSystem.Ref.Stop();
				});
			}
		}
	}

	public void OnClose() {
		Time.timeScale = 1.0f;

		Singleton<PanelPool>.Ref.Push(gameObject);
		Singleton<SoundSystem>.Ref.PlaySfx((int)SfxType.eEtc6);
	}
}
