/*
 * Stage effect that holds an optional callback set by SetParam. When its animation ends, it runs
 * the callback once and clears it instead of returning the object to the pool as the base does.
 */
using UnityEngine;

public class SfxStage : SfxBase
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
#endregion

#region メソッド
#region SetParam
	/// <summary>
	/// コールバックをセットする
	/// </summary>
	public void SetParam(Dispatch rDispatch = null)
	{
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
			// Clearing the callback means a repeated finish cannot run it twice.
			OnDispatch = null;
		}
	}
#endregion
#endregion
}
