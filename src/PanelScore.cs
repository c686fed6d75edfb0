/*
 * Shows three online leaderboards, one per mode, each on a toggle tab. Selecting a tab stops any
 * running fetch, returns the old rows to the pool, starts that mode's coroutine by name and shows
 * a loading indicator. Each coroutine requests up to 100 scores and builds one pooled row per
 * entry. It also finds the user's rank and fills the player row with the locally stored score. The
 * loading indicator is hidden whether the request worked or not.
 */
using UnityEngine;
using Facebook.MiniJSON;

using System.Collections;
using System.Collections.Generic;

public class PanelScore : PanelBase {
	// Members

	public ItemScore m_rPlayer;

	public UIScrollView m_rVersusList;
	public UIGrid m_rVersusGrid;

	public UIScrollView m_rChallengeList;
	public UIGrid m_rChallengeGrid;

	public UIScrollView m_rTimeattackList;
	public UIGrid m_rTimeattackGrid;

	public GameObject m_rLoading;

	// Property

	public int Versus { get { return 0x00; } }
	public int Challenge { get { return 0x01; } }
	public int Timeattack { get { return 0x02; } }

	// Methods

	public void OnSelect(int iRankingId) {
		// UIToggle fires on both check and uncheck, and only the newly checked tab goes on.
		if(UIToggle.current.value == false) {
			return;
		}
		// An unfinished request from another tab is stopped here so it cannot fill its grid later.
		StopAllCoroutines();

		if(iRankingId == Versus) {
			m_rVersusList.gameObject.SetActive(true);

			// Rows from the last visit are pushed back to the pool before refilling, so they are
			// not duplicated.
			ItemScore[] rItems = m_rVersusGrid.GetComponentsInChildren<ItemScore>();
			if(rItems.Length > 0x00) {
				foreach(ItemScore rItem in rItems)
					Singleton<PanelPool>.Ref.Push(rItem.gameObject);
			}
			StartCoroutine("OnVersusList");

			StartLoading();
		}
		else if(iRankingId == Challenge) {
			m_rChallengeList.gameObject.SetActive(true);

			ItemScore[] rItems = m_rChallengeGrid.GetComponentsInChildren<ItemScore>();
			if(rItems.Length > 0x00) {
				foreach(ItemScore rItem in rItems)
					Singleton<PanelPool>.Ref.Push(rItem.gameObject);
			}
			StartCoroutine("OnChallengeList");

			StartLoading();
		}
		else if(iRankingId == Timeattack) {
			m_rTimeattackList.gameObject.SetActive(true);

			ItemScore[] rItems = m_rTimeattackGrid.GetComponentsInChildren<ItemScore>();
			if(rItems.Length > 0x00) {
				foreach(ItemScore rItem in rItems)
					Singleton<PanelPool>.Ref.Push(rItem.gameObject);
			}
			StartCoroutine("OnTimeattackList");

			StartLoading();
		}
	}

	public IEnumerator OnVersusList() {
		WWWForm rForm = new WWWForm();
		rForm.AddField("select", "get");
		rForm.AddField("mode", (int)ModeType.eVersus);
		rForm.AddField("limit", 100);

		WWW rWWW = new WWW(WebHelper.GetScoreURL(), rForm);
		yield return rWWW;

		// Only a finished request with no error and a non-empty body is parsed; otherwise the grid
		// stays empty and the player row is not updated.
		if(rWWW.isDone == true && rWWW.error == null && rWWW.text.Length > 0x00) {
			// The body is read as a JSON array of objects keyed "0" (compared with the user's Id),
			// "1" (the name shown) and "2" (an integer score).
			List<object> rScoreList = Json.Deserialize(rWWW.text) as List<object>;
			int iRanking = 0x00, iMyRanking = 0x00;
			foreach(object rScore in rScoreList) {
				Dictionary<string, object> rDataDict = rScore as Dictionary<string, object>;

				GameObject rItemScore = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Item/ItemScore", m_rVersusGrid.transform);
				ItemScore rScript = rItemScore.GetComponent<ItemScore>();
				// Rank is the 1-based position in the returned order, so the server's sort decides
				// it.
				rScript.SetParam(++iRanking, rDataDict["1"].ToString(), int.Parse(rDataDict["2"].ToString()));

				// A match against the user's Id records their rank; if the Id appears twice, the
				// later rank wins.
				if(System.String.Equals(Singleton<UserData>.Ref.Id, rDataDict["0"].ToString()) == true) {
					iMyRanking = iRanking;
				}
			}

			m_rVersusGrid.Reposition();
			// After Reposition lays out the rows, the scroll view is moved back to its start.
			m_rVersusList.SetDragAmount(0.0f, 0.0f, false);

			if(iMyRanking <= 0x00) {
				int iScoreCount = rScoreList.Count;
				// An unlisted user is placed just below the list: 100 entries give rank 101, and
				// an empty list gives 1.
				iMyRanking = (iScoreCount > 0x00) ? iScoreCount + 0x01 : 0x01;
			}
			// The player row shows the locally stored versus score, not a value from the response.
			m_rPlayer.SetParam(iMyRanking, Singleton<UserData>.Ref.Name, Singleton<ScoreData>.Ref.Versus);
		}
		EndLoading();
	}

