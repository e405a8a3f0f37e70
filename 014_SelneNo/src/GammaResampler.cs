/*
 * Holds a pixel buffer of three bytes per entry and blends it into an IndexedRaster in one of two
 * ways: directly at an offset with a solid color (ResampleRows), or scaled by a rational factor
 * from another buffer through a gamma lookup table (ResampleInto). The static constructor fills
 * the lookup tables once. BuildGammaTable caches the last non-identity gamma table in static state
 * under a type-wide lock. ResizeWithFill or SetBuffer set the buffer's size and data, and
 * ApplyGamma rewrites the stored bytes in place through the same gamma table.
 */
using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Gamma-corrected pixel buffer used to scale and blend pixel rows into a raster.
/// </summary>
internal sealed class GammaResampler : PixelBufferBase
{
    /// <summary>
    /// Clamp table for 512 inputs: indexes 0 to 255 hold their own value and 256 to 511 hold 255,
    /// all stored as sbyte, so 200 reads back as -56 and 300 as -1 (the byte 255).
    /// </summary>
    [Serialized]
    private static sbyte[] flexCore = new sbyte[512];
    [Serialized]
    private static object[] mapsInvMul = new object[256];
    /// <summary>
    /// mul[i] is 65536 / i rounded down, e.g. mul[3] = 21845; mul[0] stays 0.
    /// </summary>
    [Serialized]
    private static int[] mul = new int[256];
    /// <summary>
    /// Identity table (mulInv[i] == i), returned by BuildGammaTable when gamma is within 0.001 of
    /// 1.
    /// </summary>
    [Serialized]
    private static int[] mulInv = new int[256];
    /// <summary>
    /// Last computed gamma table. Each recompute replaces it with a new array, so arrays already
    /// handed out keep their old values.
    /// </summary>
    [Serialized]
    private static int[] KaezarInvMap = new int[256];
    /// <summary>
    /// Gamma of the cached table. It starts at -1, which the range check never allows, so the first
    /// non-identity request always computes.
    /// </summary>
    [Serialized]
    private static double gamma = -1;

    /// <summary>
    /// Initializes a new instance of the <see cref="GammaResampler"/> class.
    /// </summary>
    public GammaResampler()
        : base(3, 2, 1, 0, false)
    {
    }

    static GammaResampler()
    {
        for (int i = 0; i < flexCore.Length; ++i)
            flexCore[i] = (sbyte)(i < 256 ? i : 255);

        for (int i = 1; i < mul.Length; ++i)
            mul[i] = (1 << 16) / i;

        for (int i = 0; i < mulInv.Length; ++i)
            mulInv[i] = i;

        for (int i = 1; i < mapsInvMul.Length; ++i)
            mapsInvMul[i] = null;
    }

    public static int[] BuildGammaTable(double gamma)
    {
        // The type-wide lock keeps the cached table and its gamma field updated together when
        // several threads ask for tables.
        lock (typeof(GammaResampler))
        {
            // A gamma outside [0.1, 10] throws, with the value appended to the message.
            if (gamma < 0.1 || gamma > 10)
                throw new Exception(StringTable.GetString(1522925341) + gamma);

            // Values inside (0.999, 1.001) return the shared identity table without touching the
            // cache; the returned array is static state, so callers must not write into it.
            if (gamma < 1.001 && gamma > 0.999)
                return mulInv;

            if (gamma != GammaResampler.gamma)
            {
                KaezarInvMap = new int[256];
                for (int i = 0; i < KaezarInvMap.Length; ++i)
                {
                    double v = (i / 255.0);
                    // The endpoints are fixed for any gamma: i = 0 gives E = 0 and 0, and i = 255
                    // gives E = 1 and 255. For gamma 2 and i = 51 (v = 0.2): E = sqrt(1.6) - 1 ≈
                    // 0.2649, then v = (3.7351 × 0.2649) / 3 ≈ 0.3298, stored as floor(84.1 + 0.5)
                    // = 84.
                    double E = (Math.Sqrt(1 + (gamma * gamma - 1) * v) - 1) / (gamma - 1);
                    v = ((1 - gamma) * E + 2 * gamma) * E / (gamma + 1);
                    KaezarInvMap[i] = (int)Math.Floor(255 * v + 0.5);
                }
                GammaResampler.gamma = gamma;
            }

            return KaezarInvMap;
        }
    }

    /// <summary>
    /// Blends the buffer into the raster at the given offset using the given color.
    /// </summary>
    /// <param name="data">Target raster</param>
    /// <param name="rx">Horizontal offset</param>
    /// <param name="ty">Vertical offset</param>
    /// <param name="color">Blend color</param>
    public void ResampleRows(IndexedRaster data, int rx, int ty, int color)
    {
        int x0, y0, x1, y1;

        if (ClipMath.IsClipEmptyNullable(data, rx, ty, color, out x0, out y0, this))
            return;

        // kx is the palette size minus 1, and maps holds descending 16.16 weights starting at
        // 65536, e.g. kx = 3 gives 65536, 43691, 21846. A palette size of 1 gives an empty array.
        int kx = data.GetPaletteSize() - 1;
        int[] maps = new int[kx];
        for (int x = 0; x < kx; x++)
        {
            maps[x] = 0x10000 - (x << 16) / kx;
        }

        // The color is read as 0xRRGGBB; only the low 24 bits are used.
        byte r = (byte)(color >> 16);
        byte g = (byte)(color >> 8);
        byte b = (byte)color;
        // x1 is the raster start, advanced by row -ty and |rx| columns when the offsets are
        // negative; y1 is this buffer's start, advanced by row ty and rx when they are positive.
        x1 = data.ComputeOffset((ty < 0) ? -ty : 0) - ((rx < 0) ? rx : 0);
        y1 = ((ty > 0) ? this.ComputeOffset(ty) : 0) + ((rx > 0) ? rx : 0);

        // The level count and the channels are packed into a Rectangle in kx, b, g, r order, with
        // flexCore passed alongside the weights.
        ClipMath.BlendRectangleChannels(
            data,
            new Rectangle(x0, y1, y0, x1),
            this,
            new Rectangle(kx, b, g, r),
            maps,
            flexCore);
    }

