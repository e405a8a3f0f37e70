/*
 * Keeps one Histogram per slot index and creates each one the first time SetSample hits that
 * index, so slots that never got a sample stay null. GetRanges gives a lower and an upper bound
 * per slot. MatchesTotal and HasConsistentTotals check the summed counts of each slot.
 */
using System;

internal sealed class HistogramTable
{
	private readonly Histogram[] histograms;

	private int slotCount;

	public HistogramTable(int size, int count)
	{
		histograms = new Histogram[size];
		SetSlotCount(count);
	}

	public int GetSlotCount()
	{
		return slotCount;
	}

	private void SetSlotCount(int value)
	{
		slotCount = value;
	}

	public void SetSample(double value, int index)
	{
		if (index >= histograms.Length)
		{
			throw new IndexOutOfRangeException(ResourceStrings2.GetString(-923679077));
		}
		if (histograms[index] == null)
		{
			histograms[index] = new Histogram(index);
		}
		histograms[index].AddSample(value);
	}

	public Histogram GetSlot(int index)
	{
		if (index >= histograms.Length)
		{
			throw new IndexOutOfRangeException(ResourceStrings2.GetString(-923679077));
		}
		if (histograms[index] == null)
		{
			throw new IndexOutOfRangeException(ResourceStrings2.GetString(-923673869));
		}
		return histograms[index];
	}

	public int[][] GetRanges(int value, int low, int high)
	{
		int[][] ranges = new int[2][];
		ranges[0] = new int[histograms.Length];
		ranges[1] = new int[histograms.Length];
		for (int i = 0; i < histograms.Length; i++)
		{
			ranges[0][i] = histograms[i].PassThrough(value);
			ranges[1][i] = histograms[i].ClampToRange(low, high);
			// The upper bound is raised to at least the lower bound, so each slot's range is never
			// inverted.
			if (ranges[1][i] < ranges[0][i])
			{
				ranges[1][i] = ranges[0][i];
			}
		}
		return ranges;
	}

	public bool MatchesTotal(int total)
	{
		int sum = 0;
		Histogram[] array = histograms;
		foreach (Histogram histogram in array)
		{
			// A null slot sums to 0, so with any nonzero total a slot that never got a sample
			// makes this method return false.
			if (histogram != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<int, int> item in histogram.GetCounts())
				{
					sum += item.Value;
				}
			}
			if (sum != total)
			{
				return false;
			}
			sum = 0;
		}
		return true;
	}

	public bool HasConsistentTotals()
	{
		int previous = 0;
		Histogram[] array = histograms;
		foreach (Histogram histogram in array)
		{
			int sum = 0;
			if (histogram != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<int, int> item in histogram.GetCounts())
				{
					sum += item.Value;
				}
			}
			// Leading slots that sum to zero are skipped, so sums of 0, 0, 5, 5 pass. A zero after
			// a nonzero sum fails: with 5 then 0, the 0 differs from 5.
			if (previous > 0 && previous != sum)
			{
				return false;
			}
			previous = sum;
		}
		return true;
	}
}
