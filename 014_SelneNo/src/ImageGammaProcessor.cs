using System;
using System.Collections.Generic;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Raster buffer with 8-bit values that supports gamma correction and blending onto grayscale rasters.
/// </summary>
internal sealed class ImageGammaProcessor : RasterImageBase
{
    /// <summary>
    /// Initializes the static lookup tables.
    /// </summary>
    static ImageGammaProcessor()
    {
        // Table of values clamped to one byte.
        clampTable = new sbyte[512];
        objectTable = new object[256];
        reciprocalTable = new int[256];
        identityTable = new int[256];
        gammaTable = new int[256];
        // -1 lies outside the accepted gamma range, so the first non-identity request always
        // builds a table.
        cachedGamma = -1;
        // Indices 0..255 map to themselves and 256..511 saturate at 255, so a sum of two byte
        // values (at most 510) is clamped with one lookup. Values above 127 are stored as negative
        // sbytes and must be read back with & 0xFF.
        for (int i = 0; i < clampTable.Length; i++)
        {
            clampTable[i] = (sbyte)((i < 256) ? (i) : 255);
        }

        // Index 0 stays 0, which avoids a division by zero. Entry j is 65536/j in 16.16 fixed
        // point; for example, j=3 gives 21845.
        for (int j = 1; j < reciprocalTable.Length; j++)
        {
            reciprocalTable[j] = 65536 / j;
        }

        for (int str = 0; str < identityTable.Length; str++)
        {
            identityTable[str] = str;
        }

        for (int str = 1; str < objectTable.Length; str++)
        {
            objectTable[str] = null;
        }
    }

    [JsonProperty]
    private static sbyte[] clampTable;
    [JsonProperty]
    private static object[] objectTable;

    [JsonProperty]
    private static int[] reciprocalTable;
    [JsonProperty]
    private static int[] identityTable; // lookup table when gamma == 1
    [JsonProperty]
    private static int[] gammaTable; // lookup table when gamma != 1
    [JsonProperty]
    private static double cachedGamma; // gamma of the cached lookup table
    /// <summary>
    /// Gets  precalculated lookup table  only for the new value of gamma
    /// </summary>
    /// <param name="gamma">The gamma factor.</param>
    /// <returns>Returns a lookup table for the specified gamma</returns>
    /// <exception cref="System.Exception">
    /// Gamma is out of range 0.1 .. 10
    /// </exception>
    public static int[] BuildGammaTable(double gamma)
    {
        // The lock is on the type because the cached table and cachedGamma are static and shared
        // by all instances.
        lock (typeof(ImageGammaProcessor))
        {
            if (gamma < 0.1 || gamma > 10)
            {
                throw new Exception("Gamma is out of range 0.1 .. 10 : " + gamma);
            }

            // Gammas within 0.001 of 1 share the identity table. Callers must not modify any
            // returned array, since it is shared.
            if (gamma > 0.999 && gamma < 1.001)
            {
                return identityTable;
            }
            else
            {
                if (gamma != cachedGamma)
                {
                    // A fresh array is allocated rather than overwritten, so a table handed out
                    // earlier for another gamma stays valid.
                    gammaTable = new int[256];
                    for (int i = 0; i < gammaTable.Length; i++)
                    {
                        double input = (double)i / 255d;
                        // For every gamma the curve maps 0 to 0 and 1 to 1. Example: gamma 2 at
                        // input 0.5 gives c ≈ 0.581 and an output of about 0.662, which is roughly
                        // 169 of 255.
                        double c = (System.Math.Sqrt(1d + ((gamma * gamma) - 1d) * input) - 1d) / (gamma - 1d);
                        input = (((1d - gamma) * c + 2d * gamma) * c) / (gamma + 1d);
                        gammaTable[i] = (int)System.Math.Floor((255d * input) + 0.5);
                    }

                    cachedGamma = gamma;
                }

                return gammaTable;
            }
        }
    }

    /// <summary>
    /// Blends the specified color onto <paramref name="image"/> using this buffer as the mask.
    /// </summary>
    /// <param name="image">The target raster.</param>
    /// <param name="offsetX">The horizontal offset.</param>
    /// <param name="offsetY">The vertical offset.</param>
    /// <param name="color">The color in RGB representation.</param>
    public void FillWithGradient(GrayscaleRaster image, int offsetX, int offsetY, int color)
    {
        int clipStart;
        int clipEnd;
        // A true result means nothing is left after clipping, so no pixel is touched.
        if (RegionHelper.ComputeClipWindow(image, offsetX, offsetY, color, out clipStart, out clipEnd, this))
        {
            return;
        }

        int levelCount = image.GetGrayLevels() - 1;
        int[] weights = new int[levelCount];
        for (int i = 0; i < levelCount; i++)
        {
            // Weights fall from 65536 (1.0 in 16.16) toward zero across the gray levels. With 4
            // levels (levelCount 3) they are 65536, 43691 and 21846.
            weights[i] = 65536 - (i << 16) / levelCount;
        }

        // color is packed as 0xRRGGBB.
        int red = (color >> 16) & 0xFF;
        int green = (color >> 8) & 0xFF;
        int blue = color & 0xFF;
        // A negative offset skips the clipped rows and columns of image. A positive offset moves
        // the start into this buffer instead.
        int sourceOffset = image.GetByteOffset(offsetY < 0 ? -offsetY : 0) - (offsetX < 0 ? offsetX : 0);
        int targetOffset = (offsetY > 0 ? this.GetByteOffset(offsetY) : 0) + (offsetX > 0 ? offsetX : 0);
        // Each Rectangle here only carries four ints, and their order is positional, not
        // geometric.
        RegionHelper.BlendColumns(
            image,
            new Rectangle(clipStart, targetOffset, clipEnd, sourceOffset),
            this,
            new Rectangle(levelCount, blue, green, red),
            weights,
            clampTable);
    }