    public void ApplyGamma(double sigma)
    {
        // This uses the same near-1 window as BuildGammaTable, so the loop is skipped exactly when
        // the table would be the identity; an out-of-range sigma throws from BuildGammaTable.
        if (sigma > 0.999 && sigma < 1.001)
            return;

        int[] map = BuildGammaTable(sigma);
        for (int i = 0; i < GetData().Length; i++)
            GetData()[i] = (sbyte)map[(byte)GetData()[i]];
    }

    /// <summary>
    /// Resizes the buffer and optionally fills it with a color.
    /// </summary>
    /// <param name="maskHeight">height of mask</param>
    /// <param name="maskWidth">width of mask</param>
    /// <param name="color">[optional] fill color</param>
    /// <returns>this instance</returns>
    public GammaResampler ResizeWithFill(int maskHeight, int maskWidth, int? color)
    {
        // A size change drops the old data so that a new array is allocated below; the same size
        // keeps the existing bytes.
        if (maskHeight != this.GetHeight() || maskWidth != this.GetWidth())
        {
            this.SetData(null);
            this.SetHeight(maskHeight);
            this.SetWidth(maskWidth);
        }

        // The length is ComputeOffset(height) entries at three bytes each. A result of zero or
        // less leaves the data unallocated and unfilled.
        int boxSize = this.ComputeOffset(this.GetHeight());
        if (boxSize > 0)
        {
            if (this.GetData() == null)
                this.SetData(new sbyte[boxSize * 3]);
            sbyte[] tmp = this.GetData();
            if (color != null)
            {
                sbyte r = (sbyte)(((int)color >> 16) & byte.MaxValue);
                sbyte g = (sbyte)(((int)color >> 8) & byte.MaxValue);
                sbyte b = (sbyte)((int)color & byte.MaxValue);

                // Bytes are stored in b, g, r order, so color 0x336699 writes 0x99, 0x66, 0x33 per
                // entry. With color null, the contents, whether new or kept, are left as they are.
                for (int i = 0; i < tmp.Length; i += 3)
                {
                    tmp[i] = b;
                    tmp[i + 1] = g;
                    tmp[i + 2] = r;
                }
            }
        }

        return this;
    }

    /// <summary>
    /// Scales the mask and blends it into the raster with gamma correction.
    /// </summary>
    /// <param name="data">Target raster</param>
    /// <param name="mask">buffer which holds the source pixels</param>
    /// <param name="customMaskDivisor">scale numerator</param>
    /// <param name="customMaskOffset">scale denominator</param>
    /// <param name="clip">clip bounds</param>
    /// <param name="gamma">using gamma correction value</param>
    public void ResampleInto(IndexedRaster data, GammaResampler mask, int customMaskDivisor, int customMaskOffset, Bounds2 clip, double gamma)
    {
        // The scaled size is ceil(size × divisor / offset): width 11, divisor 3, offset 2 gives
        // (33 + 1) / 2 = 17.
        Bounds2 sourceRectangle = new Bounds2(
            0,
            0,
            (mask.GetWidth() * customMaskDivisor + customMaskOffset - 1) / customMaskOffset,
            (mask.GetHeight() * customMaskDivisor + customMaskOffset - 1) / customMaskOffset);
        sourceRectangle = ClipMath.EnsureBoundsContained(clip, sourceRectangle);

        int clipEnd;
        int clipStart = ClipMath.IntersectClipBounds(data, sourceRectangle, out clipEnd, this);
        int levels = data.GetPaletteSize() - 1;
        int[] indexes = new int[levels];
        // indexes ascends in 16.16 steps from 0 (entry 0 keeps its default), e.g. levels 4 gives
        // 0, 16384, 32768, 49152.
        for (int i = 1; i < levels; i++)
        {
            indexes[i] = 65536 * i / levels;
        }
        int[] gammaMap = BuildGammaTable(gamma);

        // a is target pixels per source pixel, v is the source column under Left, and b is the
        // leftover fractional target offset. Integer division truncates toward zero, so a negative
        // Left can make b negative: a = 1.5 and Left = -1 give v = 0, b = -1, corrected to v = -1,
        // b = 0.5. Left = 4 gives v = 2, b = 1.
        double a = (double)customMaskDivisor / customMaskOffset;
        int v = sourceRectangle.Left * customMaskOffset / customMaskDivisor;
        double b = sourceRectangle.Left - a * v;
        if (b < 0)
        {
            v--;
            b += a;
        }
        // The same split is applied to rows, giving h and c.
        int h = sourceRectangle.Top * customMaskOffset / customMaskDivisor;
        double c = sourceRectangle.Top - a * h;
        if (c < 0)
        {
            h--;
            c += a;
        }
        int skipcount = mask.ComputeOffset(v);
        ClipMath.BlendGlyphRows(data, mask, new Rectangle(clipStart, skipcount, h, clipEnd), new List<PixelBufferBase>() { mask, this }, new RectangleF((float)c, (float)a, (float)b, (float)levels), gammaMap, indexes);
    }

    /// <summary>
    /// Sets the size before the data and returns this for chaining.
    /// </summary>
    public GammaResampler SetBuffer(sbyte[] data, int height, int width)
    {
        SetHeight(height);
        SetWidth(width);
        SetData(data);
        return this;
    }
}
