/*
 * Store panel with four tabs for super combos, tokens, gold and minerals, each a toggle paired
 * with a scroll view and a grid. SetParam picks which tab starts active and selected from a store
 * id 0 to 3 given by the static properties. OnSelect runs as a toggle's change handler, since it
 * reads UIToggle.current. It rebuilds the chosen list by returning every existing item to
 * PanelPool, popping fresh items from a prefab, then resetting layout and scroll. OnClose returns
 * the panel to the pool and plays a sound.
 */
using UnityEngine;

public class PanelStore : PanelBase
{
#region 変数
	// インスペクタで代入する
	public UIToggle m_rSuperComboTab;
	/// <summary>
	/// OnSelect shows each tab's scroll view, and that tab's grid is the parent under which items
	/// are popped and laid out.
	/// </summary>
	public UIScrollView m_rSuperComboList;
	public UIGrid m_rSuperComboGrid;
	public UIToggle m_rTokenTab;
	public UIScrollView m_rTokenList;
	public UIGrid m_rTokenGrid;
	public UIToggle m_rGoldTab;
	public UIScrollView m_rGoldList;
	public UIGrid m_rGoldGrid;
	public UIToggle m_rMineralTab;
	public UIScrollView m_rMineralList;
	public UIGrid m_rMineralGrid;
#endregion

#region プロパティ
#region SuperCombo
	/// <summary>
	/// Store ids 0 to 3, compared by SetParam and OnSelect; each property returns a fixed constant
	/// and keeps no state.
	/// </summary>
	public static int SuperCombo
	{
		get
		{
			return 0;
		}
	}
#endregion

#region Token
	public static int Token
	{
		get
		{
			return 1;
		}
	}
#endregion

#region Gold
	public static int Gold
	{
		get
		{
			return 2;
		}
	}
#endregion

#region Mineral
	public static int Mineral
	{
		get
		{
			return 3;
		}
	}
#endregion
#endregion

#region メソッド
#region SetParam
	/// <summary>
	/// 引数の値を基にセットする
	/// </summary>
	public void SetParam(int iStoreId)
	{
		// All four flags are cleared first so only the chosen tab starts active; an id outside 0
		// to 3 leaves every tab off and selects none.
		m_rSuperComboTab.startsActive = false;
		m_rTokenTab.startsActive = false;
		m_rGoldTab.startsActive = false;
		m_rMineralTab.startsActive = false;
		if(iStoreId == SuperCombo)
		{
			m_rSuperComboTab.startsActive = true;
			m_rSuperComboTab.value = true;
		}
		else if(iStoreId == Token)
		{
			m_rTokenTab.startsActive = true;
			m_rTokenTab.value = true;
		}
		else if(iStoreId == Gold)
		{
			m_rGoldTab.startsActive = true;
			m_rGoldTab.value = true;
		}
		else if(iStoreId == Mineral)
		{
			m_rMineralTab.startsActive = true;
			m_rMineralTab.value = true;
		}
	}
#endregion

#region OnSelect
	/// <summary>
	/// タブ選択のイベント
	/// </summary>
	public void OnSelect(int iStoreId)
	{
		// A toggle also reports the change when it turns off, so only the newly selected tab goes
		// on to rebuild its list.
		if(UIToggle.current.value == false)
		{
			return;
		}
		if(iStoreId == SuperCombo)
		{
			m_rSuperComboList.gameObject.SetActive(true);
			// Items already in the grid go back to the pool before new ones are popped, so
			// selecting the same tab again does not stack duplicates.
			ItemSuperCombo[] rItemSuperCombos = m_rSuperComboGrid.GetComponentsInChildren<ItemSuperCombo>();
			if(rItemSuperCombos.Length > 0)
			{
				foreach(ItemSuperCombo rPanel in rItemSuperCombos)
				{
					Singleton<PanelPool>.Ref.Push(rPanel.gameObject);
				}
			}
			// Starts at 1, so with ROBOT_COUNT 9 robots 1 through 8 get an item and index 0 gets
			// none.
			for(int i = 1; i < Constant.ROBOT_COUNT; i++)
			{
				GameObject rItemSuperCombo = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Item/ItemSuperCombo", m_rSuperComboGrid.transform);
				rItemSuperCombo.GetComponent<ItemSuperCombo>().SetParam(i);
			}
			// Reposition arranges the newly popped children, and SetDragAmount with 0, 0 scrolls
			// the view back to its start.
			m_rSuperComboGrid.Reposition();
			m_rSuperComboList.SetDragAmount(0, 0, false);
		}
		else if(iStoreId == Token)
		{
			m_rTokenList.gameObject.SetActive(true);
			ItemToken[] rItemTokens = m_rTokenGrid.GetComponentsInChildren<ItemToken>();
			if(rItemTokens.Length > 0)
			{
				foreach(ItemToken rPanel in rItemTokens)
				{
					Singleton<PanelPool>.Ref.Push(rPanel.gameObject);
				}
			}
			// Token, gold and mineral lists are sized by their table's Count, with one item per
			// row index from 0, unlike the fixed robot range above.
			int iTokenCnt = Singleton<TableSystem>.Ref.TokenTable.Count;
			for(int i = 0; i < iTokenCnt; i++)
			{
				GameObject rItemToken = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Item/ItemToken", m_rTokenGrid.transform);
				rItemToken.GetComponent<ItemToken>().SetParam(i);
			}
			m_rTokenGrid.Reposition();
			m_rTokenList.SetDragAmount(0, 0, false);
		}
		else if(iStoreId == Gold)
		{
			m_rGoldList.gameObject.SetActive(true);
			ItemGold[] rItemGolds = m_rGoldGrid.GetComponentsInChildren<ItemGold>();
			if(rItemGolds.Length > 0)
			{
				foreach(ItemGold rPanel in rItemGolds)
				{
					Singleton<PanelPool>.Ref.Push(rPanel.gameObject);
				}
			}
			int iGoldCnt = Singleton<TableSystem>.Ref.GoldTable.Count;
			for(int i = 0; i < iGoldCnt; i++)
			{
				GameObject rItemGold = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Item/ItemGold", m_rGoldGrid.transform);
				rItemGold.GetComponent<ItemGold>().SetParam(i);
			}
			m_rGoldGrid.Reposition();
			m_rGoldList.SetDragAmount(0, 0, false);
		}
		else if(iStoreId == Mineral)
		{
			m_rMineralList.gameObject.SetActive(true);
			ItemMineral[] rItemMinerals = m_rMineralGrid.GetComponentsInChildren<ItemMineral>();
			if(rItemMinerals.Length > 0)
			{
				foreach(ItemMineral rPanel in rItemMinerals)
				{
					Singleton<PanelPool>.Ref.Push(rPanel.gameObject);
				}
			}
			int iMineralCnt = Singleton<TableSystem>.Ref.MineralTable.Count;
			for(int i = 0; i < iMineralCnt; i++)
			{
				GameObject rItemMineral = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Item/ItemMineral", m_rMineralGrid.transform);
				rItemMineral.GetComponent<ItemMineral>().SetParam(i);
			}
			m_rMineralGrid.Reposition();
			m_rMineralList.SetDragAmount(0, 0, false);
		}
	}
#endregion

#region OnClose
	/// <summary>
	/// 閉じるボタンのサウンドと処理
	/// </summary>
	public void OnClose()
	{
		// The panel goes back to the pool rather than being destroyed, so it can be popped and
		// reused later.
		Singleton<PanelPool>.Ref.Push(this.gameObject);
		Singleton<SoundSystem>.Ref.PlaySfx((int)SfxType.eSystemOne);
	}
#endregion
#endregion
}
