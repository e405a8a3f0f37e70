/// <summary>
/// Returns the first histogram bin where the running sum reaches percent of total, or the last bin
/// if it never does. FromValues first counts values into 256 bins.
/// </summary>
internal static class PercentileCalculator
{
	public static int FromHistogram(int[] histogram, int total, int percent)
	{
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

	public static int FromValues(int[] values, int count, int percent)
	{
		int[] histogram = new int[256];
		for (int i = 0; i < count; i++)
		{
			histogram[values[i]]++;
		}
		return PercentileCalculator.FromHistogram(histogram, count, percent);
	}
}