	public IEnumerator OnChallengeList() {
		WWWForm rForm = new WWWForm();
		rForm.AddField("select", "get");
		rForm.AddField("mode", (int)ModeType.eChallenge);
		rForm.AddField("limit", 100);

		WWW rWWW = new WWW(WebHelper.GetScoreURL(), rForm);
		yield return rWWW;

		if(rWWW.isDone == true && rWWW.error == null && rWWW.text.Length > 0x00) {
			List<object> rScoreList = Json.Deserialize(rWWW.text) as List<object>;
			int iRanking = 0x00, iMyRanking = 0x00;
			foreach(object rScore in rScoreList) {
				Dictionary<string, object> rDataDict = rScore as Dictionary<string, object>;

				GameObject rItemScore = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Item/ItemScore", m_rChallengeGrid.transform);
				ItemScore rScript = rItemScore.GetComponent<ItemScore>();
				rScript.SetParam(++iRanking, rDataDict["1"].ToString(), int.Parse(rDataDict["2"].ToString()));

				if(System.String.Equals(Singleton<UserData>.Ref.Id, rDataDict["0"].ToString()) == true) {
					iMyRanking = iRanking;
				}
			}

			m_rChallengeGrid.Reposition();
			m_rChallengeList.SetDragAmount(0.0f, 0.0f, false);

			if(iMyRanking <= 0x00) {
				int iScoreCount = rScoreList.Count;
				iMyRanking = (iScoreCount > 0x00) ? iScoreCount + 0x01 : 0x01;
			}
			m_rPlayer.SetParam(iMyRanking, Singleton<UserData>.Ref.Name, Singleton<ScoreData>.Ref.Challenge);
		}
		EndLoading();
	}

	public IEnumerator OnTimeattackList() {
		WWWForm rForm = new WWWForm();
		rForm.AddField("select", "get");
		rForm.AddField("mode", (int)ModeType.eTimeattack);
		rForm.AddField("limit", 100);

		WWW rWWW = new WWW(WebHelper.GetScoreURL(), rForm);
		yield return rWWW;

		if(rWWW.isDone == true && rWWW.error == null && rWWW.text.Length > 0x00) {
			List<object> rScoreList = Json.Deserialize(rWWW.text) as List<object>;
			int iRanking = 0x00, iMyRanking = 0x00;
			foreach(object rScore in rScoreList) {
				Dictionary<string, object> rDataDict = rScore as Dictionary<string, object>;

				GameObject rItemScore = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Item/ItemScore", m_rTimeattackGrid.transform);
				ItemScore rScript = rItemScore.GetComponent<ItemScore>();
				rScript.SetParam(++iRanking, rDataDict["1"].ToString(), int.Parse(rDataDict["2"].ToString()));

				if(System.String.Equals(Singleton<UserData>.Ref.Id, rDataDict["0"].ToString()) == true) {
					iMyRanking = iRanking;
				}
			}

			m_rTimeattackGrid.Reposition();
			m_rTimeattackList.SetDragAmount(0.0f, 0.0f, false);

			if(iMyRanking <= 0x00) {
				int iScoreCount = rScoreList.Count;
				iMyRanking = (iScoreCount > 0x00) ? iScoreCount + 0x01 : 0x01;
			}
			m_rPlayer.SetParam(iMyRanking, Singleton<UserData>.Ref.Name, Singleton<ScoreData>.Ref.Timeattack);
		}
		EndLoading();
	}

	public void StartLoading() {
		m_rLoading.SetActive(true);

		UITweener[] rTweens = m_rLoading.GetComponentsInChildren<UITweener>();
		foreach(UITweener rTween in rTweens) {
			// Each tween is rewound before playing, so the loading animation restarts from its
			// first frame every time.
			rTween.ResetToBeginning();
			rTween.PlayForward();
		}
	}

	public void EndLoading() {
		m_rLoading.SetActive(false);
	}

	public void OnClose() {
		Singleton<PanelPool>.Ref.Push(gameObject);
		Singleton<SoundSystem>.Ref.PlaySfx((int)SfxType.eEtc6);
	}
}
