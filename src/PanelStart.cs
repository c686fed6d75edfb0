/*
 * Runs the title-screen login. A social-network login, an email login, or an automatic one when a
 * stored Id and Login flag exist all lead to OnLogin. OnLogin copies Id and Name from encrypted
 * prefs into UserData and starts loading user and score data. Update reveals the start button once
 * both report loaded, and OnStart loads the Lobby scene after the stage-out effect.
 */
using UnityEngine;

public class PanelStart : PanelBase {
	// Members

	public GameObject m_rFacebook;
	public GameObject m_rEmail;
	public GameObject m_rStart;

	// MonoBehaviour

	public void Start() {
		Singleton<SocialSystem>.Ref.OnDispatch += OnLogin;
		Singleton<SocialSystem>.Ref.FB_Init();

		string sId = Singleton<EncryptPrefs>.Ref.GetString("Id", string.Empty);
		if(string.IsNullOrEmpty(sId)) {
			m_rFacebook.SetActive(true);
			m_rEmail.SetActive(true);
		}
		else {
			if(Singleton<EncryptPrefs>.Ref.GetInt("Login", 0x00) > 0x00) {
				OnLogin();
			}
		}
	}

	public void OnDestroy() {
		// Unsubscribing keeps the singleton's event from calling this panel after it is destroyed.
		Singleton<SocialSystem>.Ref.OnDispatch -= OnLogin;
	}

	public void Update() {
		if(m_rStart.activeSelf == true) {
			return;
		}
		if(!Singleton<UserData>.Ref.Loaded || !Singleton<ScoreData>.Ref.Loaded) {
			return;
		}
		m_rStart.SetActive(true);
	}

	// Methods

	public void OnFacebook() {
		Singleton<SocialSystem>.Ref.FB_Login();
		Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelLoading");
	}

	public void OnEmail() {
		GameObject rPanelAccount = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelAccount");
		rPanelAccount.GetComponent<PanelAccount>().SetParam(delegate {
			OnLogin();
		});
	}

	public void OnLogin() {
		string sId = Singleton<EncryptPrefs>.Ref.GetString("Id", string.Empty);
		string sName = Singleton<EncryptPrefs>.Ref.GetString("Name", string.Empty);

		Singleton<UserData>.Ref.Id = sId;
		Singleton<UserData>.Ref.Name = sName;

		m_rFacebook.SetActive(false);
		m_rEmail.SetActive(false);

		StartCoroutine(Singleton<UserData>.Ref.GetUserData(sId));
		StartCoroutine(Singleton<ScoreData>.Ref.GetScoreData(sId));

		// The loading panel popped by OnFacebook is returned to the pool here.
		Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("PanelLoading"));
	}

	public void OnStart() {
		GameObject rSfxStage = Singleton<PanelPool>.Ref.Pop(@"Prefab/UI/Sfx/StageOut");
		rSfxStage.GetComponent<SfxStage>().SetParam(delegate {
			UnityEngine.SceneManagement.SceneManager.LoadScene("Lobby");
		});
		Singleton<SoundSystem>.Ref.PlaySfx(5);
	}
}
