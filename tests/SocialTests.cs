using UnityEngine;
using Xunit;

public class SocialTests
{
    static void FacebookLobby(string strPrefs = null)
    {
        Game.Start(strPrefs);
        Game.Run(strPrefs == null ? "tap Facebook\nwait 1\ntap Start\nwait 3" : "wait 1\ntap Start\nwait 3");
    }

    [Fact]
    public void FacebookSignInReachesStartWithTheUserAndSignsInByItselfNextTime()
    {
        Game.Start();
        string strPrefs = Application.persistentDataPath;
        Game.Run("tap Facebook\nwait 1");
        Assert.Contains("Start", Game.Screen("PanelStart"));
        Assert.Equal("standin.user@example.com", Singleton<UserData>.Ref.Id);
        Game.Run("tap Start\nwait 3");
        Assert.Contains("text=\"Robin\"", Game.Screen("PanelProfile"));
        Assert.NotNull(Singleton<SocialSystem>.Ref.UserPicture);

        Game.Start(strPrefs);
        Game.Run("wait 1");
        Assert.Contains("Start", Game.Screen("PanelStart"));
    }

    /// <summary>
    /// Fakes a profile request result that carries an error and no data, so the failure path can be
    /// driven directly.
    /// </summary>
    class FailedResult : Facebook.Unity.IResult
    {
        public string Error => "An active access token must be used";
        public System.Collections.Generic.IDictionary<string, object> ResultDictionary => null;
        public bool Cancelled => false;
    }

    [Fact]
    public void AFailedProfileRequestEndsTheLoadingWithTheLoginMessage()
    {
        Game.Start();
        Game.Run("tap Facebook");
        Assert.Contains("PanelLoading(Clone)", Game.Screen());
        // The callback is called by hand while the loading panel is up, and it must close the
        // loading panel and show the login failure.
        Singleton<SocialSystem>.Ref.FB_OnUserProfile(new FailedResult());
        Assert.DoesNotContain("PanelLoading(Clone)", Game.Screen());
        Assert.Contains("Facebook login failed.", Game.Screen("PanelMessage(Clone)"));
    }

    [Fact]
    public void InvitingAllFriendsGrantsTheRewardOnceAndTheServerKeepsTheInvited()
    {
        FacebookLobby();
        string strPrefs = Application.persistentDataPath;
        Game.Run("tap Friends\nwait 1");
        Assert.Contains("text=\"Kim\"", Game.Screen("Grid"));
        // Selecting all and inviting grants 5 minerals. A second invite after SelectAll twice adds
        // nothing, so the reward is given only once.
        Game.Run("tap SelectAll\ntap Invite\nwait 1");
        Assert.Contains("text=\"+5\"", Game.Screen("PanelMineral(Clone)"));
        Assert.Contains("text=\"5\"", Game.Screen("Mineral"));
        Game.Run("tap OK\ntap SelectAll\ntap SelectAll\ntap Invite\nwait 1");
        Assert.Equal(5, Singleton<UserData>.Ref.Mineral);

        // After signing in again from the kept prefs folder, the server still reports 3 invited
        // friends.
        FacebookLobby(strPrefs);
        Game.Run("tap Friends\nwait 1");
        Assert.Contains("text=\"3\"", Game.Screen("Invited"));
    }

    [Fact]
    public void FacebookFromTheFriendPanelKeepsTheEmailAccount()
    {
        Game.Lobby("Dana");
        // Linking Facebook from the friend panel lists the Facebook friends but keeps the email
        // account's stored Id.
        Game.Run("tap Friends\nwait 1\ntap Facebook\nwait 2");
        Assert.Contains("text=\"Sam\"", Game.Screen("Grid"));
        Assert.Equal("Dana@example.com_pw", Singleton<EncryptPrefs>.Ref.GetString("Id"));
    }
}
