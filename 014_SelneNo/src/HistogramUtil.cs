/// <summary>
/// Provides histogram percentile lookups.
/// </summary>
internal static class HistogramUtil
{
/// <summary>
/// Finds the first index at which the cumulative histogram count reaches the given percentage of the total.
/// </summary>
/// <param name="hist">The histogram.</param>
/// <param name="total">Total amount of pixels in the image.</param>
/// <param name="quality">The percentage of the total, from 0 to 100.</param>
/// <returns>The found index, or the last index when the threshold is not reached.</returns>
public static int FindPercentileIndex(int[] hist, int total, int quality)
{
int thc = (int)(((long)total * quality) / 100);
int tca = 0;

for (int i = 0; i < hist.Length; i++)
{
tca += hist[i];

if (tca >= thc)
{
return i;
}
}

return hist.Length - 1;
}

/// <summary>
/// Builds a 256-entry histogram of the given values and finds its percentile index.
/// </summary>
/// <param name="pixelColors">Values in the range 0 to 255.</param>
/// <param name="total">Count of values to take.</param>
/// <param name="quality">The percentage of the total, from 0 to 100.</param>
/// <returns>The found histogram index.</returns>
public static int FindHistogramPercentile(int[] pixelColors, int total, int quality)
{
int[] hist = new int[256];
for (int i = 0; i < total; i++)
{
hist[pixelColors[i]]++;
}

return FindPercentileIndex(hist, total, quality);
}
}
