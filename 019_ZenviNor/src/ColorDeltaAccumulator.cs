#pragma warning disable 1591

using System.Collections.Generic;

/// <summary>
/// Accumulates per-channel differences between packed color values.
/// </summary>
internal class ColorDeltaAccumulator
{
    /// <summary>
    /// Adds the per-channel difference of two packed values to the four totals of a pixel.
    /// </summary>
    /// <param name="prevValuePixel">The previous value pixel.</param>
    /// <param name="currValuePixel">The current value pixel.</param>
    /// <param name="pixelTotals">The channel totals.</param>
    /// <param name="pixelIndex">The pixel index.</param>
    protected static void AccumulateDifference(int prevValuePixel, int currValuePixel, IList<int> pixelTotals, int pixelIndex)
    {
        // Equal values add nothing; otherwise each byte's difference is added, from -255 to 255.
        if (currValuePixel != prevValuePixel)
        {
            // Each pixel owns four consecutive totals from index pixelIndex*4, highest byte first;
            // pixel 2 uses slots 8 to 11.
            pixelTotals[pixelIndex << 2] += (currValuePixel >> 24 & 255) - (prevValuePixel >> 24 & 255);
            pixelTotals[1 + (pixelIndex << 2)] += (currValuePixel >> 16 & 255) - (prevValuePixel >> 16 & 255);
            pixelTotals[2 + (pixelIndex << 2)] += (currValuePixel >> 8 & 255) - (prevValuePixel >> 8 & 255);
            pixelTotals[3 + (pixelIndex << 2)] += (currValuePixel & 255) - (prevValuePixel & 255);
        }
    }
}
