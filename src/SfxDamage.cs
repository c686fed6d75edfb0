/*
 * Draws a damage value into three digit sprites and shows only as many sprites as the value has
 * digits.
 */
using UnityEngine;

public class SfxDamage : SfxBase
{
#region 変数
	// インスペクタで代入する
	public UISprite[] m_rDamages;
#endregion

#region メソッド
#region SetParam
	/// <summary>
	/// ダメージの値をセットする
	/// </summary>
	public void SetParam(int iDamage)
	{
		string strDamage = iDamage.ToString("000");
		for(int i = 0; i < strDamage.Length; i++)
		{
			// Sprites are shown from the end: for 42 the padded text is 042 and the plain text is
			// 42, so indices 2 and 1 show and index 0 is hidden.
			m_rDamages[strDamage.Length-i-1].gameObject.SetActive(i < iDamage.ToString().Length);
			m_rDamages[i].spriteName = StringHelper.Plus("DamageFont", strDamage[i]);
		}
	}
#endregion
#endregion
}
