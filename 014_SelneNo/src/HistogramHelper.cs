/*
 * Picks a pixel coding mode by estimating entropy over byte histograms and offers small per-pixel
 * cost helpers. SelectBestMode samples pixels against their row neighbour and the pixel above. It
 * fills thirteen 256-bin histograms using AccumulateByteHistograms and AccumulateDeltaHistograms,
 * then sums EntropyEstimator results into five candidate costs. It chooses the cheapest candidate
 * and reports whether that mode's red and blue histograms hold anything outside bin 0.
 */
using System.Collections.Generic;

/// <summary>
/// Provides histogram helper methods.
/// </summary>
internal sealed class HistogramHelper
{
    public static void AccumulateByteHistograms(int pixel, long[] alphaArray, long[] redArray, long[] greenArray, long[] blueArray)
    {
        // The mask turns the int into an unsigned 32-bit value, so >> 24 yields 0 to 255 even for
        // negative pixels; for example, 0xFF102030 gives alpha 255, red 0x10, green 0x20 and blue
        // 0x30.
        long unsignedPixel = 0xffffffff & pixel;
        alphaArray[unsignedPixel >> 24]++;
        redArray[(unsignedPixel >> 16) & 0xff]++;
        greenArray[(unsignedPixel >> 8) & 0xff]++;
        blueArray[unsignedPixel & 0xff]++;
    }

    public static void AccumulateDeltaHistograms(long color, long[] redArray, long[] blueArray)
    {
        // Only low bytes survive the & 0xff, so the indexes are red minus green and blue minus
        // green modulo 256; for example, red 10 and green 20 give 246.
        var rbAlpha = color >> 8;
        redArray[((color >> 16) - rbAlpha) & 0xff]++;
        blueArray[(color - rbAlpha) & 0xff]++;
    }

    public static bool SelectBestMode(int w, int h, IList<int> pixels, bool hasAlpha, out ColorType imageType, out int imageColorsCount)
    {
        var width = w;
        const int SAMPLE_ALPHA = 0;
        const int SAMPLE_ALPHA_DIFF = 1;
        const int SAMPLE_GREEN = 2;
        const int SAMPLE_GREEN_DIFF = 3;
        const int SAMPLE_RED = 4;
        const int SAMPLE_RED_DIFF = 5;
        const int SAMPLE_BLUE = 6;
        const int SAMPLE_BLUE_DIFF = 7;
        const int SAMPLE_RED_MINUS_GREEN = 8;
        const int SAMPLE_RED_MINUS_GREEN_DIFF = 9;
        const int SAMPLE_BLUE_MINUS_GREEN = 10;
        const int SAMPLE_BLUE_MINUS_GREEN_DIFF = 11;
        const int SAMPLE_COLOR_HASH = 12;

        var histogram = new long[SAMPLE_COLOR_HASH + 1][];
        for (var i = 0; i < histogram.Length; i++)
        {
            histogram[i] = new long[256];
        }

        int prevRow = 0;
        var curRow = width;

        var height = h;
        // Sampling starts at row 1 and column 1 because each pixel is compared with the pixel
        // above it. Pixels with a zero diff, or that equal the pixel directly above, are skipped.
        for (var y = 1; y < height; y++)
        {
            var curPix = pixels[curRow];
            for (var x = 1; x < width; x++)
            {
                var thisPix = pixels[curRow + x];
                var diffPixel = IndexTables.SwapRedBlue(thisPix, curPix);

                if (diffPixel == 0 || thisPix == pixels[prevRow + x])
                {
                    continue;
                }

                curPix = thisPix;
                AccumulateByteHistograms(thisPix, histogram[SAMPLE_ALPHA], histogram[SAMPLE_RED], histogram[SAMPLE_GREEN], histogram[SAMPLE_BLUE]);
                AccumulateByteHistograms(diffPixel, histogram[SAMPLE_ALPHA_DIFF], histogram[SAMPLE_RED_DIFF], histogram[SAMPLE_GREEN_DIFF], histogram[SAMPLE_BLUE_DIFF]);
                AccumulateDeltaHistograms(thisPix, histogram[SAMPLE_RED_MINUS_GREEN], histogram[SAMPLE_BLUE_MINUS_GREEN]);
                AccumulateDeltaHistograms(diffPixel, histogram[SAMPLE_RED_MINUS_GREEN_DIFF], histogram[SAMPLE_BLUE_MINUS_GREEN_DIFF]);

                // The int multiply wraps without an exception, and any negative result from the
                // shift is reduced to a 0 to 255 bucket by the & 0xff.
                var hash = (thisPix + (thisPix >> 19)) * 969276327 >> 24;
                histogram[SAMPLE_COLOR_HASH][hash & 0xff]++;
            }
            prevRow = curRow;
            curRow += width;
        }

        var lastMode = hasAlpha
                           ? 4
                           : 3;

        // One count is added to bin 0 of each diff histogram before the entropy estimates are
        // made.
        histogram[SAMPLE_RED_MINUS_GREEN_DIFF][0]++;
        histogram[SAMPLE_BLUE_MINUS_GREEN_DIFF][0]++;
        histogram[SAMPLE_RED_DIFF][0]++;
        histogram[SAMPLE_GREEN_DIFF][0]++;
        histogram[SAMPLE_BLUE_DIFF][0]++;
        histogram[SAMPLE_ALPHA_DIFF][0]++;

        var sum2 = new double[SAMPLE_COLOR_HASH + 1];
        for (var i = 0; i < sum2.Length; i++)
        {
            int x;
            sum2[i] = EntropyEstimator.EstimateEntropy(histogram[i], 256, out x);
        }
        var diffs = new double[5];

        diffs[0] = sum2[SAMPLE_ALPHA] + sum2[SAMPLE_RED] + sum2[SAMPLE_GREEN] +
                   sum2[SAMPLE_BLUE];
        diffs[1] = sum2[SAMPLE_ALPHA_DIFF] + sum2[SAMPLE_RED_DIFF] + sum2[SAMPLE_GREEN_DIFF] +
                   sum2[SAMPLE_BLUE_DIFF];
        diffs[2] = sum2[SAMPLE_ALPHA] + sum2[SAMPLE_RED_MINUS_GREEN] + sum2[SAMPLE_GREEN] +
                   sum2[SAMPLE_BLUE_MINUS_GREEN];
        diffs[3] = sum2[SAMPLE_ALPHA_DIFF] + sum2[SAMPLE_RED_MINUS_GREEN_DIFF] + sum2[SAMPLE_GREEN_DIFF] +
                   sum2[SAMPLE_BLUE_MINUS_GREEN_DIFF];
        diffs[4] = sum2[SAMPLE_COLOR_HASH] - 1;

        imageType = 0;
        // Because the test is <=, a tie keeps the lower mode. Mode 4, the color-hash cost, is
        // considered only when hasAlpha is true.
        for (var i = 1; i <= lastMode; i++)
        {
            if (diffs[(int)imageType] <= diffs[i])
            {
                continue;
            }
            imageType = (ColorType)i;
        }

        imageColorsCount = 1;
        var channelPairs = new[]
                               {
                                   new[] { SAMPLE_RED, SAMPLE_BLUE },
                                   new[] { SAMPLE_RED_DIFF, SAMPLE_BLUE_DIFF },
                                   new[] { SAMPLE_RED_MINUS_GREEN, SAMPLE_BLUE_MINUS_GREEN },
                                   new[] { SAMPLE_RED_MINUS_GREEN_DIFF, SAMPLE_BLUE_MINUS_GREEN_DIFF },
                                   new[] { SAMPLE_RED, SAMPLE_BLUE }
                               };
        var sumA = histogram[channelPairs[(int)imageType][0]];
        var sumAA = histogram[channelPairs[(int)imageType][1]];
        // imageColorsCount stays 1 only when every bin from 1 to 255 of the chosen mode's red and
        // blue histograms is zero. The method returns true in every case.
        for (int j = 1; j < 256; j++)
        {
            if ((sumAA[j] | sumA[j]) == 0)
            {
                continue;
            }
            imageColorsCount = 0;
            break;
        }

        return true;
    }

