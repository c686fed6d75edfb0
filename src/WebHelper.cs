/*
 * Returns the game server's fixed endpoint addresses and holds the coroutines that send scores,
 * friends, user data and purchases to them. Each post builds a form with select=post and the
 * fields named in its parameters. It then waits for the request to finish and does not read the
 * reply. Callers run these with StartCoroutine, as ScoreData and UserData do from their Update.
 */
using UnityEngine;
using System.Collections;

public static class WebHelper
{
    public static string GetScoreURL()
    {
        return "http://game-server.example/api/score.php";
    }

    public static string GetFriendURL()
    {
        return "http://game-server.example/api/friend.php";
    }

    public static string GetUserDataURL()
    {
        return "http://game-server.example/api/userdata.php";
    }

    public static string GetTokenURL()
    {
        return "http://game-server.example/api/token.php";
    }

    public static string GetPurchaseURL()
    {
        return "http://game-server.example/api/purchase.php";
    }

    public static IEnumerator PostScore(string strId, string strName, int iChallenge, int iVersus, int iTimeAttack)
    {
        WWWForm rForm = new WWWForm();
        rForm.AddField("select", "post");
        rForm.AddField("id", strId);
        rForm.AddField("name", strName);
        rForm.AddField("challenge", iChallenge);
        rForm.AddField("versus", iVersus);
        rForm.AddField("timeattack", iTimeAttack);

        WWW rWWW = new WWW(GetScoreURL(), rForm);

        yield return rWWW;
    }

    public static IEnumerator PostFriend(string strId, string strFriend)
    {
        WWWForm rForm = new WWWForm();
        rForm.AddField("select", "post");
        rForm.AddField("id", strId);
        rForm.AddField("friend", strFriend);

        WWW rWWW = new WWW(GetFriendURL(), rForm);

        yield return rWWW;
    }

    /// <summary>
    /// The local encrypted copy is written before the request is sent, so it is kept even if the
    /// post fails; UserData.GetUserData reads this copy first.
    /// </summary>
    public static IEnumerator PostUserData(string strId, string strUserData)
    {
        Singleton<EncryptPrefs>.Ref.SetString("UserData", strUserData);

        WWWForm rForm = new WWWForm();
        rForm.AddField("select", "post");
        rForm.AddField("id", strId);
        rForm.AddField("userdata", strUserData);

        WWW rWWW = new WWW(GetUserDataURL(), rForm);

        yield return rWWW;
    }

    public static IEnumerator PostPurchase(string strName, string strCost)
    {
        WWWForm rForm = new WWWForm();
        rForm.AddField("select", "post");
        rForm.AddField("name", strName);
        rForm.AddField("cost", strCost);

        WWW rWWW = new WWW(GetPurchaseURL(), rForm);

        yield return rWWW;
    }
}
