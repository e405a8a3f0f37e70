using System;
using System.Collections.Generic;
using System.Text;

using ZenviNor.CadExceptions;

/// <summary>
/// Provides methods for encoding images in JPEGXR format.
/// </summary>
internal static partial class PixelTransform
{
	// lookup tables
	/// <summary>
	/// Maps an 8-bit component to a 12-bit linear value
	/// </summary>
	private static readonly short[] toLinearTable;

	/// <summary>
	/// Maps a linear value back to an 8-bit component, sampled every 512 steps
	/// </summary>
	private static readonly int[] fromLinearTable;

    /// <summary>
    /// Builds both gamma lookup tables once, before any encode call can read them.
    /// </summary>
    static PixelTransform()
    {
        // Indexed directly by an 8-bit component, so indices 0..255 are all valid.
        toLinearTable = new short[256];
        // 33 entries: 32 interpolation intervals of 512 each, plus the end point used by the last
        // interval.
        fromLinearTable = new int[33];
        _computeLumaTable();
    }

	/// <summary>
	/// Encode a JXR image (top level)
	/// </summary>
	/// <param name="values_in">Input values</param>
	/// <param name="width">Image width</param>
	/// <param name="height">Image height</param>
	/// <param name="quant">Quantization parameter</param>
	/// <param name="cache">Cache node passed to the scan context</param>
	/// <returns>The filled scan context</returns>
	public static ScanContext EncodeBlocks(IList<int> values_in, int width, int height, float quant, CacheNode cache)
    {
        // Any pixel whose top byte is not 255 switches on the separate transparency plane for the
        // whole image. An empty input counts as fully opaque.
        bool alpha = _hasAlpha(values_in);
        ScanContext image = new ScanContext(cache);
        image.Configure(width, height, ColorMode.Yuv420);
        image.SetHasPendingData(alpha);

        // A null generator means fixed midpoint rounding; a positive quant enables random
        // rounding.
        RandomGenerator lbl_threshold_calculator = null;
        if (quant > 0)
            lbl_threshold_calculator = new RandomGenerator(quant);

        long total_nzCount = 0;
        int ZcZdHiFreqCount = 0;
        int ZcZdHiFreqTotal = 0;
        int values_idx = 0;
        int h, rowIdx, rowIdx_a;
        bool overlap;

        // Cancellation is polled once per row pair, so a request takes effect only between pairs.
        var cancellationToken = AmbientContextHolder.GetCurrent();

        // prime the output buffers and output the main image
        for (h = 0; h < height / 2; h++)
        {
            if (cancellationToken != null && cancellationToken.IsInterrupted())
                throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));

            // The overlap path is taken only when the image has transparency and both rows of this
            // pair are fully opaque.
            overlap = alpha;
            rowIdx = (h * 2 + 0) * width;
            int rowIdx2 = (h * 2 + 1) * width;
            _encOverlapRow(values_in, rowIdx, values_idx, lbl_threshold_calculator, image);
            _encOverlapRow(values_in, rowIdx2, values_idx + image.GetStrides()[0], lbl_threshold_calculator, image);
            // The output index advances by two luma strides per pair, one stride for each row
            // written above.
            values_idx += 2 * image.GetStrides()[0];
            if (alpha)
            {
                overlap = overlap && _encAlphaPlane(values_in, rowIdx, width, width, 2, ZcZdHiFreqCount, image);
                // The transparency plane offset advances only here; the bottom row is the last
                // use, so it needs no advance.
                ZcZdHiFreqCount += 2 * image.GetStrides()[3];
            }
            if (overlap)
                _overlapOdd(values_in, rowIdx, (int) total_nzCount, ZcZdHiFreqTotal, lbl_threshold_calculator, image);
            else
                _clearOdd(values_in, rowIdx, (int)total_nzCount, ZcZdHiFreqTotal, lbl_threshold_calculator, image);

