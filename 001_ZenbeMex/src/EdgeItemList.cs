/*
 * Holds Segment3 items and offers merging, endpoint lookup, range filters and averages over their
 * cskk, cskl, cskm, cskn, cskt and color values. MergeOverlapping changes the list in place and
 * depends on SortBySpan's order. The filters return new lists or index lists and leave this one
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class EdgeItemList : List<Segment3>
{
	internal EdgeItemList() { }
	internal EdgeItemList(IEnumerable<Segment3> items) : base(items) { }
	/// <summary>
	/// Merges pairs whose cskk values lie within tolerance and whose cskl..cskm ranges overlap or
	/// nearly touch. For example, with tolerance 1, the ranges 0..10 and 10.5..20 merge because
	/// 10.5 &lt;= 11.
	/// </summary>
	internal void MergeOverlapping(float tolerance)
	{
		SortBySpan();

		int tbCt;
		// Repeats whole passes until a pass removes nothing, since a merged segment can grow to
		// reach items that an earlier pass left apart.
		do
		{
			tbCt = Count;

			for (int i = 0; i < Count; ++i)
			{
				for (int k = i + 1; k < Count; ++k)
				{
					// The break relies on the sort giving ascending cskk, so once one item is out
					// of tolerance, no later item is checked.
					if (this[k].cskk() > this[i].cskk() + tolerance)
						break;

					if (this[i].cskl() <= this[k].cskm() + tolerance && this[k].cskl() <= this[i].cskm() + tolerance)
					{
						this[i] = GeometryHelpers.MergeSegments(this[i], this[k]);
						RemoveAt(k);
						// Steps back so the item that shifted into slot k is not skipped.
						--k;
					}
				}
			}
		} while (tbCt > Count);
	}

	/// <summary>
	/// Returns the first segment in list order whose cskk matches point.Y and whose cskl (atStart
	/// true) or cskm (atStart false) matches point.X. The start is checked first. With no match it
	/// returns null and leaves atStart unchanged.
	/// </summary>
	internal Segment3 FindByEndpoint(PointF point, float tolerance, ref bool atStart)
	{
		foreach (Segment3 segment in this)
		{
			if (Math.Abs(segment.cskk() - point.Y) <= tolerance)
			{
				if (Math.Abs(segment.cskl() - point.X) <= tolerance)
				{
					atStart = true;
					return segment;
				}
				if (Math.Abs(segment.cskm() - point.X) <= tolerance)
				{
					atStart = false;
					return segment;
				}
			}
		}

		return null;
	}
	/// <summary>
	/// All bounds are inclusive.
	/// </summary>
	internal EdgeItemList FilterByRange(float minPos, float maxPos, float minStart, float maxStart, float minEnd, float maxEnd, float minThickness)
	{
		EdgeItemList result = new EdgeItemList();
		foreach (Segment3 segment in this)
		{
			if (segment.cskk() >= minPos && segment.cskk() <= maxPos && segment.cskl() >= minStart && segment.cskl() <= maxStart && segment.cskm() >= minEnd && segment.cskm() <= maxEnd && segment.cskn() >= minThickness)
				result.Add(segment);
		}
		return result;
	}
	/// <summary>
	/// The indices refer to the current order, which MergeOverlapping or SortBySpan can change.
	/// </summary>
	internal List<int> FindIndicesInRange(float minPos, float maxPos, float minStart, float maxStart, float minEnd, float maxEnd)
	{
		List<int> indices = new List<int>();
		for (int index = 0; index < Count; ++index)
		{
			Segment3 segment = this[index];
			if (segment.cskk() >= minPos && segment.cskk() <= maxPos && segment.cskl() >= minStart && segment.cskl() <= maxStart && segment.cskm() >= minEnd && segment.cskm() <= maxEnd)
				indices.Add(index);
		}
		return indices;
	}
	internal EdgeItemList FilterByPosition(float minPos, float maxPos)
	{
		EdgeItemList result = new EdgeItemList();

		for (int i = 0; i < Count; ++i)
		{
			float cellPos = this[i].cskt();

			if (cellPos >= minPos && cellPos <= maxPos)
				result.Add(this[i]);
		}

		return result;
	}

	internal float GetAverageThickness()
	{
		float total = 0;
		foreach (Segment3 segment in this)
			total += segment.cskn();
		if (Count > 0)
			return total / Count;
		// An empty list returns 0.
		return total;
	}

	internal Color GetAverageColor(Color defaultColor)
	{
		if (Count == 0)
			return defaultColor;
		
		// Each channel average is truncated, so averages of 100 and 101 give 100.
		int r = (int)this.Average(x => x.csko());
		int g = (int)this.Average(x => x.cskp());
		int b = (int)this.Average(x => x.cskq());

		return Color.FromArgb(r, g, b);
	}

	internal void SortBySpan()
	{
		if (Count > 1)
			Sort(new SpanComparer());
	}
}
