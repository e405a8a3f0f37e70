/*
 * Finds a percentile by counting: BytePercentile bins values into 256 slots, then
 * HistogramPercentile walks running totals to the first bin reaching the threshold.
 */
#nullable disable
internal static class PercentileCalculator
{
  public static int HistogramPercentile(int[] histogram, int total, int percent)
  {
    // The long cast keeps total * percent from overflowing; for example, total 10 and percent 50
    // give threshold 5.
    int threshold = (int)((long)total * percent / 100);
    int runningTotal = 0;
    for (int index = 0; index < histogram.Length; ++index)
    {
      runningTotal += histogram[index];
      if (runningTotal >= threshold)
        return index;
    }
    return histogram.Length - 1;
  }

  public static int BytePercentile(int[] values, int count, int percent)
  {
    // Each value must lie in 0..255, or the indexing throws.
    int[] histogram = new int[256];
    for (int index = 0; index < count; ++index)
      ++histogram[values[index]];
    return PercentileCalculator.HistogramPercentile(histogram, count, percent);
  }
}
