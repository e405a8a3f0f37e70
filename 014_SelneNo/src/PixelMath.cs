using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using SelneNo.CoreExceptions;
using SelneNo.Multithreading;

internal static partial class PixelMath
{
    /// <summary>
    /// lutRtoCb maps bytes 0..255 to 0..4095 through power 0.8. gammaLut holds 33 knots, 128 apart
    /// on that scale, that map back through power 1.25.
    /// </summary>
    private static readonly short[] lutRtoCb;
    private static readonly int[] gammaLut;

    static PixelMath()
    {
        lutRtoCb = new short[256];
        gammaLut = new int[33];
        InitLutRtoCb();
    }

    /// <summary>
    /// Convert ARGB pixels to luma and chroma planes, processing pairs of rows in parallel
    /// </summary>
    /// <param name="pixels">Input pixels</param>
    /// <param name="width">Width</param>
    /// <param name="height">Height</param>
    /// <param name="noiseLevel">Dithering noise level, zero for none</param>
    /// <param name="bufferPool">Buffer pool</param>
    /// <returns>Encoder state holding the converted planes</returns>
    public static JpegEncoderState RunParallelFilter(IList<int> pixels, int width, int height, float noiseLevel, BufferPool2 bufferPool)
    {
        // If no pixel has alpha below 255, alpha rows are never written and plain chroma is used
        // throughout.
        var hasAlpha = HasTransparency(pixels, 0);
        var state = new JpegEncoderState(bufferPool);
        state.Configure(width, height, DrawMode.Subsampled);
        state.SetInitialized(hasAlpha);
        DeltaRangeCoder dither = null;
        if (noiseLevel > 0f)
        {
            dither = new DeltaRangeCoder(noiseLevel);
        }

        var interruptMonitor = InterruptMonitor.ThreadLocalInstance;
        // Each pair of rows gives two luma rows and one chroma row. An odd last row is handled
        // after the loop.
        var pairCount = height >> 1;

        Parallel.For(0, pairCount, pair =>
        {
            // The interrupt is checked once per pair. An exception thrown inside Parallel.For
            // reaches the caller wrapped in an AggregateException.
            if (interruptMonitor != null && interruptMonitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
            }

            var rowHasAlpha = hasAlpha;
            var idx = 2 * pair * width;
            var nextIdx = (2 * pair + 1) * width;
            // GetQuantTables entries act here as row strides for the luma, Cb, Cr and alpha
            // planes. Luma and alpha move two rows per pair, while chroma moves one.
            var lumaOffset = pair * 2 * state.GetQuantTables()[0];
            var cbOffset = pair * state.GetQuantTables()[1];
            var crOffset = pair * state.GetQuantTables()[2];
            var alphaOffset = pair * 2 * state.GetQuantTables()[3];
            ConvertLumaRow(pixels, idx, lumaOffset, dither, state);
            ConvertLumaRow(pixels, nextIdx, lumaOffset + state.GetQuantTables()[0], dither, state);
            if (hasAlpha)
            {
                // The image-wide flag is narrowed to this pair, so an opaque pair still takes the
                // plain chroma path.
                rowHasAlpha &= WriteAlphaRows(pixels, idx, width, width, 2, alphaOffset, state);
            }

            if (rowHasAlpha)
            {
                ConvertChromaWeighted(pixels, idx, cbOffset, crOffset, dither, state);
                return;
            }

            ConvertChroma(pixels, idx, cbOffset, crOffset, dither, state);
        });

        if ((height & 1) != 0)
        {
            var idx = 2 * pairCount * width;
            // For the last row, scanning to the end of the list covers exactly this row.
            var rowHasAlpha = HasTransparency(pixels, idx);
            ConvertLumaRow(pixels, idx, pairCount * 2 * state.GetQuantTables()[0], dither, state);
            if (rowHasAlpha)
            {
                rowHasAlpha &= WriteAlphaRows(pixels, idx, 0, width, 1, state.GetQuantTables()[3] * pairCount * 2, state);
            }

            if (rowHasAlpha)
            {
                ConvertChromaWeighted(pixels, idx, state.GetQuantTables()[1] * pairCount, state.GetQuantTables()[2] * pairCount, dither, state);
            }
            else
            {
                ConvertChroma(pixels, idx, state.GetQuantTables()[1] * pairCount, state.GetQuantTables()[2] * pairCount, dither, state);
            }
        }

        return state;
    }

