/*
 * Binarizes an image region with a threshold chosen from its own brightness histogram:
 * ProcessPixels computes the threshold first, stores it with SetThreshold, then lets the base
 * class apply it, reading the pixels a second time.
 */
using System.Collections.Generic;

using SelneNo;

internal sealed class OtsuFilter : ThresholdPaletteProcessor
{
    public OtsuFilter(RasterImage img, Rectangle rectangle)
        : base(img, rectangle, 0)
    {
    }

    protected override bool NeedsSplitting()
    {
        return true;
    }

    protected override void ProcessPixels(ValueFactory<IEnumerable<BoundedIndices>> getPixels)
    {
        SetThreshold(Calculate(getPixels));
        base.ProcessPixels(getPixels);
    }

    private static byte Calculate(ValueFactory<IEnumerable<BoundedIndices>> getPixels)
    {
        int[] histogram = new int[256];
        int pixelCount = 0;
        foreach (BoundedIndices pixels in getPixels())
        {
            foreach (int pixel in pixels.GetIndices())
            {
                // The Rec. 709 luma weights sum to 1, so the result stays within 0..255; bits
                // above bit 23 are ignored.
                int r = (int)(0.2126 * ((pixel >> 16) & 0xff) + 0.7152 * ((pixel >> 8) & 0xff) + 0.0722 * (pixel & 0xff));
                histogram[r]++;
            }

            pixelCount += pixels.GetIndices().Length;
        }

        return PixelEffects.ComputeOtsuThreshold(histogram, pixelCount);
    }
}
