/// <summary>
/// Builds relative Graph-style request paths for a social id: profile fields, picture, invitable
/// friends and app scores.
/// </summary>
public static class SocialHelper
{
    public static string GetProfileURL(string strSocialId)
    {
        return string.Format("/{0}?fields=id,email,first_name", strSocialId);
    }

    /// <summary>
    /// Options are joined after "?g" only when at least one is given. For example, ("42", 100)
    /// gives "/42/picture?g&amp;width=100", and ("42") gives "/42/picture".
    /// </summary>
    public static string GetPictureURL(string strSocialId, int? iWidth = null, int? iHeight = null, string strType = null)
    {
        var rURL = string.Format("/{0}/picture", strSocialId);
        var rOption = iWidth != null ? "&width=" + iWidth : string.Empty;
        rOption += iHeight != null ? "&height=" + iHeight : string.Empty;
        rOption += strType != null ? "&type=" + strType : string.Empty;

        if (rOption != string.Empty)
        {
            rURL += "?g" + rOption;
        }

        return rURL;
    }

    public static string GetFriendURL(int iLimit)
    {
        return string.Format("/me/invitable_friends?limit={0}", iLimit);
    }

    public static string GetScoreURL(int iLimit)
    {
        return string.Format("/app/scores?fields=score,user.limit({0})", iLimit);
    }
}
