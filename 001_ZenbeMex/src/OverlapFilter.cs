/*
 * Prunes overlapping ConnectorSegment rectangles from a list in place. RemoveMostlyCovered marks
 * the intersecting segments of any segment whose intersecting set's summed area is under 75% of
 * its own, then removes them. RemoveOverlaps repeatedly removes the segment with the most
 * significant overlaps, meaning an intersection wider and taller than 5, until no such pair
 * remains.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// Нормализация объединенных областей.
/// </summary>
internal sealed partial class OverlapFilter
{
	private const float Acceptance = 0.75f;

	public OverlapFilter()
	{
	}

	internal void RemoveMostlyCovered(System.Collections.Generic.List<ConnectorSegment> rects)
	{
		if (rects.Count <= 1)
		{
			return;
		}
		int i;
		OverlapFilter.ShapeHolder holder;
		System.Collections.Generic.List<ConnectorSegment> merges = new System.Collections.Generic.List<ConnectorSegment>();
		for (i = 0; i < rects.Count; i = i + 1)
		{
			holder = new OverlapFilter.ShapeHolder();
			holder.Shape = rects[i];
			System.Collections.Generic.List<ConnectorSegment> intersecting;
			float area = GeometryHelpers.GetArea(holder.Shape.arqz());
			intersecting = rects.FindAll(new System.Predicate<ConnectorSegment>(holder.Intersects));
			// The area selector delegate is created once and cached in a static field. Example: an
			// own area of 100 with intersecting areas summing to 60 falls below 75, so those
			// segments are marked.
			if (System.Linq.Enumerable.Sum(intersecting,
				OverlapFilter.Comparers.AreaSelector ?? (OverlapFilter.Comparers.AreaSelector = new System.Func<ConnectorSegment, float>(OverlapFilter.Comparers.Instance.MeasureArea))) < area * Acceptance)
			{
				merges.AddRange(intersecting);
			}
		}
		// Removal waits until every segment has been tested, so each test sees the whole original
		// list.
		foreach (ConnectorSegment merge in merges)
		{
			rects.Remove(merge);
		}
	}

	/// <summary>
	/// Последовательно удаляет области дающие наибольшее перекрытие с другими.
	/// </summary>
	/// <param name="rects">Удаляемые области.</param>
	internal void RemoveOverlaps(System.Collections.Generic.List<ConnectorSegment> rects)
	{
		if (rects.Count <= 1)
		{
			return;
		}
		int index;
		do
		{
			// Each pass removes one segment, so the loop ends after at most Count passes, once
			// FindMostOverlapping returns -1.
			index = FindMostOverlapping(rects);
			if (index >= 0)
			{
				rects.RemoveAt(index);
			}
		}
		while (index >= 0);
	}

	private static int FindMostOverlapping(System.Collections.Generic.List<ConnectorSegment> rects)
	{
		int i;
		int other;
		int count;
		int[] counts;
		int maxCount;
		int maxIndex;
		counts = new int[rects.Count];
		maxCount = 0;
		maxIndex = -1;
		for (i = 0; i < rects.Count; i = i + 1)
		{
			System.Drawing.RectangleF bounds =
				rects[i].arqz();
			for (other = i + 1; other < rects.Count; other = other + 1)
			{
				if (!IsSignificantOverlap(bounds,
					rects[other].arqz()))
				{
					continue;
				}
				// Both members of a qualifying pair gain a count. The maximum moves only on a
				// strictly higher count, so a tie goes to the first index that reached it.
				// Example: if A overlaps B and C but B and C do not overlap, the counts are 2, 1,
				// 1 and A is returned.
				ref int first = ref counts[i];
				count = first + 1;
				first = count;
				if (count > maxCount)
				{
					maxCount = counts[
						i];
					maxIndex = i;
				}
				ref int second =
					ref counts[other];
				count = second + 1;
				second = count;
				if (count > maxCount)
				{
					maxCount = counts[other];
					maxIndex = other;
				}
			}

		}
		return maxIndex;
	}

	private static bool IsSignificantOverlap(System.Drawing.RectangleF first,
		System.Drawing.RectangleF second)
	{
		if (first.IntersectsWith(second))
		{
			System.Drawing.RectangleF intersection =
				second;
			intersection.Intersect(first);
			// Rectangles that only touch, or that overlap in a strip 5 units or thinner, do not
			// count.
			if ((intersection.Width > 5) && (intersection.Height > 5))
			{
				return true;
			}
		}
		return false;
	}

	[System.Serializable]
	private sealed partial class Comparers
	{
		public static System.Func<ConnectorSegment, float> AreaSelector;
		public static readonly OverlapFilter.Comparers Instance = new OverlapFilter.Comparers();

		public Comparers()
		{
		}
	}

	private sealed partial class ShapeHolder
	{
		public ConnectorSegment Shape;

		public ShapeHolder()
		{
		}
	}
}
