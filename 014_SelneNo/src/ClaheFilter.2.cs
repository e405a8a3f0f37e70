/*
 * Performs contrast limited adaptive histogram equalization over the rows of an ARGB32 image,
 * either on one gray plane or on a luma channel while the other color components are kept.
 * ProcessRows picks the path from the options copied in the constructor. Both paths build an 8-bit
 * plane, pass it through HistogramPlaneMap, and write the equalized values back into the result
 * list. HistogramPlaneMap clips and equalizes one histogram per tile, then blends the four nearest
 * tile mappings for each pixel. The nested buffer classes hold the arrays shared by the per-pixel
 * callbacks, so each array is allocated before the pass that writes it.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

/// <summary>
/// Applies simple contrast limited adaptive 
/// histogram equalization to image.
/// </summary>
internal sealed class ClaheFilter
    : RegionCachingFilter
{
    /// <summary>
    ///  Colorspace of resulting image: RGB or Grayscale.
    /// </summary>
    private readonly bool _isGrayscale;

    /// <summary>
    /// Number of tiles horizontally.
    /// </summary>
    private readonly int _tilesNumberHorizontal;

    /// <summary>
    /// Number of tiles vertically.
    /// </summary>
    private readonly int _tilesNumberVertical;

    /// <summary>
    /// Clip limit.
    /// </summary>
    private readonly double _clipLimit;

    /// <summary>
    /// Initializes a new instance of the <see cref="ClaheFilter"/> class.
    /// </summary>
    public ClaheFilter(FilterOptionsBase options)
        : base(options)
    {
        // Any options object that is not ClaheFilterOptions, null included, makes the cast yield
        // null, and the constructor throws ArgumentNullException.
        var claheOptions = options as ClaheFilterOptions;
        if (claheOptions == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522772634), StringTable.GetString(1522772623));
        }
        // The tile counts and clip limit are copied once; HistogramPlaneMap uses both tile counts
        // as divisors.
        this._isGrayscale = claheOptions.IsGrayscale;
        this._tilesNumberHorizontal = claheOptions.TilesNumberHorizontal;
        this._tilesNumberVertical = claheOptions.TilesNumberVertical;
        this._clipLimit = claheOptions.ClipLimit;
    }

    /// <summary>
    /// Processes the image by simple contrast limited adaptive histogram equalization specified in options.
    /// </summary>
    /// <param name="imageData">The source image argb32 rows packed data.</param>
    /// <param name="result">The result image argb32 rows packed data.</param>
    protected override void ProcessRows(IList<int> imageData, IList<int> result)
    {
        if (imageData == null || result == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522773743));
        }

        // Both paths use the bounds from GetBounds, so the lists are read as width*height pixels
        // in row-major order.
        if (_isGrayscale)
        {
            ClaheGrayscale(imageData, result, GetBounds());
        }
        else 
        {
            ClaheRgb(imageData, result, GetBounds());
        }
    }

    private void ClaheGrayscale(IList<int> imageData, IList<int> result, Rectangle bounds)
    {
        var context = new PixelBuffers
                          {
                              SourcePixels = imageData,
                              OutputPixels = result
                          };
        int width = bounds.Width;
        int height = bounds.Height;
        int length = width*height;
        // Lists shorter than width*height are rejected before any parallel pass indexes them;
        // longer lists are only processed up to that length.
        if (context.SourcePixels.Count < length || context.OutputPixels.Count < length)
        {
            throw new ArgumentException(StringTable.GetString(1522773682));
        }

        context.Gray = new byte[length];
        ParallelRunner.ParallelForRange(0, length, context.ComputeGray);

        context.EqualizedPixels = HistogramPlaneMap(context.Gray, width, height);

        // Each equalized value is written back as an opaque gray pixel, so the source alpha is not
        // kept.
        ParallelRunner.ParallelForRange(0, length, context.WriteArgb);
    }

    private byte[] HistogramPlaneMap(byte[] grayscale, int width, int height)
    {
        // Tile sizes round up so the tiles cover the whole plane: width 100 with 8 tiles gives
        // 13-pixel tiles, and endX clips the last tile to 100 - 91 = 9 pixels.
        int tileWidth = (width + _tilesNumberHorizontal - 1)/_tilesNumberHorizontal;
        int tileHeight = (height + _tilesNumberVertical - 1) / _tilesNumberVertical;

        int fileIndex = _tilesNumberVertical * _tilesNumberHorizontal;
        // Holds one 256-entry mapping per tile, indexed by tileY * tilesHorizontal + tileX.
        var textrureMap = new byte[fileIndex, 256];

        // hist and lut are reused for every tile: hist is cleared per tile and every lut entry is
        // overwritten, so nothing carries over between tiles.
        var hist = new int[256];
        var lut = new int[256];
        for (int tileY = 0; tileY < _tilesNumberVertical; tileY++)
        {
            int startY = tileY * tileHeight;
            int endY = Math.Min(startY + tileHeight, height);
            for (int tileX = 0; tileX < _tilesNumberHorizontal; tileX++)
            {
                int startX = tileX * tileWidth;
                int endX = Math.Min(startX + tileWidth, width);

                int tileIndex = tileY * _tilesNumberHorizontal + tileX;
                Array.Clear(hist, 0, 256);
                //// clear histogram to zero
                for (int y = startY; y < endY; y++)
                {
                    int index = y * width + startX;
                    int x = startX;
                    //// store histogram for this tile
                    while (x < endX)
                    {
                        byte gray = grayscale[index];
                        //// put origin data into histogram data group.
                        hist[gray]++;
                        x++;
                        index++;
                    }
                }

                int tileSize = (endY - startY) * (endX - startX);
                // The clip limit is a multiple of the mean bin count: a clip of 4.0 on a 13x13
                // tile gives 4 * 169 / 256 = 2.64, truncated to 2.
                int limit = (int)(_clipLimit * tileSize / 256d);

                int extra = 0;
                for (int i = 0; i < 256; i++)
                {
                    //// if histogram values are higher than limit then put into exceed
                    if (hist[i] > limit)
                    {
                        extra += hist[i] - limit;
                        hist[i] = limit;
                    }
                }

                // The clipped excess is spread evenly over all bins, and integer division drops
                // the remainder: an excess of 300 adds 1 per bin, and 44 counts are lost.
                int extraPerHistogram = extra / 256;
                for (int i = 0; i < 256; i++)
                {
                    //// Distribute lost parts of histograms
                    hist[i] += extraPerHistogram;
                }

                // lut becomes the cumulative histogram of the clipped counts.
                lut[0] = hist[0];
                for (int i = 1; i < 256; i++)
                {
                    //// Build LUT for use
                    lut[i] = lut[i - 1] + hist[i];
                }

                // Subtracting lut[0] sends the lowest bin to 0, and the cumulative count is scaled
                // by 255 / (tileSize - 1), then clamped to a byte.
                for (int i = 0; i < 256; i++)
                {
                    //// map lut to the histogram
                    textrureMap[tileIndex, i] = (byte)GeometryMath.Clamp(Math.Round((lut[i] - lut[0]) * 255d / (tileSize - 1)), 0d, 255d);
                }
            }
        }

        //// Shape resulting image
        //// 8 bit data array, 1 channel.
        var histogramPlaneMap = new byte[width * height];

        // Each iteration writes only row y of the output and only reads grayscale and the tile
        // maps.
        ParallelRunner.ParallelForRange(
            0,
            height,
            y =>
                {
                    //// Distribute data among Tiles and interpolate histograms in Tiles.
                    double midY = (y / (double)height * _tilesNumberVertical) - 0.5;
                    // midY places the row in tile-center coordinates: with height 100 and 4 tiles,
                    // y = 50 gives 1.5, which blends tile rows 1 and 2 equally, while y = 0 gives
                    // -0.5, clamped to row 0 with yd = 0.
                    int startY = Math.Max((int)Math.Floor(midY), 0);
                    // On the last half tile, endY equals startY, so both rows in the blend are the
                    // same tile row.
                    int endY = Math.Min(startY + 1, _tilesNumberVertical - 1);
                    double yd = Math.Max(midY - startY, 0d);

                    for (int x = 0; x < width; x++)
                    {
                        double midX = (x / (double)width * _tilesNumberHorizontal) - 0.5;
                        int startX = Math.Max((int)Math.Floor(midX), 0);
                        int endX = Math.Min(startX + 1, _tilesNumberHorizontal - 1);
                        double xd = Math.Max(midX - startX, 0d);

                        // The four indices name the nearest tiles at top-left, top-right,
                        // bottom-left and bottom-right of the pixel, and the bilinear weights
                        // below sum to 1.
                        int tileIndex = startY * _tilesNumberHorizontal + startX;
                        int tileIndM = startY * _tilesNumberHorizontal + endX;
                        int tileMIndex = endY * _tilesNumberHorizontal + startX;
                        int tileMId = endY * _tilesNumberHorizontal + endX;

                        byte n = grayscale[y * width + x];

                        double top = textrureMap[tileIndex, n] * (1d - xd) * (1d - yd);
                        double topM = textrureMap[tileIndM, n] * xd * (1d - yd);
                        double smb = textrureMap[tileMIndex, n] * (1d - xd) * yd;
                        double smbm = textrureMap[tileMId, n] * xd * yd;

                        double res = top + topM + smb + smbm;

                        histogramPlaneMap[y * width + x] = (byte)GeometryMath.Clamp(Math.Round(res), 0d, 255d);
                    }
                }
            );

        return histogramPlaneMap;
    }

    private void ClaheRgb(IList<int> imageData, IList<int> result, Rectangle bounds)
    {
        // The planes are filled in order: the three from cdtu, then Luma, Chroma and Tone, then
        // the equalized luma, then Red, Green and Blue.
        var channels = new ChannelBuffers();

        int width = bounds.Width;
        int height = bounds.Height;
        int length = width*height;
        if (imageData.Count < length || result.Count < length)
        {
            throw new ArgumentException(StringTable.GetString(1522773682));
        }

        ColorConverter2.cdtu(imageData, bounds, out channels.Hue, out channels.Saturation, out channels.Brightness);

        channels.Luma = new byte[length];
        channels.Chroma = new float[length];
        channels.Tone = new float[length];

        ParallelRunner.ParallelForRange(0, length, channels.ExtractChannels);

        // Only Luma is equalized; Chroma and Tone pass unchanged as floats to RestoreRgb.
        channels.EqualizedLuma = HistogramPlaneMap(channels.Luma, width, height);

        channels.Red = new byte[length];
        channels.Green = new byte[length];
        channels.Blue = new byte[length];

        ParallelRunner.ParallelForRange(0, length, channels.RestoreRgb);

        ColorConverter2.cdtx(channels.Red, channels.Green, channels.Blue, result, bounds);
    }

    /// <summary>
    /// Each per-pixel callback reads and writes only the element at index in each array, so the
    /// parallel passes touch disjoint elements.
    /// </summary>
    private sealed class ChannelBuffers
    {
        public byte[] Hue;
        public byte[] Saturation;
        public byte[] Brightness;
        public byte[] Luma;
        public float[] Chroma;
        public float[] Tone;
        public byte[] EqualizedLuma;
        public byte[] Red;
        public byte[] Green;
        public byte[] Blue;

        public ChannelBuffers()
        {
        }

        internal void ExtractChannels(int index)
        {
            float luma, chroma, tone;
            ColorConverter2.cdtv(Hue[index], Saturation[index], Brightness[index], out luma, out chroma, out tone);
            // The luma from cdtv is multiplied by 2.55, so 100 maps to 255, and is clamped to a
            // byte for the histogram; RestoreRgb divides by 2.55 to undo the scaling.
            Luma[index] = (byte)GeometryMath.Clamp(luma * 2.55f, 0f, 255f);
            Chroma[index] = chroma;
            Tone[index] = tone;
        }

        internal void RestoreRgb(int index)
        {
            byte r, g, b;
            ColorConverter2.cdtw(EqualizedLuma[index] / 2.55f, Chroma[index], Tone[index], out r, out g, out b);
            Red[index] = r;
            Green[index] = g;
            Blue[index] = b;
        }
    }

    private sealed class PixelBuffers
    {
        public IList<int> SourcePixels;
        public byte[] Gray;
        public byte[] EqualizedPixels;
        public IList<int> OutputPixels;

        public PixelBuffers()
        {
        }

        internal void ComputeGray(int index)
        {
            int argb = SourcePixels[index];
            // Red, green and blue come from bits 16-23, 8-15 and 0-7, and the byte casts drop the
            // higher bits, alpha included.
            var r = (byte)(argb >> 16);
            var g = (byte)(argb >> 8);
            var b = (byte)argb;

            // The weights sum to 1, so the result stays within 255, and the cast truncates: (200,
            // 100, 50) gives 59.8 + 58.7 + 5.7 = 124.2, stored as 124.
            Gray[index] = (byte)((0.299 * r) + (0.587 * g) + (0.114 * b));
        }

        internal void WriteArgb(int index)
        {
            byte gray = EqualizedPixels[index];
            // Alpha is set to 0xff, and the gray value is copied into the red, green and blue
            // bytes.
            OutputPixels[index] = unchecked((int) 0xff000000) | gray << 16 | gray << 8 | gray;
        }
    }
}
