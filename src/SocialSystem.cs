/*
 * Signs the user in to Facebook, reads the profile and picture, and stores the first identity
 * locally. FB_Init reaches FB_Check once the SDK is ready, and FB_OnLogin reaches it after a
 * successful login. FB_Check requests the profile, FB_OnUserProfile then requests a 128 by 128
 * picture, and FB_OnUserPicture keeps the texture and fires OnDispatch once. A failure at any step
 * returns the loading panel to the pool and shows a localized message.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class SocialSystem : Singleton<SocialSystem>
{
	public delegate void		Dispatch();
	/// <summary>
	/// One-shot callback: FB_OnUserPicture invokes it and then clears it, and Clear drops it too,
	/// so callers must assign it again before each sign-in.
	/// </summary>
	public Dispatch				OnDispatch					= null;
	private Texture2D			m_rUserPicture				= null;

	public Texture2D UserPicture
	{
		get { return m_rUserPicture; }
	}

	/// <summary>
	/// 해지.
	/// </summary>
	public override void Clear()
	{
		// 이벤트 삭제.
		OnDispatch				= null;
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	public void FB_Init()
	{
		if(FB.IsInitialized == true)
		{
			FB_Check();
		}
		else
		{
			FB.Init(FB_OnInit);
		}
	}

	/// <summary>
	/// 초기화 완료.
	/// </summary>
	public void FB_OnInit()
	{
		if(FB.IsInitialized == true)
		{
			FB_Check();
		}
		else
		{
			GameObject				rPanel		= Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
			PanelMessage			rMessage	= rPanel.GetComponent<PanelMessage>();
			rMessage.SetParam(ScriptHelper.GetLocalizeById(6));
		}
	}

	/// <summary>
	/// 로그인.
	/// </summary>
	public void FB_Login()
	{
		if(FB.IsLoggedIn == true)
		{
			return;
		}

		List<string>				rPermission		= new List<string>() { "public_profile", "email", "user_friends" };
		// FB_OnLogin decides success by checking FB.IsLoggedIn rather than by reading the result
		// it is given.
		FB.LogInWithReadPermissions(rPermission, FB_OnLogin);
	}

	/// <summary>
	/// 로그인.
	/// </summary>
	public void FB_OnLogin(ILoginResult rResult)
	{
		if(FB.IsLoggedIn == true)
		{
			FB_Check();
		}
		else
		{
			Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("PanelLoading"));

			GameObject			rPanel		= Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
			PanelMessage		rMessage	= rPanel.GetComponent<PanelMessage>();
			rMessage.SetParam(ScriptHelper.GetLocalizeById(7));
		}
	}

	/// <summary>
	/// 유저 정보 요청.
	/// </summary>
	public void FB_Check()
	{
		if(FB.IsLoggedIn == false)
		{
			return;
		}
		FB.API(SocialHelper.GetProfileURL("me"), HttpMethod.GET, FB_OnUserProfile);
	}

	/// <summary>
	/// 유저 정보 획득.
	/// </summary>
	public void FB_OnUserProfile(IResult rResult)
	{
		if(rResult.Error != null)
		{
			Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("PanelLoading"));

			GameObject			rPanel		= Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
			PanelMessage		rMessage	= rPanel.GetComponent<PanelMessage>();
			rMessage.SetParam(ScriptHelper.GetLocalizeById(7));
			return;
		}

		// 정보 취득.
		object					rValue		= null;
		// The id is the email when the profile has one, otherwise the profile's "id"; a missing
		// first name falls back to a fixed name.
		string					strId		= rResult.ResultDictionary.TryGetValue("email", out rValue) && rValue != null ? rValue.ToString() : string.Empty;
		if(string.IsNullOrEmpty(strId) == true)
		{
			strId = rResult.ResultDictionary["id"].ToString();
		}
		string					strName		= rResult.ResultDictionary.TryGetValue("first_name", out rValue) && rValue != null ? rValue.ToString() : string.Empty;
		if(string.IsNullOrEmpty(strName) == true)
		{
			strName = "Robot Battle";
		}

		// 유저 데이터.
		if(string.IsNullOrEmpty(Singleton<EncryptPrefs>.Ref.GetString("Id")) == true)
		{
			// These values are written only when no Id is stored yet, so a later login with
			// another account keeps the first identity. Login is reset to 0 at the same time.
			Singleton<EncryptPrefs>.Ref.SetInt("Login", 0);
			Singleton<EncryptPrefs>.Ref.SetString("Id", strId);
			Singleton<EncryptPrefs>.Ref.SetString("Name", strName);
		}

		FB.API(SocialHelper.GetPictureURL("me", 128, 128, "square"), HttpMethod.GET, FB_OnUserPicture);
	}

	/// <summary>
	/// 유저 사진 획득.
	/// </summary>
	public void FB_OnUserPicture(IGraphResult rGraphResult)
	{
		if(rGraphResult.Error != null)
		{
			Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("PanelLoading"));

			GameObject			rPanel		= Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
			PanelMessage		rMessage	= rPanel.GetComponent<PanelMessage>();
			rMessage.SetParam(ScriptHelper.GetLocalizeById(7));
			return;
		}
		m_rUserPicture	= rGraphResult.Texture;

		if(OnDispatch != null)
		{
			OnDispatch();
			OnDispatch	= null;
		}
	}
}
