/*
 * Facebook friend and invite panel. When logged in, Start clears old rows, asks the Graph API for
 * up to 50 friends and fetches the game server's invite list. Each friend's picture is then loaded
 * and turned into an ItemFriend row. OnInvite sends an app request to the checked ids, merges them
 * into the invite list, posts the list back and pays minerals for each FriendTable tier newly
 * crossed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using Facebook.Unity;
using Facebook.MiniJSON;

public class PanelFriend : PanelBase
{
    public UIScrollView m_rList;
    public UIGrid m_rGrid;
    public UILabel m_rInvite;
    public UILabel[] m_rFriends;
    public UILabel[] m_rRewards;
    public GameObject m_rFacebook;
    public GameObject m_rLoading;
        
    /// <summary>
    /// Ids already invited, loaded from the server and grown by OnInvite.
    /// </summary>
    private List<string> m_rInviteList = new List<string>();
    /// <summary>
    /// Ids to invite, handed to FB.AppRequest and exposed through CheckList.
    /// </summary>
    private List<string> m_rCheckList = new List<string>();

    public List<string> CheckList
    { get { return m_rCheckList; }}

    //=======================================================================================
    public void Start()
    {
        // Table keys double as indexes into both label arrays, so each array needs at least as
        // many entries as the table.
        foreach(var rRecord in TableSystem.Ref.FriendTable)
        {
            m_rFriends[rRecord.Key].text = rRecord.Value.Friend.ToString();
            m_rRewards[rRecord.Key].text = rRecord.Value.Reward.ToString();
        }

        // The login button shows only while logged out.
        m_rFacebook.SetActive(FB.IsLoggedIn == false);

        if(FB.IsLoggedIn == true)
        {
            var rItems = m_rList.GetComponentsInChildren<ItemFriend>();
            if(rItems.Length > 0)
            {
                foreach(var item in rItems)
                    PanelPool.Ref.Push(item.gameObject);
            }
                        
            FB.API(SocialHelper.GetFriendURL(50), HttpMethod.GET, OnFriendList);
            StartCoroutine("OnInviteList");
            StartLoading();
        }
    }

    //=======================================================================================
    public void OnFriendList(IResult rResult)
    {
	    // On error the spinner is hidden and no rows are built.
	    if(rResult.Error != null) { EndLoading(); return; }
        
        var ListData = rResult.ResultDictionary["data"] as List<object>;

        foreach(var data in ListData)
        {
            var rDataDict = data as Dictionary<string, object>;

            var rPictureDict = rDataDict["picture"] as Dictionary<string, object>;
            var rDataPictureDict = rPictureDict["data"] as Dictionary<string, object>;

            // Each row waits for its picture. A failed picture request adds no row, and rows
            // appear in reply order.
            FB.API(rDataPictureDict["url"].ToString(), HttpMethod.GET, (rGraphResult)=>
            { 
                if(rGraphResult.Error == null)
                {
                    var rPanel = PanelPool.Ref.Pop("Prefab/UI/Item/ItemFriend", m_rGrid.transform);
                        rPanel.GetComponent<ItemFriend>().SetParam(rDataDict["name"].ToString(), rGraphResult.Texture, rDataDict["id"].ToString());

                    m_rGrid.Reposition();
                    m_rList.SetDragAmount(0.0f, 0.0f, false);
                }
            });
        }

        // Runs once the picture requests are sent, so the spinner hides before the rows arrive.
        EndLoading();
    }

    //=======================================================================================
    public IEnumerator OnInviteList()
    {
        var rForm = new WWWForm();
            rForm.AddField("select", "get");   
            rForm.AddField("id", UserData.Ref.Id);

        // Posts select=get with the user id; a reply holding a JSON array of id strings becomes
        // the invite list.
        var rWWW = new WWW(WebHelper.GetFriendURL(), rForm);
        yield return rWWW;

        if(rWWW.isDone == true && rWWW.error == null && rWWW.text.Length > 0)
        {
            m_rInviteList = (Json.Deserialize(rWWW.text) as List<object>).Cast<string>().ToList();
            m_rInvite.text = m_rInviteList.Count.ToString();
        }
	}

    //=======================================================================================
    public void OnLogin()
    {
        // OnStart rebuilds this panel and the profile panel once login reports back.
        SocialSystem.Ref.OnDispatch += OnStart;
        SocialSystem.Ref.FB_Login();
    }

    //=======================================================================================
    public void OnStart()
    {
        Start();
        GameObject.Find("PanelProfile").GetComponent<PanelProfile>().Start();
    }

    //=======================================================================================
    public void OnSelectAll()
    {
        var rList = m_rList.GetComponentsInChildren<ItemFriend>();
        if(rList.Length > 0)
        {
            // Copies the state of the toggle that fired the event to every row.
            foreach(var item in rList)
                item.SetCheck(UIToggle.current.value);
        }
    }

    //=======================================================================================
    public void OnInvite()
    {
        if(m_rCheckList.Count <= 0)
            return;
    
        FB.AppRequest("Go meet 'The Robot Battle 2.0' complenty newly changed.", m_rCheckList, null, null, 50, string.Empty, "Robot Battle 2.0", (rResult)=> 
        {
            if(rResult.Error == null && rResult.Cancelled == false)
            {
                var ListData = (rResult.ResultDictionary["to"] as List<object>).Cast<string>().ToList();
                     
                // Union drops duplicates, so re-inviting a friend does not raise the count.
                var rListFacebook = Enumerable.Union(ListData, m_rInviteList).ToList();

                StartCoroutine(WebHelper.PostFriend(UserData.Ref.Id, Json.Serialize(rListFacebook)));       
                
                // Adding 1 turns the highest reached tier into the first unpaid one; GetReward's
                // -1 for no tier yields 0.
                var iOldReward = GetReward(m_rInviteList.Count) + 1;
                var iNewReward = GetReward(rListFacebook.Count) + 1;

                if(iNewReward > iOldReward)
                {
                    var iMineral = 0;
                    
                    // With tiers 0, 1 and 2 at 5, 10 and 20 friends, going from 4 to 12 invites
                    // gives old 0 and new 2, which pays tiers 0 and 1.
                    for(var iTable = iOldReward; iTable < iNewReward; iTable++)
                        iMineral += TableSystem.Ref.FriendTable[iTable].Reward;

                    UserData.Ref.Mineral += iMineral;
                    UserData.Ref.Dirty = true;

                    var rPanel = PanelPool.Ref.Pop("Prefab/UI/Panel/PanelMineral");
                        rPanel.GetComponent<PanelMineral>().SetParam(iMineral);
                }

                m_rInviteList = rListFacebook;
                m_rInvite.text = rListFacebook.Count.ToString();
            }
                       
            // Rows are unchecked whether the request succeeded, failed or was cancelled.
            var rList = m_rList.GetComponentsInChildren<ItemFriend>();
            if(rList.Length > 0)
            {
                foreach(var item in rList)
                    item.SetCheck(false);
            }
        });        
    }

    //=======================================================================================
    public int GetReward(int iFriendCount)
    {
        // Walks the table backwards, so with thresholds rising by key the first match is the
        // highest tier reached; -1 means none is reached.
        foreach(var rRecord in TableSystem.Ref.FriendTable.Reverse())
        {
            if(iFriendCount >= rRecord.Value.Friend)
            {
                return rRecord.Key;
            }
        }
        return -1;
    }

    //=======================================================================================
    public void StartLoading()
    {
        m_rLoading.SetActive(true);

        // Restarts each spinner tween from the beginning so it animates on every load.
        var rTweens = m_rLoading.GetComponentsInChildren<UITweener>();
        foreach(var tween in rTweens)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    //=======================================================================================
    public void EndLoading()
    {
        m_rLoading.SetActive(false);
    }

    //=======================================================================================
    public void OnClose()
    {
        PanelPool.Ref.Push(this.gameObject);
        SoundSystem.Ref.PlaySfx(0);
    }
}
