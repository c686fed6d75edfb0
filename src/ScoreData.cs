/*
 * Keeps the player's three best scores, reads them from the score server, and posts them back
 * whenever they are marked dirty. The flag is checked once per frame in Update, so several changes
 * in one frame lead to a single post.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class ScoreData : Singleton<ScoreData>
{
    private int m_iChallenge;
    private int m_iVersus;
    private int m_iTimeattack;
    private bool m_bDirty;
    private bool m_bLoaded;

    public int Challenge { get { return m_iChallenge; } set { m_iChallenge = value; } }
    public int Versus { get { return m_iVersus; } set { m_iVersus = value; } }
    public int Timeattack { get { return m_iTimeattack; } set { m_iTimeattack = value; } }
    public bool Dirty { get { return m_bDirty; } set { m_bDirty = value; } }
    public bool Loaded { get { return m_bLoaded; } }

    public void Update()
    {
        if (!Dirty) { return; }

        // The flag is cleared before the post starts, so the next frame does not post the same
        // scores again.
        Dirty = false;
        StartCoroutine(WebHelper.PostScore(Singleton<UserData>.Ref.Id, Singleton<UserData>.Ref.Name, Challenge, Versus, Timeattack));
    }

    public IEnumerator GetScoreData(string strId)
    {
        WWWForm rForm = new WWWForm();
        rForm.AddField("select", "me");
        rForm.AddField("id", strId);

        WWW rWWW = new WWW(WebHelper.GetScoreURL(), rForm);

        yield return rWWW;

        // The reply must be a JSON array whose first object holds the challenge, versus and time
        // attack values under keys "0", "1" and "2". Any value that is not numeric makes int.Parse
        // throw.
        if (rWWW.isDone && rWWW.error == null && rWWW.text.Length > 0)
        {
            List<object> rScoreList = Json.Deserialize(rWWW.text) as List<object>;

            if (rScoreList != null && rScoreList.Count > 0)
            {
                Dictionary<string, object> rDataDict = rScoreList[0] as Dictionary<string, object>;

                Challenge = int.Parse(rDataDict["0"].ToString());
                Versus = int.Parse(rDataDict["1"].ToString());
                Timeattack = int.Parse(rDataDict["2"].ToString());
            }
        }

        // Loaded is set after a failed or empty reply too, leaving the scores as they were.
        m_bLoaded = true;  
    }
}
