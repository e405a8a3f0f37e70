/*
 * Splits rectangles into horizontal rows, then finds the wide horizontal gaps inside each row.
 * GroupIntoRows walks the rectangles in the given order and grows the current row while each one
 * overlaps it vertically. A rectangle that does not overlap closes the row, and AddGaps then
 * records that row's gaps through bbgj.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class LineGrouper : IChunkSet
{
	private readonly float minGap;

	public LineGrouper()
	{
		minGap = 5f;
	}

	internal LineGrouper(float minGap)
	{
		this.minGap = minGap;
	}

	/// <summary>
	/// The list must be non-empty, since rectangles[0] is read unguarded. A new row starts at the
	/// full bounds width, and rows are never revisited: a rectangle that fits an earlier row after
	/// a break still opens a new row.
	/// </summary>
	private List<IGenericRecord<T>> GroupIntoRows<T>(List<RectangleF> rectangles, RectangleF bounds)
	{
		int num = 0;
		List<IGenericRecord<T>> rows = new List<IGenericRecord<T>>();
		IGenericRecord<T> row = new IGenericRecord<T>();
		row.bbgh(RectangleF.FromLTRB(bounds.Left, rectangles[0].Top, bounds.Right, rectangles[0].Bottom));
		List<RectangleF> list = new List<RectangleF> { rectangles[0] };
		for (num = 1; num < rectangles.Count; num++)
		{
			if (GeometryHelpers.OverlapsVertically(row.bbgg(), rectangles[num]))
			{
				row.bbgh(RectangleF.Union(row.bbgg(), rectangles[num]));
				list.Add(rectangles[num]);
				continue;
			}
			AddGaps(row, list);
			rows.Add(row);
			IGenericRecord<T> nextRow = new IGenericRecord<T>();
			nextRow.bbgh(RectangleF.FromLTRB(bounds.Left, rectangles[num].Top, bounds.Right, rectangles[num].Bottom));
			row = nextRow;
			list.Clear();
			list.Add(rectangles[num]);
		}
		AddGaps(row, list);
		rows.Add(row);
		return rows;
	}

	/// <summary>
	/// The list is sorted by X in place. num tracks the largest right edge so far, so a wide
	/// rectangle hides the ones inside it. With minGap 5, spans 0–10, 12–20 and 30–40 give a single
	/// gap, 20–30, because 12−10 = 2 is too small. An empty list returns before bbgj is called.
	/// </summary>
	private void AddGaps<T>(IGenericRecord<T> row, List<RectangleF> rectangles)
	{
		List<RectangleF> list = new List<RectangleF>();
		RectangleF rectangleF = row.bbgg();
		List<RectangleF> list2 = rectangles;
		if (list2.Count == 0)
		{
			return;
		}
		list2.Sort((RectangleF a, RectangleF b) => Math.Sign(a.X - b.X));
		RectangleF rectangleF2 = list2[0];
		float num = rectangleF2.Right;
		for (int i = 1; i < list2.Count; i++)
		{
			rectangleF2 = list2[i];
			if (rectangleF2.Left - num > minGap)
			{
				list.Add(RectangleF.FromLTRB(num, rectangleF.Top, rectangleF2.Left, rectangleF.Bottom));
			}
			rectangleF2 = list2[i];
			if (rectangleF2.Right > num)
			{
				rectangleF2 = list2[i];
				num = rectangleF2.Right;
			}
		}
		row.bbgj(list);
	}
}
