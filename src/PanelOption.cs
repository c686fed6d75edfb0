/*
 * Drives the options panel: sound toggles saved in PlayerPrefs, a paid ad removal, a combo viewer
 * per character, and a one-time restore that turns the size of a local game.cfg file into
 * minerals. OnEnable syncs the widgets from saved state each time the panel opens. Purchases and
 * restores change UserData and set its Dirty flag.
 */
using UnityEngine;
using System.IO;

public class PanelOption : PanelBase {
	// Members

	public UIToggle m_rGeneralTab;
	public UIToggle m_rRestoreTab;
	public UIToggle m_rBgm;
	public UIToggle m_rSfx;
	public UIButton m_rAds;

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
		string sPath = Path.Combine(Application.persistentDataPath, "game.cfg");

		// The restore tab is shown only while game.cfg exists and no restore has been recorded,
		// the same guard OnRestorePurchase checks.
		m_rRestoreTab.gameObject.SetActive(File.Exists(sPath) && Singleton<UserData>.Ref.Restore <= 0);

		// A missing key defaults to 1, so music and effects start out on.
		m_rBgm.value = PlayerPrefs.GetInt("Bgm", 1) > 0 ? true : false;
		m_rSfx.value = PlayerPrefs.GetInt("Sfx", 1) > 0 ? true : false;

		m_rAds.isEnabled = Singleton<UserData>.Ref.RemoveAds <= 0;
	}

	// Methods

	public void OnSelectBGM() {
		Transform rThumb = ScriptHelper.GetTransformByName(m_rBgm.gameObject, "Thumb");
		// The thumb sits at x = -83 when the toggle is on and at 83 when it is off.
		rThumb.localPosition = Vector3.right * (m_rBgm.value ? -83.0f : 83.0f);

		PlayerPrefs.SetInt("Bgm", m_rBgm.value ? 1 : 0);
		if(m_rBgm.value) {
			Singleton<SoundSystem>.Ref.PlayBgm((int)BgmType.eMainLobby0);
		}
		else {
			Singleton<SoundSystem>.Ref.StopBgm();
		}
	}

	public void OnSelectSFX() {
		Transform rThumb = ScriptHelper.GetTransformByName(m_rSfx.gameObject, "Thumb");
		rThumb.localPosition = Vector3.right * (m_rSfx.value ? -83.0f : 83.0f);

		PlayerPrefs.SetInt("Sfx", m_rSfx.value ? 1 : 0);
	}

	public void OnRemoveAds() {
		GameObject rPanelMessage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
		// Minerals are checked before the prompt, but only the confirm delegate sets RemoveAds and
		// takes the 100.
		if(Singleton<UserData>.Ref.Mineral >= 100) {
			rPanelMessage.GetComponent<PanelMessage>().SetParam(ScriptHelper.GetLocalizeById(16), delegate {
				Singleton<UserData>.Ref.RemoveAds = 1;

				Singleton<UserData>.Ref.Mineral -= 100;
				Singleton<UserData>.Ref.Dirty = true;
			});
		}
		else {
			rPanelMessage.GetComponent<PanelMessage>().SetParam(ScriptHelper.GetLocalizeById((int)STATIC_TBL_ID.MESSAGE_MINERAL_NOT_ENOUGH), delegate {
				GameObject rPanelStore = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelStore");
				rPanelStore.GetComponent<PanelStore>().SetParam(PanelStore.Mineral);

				// On the not-enough path, this panel is returned to the pool once the store is
				// opened.
				Singleton<PanelPool>.Ref.Push(gameObject);
			});
		}
	}

	public void OnSelectCombo(int iActorId) {
		GameObject rPanelCombo = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelCombo");
		rPanelCombo.GetComponent<PanelCombo>().SetParam(iActorId);
	}

	public void OnRestorePurchase() {
		string sPath = Path.Combine(Application.persistentDataPath, "game.cfg");
		if(!File.Exists(sPath) || Singleton<UserData>.Ref.Restore > 0) {
			return;
		}

		// Bytes beyond 216 count in whole 16-byte blocks at 100 minerals each, clamped to 0..8000.
		// A 280-byte file gives (280 - 216) / 16 = 4, so 400. A 100-byte file gives -700, clamped
		// to 0.
		int iCost = Mathf.Clamp(((int)new FileInfo(sPath).Length - (144 + 72)) / 16 * 100, 0, 8000);
		// Deleting the file, together with Restore = 1, keeps the restore from paying out twice.
		File.Delete(sPath);

		GameObject rPanelMineral = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMineral");
		rPanelMineral.GetComponent<PanelMineral>().SetParam(iCost);

		Singleton<UserData>.Ref.Mineral += iCost;
		Singleton<UserData>.Ref.Restore = 1;
		Singleton<UserData>.Ref.Dirty = true;

		// The general tab is selected again before the panel is pooled.
		m_rGeneralTab.value = true; OnClose();
	}

	public void OnClose() {
		Singleton<PanelPool>.Ref.Push(gameObject);
		Singleton<SoundSystem>.Ref.PlaySfx((int)SfxType.eEtc6);
	}
}