    public static int ClampIndex(int numpixels, int threshold)
    {
        // The threshold is capped at 6 for fewer than 4 pixels, at 5 for exactly 4 and at 4 above
        // that; for example, 10 pixels with threshold 7 returns 4.
        var colorThreshold = numpixels < 4
                                ? 6
                                : numpixels > 4
                                        ? 4
                                        : 5;

        return threshold > colorThreshold
                    ? colorThreshold
                    : threshold;
    }

    public static int ComputeEntropyCost(int pixel, int try2)
    {
        var newPixel = IndexTables.SwapRedBlue(pixel, try2);
        // The three colour components are weighted by 9 and alpha by 1, and each component is
        // measured as its wrapped distance from 0.
        return (PixelBlendComponent(newPixel & 0xff) +
                PixelBlendComponent((newPixel >> 8) & 0xff) +
                PixelBlendComponent((newPixel >> 16) & 0xff)) * 9 +
               PixelBlendComponent((newPixel >> 24) & 0xff);
    }

    public static bool HasSignificantChannels(int[] pixels, int numpixels)
    {
        // Each channel owns two adjacent flag bits: 1 and 2 for red, 8 and 16 for green, 64 and
        // 128 for blue. The low bit is set for values 1 to 127 and the high bit for values 128 to
        // 255.
        byte flags = 0;
        var prev = 0;
        for (var i = 0; i < numpixels; i++)
        {
            var newPixel = IndexTables.SwapRedBlue(pixels[i], prev);
            var r = (byte)(newPixel >> 16);
            var g = (byte)(newPixel >> 8);
            var b = (byte)newPixel;

            if (r != 0)
            {
                flags |= (byte)(r < 128 ? 1 : 2);
            }

            if (g != 0)
            {
                flags |= (byte)(g < 128 ? 8 : 16);
            }

            if (b != 0)
            {
                flags |= (byte)(b < 128 ? 64 : 128);
            }

            prev = pixels[i];
        }

        // flags & (flags << 1) is non-zero only when some channel set both of its bits, because no
        // shifted bit lands on another channel's pair.
        return (flags & (flags << 1)) != 0;
    }

    private static int PixelBlendComponent(int hexColor)
    {
        // turn a value between 0-255 into an absolute delta
        if (hexColor > 128)
        {
            // Values 129 to 255 map to 127 down to 1, while 128 and anything lower stay unchanged.
            hexColor = 256 - hexColor;
        }

        return hexColor;
    }
}
