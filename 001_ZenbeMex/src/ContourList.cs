/*
 * Holds a list of Contour2 polygons and edits it as a whole. It merges new contours with any they
 * join through PolygonClipper unions, clips every contour against one shape, and transforms or
 * reorients each contour. It also computes one bounding rectangle over all their points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class ContourList {
	private readonly List<Contour2> contours;

	internal ContourList(Contour2 rect) : this()
	{
		contours.Add(rect);
	}

	internal ContourList(Contour2 rect, Contour2 rect2) : this()
	{
		contours.Add(rect);
		contours.Add(rect2);
	}

	internal ContourList(ContourList rectList) : this()
	{
		contours.AddRange(rectList.contours);
	}

	internal ContourList()
	{
		contours = new List<Contour2>();
	}

	/// <summary>
	/// Tests the new contour against a snapshot of the list. Each union that yields one contour
	/// replaces both inputs, and the merged shape keeps absorbing later items: if C joins A and B,
	/// C∪A becomes M1, then M1∪B becomes M2, and only M2 stays. When no union yields a single
	/// contour, rect is appended unchanged.
	/// </summary>
	internal void AddMerged(Contour2 rect)
	{
		List<Contour2> list = new List<Contour2>(contours);
		bool flag = false;
		for (int i = 0; i < list.Count; i++)
		{
			Contour2 item = list[i];
			ContourList merged = PolygonClipper.UnionPolygons(item, rect);
			if (merged.GetCount() == 1)
			{
				flag = true;
				contours.Remove(item);
				contours.Remove(rect);
				rect = merged[0];
				contours.Add(rect);
			}
		}
		if (!flag)
		{
			contours.Add(rect);
		}
	}

	internal void AddAllMerged(ContourList abstractrectList)
	{
		foreach (Contour2 abstractrect in abstractrectList.contours)
		{
			AddMerged(abstractrect);
		}
	}

	internal void Append(Contour2 abstractrect)
	{
		contours.Add(abstractrect);
	}

	internal void SetVisible(bool apply)
	{
		for (int i = 0; i < GetCount(); i++)
		{
			contours[i].EnsureOrientation(apply);
		}
	}

	internal void ApplyStyle(TransformMatrix pen)
	{
		foreach (Contour2 item in contours)
		{
			item.Transform(pen);
		}
	}

	internal IList<Contour2> ToList()
	{
		return new List<Contour2>(contours);
	}

	internal RectangleF GetBounds()
	{
		PointList2 points = new PointList2();
		for (int i = 0; i < GetCount(); i++)
		{
			points.AddRange(this[i].ToPointFArray());
		}
		// With no contours or no points, the result is RectangleF.Empty.
		if (points.Count() != 0)
		{
			return GeometryHelper3.evjc(points);
		}
		return RectangleF.Empty;
	}

	/// <summary>
	/// Keeps only each contour's intersection with abstractrect and drops results whose Count() is
	/// zero, so contours lying outside it vanish.
	/// </summary>
	internal void Subtract(Contour2 abstractrect)
	{
		List<Contour2> list = new List<Contour2>(contours.Count);
		for (int i = 0; i < GetCount(); i++)
		{
			Contour2 item = PolygonClipper.IntersectPolygons(abstractrect, this[i]);
			if (item.Count() != 0)
			{
				list.Add(item);
			}
		}
		contours.Clear();
		contours.AddRange(list);
	}

	internal int GetCount()
	{
		return contours.Count;
	}

	[IndexerName("Item")]
	internal Contour2 this[int index] {
		get {
			// Valid indexes run from 0 to GetCount() − 1.
			if (0 > index || index >= GetCount())
			{
				throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076760491));
			}
			return contours[index];
		}
	}
}
