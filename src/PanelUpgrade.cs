/*
 * Upgrade panel whose Start returns any existing ItemUpgrade children to PanelPool, then pops one
 * item per robot, passing each robot's level from UserData.UpgradeLevel. It then lays out the grid
 * and scrolls to the start. OnClose returns the panel to the pool and plays a sound.
 */
using UnityEngine;

public class PanelUpgrade : PanelBase
{
#region 変数
	// インスペクタで代入する
	public UIScrollView m_rList;
	public UIGrid m_rGrid;
#endregion

#region メソッド
#region Start
	/// <summary>
	/// 初期化
	/// </summary>
	public void Start()
	{
		ItemUpgrade[] rItemUpgrades = m_rGrid.GetComponentsInChildren<ItemUpgrade>();
		if(rItemUpgrades.Length > 0)
		{
			foreach(ItemUpgrade rPanel in rItemUpgrades)
			{
				Singleton<PanelPool>.Ref.Push(rPanel.gameObject);
			}
		}
		// Includes index 0 and gives nine items, so UpgradeLevel must hold at least ROBOT_COUNT
		// entries.
		for(int i = 0; i < Constant.ROBOT_COUNT; i++)
		{
			GameObject rItemUpgrade = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Item/ItemUpgrade", m_rGrid.transform);
			rItemUpgrade.GetComponent<ItemUpgrade>().SetParam(i, Singleton<UserData>.Ref.UpgradeLevel[i]);
		}
		m_rGrid.Reposition();
		m_rList.SetDragAmount(0, 0, false);
	}
#endregion

#region OnClose
	/// <summary>
	/// 閉じるボタンのサウンドと処理
	/// </summary>
	public void OnClose()
	{
		Singleton<PanelPool>.Ref.Push(this.gameObject);
		Singleton<SoundSystem>.Ref.PlaySfx((int)SfxType.eSystemOne);
	}
#endregion
#endregion
}