    /// <summary>
    /// Checks whether any pixel from the given position on is not fully opaque
    /// </summary>
    /// <param name="pixels">Pixels</param>
    /// <param name="start">Start position</param>
    /// <returns>True if a transparent pixel was found</returns>
    private static bool HasTransparency(IList<int> pixels, int start)
    {
        for (var i = start; i < pixels.Count; i++)
        {
            if ((byte)(pixels[i] >> 24) < 255)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Divide using the reciprocal table
    /// </summary>
    /// <param name="value">Dividend</param>
    /// <param name="divisor">Divisor</param>
    /// <returns>Quotient</returns>
    private static int Divide(int value, int divisor)
    {
        // The quotient is value * Reciprocals[divisor] >> 17, so divisor must be a valid index
        // into that table.
        return value * CodecTables.Reciprocals[divisor] >> 17;
    }

    /// <summary>
    /// Init RtoCb lut
    /// </summary>
    private static void InitLutRtoCb()
    {
        var maxValue = 4095;
        var original = 128d / maxValue;
        var converted = 1d / 255;
        for (var i = 0; i <= 255; i++)
        {
            lutRtoCb[i] = (short)(Math.Pow(converted * i, 0.8) * maxValue + 0.5);
        }

        for (var i = 0; i <= 32; i++)
        {
            gammaLut[i] = (int)(255d * Math.Pow(original * i, 1.25) + 0.5);
        }
    }
    
    /// <summary>
    /// converting word-scale to byte
    /// </summary>
    /// <param name="val">Source value</param>
    /// <returns>Converted value</returns>
    private static int ConvertWordToByte(int val)
    {
        // The top bits pick a gammaLut knot and the low 9 bits weight the interpolation toward the
        // next knot. The result is scaled by 512, and val must stay below 16384 so that index + 1
        // is at most 32.
        var index = val >> 9;
        var weight = val & 0x1FF;
        var start = gammaLut[index];
        var result = (gammaLut[index + 1] * weight) + (start * (512 - weight));
        if (index + 1 >= 33)
        {
            throw new Exception("Invalid Y");
        }

        return result;
    }

    /// <summary>
    /// Convert byte to byte
    /// </summary>
    /// <param name="val">Source value</param>
    /// <param name="shift">Shift precision</param>
    /// <returns>Converted value</returns>
    private static int ConvertByteToByte(int val, int shift)
    {
        var shiftedValue = val << shift;
        // The extra rounding makes the output four times the byte average. For example, four 255s
        // give lutRtoCb sum 16380, and the result is 1020, the same as Sum(255, 255, 255, 255).
        var resultValue = (ConvertWordToByte(shiftedValue) + 64) >> 7;
        return resultValue;
    }

    /// <summary>
    /// Weighted average of four values in linear space
    /// </summary>
    /// <returns>Averaged value</returns>
    private static int WeightedAverage(byte v1, byte v2, byte v3, byte v4, byte w1, byte w2, byte w3, byte w4, int totalWeight)
    {
        var valueSum = w1 * lutRtoCb[v1] + w2 * lutRtoCb[v2] + w3 * lutRtoCb[v3] + w4 * lutRtoCb[v4];
        var result = ConvertByteToByte(Divide(valueSum, totalWeight), 0);
        return result;
    }

    /// <summary>
    /// Cb value with optional dithering
    /// </summary>
    private static int RgbToCb(int r, int g, int b, DeltaRangeCoder dither)
    {
        if (dither != null)
        {
            // The dither value replaces the fixed half-unit rounding of 131072, which is 1 << 17
            // for the 18-bit shift.
            return NTSCI601RSRgbToCb(r, g, b, dither.NextRandom(18));
        }

        return NTSCI601RSRgbToCb(r, g, b, 131072);
    }

    /// <summary>
    /// Cr value with optional dithering
    /// </summary>
    private static int RgbToCr(int r, int g, int b, DeltaRangeCoder dither)
    {
        if (dither != null)
        {
            return NTSCI601RSRgbToCr(r, g, b, dither.NextRandom(18));
        }

        return NTSCI601RSRgbToCr(r, g, b, 131072);
    }

    /// <summary>
    /// Y value of an ARGB pixel with optional dithering
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining | MethodImplOptions.AggressiveOptimization)]
    private static byte RgbToY(int argb, DeltaRangeCoder dither)
    {
        var r = (byte)(argb >> 16);
        var g = (byte)(argb >> 8);
        var b = (byte)argb;
        if (dither != null)
        {
            // 32768 is half a unit for the 16-bit shift, and dithering replaces it with a random
            // rounding term.
            return ByteSRgbToY(r, g, b, dither.NextRandom(16));
        }

        return ByteSRgbToY(r, g, b, 32768);
    }