            total_nzCount += image.GetStrides()[1];
            ZcZdHiFreqTotal += image.GetStrides()[2];
        }
        // and any remaining lines at the bottom
        if ((height & 1) != 0)
        {
            rowIdx_a = (h * 2 + 0) * width;
            overlap = alpha;
            _encOverlapRow(values_in, rowIdx_a, values_idx, lbl_threshold_calculator, image);
            if (overlap)
                overlap = overlap && _encAlphaPlane(values_in, rowIdx_a, 0, width, 1, ZcZdHiFreqCount, image);
            if (overlap)
                _overlapOdd(values_in, rowIdx_a, (int)total_nzCount, ZcZdHiFreqTotal, lbl_threshold_calculator, image);
            else
                _clearOdd(values_in, rowIdx_a, (int)total_nzCount, ZcZdHiFreqTotal, lbl_threshold_calculator, image);
        }

        return image;
    }

    /// <summary>
    /// True as soon as one pixel is not fully opaque. The top byte of each packed pixel is treated
    /// as transparency.
    /// </summary>
    private static bool _hasAlpha(IList<int> a)
    {
        foreach (int p in a)
            if ((byte)((uint)p >> 24) != 255)
                return true;

        return false;
    }

    /// <summary>
    /// Fixed-point multiply by a table factor, dropping 17 fraction bits.
    /// </summary>
    private static int _scaleDown(int val, int shift)
    {
        int fpm = val;
        int roundCorr = unchecked(CodecTables.ScaleFactors[shift]);
        int output_val = (fpm * roundCorr) >> 17;
        return output_val;
    }

    // extract alpha plane encoding
    private static bool _encAlphaPlane(IList<int> pixels_in, int fifth, int second, int sixth, int third, int eigth, ScanContext image)
    {
        int orable = 255;

        for (int k = 0; k < third; k++)
        {
            for (int m = 0; m < sixth; m++)
            {
                byte alpha = (byte)((uint)pixels_in[fifth + m] >> 24);
                image.GetPlanes()[3][eigth + m] = alpha;
                orable &= alpha;
            }

            fifth += second;
            eigth += image.GetStrides()[3];
        }
        return orable == 255;
    }

    // calculate jpeg luma table
    private static void  _computeLumaTable()
    {
        // 4095 is the top of the 12-bit linear range.
        int a = (1 << 12) - 1;
        // Makes index 32 land on about 1.0, so the last table entry is about 255.
        double b = (0.5 * 256) / a;
        double c = 1.0 / 255.0;
        for (int d = 0; d <= 255; d++)
            toLinearTable[d] = (short) (Math.Pow(c * d, 0.8) * a + 0.5);
        for (int i = 0; i <= 32; i++)
            fromLinearTable[i] = (int)(255 * Math.Pow(b * i, 1.25) + 0.5);
    }

    // result gathering stage is non-linear
    // look up Y values in table and interpolate
    private static int _gatherStageLumaLookup(int v)
    {
        // Upper bits select the interval and the low 9 bits weight the interpolation. The input
        // must stay below 16384 so that b+1 stays within the table.
        int b = v >> 9;
        int c = v & 511;
        int d = fromLinearTable[b];
        // The result carries a weight of 512. For example, an input of 16380 gives about 255 *
        // 512.
        int iY = fromLinearTable[b+1] * c + d * (512 - c);
        if (b + 1 >= 33)
            throw new Exception(ResourceStrings2.GetString(-923762615));

        return iY;
    }

    // post-process a single component
    private static int _extractComponentFromVal(int val, int shift)
    {
        int shifted = val;
        int interpolated = _gatherStageLumaLookup(shifted << shift);
        // Dividing by 128 rather than 512 leaves the result four times the 8-bit scale. For
        // example, all-white input gives 1020.
        int component = (interpolated + 64) >> 7;
        return component;
    }

    // weighted sum of four components in linear light, scaled and mapped back
    private static int _outputPixelQuant(byte p0, byte p1, byte p2, byte p3, byte w0, byte w1, byte w2, byte w3, int scaleIndex)
    {
        int weighted = w0 * toLinearTable[p0]
            + w1 * toLinearTable[p1]
            + w2 * toLinearTable[p2]
            + w3 * toLinearTable[p3];

        return _extractComponentFromVal(_scaleDown(weighted, scaleIndex), 0);
    }

    // blue chroma, rounded randomly when a generator is given
    private static int _ditheredChromaBlue(int r, int g, int b, RandomGenerator random)
    {
        // 131072 is half of 1 << 18, so this rounds to nearest.
        if (random == null)
            return _chromaBlue(r, g, b, 131072);

        return _chromaBlue(r, g, b, random.NextBits(18));
    }

    // red chroma, rounded randomly when a generator is given
    private static int _ditheredChromaRed(int r, int g, int b, RandomGenerator random)
    {
        if (random == null)
            return _chromaRed(r, g, b, 131072);

        return _chromaRed(r, g, b, random.NextBits(18));
    }

    // luma, rounded randomly when a generator is given
    private static byte _ditheredLuma(byte r, byte g, byte b, RandomGenerator random)
    {
        // 32768 is half of 1 << 16, so this rounds to nearest.
        if (random == null)
            return _luma(r, g, b, 32768);

        return _luma(r, g, b, random.NextBits(16));
    }

    // average of two components in linear light
    private static int _averageTwo(byte a, byte b)
    {
        // The shift of 1 doubles a two-value sum, so it lands on the same scale as a four-value
        // sum. For example, two whites give 8190 << 1 = 16380, and the output is 1020.
        return _extractComponentFromVal(toLinearTable[a] + toLinearTable[b], 1);
    }

    private static int _sumTwo(byte a, byte b)
    {
        return a + b;
    }

    // average of four components in linear light
    private static int _averageFour(byte a, byte b, byte c, byte d)
    {
        return _extractComponentFromVal(toLinearTable[a] + toLinearTable[b] + toLinearTable[c] + toLinearTable[d], 0);
    }

    private static int _sumFour(byte a, byte b, byte c, byte d)
    {
        return _sumTwo(a, b) + _sumTwo(c, d);
    }

    // offset by 128, scale down and saturate to 0..255
    private static int _clampChroma(int value, int rounding)
    {
        // 33554432 is 128 << 18, so zero chroma maps to 128 before clamping.
        value = (value + rounding + 33554432) >> 18;
        // Any bit outside 0..255 means overflow; the sign decides which bound is used.
        if ((value & (~255)) != 0)
        {
            if (value >= 0)
                return 255;
            return 0;
        }
        return value;
    }

    private static int _chromaBlue(int r, int g, int b, int rounding)
    {
        // The coefficients sum to zero, so grey input (r = g = b) gives exactly 128.
        return _clampChroma(-9719 * r - 19081 * g + 28800 * b, rounding);
    }

    private static int _chromaRed(int r, int g, int b, int rounding)
    {
        // The coefficients sum to zero as well, so grey input gives 128.
        return _clampChroma(28800 * r - 24116 * g - 4684 * b, rounding);
    }

    private static byte _luma(byte r, byte g, byte b, int rounding)
    {
        // 1048576 is 16 << 16, an offset of 16. With coefficients summing to 56318, black maps to
        // 16 and white maps to 235.
        return (byte)((16839 * r + 33059 * g + 6420 * b + rounding + 1048576) >> 16);
    }
}
