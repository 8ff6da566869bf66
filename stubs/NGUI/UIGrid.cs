// Stand-in for NGUI's UIGrid: Reposition lays the children out in cells of cellWidth x cellHeight,
// in rows (Horizontal) or columns (Vertical), maxPerLine to a line (0: one line), in sibling order or
// sorted by name or position, then shifts them by the pivot. Inactive children are
// left out when hideInactive. Placed children move at once (animateSmoothly is kept, not animated).
// Placeholder grids have no inspector, so hideInactive starts true: only active children take cells.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly;
	public bool hideInactive = true;

	void Start() { Reposition(); }

	/// <summary>The children that take cells, in layout order.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) StableSort(list, (a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) StableSort(list, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) StableSort(list, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return list;
	}

	static void StableSort(List<Transform> list, Comparison<Transform> compare)
	{
		List<Transform> copy = new List<Transform>(list);
		list.Sort((a, b) =>
		{
			int c = compare(a, b);
			return c != 0 ? c : copy.IndexOf(a).CompareTo(copy.IndexOf(b));
		});
	}

	/// <summary>Lays the children out now.</summary>
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		List<Vector3> positions = new List<Vector3>();

		foreach (Transform t in list)
		{
			Vector3 p = t.localPosition;
			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0f) p.x = Mathf.Round(p.x / cellWidth) * cellWidth;
				if (cellHeight > 0f) p.y = Mathf.Round(p.y / cellHeight) * cellHeight;
			}
			else if (arrangement == Arrangement.Horizontal)
			{
				p = new Vector3(cellWidth * x, -cellHeight * y, p.z);
			}
			else
			{
				p = new Vector3(cellWidth * y, -cellHeight * x, p.z);
			}
			positions.Add(p);

			maxX = Math.Max(maxX, x);
			maxY = Math.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		// the pivot says which point of the laid-out block sits at the grid's origin
		Vector2 shift = Vector2.zero;
		if (pivot != UIWidget.Pivot.TopLeft && arrangement != Arrangement.CellSnap && list.Count > 0)
		{
			Vector2 po = PivotOffset(pivot);
			float cols = arrangement == Arrangement.Horizontal ? maxX : maxY;
			float rows = arrangement == Arrangement.Horizontal ? maxY : maxX;
			shift.x = Mathf.LerpUnclamped(0f, cols * cellWidth, po.x);
			shift.y = Mathf.LerpUnclamped(-rows * cellHeight, 0f, po.y);
		}

		for (int i = 0; i < list.Count; ++i)
		{
			Vector3 p = positions[i];
			list[i].localPosition = new Vector3(p.x - shift.x, p.y - shift.y, p.z);
		}
	}

	static Vector2 PivotOffset(UIWidget.Pivot p)
	{
		switch (p)
		{
			case UIWidget.Pivot.TopLeft: return new Vector2(0f, 1f);
			case UIWidget.Pivot.Top: return new Vector2(0.5f, 1f);
			case UIWidget.Pivot.TopRight: return new Vector2(1f, 1f);
			case UIWidget.Pivot.Left: return new Vector2(0f, 0.5f);
			case UIWidget.Pivot.Right: return new Vector2(1f, 0.5f);
			case UIWidget.Pivot.BottomLeft: return new Vector2(0f, 0f);
			case UIWidget.Pivot.Bottom: return new Vector2(0.5f, 0f);
			case UIWidget.Pivot.BottomRight: return new Vector2(1f, 0f);
			default: return new Vector2(0.5f, 0.5f);
		}
	}
}