    /// <summary>
    /// Applies gamma correction to the raw values.
    /// </summary>
    /// <param name="gamma">The gamma.</param>
    public void ApplyGamma(double gamma)
    {
        // This uses the same tolerance as BuildGammaTable, so a near-one gamma skips the pass
        // entirely. An out-of-range gamma throws from BuildGammaTable.
        if (gamma > 0.999 && gamma < 1.001)
        {
            return;
        }

        int[] lut = BuildGammaTable(gamma);
        for (int i = 0; i < this.GetRawData().Length; i++)
        {
            // Stored bytes are signed, so & 0xFF recovers the 0..255 table index.
            this.GetRawData()[i] = (sbyte)lut[this.GetRawData()[i] & 0xFF];
        }
    }

    /// <summary>
    /// Resizes the buffer to <paramref name="height"/> and <paramref name="width"/> and optionally fills it with a color.
    /// </summary>
    /// <param name="height">The height.</param>
    /// <param name="width">The width.</param>
    /// <param name="grayscale">If set values will be replaced with provided.</param>
    public ImageGammaProcessor Initialize(int height, int width, int? grayscale)
    {
        sbyte[] fVal = this.GetRawData();
        // A size change drops the old data so that a new buffer is allocated. With the same size,
        // the existing contents are kept.
        if (height != this.GetHeight() || width != this.GetWidth())
        {
            this.SetRawData(null);
            this.SetHeight(height);
            this.SetWidth(width);
        }

        int bufferSize = this.GetByteOffset(this.GetHeight());
        // With a zero size, nothing is allocated or filled.
        if (bufferSize > 0)
        {
            if (this.GetRawData() == null)
            {
                this.SetRawData(new sbyte[bufferSize * 3]);
            }

            if (grayscale != null)
            {
                // grayscale is packed as 0xRRGGBB and written as B, G, R triples.
                sbyte r = (sbyte)((grayscale >> 16) & 0xFF);
                sbyte g = (sbyte)((grayscale >> 8) & 0xFF);
                sbyte b = (sbyte)((grayscale) & 0xFF);

                fVal = this.GetRawData();
                for (int i = 0; i < fVal.Length; i += 3)
                {
                    fVal[i] = b;

                    fVal[i + 1] = g;

                    fVal[i + 2] = r;
                }
            }
        }

        return this;
    }

    /// <summary>
    /// Blends the scaled <paramref name="source"/> onto <paramref name="image"/>.
    /// </summary>
    /// <param name="image">The target raster.</param>
    /// <param name="source">The source layer.</param>
    /// <param name="widthRatio">The scale numerator.</param>
    /// <param name="heightRatio">The scale denominator.</param>
    /// <param name="bounds">The clip bounds.</param>
    /// <param name="gamma">The gamma.</param>
    public void DrawScaledLayer(GrayscaleRaster image, ImageGammaProcessor source, int widthRatio, int heightRatio, Bounds2 bounds, double gamma)
    {
        // The scaled size is rounded up. Example: width 10 with ratios 3 and 4 gives (30 + 3) / 4
        // = 8, the ceiling of 7.5.
        Bounds2 sourceBounds = new Bounds2(
            0,
            0,
            (source.GetWidth() * widthRatio + heightRatio - 1) / heightRatio,
            (source.GetHeight() * widthRatio + heightRatio - 1) / heightRatio);

        sourceBounds = RegionHelper.EnsureWithin(bounds, sourceBounds);
        int bandHeight;
        int startingY = RegionHelper.ComputeClipSize(image, sourceBounds, out bandHeight, this);
        int[] contribColor = new int[image.GetGrayLevels() - 1];
        // Index 0 stays 0, and entry i is i/n of 65536.
        for (int i = 1; i < contribColor.Length; i++)
        {
            contribColor[i] = 65536 * i / contribColor.Length;
        }

        int[] lookupTable = BuildGammaTable(gamma);
        double ratio = (double)widthRatio / heightRatio;
        // extremeW is the source row matching the bottom edge, and y is the leftover in target
        // pixels. Example: bottom 8 with ratios 3 and 4 gives 32 / 3 = 10 and y = 8 - 0.75 * 10 =
        // 0.5.
        int extremeW = sourceBounds.GetBottom() * heightRatio / widthRatio;
        double y = sourceBounds.GetBottom() - ratio * extremeW;
        // Integer division truncates toward zero, so a negative remainder steps back one source
        // row and keeps y between 0 and ratio.
        if (y < 0)
        {
            extremeW--;
            y += ratio;
        }

        // The right edge is split the same way, into s source columns and a leftover z.
        int s = sourceBounds.GetRight() * heightRatio / widthRatio;
        double z = sourceBounds.GetRight() - ratio * s;
        if (z < 0)
        {
            s--;
            z += ratio;
        }

        int H = source.GetByteOffset(extremeW);

        var instances = new List<RasterImageBase>() { source, this };
        RegionHelper.BlendRows(
            image,
            source,
            new Rectangle(startingY, H, s, bandHeight),
            instances,
            new RectangleF((float)z, (float)ratio, (float)y, contribColor.Length),
            lookupTable,
            contribColor);
    }

    /// <summary>
    /// Sets the raw values and the size of the buffer.
    /// </summary>
    /// <param name="values">The raw values.</param>
    /// <param name="height">The height.</param>
    /// <param name="width">The width.</param>
    public ImageGammaProcessor Initialize(sbyte[] values, int height, int width)
    {
        this.SetHeight(height);
        this.SetWidth(width);
        this.SetRawData(values);
        return this;
    }
}