    /// <summary>
    /// Average of two values in linear space
    /// </summary>
    private static int LinearAverage(byte a, byte b)
    {
        // The shift of 1 keeps this on the same scale, so two 255s also give 1020.
        return ConvertByteToByte(lutRtoCb[a] + lutRtoCb[b], 1);
    }

    /// <summary>
    /// Sum of two values
    /// </summary>
    private static int Sum(byte a, byte b)
    {
        return a + b;
    }

    /// <summary>
    /// Average of four values in linear space
    /// </summary>
    private static int LinearAverage(byte a, byte b, byte c, byte d)
    {
        return ConvertByteToByte(lutRtoCb[a] + lutRtoCb[b] + lutRtoCb[c] + lutRtoCb[d], 0);
    }

    /// <summary>
    /// Sum of four values
    /// </summary>
    private static int Sum(byte a, byte b, byte c, byte d)
    {
        return Sum(a, b) + Sum(c, d);
    }
    
    /// <summary>
    /// Saturate
    /// </summary>
    /// <param name="v">Source value</param>
    /// <param name="round">Roundness</param>
    /// <returns>Saturated value</returns>
    private static int Saturate(int v, int round)
    {
        // The added 1 << 25 becomes 128 after the 18-bit shift, which centres chroma at 128. Zero
        // input with round 131072 gives 128, and out-of-range results clamp to 0 or 255.
        v = (v + round + (1 << 25)) >> 18;
        if ((v & ~0xff) != 0)
        {
            return v < 0 ? 0 : 255;
        }

        return v;
    }

    /// <summary>
    ///  NTSCI601R SRGB to Cb
    /// </summary>
    /// <param name="r">S word value for R</param>
    /// <param name="g">S word value for G</param>
    /// <param name="b">S word value for B</param>
    /// <param name="round">Roundness</param>
    /// <returns>Cb value</returns>
    private static int NTSCI601RSRgbToCb(int r, int g, int b, int round)
    {
        const int W0 = -9719;
        const int W1 = 19081;
        const int W2 = 28800;
        
        var result = Saturate((W0 * r) - (W1 * g) + (W2 * b), round);
        return result;
    }

    /// <summary>
    /// NTSCI601R SRGB to Cr
    /// </summary>
    /// <param name="r">S word value for R</param>
    /// <param name="g">S word value for G</param>
    /// <param name="b">S word value for B</param>
    /// <param name="round">Roundness</param>
    /// <returns>Cr value</returns>
    private static int NTSCI601RSRgbToCr(int r, int g, int b, int round)
    {
        const int W0 = 28800;
        const int W1 = 24116;
        const int W2 = 4684;
        
        var result = Saturate((W0 * r) - (W1 * g) - (W2 * b), round);
        return result;
    }

    /// <summary>
    /// ByteSRgbToY
    /// </summary>
    /// <param name="r">R byte value</param>
    /// <param name="g">G byte value</param>
    /// <param name="b">B byte value</param>
    /// <param name="round">Roundness</param>
    /// <returns>Y value</returns>
    private static byte ByteSRgbToY(byte r, byte g, byte b, int round)
    {
        const int W = 16839;
        const int B = 33059;
        const int K = 6420;
        
        // The added 1 << 20 becomes 16 after the shift. Black gives 16 and white gives 235, and
        // even with maximum dithering the value stays within a byte.
        var result = (byte)((W * r) + (B * g) + (K * b) + round + (1 << 20) >> 16);
        return result;
    }
}
