/*
 * Parts of a raw-image demosaicing pipeline that work on rawData's pixel array. Pixels are indexed
 * as row * width + col, with one column per color channel. ProcessTiles prepares Lab conversion
 * and fills in border pixels, then walks the image in tiles, running green interpolation, two
 * colour passes, a homogeneity map and a combine step in that order. These steps share one sbyte
 * buffer split at fixed offsets. RearrangeBayerPattern expands a half-size image to full size and
 * folds a fourth CFA channel into green.
 */
using SelneNo.FileFormats.Dng.Decoder;
using SelneNo.Multithreading;

internal sealed partial class DngRawProcessor
{
    internal static void ProcessTiles(ref ProcessingState state, ref RawData rawData, ref DngDocument document)
    {
        sbyte[] labBuffer = null;
        sbyte[] labTable = null;
        PrepareLabConversion(ref labBuffer, ref labTable, 0, 0, ref state, ref rawData, ref document);
        // Border pixels are filled by neighbour averaging here, since the tile loop covers only
        // rows and columns 2 through size minus 6.
        SmoothPixels(5, ref state, ref rawData, ref document);
        // One scratch buffer for every tile. The three offsets below split it into regions, and
        // each step gets the offsets of the regions it uses.
        sbyte[] buffer = new sbyte[6815744];
        int rgbOffset = 0, labOffset = 3145728, homogeneityOffset = 6291456;
        var monitor = InterruptMonitor.ThreadLocalInstance;
        // Tiles start at row and column 2 and advance by 506.
        for (int top = 2; top < (rawData.GetImageSize().GetHeight() - 5); top += 506)
        {
            for (int left = 2; left < (rawData.GetImageSize().GetWidth() - 5); left += 506)
            {
                // The interrupt flag is checked once per tile, so cancellation takes effect
                // between tiles rather than inside one.
                if (monitor != null && monitor.IsInterrupted)
                {
                    throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312610945));
                }
                InterpolateGreenTile(top, left, rgbOffset, ref state, ref rawData, ref document, ref buffer);
                ProcessTilePairs(top, left, rgbOffset, labOffset, ref state, ref rawData, ref document, ref buffer);
                BuildHomogeneityMap(top, left, labOffset, homogeneityOffset, ref state, ref rawData, ref document, ref buffer);
                CombineTile(top, left, rgbOffset, homogeneityOffset, ref state, ref rawData, ref document, ref buffer);
            }
        }
    }
    /// <summary>
    /// Fills the missing colours of pixels within border of the image edge with averages over their
    /// 3x3 neighbourhood. On interior rows, col jumps from border to width - border. For example,
    /// with width 100 and border 5, only columns 0 to 4 and 95 to 99 are visited there.
    /// </summary>
    internal static void SmoothPixels(int border, ref ProcessingState state, ref RawData rawData, ref DngDocument document)
    {
        uint row, col, color;
        uint[] sums = new uint[8];
        for (row = 0; row < rawData.GetImageSize().GetHeight(); row++)
        {
            for (col = 0; col < rawData.GetImageSize().GetWidth(); col++)
            {
                if (col == border && row >= border && row < (rawData.GetImageSize().GetHeight() - border))
                {
                    col = (uint)(rawData.GetImageSize().GetWidth() - border);
                }
                for (int i = 0; i < sums.Length; i++)
                {
                    sums[i] = 0;
                }
                uint y, x, pixelColor;
                // The coordinates are unsigned, so row - 1 wraps to a huge value when row is 0.
                // The bounds check below rejects it, which handles the top and left edges.
                for (y = row - 1; y != row + 2; y++)
                {
                    for (x = col - 1; x != col + 2; x++)
                    {
                        if (y < rawData.GetImageSize().GetHeight() && x < rawData.GetImageSize().GetWidth())
                        {
                            pixelColor = (uint)DngDecodeHelpers.GetCfaColor((int)y, (int)x, ref state, ref rawData, ref document);
                            sums[(int)pixelColor] += (ushort)(rawData.GetImage()[((((((int)(y)) * ((int)(rawData.GetImageSize().GetWidth()))) + ((int)(x))))), (int)pixelColor]);
                            // sums[0..3] hold the per-colour totals and sums[4..7] the matching
                            // sample counts.
                            sums[pixelColor + 4]++;
                        }
                    }
                }
                pixelColor = (uint)DngDecodeHelpers.GetCfaColor((int)row, (int)col, ref state, ref rawData, ref document);
                for (color = 0; color < rawData.ImageDataParameters.ColorsCount; color++)
                {
                    // The pixel's own CFA colour is never overwritten, and a colour with no
                    // neighbouring samples keeps its old value.
                    if (color != pixelColor && sums[(int)color + 4] > 0)
                    {
                        rawData.GetImage()[((((((int)row) * (int)rawData.GetImageSize().GetWidth()) + (int)col))), (int)color] = (ushort)(sums[color] / sums[(int)color + 4]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Undoes a shrunk layout and merges a fourth colour channel into green. Both parts update the
    /// state they depend on, setting shrink to 0 and rewriting the filter pattern, so running it
    /// again does not repeat either step.
    /// </summary>
    internal static void RearrangeBayerPattern(ref ProcessingState state, ref RawData rawData, ref DngDocument document)
    {
        int row, col, width;
        ushort[,] image = rawData.GetImage();
        width = rawData.GetImageSize().GetWidth();
        int height = rawData.GetImageSize().GetHeight();
        if (state.GetInternalOutputParams().GetShrink() > 0)
        {
            ushort[,] expanded = new ushort[width * height, 4];
            int index = 0;
            for (row = 0; row < height; row++)
            {
                // In the shrunk image, each 2x2 block is one pixel and each row holds (width + 1)
                // >> 1 of them.
                int sourceRow = (row >> 1) * ((width + 1) >> 1);
                for (col = 0; col < width; col++)
                {
                    int color = DngDecodeHelpers.GetCfaColor(row, col, ref state, ref rawData, ref document);
                    // Each full-size pixel takes only its own CFA colour from the source pixel of
                    // its block; the other channels stay 0.
                    expanded[index, color] = image[sourceRow + (col >> 1), color];
                    index++;
                }
            }
            rawData.SetImage(expanded);
            image = expanded;
            state.GetInternalOutputParams().SetShrink(0);
        }
        if (((rawData.ImageDataParameters.Filters > 1000)) && rawData.ImageDataParameters.ColorsCount == 3)
        {
            state.GetInternalOutputParams().SetMixGreen(0);
            // The starting row and column come from the CFA pattern, and both loops step by 2,
            // copying channel 3 into channel 1 at each visited pixel.
            row = DngDecodeHelpers.GetCfaIndex(1, 0, rawData) >> 1;
            for (; row < height; row += 2)
            {
                int rowStart = row * width;
                col = DngDecodeHelpers.GetCfaIndex(row, 1, rawData) & 1;
                for (; col < width; col += 2)
                {
                    int pixel = rowStart + col;
                    image[pixel, 1] = image[pixel, 3];
                }
            }
            // In each 2-bit field of the pattern, clears the high bit wherever the low bit is set.
            // Colour 3 (binary 11) becomes 1 and colours 0 to 2 are unchanged, matching the
            // channel copy above.
            rawData.ImageDataParameters.SetFilters(rawData.ImageDataParameters.Filters & ~((rawData.ImageDataParameters.Filters & 0x55555555U) << 1));
        }
    }
    /// <summary>
    /// Runs colour interpolation twice, moving both the RGB and the Lab offsets forward by TileSize
    /// * TileSize * 3 * 2 per pass, so the two passes use separate regions of buffer.
    /// </summary>
    internal static void ProcessTilePairs(int top, int left, int rgbOffset, int labOffset, ref ProcessingState state, ref RawData rawData, ref DngDocument document, ref sbyte[] buffer)
    {
        for (int pass = 0; pass < 2; pass++)
        {
            InterpolateColorTile(top, left, rgbOffset + (PixelTables.TileSize * PixelTables.TileSize * 3 * 2 * pass), labOffset + (PixelTables.TileSize * PixelTables.TileSize * 3 * 2 * pass), ref state, ref rawData, ref document, ref buffer);
        }
    }
}
