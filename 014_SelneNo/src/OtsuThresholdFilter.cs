using System.Collections.Generic;

/// <summary>
/// Computes a threshold from a luminance histogram of every pixel and hands it to the base class.
/// The base then runs its own histogram processing with that threshold.
/// </summary>
internal sealed class OtsuThresholdFilter : ThresholdBase
{
    protected override bool IsThreadSafe()
    {
        return true;
    }
    protected override void ProcessHistogram(ResultProvider<IEnumerable<PixelRow>> dataProvider)
    {
        var threshold = ComputeThreshold(dataProvider);
        // The threshold must be set before the base processing runs, because that processing is
        // meant to use it.
        SetThreshold(threshold);
        base.ProcessHistogram(dataProvider);
    }

    private static byte ComputeThreshold(ResultProvider<IEnumerable<PixelRow>> dataProvider)
    {
        var histogram = new int[256];

        int length = 0;
        foreach (var data in dataProvider.Invoke())
        {
            foreach (var argb in data.GetPixels())
            {
                // grayscale
                int gray = (int)(0.2126 * ((argb >> 16) & 0xff) + 0.7152 * ((argb >> 8) & 0xff) + 0.0722 * (argb & 0xff));
                histogram[gray]++;
            }

            length += data.GetPixels().Length;
        }

        // length is the total pixel count summed over every row.
        return ImagePixelOps.OtsuThresholdFromHistogram(histogram, length);
    }
}
