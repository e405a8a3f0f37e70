/*
 * Reduces parallel index and cost arrays to the entries whose successive slopes strictly decrease,
 * then stores copies of the indices, costs and signs together with each kept entry's slope. During
 * pruning, dropped entries are marked by a negated index; afterwards they are marked by a cost of
 * -1.
 */
using System;

internal sealed class SimplexTableau : TableauBase
{
	public CellRange Owner;

	public int RowCount;

	public int ActiveCount;

	public int[] Indices;

	public double[] Costs;

	public float[] Ratios;

	public int[] RatioRows;

	public bool[] Signs;

	public int Phase;

	public int Depth;

	public SimplexTableau()
	{
	}

	public SimplexTableau(int kind, int start, int end, byte[] data, int[] indices, double[] costs, bool[] signs, int count, bool keepLast)
		: base(kind, start, end, data)
	{
		Initialize(indices, costs, signs, count, keepLast);
	}

	public void Initialize(int[] indices, double[] costs, bool[] signs, int count, bool keepLast)
	{
		int start;
		int previous;
		int active;
		// Leading entries with an index of zero or less are skipped and not counted as active.
		for (start = 0; start < count && indices[start] <= 0; start++)
		{
		}
		active = count - start;
		int slot;
		float lastRatio = 0f;
		bool restart = true;
		while (restart)
		{
			restart = false;
			previous = -1;
			for (int index = start; index < count; index++)
			{
				if (indices[index] < 0)
				{
					continue;
				}
				int deltaIndex;
				double deltaCost;
				if (previous >= 0)
				{
					deltaIndex = indices[index] - indices[previous];
					deltaCost = costs[index] - costs[previous];
				}
				else
				{
					deltaIndex = indices[index];
					deltaCost = costs[index];
				}
				// A step with negative cost, or zero cost with a positive index step, drops the
				// current entry.
				if (deltaCost < 0.0 || (deltaCost == 0.0 && deltaIndex > 0))
				{
					indices[index] = -indices[index];
					active--;
					continue;
				}
				float ratio = (float)(deltaCost / (double)deltaIndex);
				// A slope not strictly below the previous one drops the previous entry and
				// restarts the scan. For indices 1, 2, 4 and costs 10, 12, 20, the slopes are 10,
				// 2, 4, so entry 1 is dropped. The rerun gives slopes 10 and 10/3, with RatioRows
				// 0 and 2.
				if (previous >= 0 && (deltaIndex <= 0 || ratio >= lastRatio))
				{
					indices[previous] = -indices[previous];
					active--;
					restart = true;
					break;
				}
				lastRatio = ratio;
				previous = index;
			}
		}
		// keepLast reactivates the final entry even if pruning dropped it.
		if (keepLast && count > 0 && indices[count - 1] < 0)
		{
			indices[count - 1] = -indices[count - 1];
			active++;
		}
		RowCount = count;
		ActiveCount = active;
		Indices = new int[count];
		Costs = new double[count];
		Ratios = new float[active];
		RatioRows = new int[active];
		if (signs != null)
		{
			Signs = new bool[count];
			Array.Copy(signs, 0, Signs, 0, count);
		}
		else
		{
			Signs = null;
		}
		// The caller's array keeps its negation marks, but the stored copy is turned back to
		// positive for dropped entries.
		Array.Copy(indices, 0, Indices, 0, count);
		previous = -1;
		slot = 0;
		for (int index = start; index < count; index++)
		{
			if (indices[index] > 0)
			{
				Costs[index] = costs[index];
				Ratios[slot] = (float)((previous < 0) ? (costs[index] / (double)indices[index]) : ((costs[index] - costs[previous]) / (double)(indices[index] - indices[previous])));
				RatioRows[slot] = index;
				slot++;
				previous = index;
			}
			else
			{
				Costs[index] = -1.0;
				Indices[index] = -Indices[index];
			}
		}
	}

	public override string ToString()
	{
		return base.ToString() + StringTable2.Lookup(-2076516691) + ActiveCount + StringTable2.Lookup(-2076516654) + RowCount + StringTable2.Lookup(-2076516665) + Phase + StringTable2.Lookup(-2076516625) + Depth + StringTable2.Lookup(-2076520177) + Owner.Index;
	}
}
