/*
 * Draws a combo count as two digit sprites and hides the tens sprite for counts 0 to 9.
 */
using UnityEngine;

public class SfxCombo : SfxBase
{
#region 変数
	// インスペクタで代入する
	public UISprite[] m_rCombos;
#endregion

#region メソッド
#region SetParam
	/// <summary>
	/// コンボの値をセットする
	/// </summary>
	public void SetParam(int iComboCount)
	{
		m_rCombos[0].gameObject.SetActive(iComboCount > 9);
		// For example, 12 gives 12 and draws ComboFont1 and ComboFont2, while 5 gives 05 and its
		// tens sprite is hidden.
		string strComboCount = iComboCount.ToString("00");
		for(int i = 0; i < strComboCount.Length; i++)
		{
			m_rCombos[i].spriteName = StringHelper.Plus("ComboFont", strComboCount[i]);
		}
	}
#endregion
#endregion
}
