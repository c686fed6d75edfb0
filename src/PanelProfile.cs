/*
 * Fills the profile panel once at Start with the user's name and, when the social system has one,
 * their picture.
 */
using UnityEngine;

public class PanelProfile : PanelBase {
	// Members

	public UILabel m_rUserName;
	public UITexture m_rUserPicture;

	// MonoBehaviour

	public void Start() {
		m_rUserName.text = Singleton<UserData>.Ref.Name;

		Texture2D rTexture = Singleton<SocialSystem>.Ref.UserPicture;
		if(rTexture != null) {
			m_rUserPicture.mainTexture = rTexture;
		}
	}
}
