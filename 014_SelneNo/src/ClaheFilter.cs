/*
 * Performs contrast limited adaptive histogram equalization on a rectangle of ARGB pixels.
 * MergePixels chooses a grayscale or color path from the options. Both paths reduce the pixels to
 * one byte channel, run ApplyClahe on it and write the result into the target list. ApplyClahe
 * splits the image into a grid of tiles and builds a clipped, equalizing lookup table for each
 * tile. It then maps each pixel by bilinear blending of the four nearest tile tables.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

/// <summary>
/// Represents the contrast limited adaptive histogram equalization filter implementation.
/// </summary>
internal sealed class ClaheFilter : PixelBufferSource
{
    private readonly bool isGrayscale;
    private readonly int tilesHorizontal;
    private readonly int tilesVertical;
    private readonly double clipLimit;

    /// <summary>
    /// Initializes a new instance of the <see cref="ClaheFilter"/> class.
    /// </summary>
    /// <param name="options">The CLAHE filter options.</param>
    public ClaheFilter(FilterOptionsBase options) : base(options)
    {
        // The as-cast yields null both for a missing options object and for options of another
        // type, so both cases throw here.
        var claheOptions = (options as ClaheFilterOptions) ??
                throw new ArgumentNullException(nameof(options), "Filter options can not be null");
        isGrayscale = claheOptions.IsGrayscale;
        tilesHorizontal = claheOptions.TilesNumberHorizontal;
        tilesVertical = claheOptions.TilesNumberVertical;
        clipLimit = claheOptions.ClipLimit;
    }

    /// <summary>
    /// Processes filter itself
    /// </summary>
    /// <param name="sourceValues">Source color values array.</param>
    /// <param name="targetValues">Target color values array.</param>
    protected override void MergePixels(IList<int> sourceValues, IList<int> targetValues)
    {
        //argument checking
        if (sourceValues == null || targetValues == null)
            throw new ArgumentNullException(nameof(sourceValues));
        if (isGrayscale)
            EqualizeGrayscale(sourceValues, targetValues, GetBounds());
        else
            EqualizeColor(sourceValues, targetValues, GetBounds());
    }

    private void EqualizeGrayscale(IList<int> sourceValues, IList<int> targetValues, Rectangle bounds)
    {
        int width = bounds.Width;
        int height = bounds.Height;
        var pixelCount = width * height;
        // Both lists must hold at least width times height values, since every index below that
        // count is read or written.
        if (sourceValues.Count < pixelCount || targetValues.Count < pixelCount)
            throw new ArgumentException(StringDecoder.DecodeString(312928810));
        byte[] grayBuffer = new byte[pixelCount];
        System.Threading.Tasks.Parallel.For(0, pixelCount, index =>
        {
            var pixel = sourceValues[index];
            // Alpha is ignored; red, green and blue come from bits 16-23, 8-15 and 0-7 of the
            // packed value.
            var red = (byte)(pixel >> 16);
            var green = (byte)(pixel >> 8);
            var blue = (byte)pixel;

            // The weights sum to 1, so the result stays within 0..255. The cast truncates, so pure
            // red 255 gives 76.245 and stores 76.
            var grayscale = (byte)(0.299 * red + 0.587 * green + 0.114 * blue);
            grayBuffer[index] = grayscale;
        });

        var equalizedGray = ApplyClahe(grayBuffer, width, height);
        // Set target values
        System.Threading.Tasks.Parallel.For(0, pixelCount, index =>
        {
            byte value = equalizedGray[index];
            // The output is fully opaque, with the equalized gray copied into all three color
            // channels; source alpha is not kept.
            targetValues[index] = unchecked((int)0xff000000) | (value << 16) | (value << 8) | value;
        });
    }

    private byte[] ApplyClahe(byte[] grayPixels, int width, int height)
    {
        // Ceiling division makes the tiles cover the whole width. Width 100 with 8 tiles gives
        // 13-pixel tiles, and Math.Min below cuts the last tile back to 9 columns.
        int dx = (width + tilesHorizontal - 1) / tilesHorizontal; // ceil
        int dy = (height + tilesVertical - 1) / tilesVertical;
        // There is one 256-entry table per tile, indexed row-major as cy times tilesHorizontal
        // plus cx, the same index the blending step uses.
        byte[,] lookupTables = new byte[tilesVertical * tilesHorizontal, 256];
        // The histogram and cdf arrays are reused for every tile. The histogram is cleared at the
        // start of each tile, and the cdf is fully overwritten.
        int[] histogram = new int[256];
        int[] cdf = new int[256];
        for (int cy = 0; cy < tilesVertical; cy++)
        {
            int tyStart = cy * dy;
            int tyEnd = Math.Min(tyStart + dy, height);
            for (int cx = 0; cx < tilesHorizontal; cx++)
            {
                int txStart = cx * dx;
                int txEnd = Math.Min(txStart + dx, width);
                int tileIndex = cy * tilesHorizontal + cx;

                Array.Clear(histogram, 0, 256);
                for (int y = tyStart; y < tyEnd; y++)
                {
                    int idx = y * width + txStart;
                    for (int x = txStart; x < txEnd; x++, idx++)
                        histogram[grayPixels[idx]]++;
                }

                int tileSize = (tyEnd - tyStart) * (txEnd - txStart);
                // Clipping the histogram
                int maxPerBin = (int)(clipLimit * tileSize / 256.0);
                int excess = 0;
                for (int i = 0; i < 256; i++)
                {
                    if (histogram[i] > maxPerBin)
                    {
                        excess += histogram[i] - maxPerBin;
                        histogram[i] = maxPerBin;
                    }
                }

                // Clipped counts are spread evenly over all bins and the remainder of the division
                // is dropped. An excess of 1000 adds 3 to each bin, and 232 counts are lost.
                int toadd = excess / 256;
                for (int i = 0; i < 256; i++)
                    histogram[i] += toadd;

                // Computing cdf
                cdf[0] = histogram[0];
                for (int i = 1; i < 256; i++)
                    cdf[i] = cdf[i - 1] + histogram[i];

                // Normalizing to 0-255
                for (int i = 0; i < 256; i++)
                    lookupTables[tileIndex, i] = (byte)GeometryHelper3.Clamp(Math.Round((cdf[i] - cdf[0]) * 255.0 / (tileSize - 1)), 0, 255);
            }
        }

        // Applying mapping with blending
        byte[] output = new byte[width * height];
        // Each row writes only its own slice of output and only reads the finished tables, so rows
        // can run in parallel without locking.
        System.Threading.Tasks.Parallel.For(0, height, y =>
        {
            // Getting out underlying lookup tiles
            double yp = (double)y / height * tilesVertical - 0.5;
            int yi1 = Math.Max((int)Math.Floor(yp), 0);
            // At the last tile the second index is clamped to the same tile, so edge pixels use a
            // single table in that direction.
            int yi2 = Math.Min(yi1 + 1, tilesVertical - 1);
            double yw = Math.Max(yp - yi1, 0d);

            for (int x = 0; x < width; x++)
            {
                double xp = (double)x / width * tilesHorizontal - 0.5;
                int xi1 = Math.Max((int)Math.Floor(xp), 0);
                int xi2 = Math.Min(xi1 + 1, tilesHorizontal - 1);
                double xw = Math.Max(xp - xi1, 0d);
                byte pixel = grayPixels[y * width + x];
                // Getting 4 tiles for bilinear interpolation
                int tile1 = yi1 * tilesHorizontal + xi1;
                int tile2 = yi1 * tilesHorizontal + xi2;
                int tile3 = yi2 * tilesHorizontal + xi1;
                int tile4 = yi2 * tilesHorizontal + xi2;
                // Calculatibg each tile blending coefficients
                double value1 = lookupTables[tile1, pixel];
                double value2 = lookupTables[tile2, pixel];
                double value3 = lookupTables[tile3, pixel];
                double value4 = lookupTables[tile4, pixel];

                // The four weights sum to 1, giving bilinear interpolation between the neighboring
                // tiles' mappings of the same input level.
                double value = value1 * (1 - xw) * (1 - yw) + value2 * xw * (1 - yw) + value3 * (1 - xw) * yw + value4 * xw * yw;
                output[y * width + x] = (byte)GeometryHelper3.Clamp(Math.Round(value), 0, 255);
            }
        });

        return output;
    }

    private void EqualizeColor(IList<int> sourceValues, IList<int> targetValues, Rectangle bounds)
    {
        int width = bounds.Width;
        int height = bounds.Height;
        var pixelCount = width * height;
        if (sourceValues.Count < pixelCount || targetValues.Count < pixelCount)
            throw new ArgumentException(StringDecoder.DecodeString(312928810));
        ColorSpaceConverter4.SplitArgbChannels(sourceValues, bounds, out var red, out var green, out var blue);

        var hueBytes = new byte[pixelCount];
        var saturations = new float[pixelCount];
        var lightnesses = new float[pixelCount];
        System.Threading.Tasks.Parallel.For(0, pixelCount, i =>
        {
            float hh, ss, bb;
            // Only the first component from RgbToLab is equalized. It is scaled by 2.55 so that
            // 100 maps to 255, then clamped and truncated to a byte. The other two components are
            // kept as floats.
            ColorSpaceConverter4.RgbToLab(red[i], green[i], blue[i], out hh, out ss, out bb);
            hueBytes[i] = (byte)GeometryHelper3.Clamp(hh * 2.55f, 0, 255);
            saturations[i] = ss;
            lightnesses[i] = bb;
        });
        var equalizedHue = ApplyClahe(hueBytes, width, height);
        var resultRed = new byte[pixelCount];
        var resultGreen = new byte[pixelCount];
        var resultBlue = new byte[pixelCount];
        System.Threading.Tasks.Parallel.For(0, pixelCount, i =>
        {
            byte r1, g1, b1;
            // Dividing by 2.55 undoes the scaling before converting back, which combines the
            // equalized first component with the unchanged second and third.
            ColorSpaceConverter4.LabToRgb(equalizedHue[i] / 2.55f, saturations[i], lightnesses[i], out r1, out g1, out b1);
            resultRed[i] = r1;
            resultGreen[i] = g1;
            resultBlue[i] = b1;
        });

        // Set target values
        ColorSpaceConverter4.MergeArgbChannels(resultRed, resultGreen, resultBlue, targetValues, bounds);
    }
}
