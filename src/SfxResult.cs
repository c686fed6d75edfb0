/*
 * Result effect that shows score and reward as group-separated text, then runs a one-shot callback
 * when its animation ends. Its OnFinished does not call the base, so the object is not pooled
 * here.
 */
using UnityEngine;

public class SfxResult : SfxBase
{
#region クラス
	/// <summary>
	/// アニメーション終了時のコールバック
	/// </summary>
	public delegate void Dispatch();
#endregion

#region 変数
	// コールバック
	public Dispatch OnDispatch;
	// インスペクタで代入する
	public UILabel m_rScore;
	public UILabel m_rReward;
#endregion

#region メソッド
#region SetParam
	/// <summary>
	/// スコアと報酬をセットする
	/// </summary>
	public void SetParam(int iScore, int iReward, Dispatch rDispatch = null)
	{
		// Format N0 adds group separators and no decimals, so 12345 becomes 12,345 under an
		// English culture.
		m_rScore.text = iScore.ToString("N0");
		m_rReward.text = iReward.ToString("N0");
		OnDispatch = rDispatch;
	}
#endregion

#region OnFinished
	/// <summary>
	/// アニメーション終了時の処理
	/// </summary>
	public override void OnFinished()
	{
		// コールバックの実行
		if(OnDispatch != null)
		{
			OnDispatch();
			// The callback is cleared after the call, so a later finish does nothing until
			// SetParam gives a new one.
			OnDispatch = null;
		}
	}
#endregion
#endregion
}
