/*
 * Shows either a round-number sprite or, past the mode's numbered limit read from RoundData, the
 * sprites from index 2 on.
 */
using UnityEngine;

public class SfxRound : SfxBase
{
#region 変数
	// インスペクタで代入する
	public UISprite[] m_rRounds;
#endregion

#region メソッド
#region SetParam
	/// <summary>
	/// ラウンド数をセットする
	/// </summary>
	public void SetParam(int iCount)
	{
		if(Singleton<RoundData>.Ref.Mode != ModeType.eTimeattack)
		{
			// Outside time attack, counts below 3 show the first two sprites with the number on
			// index 1; for example, 2 sets RoundFont2, and 3 or more switches over.
			if(iCount < 3)
			{
				for(int i = 0; i < m_rRounds.Length; i++)
				{
					m_rRounds[i].gameObject.SetActive((i < 2));
				}
				m_rRounds[1].spriteName = "RoundFont" + iCount.ToString();
			}
			else
			{
				for(int i = 0; i < m_rRounds.Length; i++)
				{
					m_rRounds[i].gameObject.SetActive((i >= 2));
				}
			}
		}
		else
		{
			// In time attack the limit is 10, so counts 0 to 9 get a number sprite.
			if(iCount < 10)
			{
				for(int i = 0; i < m_rRounds.Length; i++)
				{
					m_rRounds[i].gameObject.SetActive((i < 2));
				}
				m_rRounds[1].spriteName = "RoundFont" + iCount.ToString();
			}
			else
			{
				for(int i = 0; i < m_rRounds.Length; i++)
				{
					m_rRounds[i].gameObject.SetActive((i >= 2));
				}
			}
		}
	}
#endregion
#endregion
}
