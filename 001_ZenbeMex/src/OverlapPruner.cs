/*
 * Prunes lists of FieldRun by their asdo() rectangles; two runs clash only when their intersection
 * is more than 5 units both wide and tall.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class OverlapPruner {

		public OverlapPruner()
		{
		}

		/// <summary>
		/// A candidate larger than 5 in both directions matches itself, so its group includes it.
		/// If the group's widths add up to less than 75% of boiq(bounds), the whole group goes. For
		/// example, a boiq of 100 with widths 30 and 40 gives 70, which is under 75. Lists of zero
		/// or one run are left unchanged.
		/// </summary>
		internal void RemoveMostlyCovered(List<FieldRun> runs)
		{
			if (runs.Count > 1)
			{
				List<FieldRun> removed = new List<FieldRun>();
				foreach (FieldRun candidate in runs)
				{
					IEnumerable<FieldRun> enumerable = runs.FindAll((FieldRun other) => OverlapsSignificantly(candidate.asdo(), other.asdo()));
					float num = GeometryHelper.boiq(candidate.asdo());
					if (enumerable.Sum((FieldRun covered) => covered.asdo().Width) < num * 0.75f)
					{
						removed.AddRange(enumerable);
					}
				}
				foreach (FieldRun item in removed)
				{
					runs.Remove(item);
				}
			}
		}

		/// <summary>
		/// Removes the run with the most clashes, one at a time, until no pair clashes. A tie goes
		/// to the index that reached the top count first.
		/// </summary>
		internal void RemoveOverlaps(List<FieldRun> runs)
		{
			if (runs.Count <= 1)
			{
				return;
			}
			int num;
			do
			{
				num = FindMostOverlapping(runs);
				if (num >= 0)
				{
					runs.RemoveAt(num);
				}
			}
			while (num >= 0);
		}

		private static int FindMostOverlapping(List<FieldRun> runs)
		{
			int[] array = new int[runs.Count];
			int num = 0;
			int result = -1;
			for (int i = 0; i < runs.Count; i++)
			{
				RectangleF bounds = runs[i].asdo();
				for (int j = i + 1; j < runs.Count; j++)
				{
					if (OverlapsSignificantly(bounds, runs[j].asdo()))
					{
						if (++array[i] > num)
						{
							num = array[i];
							result = i;
						}
						if (++array[j] > num)
						{
							num = array[j];
							result = j;
						}
					}
				}
			}
			return result;
		}

		private static bool OverlapsSignificantly(RectangleF first, RectangleF second)
		{
			if (first.IntersectsWith(second))
			{
				RectangleF rectangleF = second;
				rectangleF.Intersect(first);
				if (rectangleF.Width > 5f && rectangleF.Height > 5f)
				{
					return true;
				}
			}
			return false;
		}
	}
