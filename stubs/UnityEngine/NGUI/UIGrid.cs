// Stand-in for NGUI's UIScrollView and UIGrid: the grid lays its active children out in a row of
// cells, in child order; the scroll view has no clipped area here.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	// Scrolls the content to that share of its overflow; nothing has a drawn size here, so the
	// content never overflows and stays where it is.
	public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200.0f;

	public void Reposition()
	{
		int iCell = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform rChild = transform.GetChild(i);
			if (!rChild.gameObject.activeSelf) { continue; }
			rChild.localPosition = new Vector3(cellWidth * iCell, 0.0f, rChild.localPosition.z);
			++iCell;
		}
	}
}
