/// <summary>
/// Percentile routines.
/// </summary>
internal static class PercentileCalculator
{
    /// <summary>
    /// Searches for percentile in histogram.
    /// </summary>
    /// <param name="histogram">Image histogram.</param>
    /// <param name="pixelsCount">Image pixels count.</param>
    /// <param name="percentile">Percentile slice.</param>
    /// <returns>Returns found percentile.</returns>
    public static int FindPercentileIndex(int[] histogram, int pixelsCount, int percentile)
    {
        // This uses integer arithmetic with truncation. For 1000 pixels at 25, limit is 250.
        int limit = (int)(((long)pixelsCount * percentile) / 100);
        int sum = 0;
        for (int index = 0; index < histogram.Length; index++)
        {
            sum += histogram[index];
            // Percentile 0 gives limit 0, so index 0 is always returned.
            if (sum >= limit)
            {
                return index;
            }
        }

        // This is reached when the counts total less than limit; an empty histogram yields -1.
        return histogram.Length - 1;
    }

    /// <summary>
    /// Searches for intensity percentile in image.
    /// </summary>
    /// <param name="data">Pixels buffer.</param>
    /// <param name="pixelsCount">Pixels count.</param>
    /// <param name="percentile">Percentile slice.</param>
    /// <returns>Returns found percentile.</returns>
    public static int HistogramPercentile(int[] data, int pixelsCount, int percentile)
    {
        // Every data value must lie in 0–255, and data must hold at least pixelsCount entries;
        // otherwise indexing throws.
        int[] histogram = new int[256];
        for (int index = 0; index < pixelsCount; index++)
        {
            histogram[data[index]]++;
        }

        return PercentileCalculator.FindPercentileIndex(histogram, pixelsCount, percentile);
    }
}
