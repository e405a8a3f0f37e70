/*
 * Applies contrast-limited adaptive histogram equalization to a block of ARGB pixels. In grayscale
 * mode each pixel is reduced to its luma, equalized, and written back as opaque gray. In colour
 * mode pixels are converted to Lab, only lightness is equalized, and the result is converted back
 * to RGB. Equalize builds one clipped-histogram lookup table per tile and then blends the tables
 * of the four nearest tiles bilinearly for each pixel. The block size comes from the region that
 * the ContextSource cast supplies.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ContrastLimitedEqualizer : ImageFilterBase {
    private readonly bool grayscaleMode;
    private readonly int tileColumns;
    private readonly int tileRows;
    private readonly double clipLimit;

    public ContrastLimitedEqualizer(ColorSpaceOptions options)
        : base(options) {
        // Any options that are not DecodeOptions2, including null, cause an ArgumentNullException.
        if (!(options is DecodeOptions2 settings)) {
            throw new ArgumentNullException(StringTable.d(2013416340), StringTable.d(2013416347));
        }

        // The settings getters supply the mode, tile grid and clip limit. Both tile counts must be
        // positive, because Equalize divides by them with integer division.
        grayscaleMode = settings.IsProgressive();
        tileColumns = settings.GetQuality();
        tileRows = settings.GetSmoothing();
        clipLimit = settings.GetScale();
    }

    protected override void ProcessValues(IList<int> source, IList<int> target) {
        if ((source == null) || (target == null)) {
            throw new ArgumentNullException(StringTable.d(2013417467));
        }

        // Both paths take width and height from the same region and use only the first
        // width*height entries of source and target.
        if (grayscaleMode) {
            EqualizeGray(source, target, ((ContextSource) this).d());
        }
        else {
            EqualizeColor(source, target, ((ContextSource) this).d());
        }
    }

    private void EqualizeGray(IList<int> source, IList<int> target, BlockRegion region) {
        var width = region.c();
        var height = region.t();
        var pixelCount = width * height;
        if ((source.Count < pixelCount) || (target.Count < pixelCount)) {
            throw new ArgumentException(StringTable.d(2013417420));
        }

        byte[] grayValues = new byte[pixelCount];
        Parallel.For(0, pixelCount, i => {
            int argb = source[i];
            // Each byte cast keeps the low 8 bits, so red is bits 16..23 and alpha is dropped.
            byte red = (byte) (argb >> 16);
            byte green = (byte) (argb >> 8);
            byte blue = (byte) argb;

            // Luma uses BT.601 weights, and the sum is truncated toward zero rather than rounded.
            grayValues[i] = (byte) ((0.299 * red) + (0.587 * green) + (0.114 * blue));
        });
        var equalizedGray = Equalize(grayValues, width, height);
        Parallel.For(0, pixelCount, i => {
            byte gray = equalizedGray[i];
            // Alpha is forced to 255 and the gray value is copied into red, green and blue.
            target[i] = unchecked((int) 0xff000000) | (gray << 16) | (gray << 8) | gray;
        });
    }


    private byte[] Equalize(byte[] source, int width, int height) {
        // Ceiling division: a width of 100 with 8 columns gives tiles 13 pixels wide, and the last
        // tile is cut to 9 by Math.Min.
        int tileWidth = (width + tileColumns - 1) / tileColumns;
        int tileHeight = (height + tileRows - 1) / tileRows;
        var tileCount = tileRows * tileColumns;
        // One 256-entry table per tile, indexed as row * tileColumns + column.
        var lookupTables = new byte[tileCount, 256];
        for (var row = 0; row < tileRows; row++) {
            int top = row * tileHeight;
            int bottom = Math.Min(top + tileHeight, height);
            for (var column = 0; column < tileColumns; column++) {
                int left = column * tileWidth;
                int right = Math.Min(left + tileWidth, width);
                int tile = (row * tileColumns) + column;

                int[] histogram = new int[256];
                for (int y = top; y < bottom; ++y) {
                    int index = y * width + left;
                    for (int x = left; x < right; ++x) {
                        histogram[source[index]]++;
                        ++index;
                    }
                }

                int tilePixels = (bottom - top) * (right - left);
                // The clip is clipLimit times the average count per level; a 64x64 tile with
                // clipLimit 2 gives 4096 * 2 / 256 = 32.
                int clip = (int) ((clipLimit * tilePixels) / 256d);
                int excess = 0;
                for (int level = 0; level < 256; ++level) {
                    if (histogram[level] <= clip) {
                        continue;
                    }

                    excess += histogram[level] - clip;
                    histogram[level] = clip;
                }

                // Excess is spread evenly and the remainder is dropped; an excess of 300 adds 1 to
                // each level and loses 44.
                int share = excess / 256;
                for (int level = 0; level < 256; ++level) {
                    histogram[level] += share;
                }

                int[] cumulative = new int[256];
                cumulative[0] = histogram[0];
                for (int level = 1; level < 256; ++level) {
                    cumulative[level] = cumulative[level - 1] + histogram[level];
                }

                for (int level = 0; level < 256; ++level) {
                    // Subtracting cumulative[0] maps the lowest level to 0. After clipping,
                    // cumulative[255] can fall below tilePixels, and the clamp keeps each result
                    // in byte range.
                    lookupTables[tile, level] = (byte) MathClamp.d(Math.Round((cumulative[level] - cumulative[0]) * 255d / (tilePixels - 1)), 0, 255);
                }
            }
        }

        byte[] output = new byte[width * height];
        // Rows run in parallel. Each row writes only its own part of output and only reads
        // lookupTables.
        Parallel.For(0, height, y => {
            // The -0.5 places tile centres at integer positions. For height 100 and 4 rows, y=50
            // gives 1.5, which blends tiles 1 and 2 equally, while y=0 uses tile 0 alone.
            double rowPosition = (((double) y) / height) * tileRows - 0.5;
            int upperTile = Math.Max((int) Math.Floor(rowPosition), 0);
            var lowerTile = Math.Min(upperTile + 1, tileRows - 1);
            var rowWeight = Math.Max(rowPosition - upperTile, 0d);
            for (var x = 0; x < width; ++x) {
                double columnPosition = (((double) x) / width) * tileColumns - 0.5;
                int leftTile = Math.Max((int) Math.Floor(columnPosition), 0);
                var rightTile = Math.Min(leftTile + 1, tileColumns - 1);
                var columnWeight = Math.Max(columnPosition - leftTile, 0d);
                var topLeft = upperTile * tileColumns + leftTile;
                var topRight = upperTile * tileColumns + rightTile;
                var bottomLeft = lowerTile * tileColumns + leftTile;
                var bottomRight = lowerTile * tileColumns + rightTile;
                var value = source[y * width + x];
                double topLeftValue = lookupTables[topLeft, value];
                double topRightValue = lookupTables[topRight, value];
                double bottomLeftValue = lookupTables[bottomLeft, value];
                double bottomRightValue = lookupTables[bottomRight, value];
                // Bilinear blend of the four tile tables at this pixel's value. At the edges,
                // neighbouring indices collapse to the same tile.
                double blended = topLeftValue * (1 - columnWeight) * (1 - rowWeight) + topRightValue * columnWeight * (1 - rowWeight) + bottomLeftValue * (1 - columnWeight) * rowWeight + bottomRightValue * columnWeight * rowWeight;
                output[y * width + x] = (byte) MathClamp.d(Math.Round(blended), 0, 255);
            }
        });
        return output;
    }

    private void EqualizeColor(IList<int> source, IList<int> target, BlockRegion region) {
        var width = region.c();
        var height = region.t();
        var pixelCount = width * height;
        if ((source.Count < pixelCount) || (target.Count < pixelCount)) {
            throw new ArgumentException(StringTable.d(2013417420));
        }

        ColorConverter2.SplitChannels(source, region, out byte[] red, out byte[] green, out byte[] blue);
        byte[] lightness = new byte[pixelCount];
        var channelA = new float[pixelCount];
        var channelB = new float[pixelCount];
        Parallel.For(0, pixelCount, i => {
            ColorConverter2.RgbToLab(red[i], green[i], blue[i], out float l, out float a, out float b);
            // Lightness is treated as 0..100 and scaled to a byte; L 50 gives 127.5, which
            // truncates to 127.
            lightness[i] = (byte) MathClamp.d(l * 2.55f, 0f, 255f);
            channelA[i] = a;
            channelB[i] = b;
        });
        // Only lightness is equalized. The a and b channels keep their float values unchanged.
        byte[] equalizedLightness = Equalize(lightness, width, height);
        byte[] outputRed = new byte[pixelCount];
        byte[] outputGreen = new byte[pixelCount];
        byte[] outputBlue = new byte[pixelCount];
        Parallel.For(0, pixelCount, i => {
            // Undoes the 2.55 scaling, so 127 returns as about 49.8.
            ColorConverter2.LabToRgb(equalizedLightness[i] / 2.55f, channelA[i], channelB[i], out byte r, out byte g, out byte b);
            outputRed[i] = r;
            outputGreen[i] = g;
            outputBlue[i] = b;
        });
        ColorConverter2.MergeChannels(outputRed, outputGreen, outputBlue, target, region);
    }
}
