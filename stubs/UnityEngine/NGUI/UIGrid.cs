// Stand-in for NGUI's UIScrollView and UIGrid: the grid lays its active children out in cells, in
// child order; the scroll view has no clipped area here.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	// Scrolls the content to that share of its overflow; nothing has a drawn size here, so the
	// content never overflows and stays where it is.
	public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200.0f;
	public float cellHeight = 200.0f;

	public void Reposition()
	{
		int iCell = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform rChild = transform.GetChild(i);
			if (!rChild.gameObject.activeSelf) { continue; }
			int iLine = maxPerLine > 0 ? iCell / maxPerLine : 0, iPlace = maxPerLine > 0 ? iCell % maxPerLine : iCell;
			float fZ = rChild.localPosition.z;
			rChild.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * iPlace, -cellHeight * iLine, fZ)
				: new Vector3(cellWidth * iLine, -cellHeight * iPlace, fZ);
			++iCell;
		}
	}
}
