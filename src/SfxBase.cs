/*
 * Pooled effect base whose OnFinished, run when its animation ends, returns the object to
 * PanelPool; subclasses may override it.
 */
using UnityEngine;

public class SfxBase : MonoBehaviour
{
#region メソッド
#region OnFinished
	/// <summary>
	/// アニメーション終了時の処理
	/// </summary>
	public virtual void OnFinished()
	{
		Singleton<PanelPool>.Ref.Push(this.gameObject);
	}
#endregion
#endregion
}
