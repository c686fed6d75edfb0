/*
 * Holds the player's persistent record and keeps it in sync. GetUserData loads it from the local
 * encrypted prefs, or from the server when there is no local copy. It then asks the token endpoint
 * whether to refill tokens, and marks Loaded when done. Any change is flagged through Dirty. The
 * next Update refreshes the coin panel if one exists and posts the record as JSON, and
 * PostUserData also writes that JSON back to the local prefs. So the record is both cached on the
 * device and sent to the server.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
class Data
{
    public string m_strId = string.Empty;
    public string m_strName = string.Empty;
    public int m_iMineral;
    public int m_iGold;
    public int m_iToken = Constant.TOKEN_COUNT;
    public int m_iRestore;
    public int m_iRemoveAds;
    public List<int> m_rSuperCombo = new List<int> { 1, 0, 0, 0, 0, 0, 0, 0, 0 };
    public List<int> m_rUpgradeLevel = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0, 0 };
}

public class UserData : Singleton<UserData>
{
    private bool m_bDirty;
    private bool m_bLoaded;
    private Data m_rData = new Data();

    public string Id { get { return m_rData.m_strId; } set { m_rData.m_strId = value; } }
    public string Name { get { return m_rData.m_strName; } set { m_rData.m_strName = value; } }
    public int Mineral { get { return m_rData.m_iMineral; } set { m_rData.m_iMineral = value; } }
    public int Gold { get { return m_rData.m_iGold; } set { m_rData.m_iGold = value; } }
    public int Token { get { return m_rData.m_iToken; } set { m_rData.m_iToken = value; } }
    public int Restore { get { return m_rData.m_iRestore; } set { m_rData.m_iRestore = value; } }
    public int RemoveAds { get { return m_rData.m_iRemoveAds; } set { m_rData.m_iRemoveAds = value; } }
    public List<int> SuperCombo { get { return m_rData.m_rSuperCombo; } }
    public List<int> UpgradeLevel { get { return m_rData.m_rUpgradeLevel; } }
    public bool Dirty { get { return m_bDirty; } set { m_bDirty = value; } }
    public bool Loaded { get { return m_bLoaded; } }

    public void Update()
    {
        // Clearing the flag first means one change is posted once, however many frames follow.
        if (!Dirty) { return; }

        Dirty = false;

        var rCoinPrefab = GameObject.Find("PanelCoin");

        if (rCoinPrefab)
        {
            rCoinPrefab.GetComponent<PanelCoin>().SetParam(Mineral, Gold, Token);
        }

        StartCoroutine(WebHelper.PostUserData(Id, JsonUtility.ToJson(m_rData)));
    }

    public IEnumerator GetUserData(string strId)
    {
        WWWForm rForm = new WWWForm();
        rForm.AddField("select", "get");
        rForm.AddField("id", strId);

        WWW rWWW = null;
        string strUserData = Singleton<EncryptPrefs>.Ref.GetString("UserData", string.Empty);

        // A stored local copy is used first; the server is asked only when there is none.
        if (string.IsNullOrEmpty(strUserData))
        {
            rWWW = new WWW(WebHelper.GetUserDataURL(), rForm);

            yield return rWWW;

            if (rWWW.isDone && rWWW.error == null)
            {
                if (rWWW.text.Length > 0)
                {
                    m_rData = JsonUtility.FromJson<Data>(rWWW.text);
                    // After any load, the first SuperCombo entry is forced back to 1.
                    SuperCombo[0] = 1;
                }

                // An empty reply still marks the data dirty, so the default record is saved
                // locally and posted.
                Dirty = true;
            }
        }
        else
        {
            m_rData = JsonUtility.FromJson<Data>(strUserData);
            SuperCombo[0] = 1;
        }

        rWWW = new WWW(WebHelper.GetTokenURL(), rForm);

        yield return rWWW;

        // Only a positive integer reply refills tokens to TOKEN_COUNT; the refill is then saved
        // through Dirty.
        if (rWWW.isDone && rWWW.error == null && rWWW.text.Length > 0 && int.TryParse(rWWW.text, out int iToken) && iToken > 0)
        {
            Token = Constant.TOKEN_COUNT;
            Dirty = true;
        }

        // Loaded is set even when both requests fail, so waiting code continues with whatever data
        // is present.
        m_bLoaded = true;
    }
}
