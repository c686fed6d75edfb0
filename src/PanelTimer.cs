/*
 * Shows a two-digit countdown with digit sprites and advances it once per second. Reset stores the
 * start count in the shared RoundData.TimeCount and either draws it or, when the count is
 * negative, shows the remaining sprites instead. Play starts a repeating Tick only when that count
 * is zero or more. Tick decrements it and redraws; once it drops below zero, Tick stops and sends
 * a CompRound.Change message with RoundType.eOver for the player.
 */
using UnityEngine;

public class PanelTimer : PanelBase
{
#region 変数
	// インスペクタで代入する
	public UISprite[] m_rTimes;
#endregion

#region メソッド
#region Reset
	/// <summary>
	/// スプライトのリセット
	/// </summary>
	public void Reset(int iTimeCount)
	{
		Singleton<RoundData>.Ref.TimeCount = iTimeCount;
		// 残り時間の表示
		if(iTimeCount >= 0)
		{
			for(int i = 0; i < m_rTimes.Length; i++)
			{
				// The first two sprites are the digits; any sprites from index 2 on are shown only
				// for a negative count.
				m_rTimes[i].gameObject.SetActive((i < 2));
			}
			// Format 00 pads to two digits, so counts 0 to 99 fill both digit sprites; for
			// example, 7 gives 07 and draws TimeFont0 and TimeFont7.
			string strTimeCount = iTimeCount.ToString("00");
			for(int i = 0; i < strTimeCount.Length; i++)
			{
				m_rTimes[i].spriteName = StringHelper.Plus("TimeFont", strTimeCount[i]);
				m_rTimes[i].MakePixelPerfect();
			}
		}
		else
		{
			for(int i = 0; i < m_rTimes.Length; i++)
			{
				m_rTimes[i].gameObject.SetActive((i >= 2));
			}
		}
	}
#endregion

#region Play
	/// <summary>
	/// タイマーの開始
	/// </summary>
	public void Play()
	{
		// タイムアタックではない場合は処理しない
		if(Singleton<RoundData>.Ref.TimeCount < 0)
		{
			return;
		}
		// Cancelling first stops a second Play from running two Tick loops at once, and the zero
		// delay makes the first Tick come right away.
		CancelInvoke("Tick");
		InvokeRepeating("Tick", 0.0f, 1.0f);
	}
#endregion

#region Stop
	/// <summary>
	/// 機能の停止
	/// </summary>
	public void Stop()
	{
		CancelInvoke("Tick");
	}
#endregion

#region Tick
	/// <summary>
	/// 1秒ごとの残り時間の更新
	/// </summary>
	protected void Tick()
	{
		// The count is decremented before drawing, so after Reset(99) and Play the first Tick
		// shows 98.
		Singleton<RoundData>.Ref.TimeCount--;
		int iTimeCount = Singleton<RoundData>.Ref.TimeCount;
		if(iTimeCount >= 0)
		{
			string strTimeCount = iTimeCount.ToString("00");
			for(int i = 0; i < strTimeCount.Length; i++)
			{
				m_rTimes[i].spriteName = "TimeFont" + strTimeCount[i];
				m_rTimes[i].MakePixelPerfect();
			}
		}
		else
		{
			// Stopping first means the round-over message is sent only once, when the count first
			// reaches -1.
			Stop();
			Singleton<MessageSystem>.Ref.SendMessage("CompRound.Change", Singleton<ActorData>.Ref.Player.Id, Singleton<ActorData>.Ref.Player.Id, RoundType.eOver, 0.0f);
		}
	}
#endregion

#region OnPause
	/// <summary>
	/// ポーズボタンのイベント
	/// </summary>
	public void OnPause()
	{
		Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelPause", null);
	}
#endregion
#endregion
}
