/// <summary>
/// Finds the first bin at which a running count reaches a percentage of the total, optionally
/// building a 256-bin histogram from the values first.
/// </summary>
internal static class HistogramThreshold
{
	public static int FindPercentileIndex(int[] histogram, int total, int percent)
	{
		// The long product avoids overflow: a total of 1000 at 5 percent gives a threshold of 50,
		// so bins 30, 15 and 10 return index 2.
		int threshold = (int)((long)total * percent / 100);
		int sum = 0;
		for (int i = 0; i < histogram.Length; i++)
		{
			sum += histogram[i];
			if (sum >= threshold)
			{
				return i;
			}
		}
		return histogram.Length - 1;
	}

	public static int FindHistogramPercentileIndex(int[] values, int count, int percent)
	{
		var histogram = new int[256];
		for (int i = 0; i < count; i++)
		{
			// Each value must lie between 0 and 255, or the index throws.
			histogram[values[i]]++;
		}
		return FindPercentileIndex(histogram, count, percent);
	}
}
