/*
 * Converts rows of pixel data between layouts, builds byte-to-color palette lookup tables, reads
 * pixel values by flat index, reads stream blocks, and groups pixels into clusters by luminance.
 * Each row converter walks row rows of colNum pixels: source rows start rowStoreBytes apart from
 * the given source start, and output rows start rowBytes apart from the given result start. Where
 * a converter sets channel offsets or shifts in Initialize, that must run before the first
 * scanline. The palette converters find the nearest palette color for each pixel and pack several
 * indices per byte through a shared outputByte field, which is flushed when a byte fills or a row
 * ends. The clusterer gives every pixel a centroid, using a preset assignment first and otherwise
 * the nearest luminance, then averages each centroid with its members.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.Masking.Options;

/// <summary>
/// Exposes a rectangle of pixel values as a flat, read-only int sequence: a linear index is split
/// into row and column, and positions outside the bounds read as an empty color instead of reaching
/// the backing list.
/// </summary>
internal sealed class PaletteIndexReader : MatrixViewBase<IList<int>> {
    public PaletteIndexReader(Rectangle rect, PixelOrder pixelFormat, DataSource processing) : base(rect, pixelFormat, processing) {
        // Indexed 8-bit images are read as raw palette indices and every other pixel order as
        // packed ARGB ints, so the meaning of each returned int depends on the format given here.
        if (pixelFormat == PixelOrder.Indexed8Bit) {
            values = processing.GetIndexedValues();
        }
        else {
            values = processing.GetArgbValues();
        }
    }

    /// <summary>
    /// Reports four components whatever the pixel order, even when values holds palette indices.
    /// </summary>
    public override int ComponentCount {
        get {
            return 4;
        }
    }

    public override System.Type ElementType {
        get {
            return typeof(int);
        }
    }

    public int this[int index]
    {
        get {
            // Example: columnCount 10 and index 23 give row 2, column 3, and the value sits at
            // startOffset + 2 * stride + 3, so stride here counts list elements, not bytes. Row,
            // column and offset are kept in instance fields, so each read overwrites them.
            currentRow = index / columnCount;
            currentColumn = index % columnCount;
            // ignoreBounds skips the clip so every index maps into values; otherwise a column at
            // or beyond boundsWidth, or a row at or beyond boundsHeight, yields the empty color's
            // ARGB.
            if (ignoreBounds || ((currentColumn < boundsWidth) && (currentRow < boundsHeight))) {
                currentOffset = startOffset + (currentRow * stride) + currentColumn;
                return values[currentOffset];
            }
            else {
                return SelneNo.Color.Empty.ToArgb();
            }
        }
    }

    /// <summary>
    /// Fills the whole array starting from element 0, so it reads exactly array.Length elements.
    /// </summary>
    public void CopyTo(int[] array) {
        CopyRange(0, array, 0, array.Length);
    }

    /// <summary>
    /// Copies count values one at a time through the indexer, so the bounds clip applies to each
    /// element separately.
    /// </summary>
    public void CopyRange(int index, int[] array, int arrayIndex, int count) {
        int _i = 0;
        while (_i < count) {
            array[arrayIndex + _i] = this[index + _i];
            _i++;
		}
    }

    /// <summary>
    /// Forwards to the int[] overload through an as cast.
    /// </summary>
    public override void CopyRange(int index, System.Array array, int arrayIndex, int count) {
        CopyRange(index, array as int[], arrayIndex, count);
    }
}

internal sealed partial class RgbToGray16Converter : RowConverterBase2 {
    /// <summary>
    /// Writes each pixel as a 16-bit little-endian gray value: color bytes are read at the mapped
    /// red, green and blue offsets, and the source position advances by bytesPerPixel.
    /// </summary>
    protected override void ConvertScanline(byte[] pixels, int pY, int startColumn, int colNum, int row, byte[] result, int rY, int rowBytes) {
        // Scale factor for the 8-bit luminance. With BitsPerPixel 16, grayShift is 8 and the
        // factor is 1 << 8 = 256. A luminance of 255 then gives 65280, which fits in 16 bits, so
        // the two bytes written below hold the whole value.
        int offset = 1 << grayShift;
        for (int j = 0; j < row; j++) {
            int startYOffset = pY + (rowStoreBytes * j);
            int resultOffset = (j * rowBytes) + rY;
            int sourceOffset = startYOffset;
            for (int i = 0; i < colNum; i++) {
                byte red = pixels[sourceOffset + redOffset];
                byte green = pixels[sourceOffset + greenOffset];
                byte blue = pixels[sourceOffset + blueOffset];

                // The weighted sum is truncated to an integer before scaling; for example red,
                // green and blue of 100 give 100, times 256 is 25600, stored as low byte 0 then
                // high byte 100.
                int value = (int)((0.2126 * red) + (0.7152 * green) + (0.0722 * blue)) * offset;
                result[resultOffset++] = (byte)value;
                result[resultOffset++] = (byte)(value >> 8);
                sourceOffset += bytesPerPixel;
			}
		}
    }

    /// <summary>
    /// Offsets are mapped from the source format because this converter reads color channels and
    /// writes plain gray.
    /// </summary>
    protected override void Initialize() {
        base.Initialize();
        MapChannelOffsets(pixelFormat);
        grayShift = 8 - pixelFormat.BitsPerPixel % 8;
    }
}

/// <summary>
/// Turns three-byte R, G, B pixels into four-byte B, G, R, A pixels with alpha set to 255; for
/// example source bytes 10, 20, 30 become 30, 20, 10, 255.
/// </summary>
internal sealed class Rgb24ToBgra32Converter : RowConverterBase {
    protected override void ConvertScanline(byte[] pixels, int dataStartIndex, int startColumn, int colNum, int row, byte[] result, int resultStartIndex, int rowBytes) {
        for (int j = 0; j < row; j++) {
            int startYOffset = dataStartIndex + rowStoreBytes * j;
            int resultOffset = (j * rowBytes) + resultStartIndex;
            int sourceOffset = startYOffset;
            for (int i = 0; i < colNum; i++) {
                byte red = pixels[sourceOffset++];
                byte green = pixels[sourceOffset++];
                byte blue = pixels[sourceOffset++];
                result[resultOffset++] = blue;
                result[resultOffset++] = green;
                result[resultOffset++] = red;
                result[resultOffset++] = 255;
            }
        }
    }
}

/// <summary>
/// Reads source pixels four bytes apart, keeps the first three bytes in their original order and
/// drops the fourth, so each output pixel is three bytes.
/// </summary>
internal sealed class Bgr24Swapper : RowConverterBase {
    protected override void ConvertScanline(byte[] pixels, int dataStartIndex, int startColumn, int colNum, int row, byte[] result, int resultStartIndex, int rowBytes) {
        for (int j = 0; j < row; j++) {
            int startYOffset = dataStartIndex + rowStoreBytes * j;
            int resultOffset = (j * rowBytes) + resultStartIndex;
            for (int i = 0; i < colNum; i++) {
                // The source position is recomputed from i with a fixed four-byte step rather than
                // from any bytesPerPixel field.
                int sourceOffset = (i * 4) + startYOffset;
                byte red = pixels[sourceOffset++];
                byte green = pixels[sourceOffset++];
                byte blue = pixels[sourceOffset];
                result[resultOffset++] = red;
                result[resultOffset++] = green;
                result[resultOffset++] = blue;
            }
        }
    }
}

internal sealed partial class PaletteDitherConverter : DitherConverterBase {
    /// <summary>
    /// Maps each three-byte RGB pixel to its nearest palette index and packs several indices into
    /// each output byte, starting from the high bits.
    /// </summary>
    protected override void ConvertScanlineWithPalette(byte[] pixels, int pY, int startColumn, int colNum, int row, byte[] result, int rY, int rowBytes, int firstBitShift) {
        for (int j = 0; j < row; j++) {
            int startYOffset = pY + rowStoreBytes * j;
            int resultOffset = (j * rowBytes) + rY;
            int offset = firstBitShift;
            for (int i = 0; i < colNum; i++) {
                byte red = pixels[startYOffset++];
                byte green = pixels[startYOffset++];
                byte blue = pixels[startYOffset++];

                // Alpha is forced to 255 so the palette search compares opaque colors.
                int argb = unchecked((int)0xff000000) | (red << 16) | (green << 8) | blue;
                int pixelIndex = paletteProcessing.GetNearestColorIndex(argb);
                // An index above maxIndex would not fit in bitsPerPixel bits, so it is replaced by
                // the zero field.
                if (pixelIndex > maxIndex)
                    pixelIndex = zero;
                // Example with firstBitShift 4 and bitsPerPixel 4: the first index goes to bits 4
                // to 7, the shift drops to 0 for the second, then to -4, which triggers the flush.
                byte pixel = (byte)(pixelIndex << offset);
                // outputByte is a field, not a local, so gathered bits persist until the flush
                // below writes and clears them.
                outputByte |= pixel;
                offset -= bitsPerPixel;
                // The last pixel of a row also flushes, so a row never shares its final, possibly
                // part-filled byte with the next row.
                if (offset < 0 || (i + 1) == colNum) {
                    offset = halfBitsPerByte;
                    result[resultOffset++] = outputByte;
                    outputByte = 0;
                }
            }
        }
    }
}

/// <summary>
/// Expands 16-bit packed pixels, read as little-endian words two bytes apart, into three-byte R, G,
/// B output; one method decodes 5-5-5 words and the other 5-6-5 words.
/// </summary>
internal sealed class Rgb565ToRgb24Converter : PackedScanlineConverterBase {
    protected override void ConvertRgb555Scanline(byte[] pixels, int dataStartIndex, int startColumn, int colNum, int row, byte[] result, int resultStartIndex, int rowBytes) {
        for (int j = 0; j < row; j++) {
            int startYOffset = dataStartIndex + rowStoreBytes * j;
            int resultOffset = (j * rowBytes) + resultStartIndex;
            // sourceOffset is relative to startYOffset, so each row restarts at its own first
            // pixel.
            int sourceOffset = 0;
            for (int i = 0; i < colNum; i++) {
                int value = (ushort)(pixels[startYOffset + sourceOffset] | (pixels[startYOffset + sourceOffset + 1] << 8));
                // 8.225806451612904 is 255 / 31, so a 5-bit field spans 0 to 255: field 31 gives
                // 255.0 + 0.5, truncated to 255, and field 16 gives about 131.6 + 0.5, truncated
                // to 132. The 0x7C00 mask leaves bit 15 unused.
                byte red = (byte)(((value & 0x7C00) >> 10) * 8.225806451612904d + 0.5);
                byte green = (byte)(((value & 0x03E0) >> 5) * 8.225806451612904d + 0.5);
                byte blue = (byte)((value & 0x001F) * 8.225806451612904d + 0.5);
                result[resultOffset++] = red;
                result[resultOffset++] = green;
                result[resultOffset++] = blue;
                sourceOffset += 2;
			}
		}
    }

    protected override void ConvertRgb565Scanline(byte[] pixels, int dataStartIndex, int startColumn, int colNum, int row, byte[] result, int resultStartIndex, int rowBytes) {
        for (int j = 0; j < row; j++) {
            int startYOffset = dataStartIndex + rowStoreBytes * j;
            int resultOffset = (j * rowBytes) + resultStartIndex;
            int sourceOffset = 0;
            for (int i = 0; i < colNum; i++) {
                int value = (ushort)(pixels[startYOffset + sourceOffset] | (pixels[startYOffset + sourceOffset + 1] << 8));
                byte red = (byte)(((value & 0xF800) >> 11) * 8.225806451612904d + 0.5);
                // Green has six bits in this layout, so its factor is 255 / 63; field 63 gives 255
                // and field 32 gives about 129.5 + 0.5, truncated to 130.
                byte green = (byte)(((value & 0x07E0) >> 5) * 4.0476190476190474d + 0.5);
                byte blue = (byte)((value & 0x001F) * 8.225806451612904d + 0.5);
                result[resultOffset++] = red;
                result[resultOffset++] = green;
                result[resultOffset++] = blue;
                sourceOffset += 2;
			}
		}
    }
}

internal sealed partial class KMeansColorClusterer : AutoMaskingBase {
    /// <summary>
    /// pointIndex starts empty, so until FillPointIndex runs no pixel has a preset cluster through
    /// that map.
    /// </summary>
    public KMeansColorClusterer(RasterImage source, MaskingOptions options) : base(source, options, true) {
        comparer = Comparer<int>.Default;
        pointIndex = new Dictionary<Point, int>();
    }

    /// <summary>
    /// Persisting this clusterer is not supported; every call throws.
    /// </summary>
    public override void Save(BinaryWriter writer) {
        throw new NotSupportedException(ResourceStrings.GetString(-1713412584));
    }

    /// <summary>
    /// The value handed to the base class is the pixel's luminance alone, computed from its ARGB
    /// color.
    /// </summary>
    protected override double ComputeDistance(int x, int y) {
        double bv = ColorConverter.CalculateLuminance(Color.FromArgb(GetArgb(x, y)));
        return bv;
    }

    /// <summary>
    /// Returns true when every old centroid lies within lim of the new one at the same index; at
    /// the first pair farther apart it copies each old centroid over the new one and returns false.
    /// Empty arrays return true, and newStructArr must be at least as long as oldStructArr.
    /// </summary>
    private static bool Compare(ColorCluster[] oldStructArr, ColorCluster[] newStructArr, double lim) {
        bool r = true;
        for (int i = 0; i < oldStructArr.Length; ++i) {
            // The distance here is only the luminance difference, because ChannelDistance ignores
            // position.
            if (ColorCluster.DistanceBetween(oldStructArr[i], newStructArr[i]) > lim) {
                r = false;
                break;
            }
        }

        if (r) {
            return true;
        }

        for (int i = 0; i < oldStructArr.Length; ++i) {
            newStructArr[i].CopyFrom(oldStructArr[i]);
        }

        return false;
    }

    /// <summary>
    /// Records which group each point belongs to, for the first centroidCount groups; a point
    /// listed in two groups keeps the later group's index.
    /// </summary>
    private void FillPointIndex(int centroidCount, Point[][] points) {
        for (int i = 0; i < centroidCount; ++i) {
            Point[] p = points[i];
            for (int j = 0; j < p.Length; ++j) {
                pointIndex[p[j]] = i;
            }
        }
    }

    /// <summary>
    /// Looks up a preset cluster: when clusteredPoints is set it alone decides, giving index 0 for
    /// points it reports and -1 otherwise; without it the pointIndex map is used, and a missing
    /// point gives -1 and false.
    /// </summary>
    private bool GetIndexFromArray(int x, int y, out int index) {
        if (clusteredPoints != null) {
            index = clusteredPoints.GetClusteredPoints(x, y) ? 0 : -1;
            return index == 0;
        }

        Point point = new Point(x, y);
        if (!pointIndex.ContainsKey(point)) {
            index = -1;
            return false;
        }

        index = pointIndex[point];
        return true;
    }

    /// <summary>
    /// Orders pairs by their int Value with the default comparer; the double keys play no part.
    /// </summary>
    private int Compare(KeyValuePair<double, int> pairX, KeyValuePair<double, int> pairY) {
        int result = comparer.Compare(pairX.Value, pairY.Value);
        return result;
    }

    /// <summary>
    /// One assignment-and-update pass: every pixel gets a centroid index, its coordinates and
    /// luminance are summed per centroid, and each centroid is then replaced by an average of its
    /// old value and its members.
    /// </summary>
    private void InitializeCentroids(ColorCluster[] cs) {
        var fillingCentroidsList = new ClusterAccumulator[cs.Length];
        int i;
        for (i = 0; i < fillingCentroidsList.Length; ++i) {
            fillingCentroidsList[i] = new ClusterAccumulator();
        }

        // Pixels are visited column by column, with x in the outer loop; this changes only the
        // visit order, not the sums.
        for (int x = 0; x < Size.Width; ++x) {
            for (int y = 0; y < Size.Height; ++y) {
                double deviation = GetLuminance(x, y);
                // A pixel with a preset index keeps it even if another centroid is nearer; only
                // pixels without one are matched by distance.
                if (!GetIndexFromArray(x, y, out var minOfIndex)) {
                    double min = double.MaxValue;
                    for (int j = 0; j < cs.Length; ++j) {
                        double tmp = cs[j].ChannelDistance(x, y, deviation);
                        // The strict comparison keeps the lowest index among equally near
                        // centroids; for example luminance 50 with centroids at 40 and 60 goes to
                        // the first.
                        if (min > tmp) {
                            min = tmp;
                            minOfIndex = j;
                        }
                    }
                }

                // The assignment is stored before accumulating, so the stored index and the
                // per-centroid sums agree.
                SetAssociatedCentroidIndex(x, y, minOfIndex);
                fillingCentroidsList[minOfIndex].Accumulate(x, y, deviation);
            }
        }

        // Runs only after all pixels are summed, so each centroid is updated once from complete
        // totals.
        for (i = 0; i < fillingCentroidsList.Length; ++i) {
            fillingCentroidsList[i].AverageInto(cs[i]);
        }
    }

    /// <summary>
    /// Both point overloads unpack the point into the x and y call and return the same value.
    /// </summary>
    private double GetLuminance(Point point)
    {
        double value = GetLuminance(point.X, point.Y);
        return value;
    }

    private double GetLuminanceAt(Point point)
    {
        double value = GetLuminance(point.X, point.Y);
        return value;
    }

    private partial class ColorCluster {
        /// <summary>
        /// Holds three values: two position channels and a luminance channel in channel 2.
        /// </summary>
        public ColorCluster(double x, double y, double luminance) {
            SetChannel0(x);
            SetChannel1(y);
            SetChannel2(luminance);
        }

        public double GetChannel0() {
            return channel0;
        }

        public void SetChannel0(double value) {
            channel0 = value;
        }

        public double GetChannel1() {
            return channel1;
        }

        public void SetChannel1(double value) {
            channel1 = value;
        }

        public double GetChannel2() {
            return channel2;
        }

        public void SetChannel2(double value) {
            channel2 = value;
        }

        /// <summary>
        /// Measures p against q's channels, which comes down to the absolute luminance difference.
        /// </summary>
        public static double DistanceBetween(ColorCluster p, ColorCluster q) {
            return p.ChannelDistance(q.GetChannel0(), q.GetChannel1(), q.GetChannel2());
        }

        public void CopyFrom(ColorCluster other) {
            SetChannel0(other.GetChannel0());
            SetChannel1(other.GetChannel1());
            SetChannel2(other.GetChannel2());
        }

        /// <summary>
        /// pX and pY are accepted but unused; only the luminance channel counts. Example: channel 2
        /// at 120 and luminance 95 give 25.
        /// </summary>
        public double ChannelDistance(double pX, double pY, double luminance) {
            double lum = Math.Abs(GetChannel2() - luminance);
            return lum;
        }

        /// <summary>
        /// Formats the luminance, truncated to an int, through a resource format string.
        /// </summary>
        public override string ToString() {
            string r = string.Format(ResourceStrings.GetString(-1713412494), (int)GetChannel2());
            return r;
        }
    }

    private sealed partial class ClusterAccumulator : ColorCluster {
        /// <summary>
        /// Sums coordinates and luminance into the inherited channels and counts each sample.
        /// </summary>
        public void Accumulate(int x, int y, double luminance) {
            SetChannel0(GetChannel0() + x);
            SetChannel1(GetChannel1() + y);
            SetChannel2(GetChannel2() + luminance);
            count++;
        }

        public void AverageInto(ColorCluster s) {
            // The divisor is count + 1 because the target's current value is added as one more
            // sample; for example a centroid at luminance 100 with three members summing to 300
            // becomes (100 + 300) / 4 = 100.
            int cnt = count + 1;
            s.SetChannel0((s.GetChannel0() + GetChannel0()) / cnt);
            s.SetChannel1((s.GetChannel1() + GetChannel1()) / cnt);
            s.SetChannel2((s.GetChannel2() + GetChannel2()) / cnt);
        }
    }
}

/// <summary>
/// Builds a 256-entry table mapping each possible packed byte to the R, G, B bytes of every palette
/// index inside it, so a whole byte of indexed pixels expands by one lookup.
/// </summary>
internal sealed class IndexedPaletteBuilder : PaletteBuilderBase {
    protected override byte[][] BuildPalettes(int[] colorTable) {
        byte[][] r = new byte[256][];
        int tmp = bytesPerColor * bitShift;
        for (int i = 0; i < 256; ++i) {
            r[i] = new byte[tmp];
            int index = 0;
            for (int j = 0; j < bitShift; ++j) {
                // Indices are taken from the top of the byte downward. Example with
                // plte_bits_per_component 2 and mask 3: byte 0b11100100 yields 3, 2, 1, 0 for j =
                // 0 to 3, using shifts 6, 4, 2 and 0.
                int n = (i >> (8 - ((j + 1) * plte_bits_per_component)))
                        & lastPaletteIndexMask;
                // Each colorTable entry is packed ARGB; alpha is dropped, and each byte cast keeps
                // the low eight bits after its shift.
                int argb = colorTable[n];

                // red
                byte red = (byte)(argb >> 16);

                // green
                byte green = (byte)(argb >> 8);

                // blue
                byte blue = (byte)(argb & 0xff);

                r[i][index++] = red;
                r[i][index++] = green;
                r[i][index++] = blue;
            }
        }

        return r;
    }
}

internal sealed class StreamReadOperation : StreamCodeReader {
    /// <summary>
    /// Reads up to a full buffer into the buffer's start and reports success; BytesRead is whatever
    /// Stream.Read returns, including 0 at end of stream, so the count is the only sign that data
    /// ran out.
    /// </summary>
    protected override ReadResult ReadBlock() {
        int read = GetStream().Read(GetBuffer(), 0, GetBuffer().Length);
        return new ReadResult
        {
            IsSuccessful = true,
            BytesRead = read
        };
    }
}

internal sealed partial class Gray16ToRgb24Converter : RowConverterBase2 {
    /// <summary>
    /// Reduces each 16-bit little-endian gray sample to eight bits and writes it at the red, green
    /// and blue positions, plus an opaque alpha when the result format has one.
    /// </summary>
    protected override void ConvertScanline(byte[] pixels, int pY, int startColumn, int colNum, int row, byte[] result, int rY, int rowBytes) {
        for (int j = 0; j < row; j++) {
            int startYOffset = pY + (rowStoreBytes * j);
            int resultOffset = (j * rowBytes) + rY;
            int sourceOffset = startYOffset;
            for (int i = 0; i < colNum; i++) {
                // The two increments run left to right, so the first byte is the low byte.
                var value = (ushort)(pixels[sourceOffset++] | (pixels[sourceOffset++] << 8));
                // With BitsPerPixel 16, shr is 8 and the high byte is kept; a sample of 0xABCD
                // becomes 0xAB.
                var color = (byte)(value >> shr);
                result[resultOffset + redOffset] = color;
                result[resultOffset + greenOffset] = color;
                result[resultOffset + blueOffset] = color;
                if (hasAlpha) {
                    result[resultOffset + alphaOffset] = byte.MaxValue;
                }

                resultOffset += bytesPerPixel;
			}
		}
    }

    /// <summary>
    /// Offsets are mapped from the result format because here the channels are written, not read.
    /// </summary>
    protected override void Initialize() {
        base.Initialize();
        MapChannelOffsets(resultPixelFormat);
        shr = 8 - pixelFormat.BitsPerPixel % 8;
    }
}

/// <summary>
/// Reorders four-byte pixels from R, G, B, A to B, G, R, A, passing alpha through unchanged.
/// </summary>
internal sealed class Bgr24ToBgraConverter : RowConverterBase {
    protected override void ConvertScanline(byte[] pixels, int dataStartIndex, int startColumn, int colNum, int row, byte[] result, int resultStartIndex, int rowBytes) {
        for (int j = 0; j < row; j++) {
            int startYOffset = dataStartIndex + rowStoreBytes * j;
            int resultOffset = (j * rowBytes) + resultStartIndex;
            int sourceOffset = startYOffset;
            for (int i = 0; i < colNum; i++) {
                byte red = pixels[sourceOffset++];
                byte green = pixels[sourceOffset++];
                byte blue = pixels[sourceOffset++];
                byte alpha = pixels[sourceOffset++];
                result[resultOffset++] = blue;
                result[resultOffset++] = green;
                result[resultOffset++] = red;
                result[resultOffset++] = alpha;
            }
        }
    }
}

/// <summary>
/// Builds four output bytes per pixel from four color bytes; when the format has five channels the
/// fifth source byte becomes the last output byte, otherwise 255 is written.
/// </summary>
internal sealed class CmykToRgbConverter : RowConverterBase {
    protected override void ConvertScanline(byte[] pixels, int dataStartIndex, int startColumn, int colNum, int row, byte[] result, int resultStartIndex, int rowBytes) {
        bool hasKey = pixelFormat.ChannelsCount == 5;
        for (int j = 0; j < row; j++) {
            int startYOffset = dataStartIndex + rowStoreBytes * j;
            int resultOffset = (j * rowBytes) + resultStartIndex;
            int sourceOffset = startYOffset;
            for (int i = 0; i < colNum; i++) {
                // The first source byte is taken as the Y ink and the third as C, so the first
                // output byte comes from the third and fourth source bytes.
                double inkY = 1 - pixels[sourceOffset++] / 255.0;
                double inkM = 1 - pixels[sourceOffset++] / 255.0;
                double inkC = 1 - pixels[sourceOffset++] / 255.0;
                double inkK = 1 - pixels[sourceOffset++] / 255.0;
                // Since 1 - ink equals byte / 255, each channel is the product of two bytes over
                // 255; third byte 255 and fourth byte 128 give 128. The clamp keeps the value in
                // byte range before the cast truncates.
                result[resultOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - inkC) * (1.0 - inkK)));
                result[resultOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - inkM) * (1.0 - inkK)));
                result[resultOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - inkY) * (1.0 - inkK)));
                // With four channels sourceOffset is not advanced here, so source pixels sit four
                // bytes apart; with five channels, five.
                result[resultOffset++] = hasKey ? pixels[sourceOffset++] : byte.MaxValue;
            }
        }
    }
}

/// <summary>
/// Converts three-byte R, G, B pixels to four-byte C, M, Y, K by taking the smallest ink as black
/// and rescaling the others against it.
/// </summary>
internal sealed class RgbToCmykConverter : RowConverterBase {
    protected override void ConvertScanline(byte[] pixels, int dataStartIndex, int startColumn, int colNum, int row, byte[] result, int resultStartIndex, int rowBytes) {
        double ratio;
        for (int j = 0; j < row; j++) {
            int startYOffset = dataStartIndex + rowStoreBytes * j;
            int resultOffset = (j * rowBytes) + resultStartIndex;
            int sourceOffset = startYOffset;

            for (int i = 0; i < colNum; i++) {
                double inkC = 1 - pixels[sourceOffset++] / 255.0;
                double inkM = 1 - pixels[sourceOffset++] / 255.0;
                double inkY = 1 - pixels[sourceOffset++] / 255.0;

                // The innermost Math.Min with 1 caps the black ratio at 1, though each ink is
                // already at most 1.
                ratio = Math.Min(Math.Min(Math.Min(1, inkC), inkM), inkY);

                // Near full black, dividing by 1 - ratio would blow up, so the colored inks are
                // set to 0 and only black is written. Example: pure red 255, 0, 0 gives C 0, M 1,
                // Y 1 and black 0, so the output is 0, 255, 255, 0.
                if (Math.Abs(ratio - 1) >= 0.001) {
                    inkC = (inkC - ratio) / (1.0 - ratio);
                    inkM = (inkM - ratio) / (1.0 - ratio);
                    inkY = (inkY - ratio) / (1.0 - ratio);
                }
                else {
                    inkC = inkM = inkY = 0;
                }

                // 255 * ink is clamped and then truncated, so an ink of 0.999 gives 254.
                result[resultOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * inkC));
                result[resultOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * inkM));
                result[resultOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * inkY));
                result[resultOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * ratio));
			}
		}
    }
}

/// <summary>
/// Packs pixels read four bytes apart into 16-bit words with five bits per channel: the first
/// source byte goes to bits 0 to 4, the second to bits 5 to 9, the third to bits 10 to 14, and bit
/// 15 stays 0.
/// </summary>
internal sealed class Rgb24ToRgb555Packer : RowConverterBase {
    protected override void ConvertScanline(byte[] pixels, int pY, int startColumn, int colNum, int row, byte[] result, int rY, int rowBytes) {
        for (int j = 0; j < row; j++) {
            int startYOffset = pY + (rowStoreBytes * j);
            int resultOffset = (j * rowBytes) + rY;
            for (int i = 0; i < colNum; i++) {
                int sourceOffset = (i * 4) + startYOffset;
                byte red = pixels[sourceOffset++];
                byte green = pixels[sourceOffset++];
                byte blue = pixels[sourceOffset];
                // Dividing by 255 / 31 and adding 0.5 rounds to the nearest 5-bit step: 255 gives
                // 31, and 128 gives about 15.56 + 0.5, truncated to 16. The 31 mask keeps each
                // field inside its five bits.
                int argb = (31 & (int)((red / 8.225806451612904) + 0.5)) |
                           ((31 & (int)((green / 8.225806451612904) + 0.5)) << 5) |
                           ((31 & (int)((blue / 8.225806451612904) + 0.5)) << 10);
                // The low byte is written first, then the high byte, giving little-endian order.
                result[resultOffset++] = (byte)argb;
                result[resultOffset++] = (byte)((argb & 0xFF00) >> 8);
			}
		}
    }
}

internal sealed partial class Rgb565DitherConverter : DitherConverterBase {

    /// <summary>
    /// useRgb565 starts false and is set from the pixel format only in Initialize, so Initialize
    /// must run first for 5-6-5 sources to be decoded as such.
    /// </summary>
    public Rgb565DitherConverter() {
        useRgb565 = false;
    }

    protected override void Initialize() {
        base.Initialize();
        useRgb565 = pixelFormat == SelneNo.PixelDataFormat.Rgb16Bpp565;
    }

    /// <summary>
    /// Chooses the 5-6-5 or 5-5-5 decoder on each call; both then pack palette indices the same way
    /// as the three-byte palette converter.
    /// </summary>
    protected override void ConvertScanlineWithPalette(byte[] pixels, int pY, int startColumn, int colNum, int row, byte[] result, int rY, int rowBytes, int firstBitIndexPixel) {
        if (useRgb565)
            ConvertRgb565(pixels, pY, startColumn, colNum, row, result, rY, rowBytes, firstBitIndexPixel);
        else
            ConvertRgb555(pixels, pY, startColumn, colNum, row, result, rY, rowBytes, firstBitIndexPixel);
    }

    private void ConvertRgb565(byte[] pixels, int pY, int startColumn, int colNum, int row, byte[] result, int rY, int rowBytes, int firstBitIndexPixel) {
        for (int j = 0; j < row; j++) {
            int startYOffset = pY + rowStoreBytes * j;
            int resultOffset = (j * rowBytes) + rY;
            int shiftBit = firstBitIndexPixel;
            for (int i = 0; i < colNum; i++) {
                // Source pixels are pixelStride bytes apart, and each 16-bit word is read
                // little-endian from the first two bytes.
                int offset = i * pixelStride;
                int value = (ushort)(pixels[startYOffset + offset] | (pixels[startYOffset + offset + 1] << 8));
                // Fields are widened to 0 to 255 using 255 / 31 for five bits and 255 / 63 for
                // six, then rounded by adding 0.5 before truncation.
                byte red = (byte)(((value & 0xF800) >> 11) * 8.225806451612904d + 0.5);
                byte green = (byte)(((value & 0x07E0) >> 5) * 4.0476190476190474d + 0.5);
                byte blue = (byte)((value & 0x001F) * 8.225806451612904d + 0.5);

                int argb = unchecked((int)0xff000000) | (red << 16) | (green << 8) | blue;
                int pixelIndex = paletteProcessing.GetNearestColorIndex(argb);
                // Indices beyond maxIndex are replaced by the zero field so they fit the output
                // bit depth.
                if (pixelIndex > maxIndex)
                    pixelIndex = zero;
                byte pixel = (byte)(pixelIndex << shiftBit);
                outputByte |= pixel;
                shiftBit -= bitsPerPixel;
                // A byte is written when its bits are used up or the row ends, and outputByte is
                // cleared so the next byte starts empty.
                if (shiftBit < 0 || (i + 1) == colNum) {
                    shiftBit = halfBitsPerByte;
                    result[resultOffset++] = outputByte;
                    outputByte = 0;
                }
            }
        }
    }

    /// <summary>
    /// Same packing as the 5-6-5 path, but the word is split into three 5-bit fields with bit 15
    /// ignored.
    /// </summary>
    private void ConvertRgb555(byte[] pixels, int pY, int startColumn, int colNum, int row, byte[] result, int rY, int rowBytes, int firstBitIndexPixel) {
        for (int j = 0; j < row; j++) {
            int startYOffset = pY + rowStoreBytes * j;
            int resultOffset = (j * rowBytes) + rY;
            int shiftBit = firstBitIndexPixel;
            for (int i = 0; i < colNum; i++) {
                int offset = i * pixelStride;
                int value = (ushort)(pixels[startYOffset + offset] | (pixels[startYOffset + offset + 1] << 8));
                byte red = (byte)(((value & 0x7C00) >> 10) * 8.225806451612904d + 0.5);
                byte green = (byte)(((value & 0x03E0) >> 5) * 8.225806451612904d + 0.5);
                byte blue = (byte)((value & 0x001F) * 8.225806451612904d + 0.5);
                int argb = unchecked((int)0xff000000) | (red << 16) | (green << 8) | blue;
                int pixelIndex = paletteProcessing.GetNearestColorIndex(argb);
                if (pixelIndex > maxIndex)
                    pixelIndex = zero;
                byte pixel = (byte)(pixelIndex << shiftBit);
                outputByte |= pixel;
                shiftBit -= bitsPerPixel;
                if (shiftBit < 0 || (i + 1) == colNum) {
                    shiftBit = halfBitsPerByte;
                    result[resultOffset++] = outputByte;
                    outputByte = 0;
                }
            }
        }
    }
}

/// <summary>
/// Packs three-byte pixels into 16-bit little-endian words with five bits for each channel: the
/// third source byte goes to bits 0 to 4, the second to bits 5 to 9, the first to bits 10 to 14.
/// </summary>
internal sealed class Rgb24ToRgb565Packer : RowConverterBase {
    protected override void ConvertScanline(byte[] pixels, int pY, int startColumn, int colNum, int row, byte[] result, int rY, int rowBytes) {
        for (int j = 0; j < row; j++) {
            int startYOffset = pY + (rowStoreBytes * j);
            int resultOffset = (j * rowBytes) + rY;
            for (int i = 0; i < colNum; i++) {
                int sourceOffset = (i * 3) + startYOffset;
                byte red = pixels[sourceOffset++];
                byte green = pixels[sourceOffset++];
                byte blue = pixels[sourceOffset];
                // Each channel is divided by 255 / 31 and rounded, so green keeps five bits too;
                // 255, 255, 255 packs to 0x7FFF.
                int argb = (31 & (int)((blue / 8.225806451612904) + 0.5)) |
                           ((31 & (int)((green / 8.225806451612904) + 0.5)) << 5) |
                           ((31 & (int)((red / 8.225806451612904) + 0.5)) << 10);
                result[resultOffset++] = (byte)argb;
                result[resultOffset++] = (byte)((argb & 0xFF00) >> 8);
			}
		}
    }
}

/// <summary>
/// Converts one four-byte YCbCr-style pixel at a time into float components using integer
/// fixed-point math, and can write components back to bytes in reverse order.
/// </summary>
internal sealed class YCbCrToRgbConverter : CmsPixelConverter {
    protected override unsafe void ConvertYCbCrToRgb(float[] output, byte* pixel) {
        byte y = *pixel;
        // The second byte is taken as cr and the third as cb, both centered by subtracting 128.
        int cr = pixel[1] - 128;
        int cb = pixel[2] - 128;

        // Coefficients are scaled by 256, and adding 128 before the shift by 8 rounds to nearest.
        // Example: y 100 and cb 10 give (3590 + 128) >> 8 = 14, so the output is 114; results are
        // not clamped here.
        output[0] = y + ((359 * cb + 128) >> 8);
        output[1] = y - ((88 * cr + 183 * cb + 128) >> 8);
        output[2] = y + ((454 * cr + 128) >> 8);
        // The fourth byte is inverted, so 0 becomes 255 and 255 becomes 0.
        output[3] = 255 - pixel[3];
    }

    /// <summary>
    /// In reverse order component 0 lands in the last byte and the last component in byte 0; each
    /// float is multiplied by 255 before ToByte converts it.
    /// </summary>
    protected override unsafe void WriteFloatsAsBytes(float[] TempComponent, byte* output) {
        if (reverseOrder) {
            int offset = componentCount - 1;
            for (int i = 0; i < componentCount; i++) {
                output[offset--] = ToByte(TempComponent[i] * 255f);
            }
        }
        else {
            base.WriteFloatsAsBytes(TempComponent, output);
        }
    }
}

/// <summary>
/// Uses the same 256-entry unpacking as the indexed palette builder, but reduces each palette color
/// to one weighted luminance byte repeated as R, G and B.
/// </summary>
internal sealed class GrayscalePaletteBuilder : PaletteBuilderBase {
    protected override byte[][] BuildPalettes(int[] colorTable) {
        byte[][] r = new byte[256][];
        int tempLength = bytesPerColor * bitShift;
        for (int i = 0; i < 256; i++) {
            r[i] = new byte[tempLength];
            int l = 0;
            for (int j = 0; j < bitShift; j++) {
                int n = (i >> (8 - ((j + 1) * plte_bits_per_component))) & lastPaletteIndexMask;
                int argb = colorTable[n];

                // red
                byte red = (byte)(argb >> 16);

                // green
                byte green = (byte)(argb >> 8);

                // blue
                byte blue = (byte)(argb >> 0);
                // Pure red 255, 0, 0 gives 54.213, truncated to 54.
                byte gey = (byte)((0.2126 * red) + (0.7152 * green) + (0.0722 * blue));
                r[i][l++] = gey;
                r[i][l++] = gey;
                r[i][l++] = gey;
            }
        }

        return r;
    }
}

/// <summary>
/// Writes one 32-bit float luminance per pixel from four-byte source pixels, skipping the fourth
/// byte; values stay on the 0 to 255 scale and are not normalized.
/// </summary>
internal sealed class Rgb24ToFloatGrayConverter : RowConverterBase {
    protected override void ConvertScanline(byte[] pixels, int dataStartIndex, int startColumn, int colNum, int row, byte[] result, int resultStartIndex, int rowBytes) {
        for (int j = 0; j < row; j++) {
            int startYOffset = dataStartIndex + rowStoreBytes * j;
            int resultOffset = (j * rowBytes) + resultStartIndex;
            int sourceOffset = startYOffset;
            for (int i = 0; i < colNum; i++) {
                byte red = pixels[sourceOffset++];
                byte green = pixels[sourceOffset++];
                byte blue = pixels[sourceOffset++];
                sourceOffset++;
                float luminance = 0.2126f * red + 0.7152f * green + 0.0722f * blue;
                // BitConverter uses the machine's byte order, so the four bytes follow host
                // endianness, and resultOffset advances by their count of four.
                Byte[] bytes = BitConverter.GetBytes(luminance);
                System.Buffer.BlockCopy(bytes, 0, result, resultOffset, bytes.Length);
                resultOffset += bytes.Length;
			}
		}
	}
}

/// <summary>
/// Expands two-byte source samples to three-byte gray RGB: the first byte is copied to all three
/// channels and the second is skipped.
/// </summary>
internal sealed class Gray8ToRgb24Converter : RowConverterBase {
    protected override void ConvertScanline(byte[] pixels, int pY, int startColumn, int colNum, int row, byte[] result, int rY, int rowBytes) {
        for (int j = 0; j < row; j++) {
            int startYOffset = pY + (rowStoreBytes * j);
            int resultOffset = (j * rowBytes) + rY;
            int sourceOffset = startYOffset;
            for (int i = 0; i < colNum; i++) {
                var color = pixels[sourceOffset++];
                sourceOffset++;
                result[resultOffset++] = color;
                result[resultOffset++] = color;
                result[resultOffset++] = color;
			}
		}
    }
}
