/*
 * Converts between primitive values and byte arrays in a byte order chosen by subclasses, and adds
 * a small item holder, a glyph-context matcher, a median-cut style palette builder and a region
 * loader for TIFF tiles. The converter routes every multi-byte read and write through a bounds
 * check and then to abstract ReadInteger/WriteInteger, so a subclass supplies only the byte order.
 * The palette builder first collects distinct ARGB values through Process, then Quantize sorts and
 * halves them into ranges whose averages form the palette. The TIFF loader hands itself to a tiler
 * as the tile sink, and each region read decodes one strip or tile and then converts and aligns
 * its bytes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SelneNo;


#pragma warning disable 1591
internal abstract class EndianBitConverter2
{
    public abstract bool IsLittleEndian();

    public abstract ByteOrder GetConverter();

    protected abstract long ReadInteger(byte[] buffer, int index, int size);

    protected abstract void WriteInteger(long value, int size, byte[] buffer, int index);

    /// <summary>
    /// Shared single instances returned by the static getters, so callers reuse one codec per byte
    /// order.
    /// </summary>
    private static IntegerCodec littleEndianCodec = new IntegerCodec();

    private static BigEndianIntegerCodec bigEndianCodec = new BigEndianIntegerCodec();

    public static IntegerCodec GetLittleEndianConverter()
    {
        return littleEndianCodec;
    }

    public static BigEndianIntegerCodec GetBigEndianConverter()
    {
        return bigEndianCodec;
    }

    /// <summary>
    /// Reinterprets the float's bits as an int through the overlapping fields of SingleBits; no
    /// numeric conversion happens, so 1.0f gives 0x3F800000.
    /// </summary>
    public int SingleToInt32Bits(float value)
    {
        return new EndianBitConverter2.SingleBits(value).ToInt32();
    }

    public float Int32BitsToSingle(int value)
    {
        return new EndianBitConverter2.SingleBits(value).ToSingle();
    }

    /// <summary>
    /// A boolean is one byte, so byte order does not matter and the framework converter is used
    /// after the usual bounds check.
    /// </summary>
    public bool ToBoolean(byte[] value, int startIndex)
    {
        CheckArguments(value, startIndex, 1);
        return BitConverter.ToBoolean(value, startIndex);
    }

    public char ToChar(byte[] value, int startIndex)
    {
        return (char)ReadChecked(value, startIndex, 2);
    }

    /// <summary>
    /// Reads the four bytes as an int in this converter's byte order, then reinterprets those bits
    /// as a float.
    /// </summary>
    public float ToSingle(byte[] value, int startIndex)
    {
        return Int32BitsToSingle(ToInt32(value, startIndex));
    }

    public short ToInt16(byte[] value, int startIndex)
    {
        return (short)ReadChecked(value, startIndex, 2);
    }

    public int ToInt32(byte[] value, int startIndex)
    {
        return (int)ReadChecked(value, startIndex, 4);
    }

    public long ToInt64(byte[] value, int startIndex)
    {
        return ReadChecked(value, startIndex, 8);
    }

    public ushort ToUInt16(byte[] value, int startIndex)
    {
        return (ushort)ReadChecked(value, startIndex, 2);
    }

    public uint ToUInt32(byte[] value, int startIndex)
    {
        return (uint)ReadChecked(value, startIndex, 4);
    }

    public ulong ToUInt64(byte[] value, int startIndex)
    {
        // The signed 64-bit result is cast to ulong without a range check, so a value read as -1
        // becomes ulong.MaxValue.
        return (ulong)ReadChecked(value, startIndex, 8);
    }

    /// <summary>
    /// Rejects a start index that leaves fewer than size bytes; for a 6-byte array and size 4,
    /// index 3 fails because 3 &gt; 6 - 4.
    /// </summary>
    private static void CheckArguments(byte[] value, int startIndex, int size)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312995052));
        }

        if (startIndex < 0 || startIndex > value.Length - size)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312995043));
        }
    }

    /// <summary>
    /// Single entry point for all checked reads; the result is returned in a long and narrowed by
    /// each caller, which keeps the low bytes.
    /// </summary>
    private long ReadChecked(byte[] value, int startIndex, int size)
    {
        CheckArguments(value, startIndex, size);
        return ReadInteger(value, startIndex, size);
    }

    public static string ToHexString(byte[] value)
    {
        return BitConverter.ToString(value);
    }

    public static string ToHexString(byte[] value, int startIndex)
    {
        return BitConverter.ToString(value, startIndex);
    }

    public static string ToHexString(byte[] value, int startIndex, int length)
    {
        return BitConverter.ToString(value, startIndex, length);
    }

    /// <summary>
    /// Reads four consecutive Int32 values at offsets 0, 4, 8 and 12 in the order Decimal.GetBits
    /// produces, so it reverses GetBytes(decimal) and PutDecimal.
    /// </summary>
    public decimal ToDecimal(byte[] value, int startIndex)
    {
        int[] parts = new int[4];

        for (int i = 0; i < 4; i++)
        {
            parts[i] = ToInt32(value, startIndex + i * 4);
        }

        return new decimal(parts);
    }

    /// <summary>
    /// Writes the four parts of Decimal.GetBits into a new 16-byte array at 4-byte steps, each in
    /// this converter's byte order.
    /// </summary>
    public byte[] GetBytes(decimal value)
    {
        byte[] result = new byte[16];
        int[] bits = Decimal.GetBits(value);

        for (int i = 0; i < 4; i++)
        {
            WriteInteger(bits[i], 4, result, i * 4);
        }

        return result;
    }

    public void PutDecimal(decimal value, byte[] buffer, int index)
    {
        int[] bits = Decimal.GetBits(value);

        for (int i = 0; i < 4; i++)
        {
            WriteInteger(bits[i], 4, buffer, i * 4 + index);
        }
    }

    /// <summary>
    /// Shared helper for the integral overloads; smaller types widen to long and WriteChecked keeps
    /// only the low size bytes.
    /// </summary>
    private byte[] GetBytes(long value, int size)
    {
        byte[] bytes = new byte[size];
        WriteChecked(value, size, bytes, 0);
        return bytes;
    }

    public byte[] GetBytes(bool value)
    {
        return BitConverter.GetBytes(value);
    }

    public byte[] GetBytes(char value)
    {
        return GetBytes(value, 2);
    }

    public byte[] GetBytes(short value)
    {
        return GetBytes(value, 2);
    }

    public byte[] GetBytes(int value)
    {
        return GetBytes(value, 4);
    }

    public byte[] GetBytes(long value)
    {
        return GetBytes(value, 8);
    }

    public byte[] GetBytes(float value)
    {
        return GetBytes(SingleToInt32Bits(value), 4);
    }

    public byte[] GetBytes(ushort value)
    {
        return GetBytes(value, 2);
    }

    public byte[] GetBytes(uint value)
    {
        return GetBytes(value, 4);
    }

    /// <summary>
    /// The cast keeps the bit pattern in C#'s default unchecked context, so values above
    /// long.MaxValue are written as their two's-complement bytes.
    /// </summary>
    public byte[] GetBytes(ulong value)
    {
        return GetBytes((long)value, 8);
    }

    /// <summary>
    /// Validates the target before any byte is written, so a rejected call leaves the buffer
    /// untouched.
    /// </summary>
    private void WriteChecked(long value, int size, byte[] buffer, int index)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312995062), StringDecoder.DecodeString(312994957));
        }

        if (index >= buffer.Length || index + size > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312994987));
        }

        WriteInteger(value, size, buffer, index);
    }

    public void PutBoolean(bool value, byte[] buffer, int index)
    {
        // Stores true as 1 and false as 0 in a single byte.
        WriteChecked(value ? 1 : 0, 1, buffer, index);
    }

    public void PutChar(char value, byte[] buffer, int index)
    {
        WriteChecked(value, 2, buffer, index);
    }

    public void PutInt16(short value, byte[] buffer, int index)
    {
        WriteChecked(value, 2, buffer, index);
    }

    public void PutInt32(int value, byte[] buffer, int index)
    {
        WriteChecked(value, 4, buffer, index);
    }

    public void PutInt64(long value, byte[] buffer, int index)
    {
        WriteChecked(value, 8, buffer, index);
    }

    public void PutSingle(float value, byte[] buffer, int index)
    {
        WriteChecked(SingleToInt32Bits(value), 4, buffer, index);
    }

    public void PutUInt16(ushort value, byte[] buffer, int index)
    {
        WriteChecked(value, 2, buffer, index);
    }

    public void PutUInt32(uint value, byte[] buffer, int index)
    {
        WriteChecked(value, 4, buffer, index);
    }

    public void PutUInt64(ulong value, byte[] buffer, int index)
    {
        WriteChecked((long)value, 8, buffer, index);
    }

    /// <summary>
    /// Both fields start at offset 0, so writing one and reading the other reinterprets the same
    /// four bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    private struct SingleBits
    {
        [FieldOffset(0)]
        private int intValue;
        [FieldOffset(0)]
        private float floatValue;

        /// <summary>
        /// C# requires every field of a struct to be assigned in its constructor; the field
        /// assigned last is the one that holds, so the order here matters.
        /// </summary>
        internal SingleBits(int value)
        {
            floatValue = 0.0f;
            intValue = value;
        }

        internal SingleBits(float value)
        {
            intValue = 0;
            floatValue = value;
        }

        internal int ToInt32()
        {
            return intValue;
        }

        internal float ToSingle()
        {
            return floatValue;
        }
    }
}
/// <summary>
/// Holds a collection of item records alongside a type name obtained from StringDecoder.
/// </summary>
internal sealed class ItemSet : BaseShapeElement
{
    private RecordCollection2<ItemRecord> items;

    public static string GetTypeName()
    {
        return StringDecoder.DecodeString(312653081);
    }

    public RecordCollection2<ItemRecord> GetItems()
    {
        return items;
    }
}

/// <summary>
/// Matcher that succeeds only when the input sequence, the glyphs before it and the glyphs after it
/// all fit the three item lists held by layers, followed by the skip-aware match.
/// </summary>
internal sealed class TryMatchFilter : InstructionPatternMatcher
{
    private LayerCollection layers;
    internal TryMatchFilter(LayerCollection layerCollection, BuildContext context, IParseHandle handle, IGlyphSource glyphSource):base(context, handle, glyphSource) 
    {
        layers = layerCollection;
    }

    public override bool TryMatch(GlyphRun2 run, ref int index)
    {
        // An empty input list can never match, so the later checks are skipped.
        if (layers.GetFirstItems().Count == 0)
        {
            return false;
        }

        if (!InstructionPatternMatcher.Matches(run, index, new TryMatchFilter.ItemListSource(layers.GetFirstItems()), true))
        {
            return false;
        }
        // The second list is checked from the glyph just before index, with the last argument
        // false rather than true as in the other two checks.
        if (!InstructionPatternMatcher.Matches(run, index - 1, new TryMatchFilter.ItemListSource(layers.GetSecondItems()), false))
        {
            return false;
        }
        // The third list starts directly after the input sequence; with index 5 and three input
        // items it is checked from position 8.
        if (!InstructionPatternMatcher.Matches(run, index + layers.GetFirstItems().Count, new TryMatchFilter.ItemListSource(layers.GetThirdItems()), true))
        {
            return false;
        }
        return MatchWithSkips(run, ref index, layers.GetFirstItems().Count, layers.ToExtraArray());
    }

    /// <summary>
    /// Adapts a list of index tables to the matcher's condition interface: the length is the table
    /// count and position n matches when table n has an entry for the glyph.
    /// </summary>
    private sealed class ItemListSource : InstructionPatternMatcher.IMatchCondition
    {
        private List<IndexTable3> tables;
        public ItemListSource(List<IndexTable3> items)
        {
            tables = items;
        }

        public int GetLength()
        {
            return tables.Count;
        }

        public bool Matches(int position, GlyphBase glyph)
        {
            return tables[position].HasEntry(glyph);
        }
    }
}
/// <summary>
/// Collects distinct ARGB pixel values and builds a palette by recursive splitting of the sorted
/// colors.
/// </summary>
internal sealed class PaletteQuantizer : SelneNo.IPartialArgb32PixelLoader, PixelLoaderBase3, IStridedPixelLoader
{
    /// <summary>
    /// Used as a set of colors; the byte value stored is not read anywhere in this class.
    /// </summary>
    private readonly Dictionary<int, byte> colors = new Dictionary<int, byte>();

    private readonly double log2 = Math.Log(2.0);

    public int GetStride()
    {
        return 131072;
    }

    /// <summary>
    /// The split depth is the base-2 log of the palette size, floored, so 256 gives depth 8 and 2^8
    /// = 256 ranges, one per palette entry.
    /// </summary>
    public int[] Quantize(int paletteSize)
    {
        int depth = (int)(Math.Log((double)paletteSize) / log2);
        int colorIndex = 0;
        int count = colors.Count;
        int[] uniqueColors = new int[count];
        foreach (KeyValuePair<int, byte> pair in colors)
        {
            uniqueColors[colorIndex++] = pair.Key;
        }

        int[] palette = new int[paletteSize];
        // With no more distinct colors than entries, they are copied unchanged and the remaining
        // entries stay zero.
        if (count <= paletteSize)
        {
            for (int i = 0; i < count; i++)
            {
                palette[i] = uniqueColors[i];
            }
        }
        else
        {
            int paletteIndex = 0;
            List<PaletteQuantizer.PixelRange> ranges = new List<PaletteQuantizer.PixelRange>();
            Split(uniqueColors, 0, count, 0, depth, ranges);
            foreach (PaletteQuantizer.PixelRange range in ranges)
            {
                int red = 0;
                int green = 0;
                int blue = 0;
                int alpha = 0;
                for (int j = range.Start; j < range.End; j++)
                {
                    int color = uniqueColors[j];
                    int colorAlpha = (color >> 24) & 0xFF;
                    int colorRed = (color >> 16) & 0xFF;
                    int colorGreen = (color >> 8) & 0xFF;
                    int colorBlue = color & 0xFF;
                    alpha += colorAlpha;
                    red += colorRed;
                    green += colorGreen;
                    blue += colorBlue;
                }

                // Each channel is averaged separately over the range and repacked as ARGB; a range
                // with alpha values 10 and 20 yields alpha 15.
                int rangeLength = range.End - range.Start;
                alpha /= rangeLength;
                red /= rangeLength;
                green /= rangeLength;
                blue /= rangeLength;
                palette[paletteIndex++] = (alpha << 24) | (red << 16) | (green << 8) | blue;
            }
        }

        // The last entry is set to 0 after filling, whichever branch ran.
        palette[paletteSize - 1] = 0;
        return palette;
    }

    /// <summary>
    /// Every value in data is added as a key, so repeats collapse to one entry; the rectangle and
    /// points are not used.
    /// </summary>
    public void Process(Rectangle rect, int[] data, Point start, Point end)
    {
        for (int i = 0; i < data.Length; i++)
        {
            int key = data[i];
            colors[key] = 1;
        }
    }

    /// <summary>
    /// Reorders sourceColors[start..end) by distance from the first color, then halves the range at
    /// its midpoint until level depth - 1, where both halves are added as output ranges.
    /// </summary>
    private static void Split(int[] sourceColors, int start, int end, int level, int depth, List<PaletteQuantizer.PixelRange> ranges)
    {
        int firstAlpha;
        int firstRed;
        int firstGreen;
        int firstBlue;
        int minDistance;
        int maxDistance;
        int i;
        if (end - start > 1)
        {
            int color = sourceColors[start];
            int alpha = (color >> 24) & 0xFF;
            int red = (color >> 16) & 0xFF;
            int green = (color >> 8) & 0xFF;
            int blue = color & 0xFF;
            firstAlpha = alpha;
            firstRed = red;
            firstGreen = green;
            firstBlue = blue;
            // 510 is the largest possible distance between two ARGB colors, since sqrt(4 * 255^2)
            // = 510, so any real distance lowers it.
            minDistance = 510;
            maxDistance = 0;
            int distanceIndex = 0;
            int[] distances = new int[end - start - 1];
            for (i = start + 1; i < end; i++)
            {
                int current = sourceColors[i];
                int currentAlpha = (current >> 24) & 0xFF;
                int currentRed = (current >> 16) & 0xFF;
                int currentGreen = (current >> 8) & 0xFF;
                int currentBlue = current & 0xFF;
                alpha = currentAlpha - firstAlpha;
                red = currentRed - firstRed;
                green = currentGreen - firstGreen;
                blue = currentBlue - firstBlue;
                alpha *= alpha;
                red *= red;
                green *= green;
                blue *= blue;
                // Integer Euclidean distance over all four channels from the range's first color;
                // the first color itself stays in place and is not sorted.
                color = (int)Math.Sqrt((double)(alpha + red + green + blue));
                distances[distanceIndex++] = color;
                if (color > maxDistance)
                {
                    maxDistance = color;
                }

                if (color < minDistance)
                {
                    minDistance = color;
                }
            }

            SortByDistance(distances, sourceColors, start + 1, end, minDistance, maxDistance);
        }

        // The midpoint floors, so a range of 5 colors starting at 0 splits into [0,2) and [2,5).
        int middle = (end + start) / 2;
        if (level == depth - 1)
        {
            ranges.Add(new PaletteQuantizer.PixelRange
            {
                Start = start,
                End = middle
            });
            ranges.Add(new PaletteQuantizer.PixelRange
            {
                Start = middle,
                End = end
            });
            return;
        }

        Split(sourceColors, start, middle, level + 1, depth, ranges);
        Split(sourceColors, middle, end, level + 1, depth, ranges);
    }

    /// <summary>
    /// Bucket sort on integer distances: one bucket per value from minDistance to maxDistance,
    /// filled in input order, so equal distances keep their relative order.
    /// </summary>
    private static void SortByDistance(int[] distances, int[] sourceColors, int start, int end, int minDistance, int maxDistance)
    {
        int bucketIndex;
        // Two elements are handled by a direct compare and swap; one or zero need no work.
        if (end - start <= 2)
        {
            if (end - start == 2)
            {
                int firstDistance = distances[0];
                int secondDistance = distances[1];
                if (firstDistance > secondDistance)
                {
                    int swap = sourceColors[start];
                    sourceColors[start] = sourceColors[start + 1];
                    sourceColors[start + 1] = swap;
                }
            }

            return;
        }

        List<int>[] buckets = new List<int>[maxDistance - minDistance + 1];
        for (int i = start; i < end; i++)
        {
            // distances is indexed from the start of the sorted slice, so element i uses
            // distances[i - start].
            bucketIndex = distances[i - start] - minDistance;
            if (buckets[bucketIndex] != null)
            {
                buckets[bucketIndex].Add(sourceColors[i]);
            }
            else
            {
                List<int> list = new List<int>();
                list.Add(sourceColors[i]);
                buckets[bucketIndex] = list;
            }
        }

        int target = start;
        for (int j = 0; j < buckets.Length; j++)
        {
            List<int> bucket = buckets[j];
            if (bucket != null)
            {
                for (int k = 0; k < bucket.Count; k++)
                {
                    sourceColors[target++] = bucket[k];
                }
            }
        }
    }

    private sealed class PixelRange
    {
        public int Start;
        public int End;
    }
}
internal sealed partial class TiffRawDataLoader : TiffRawDataLoaderBase<TiffRasterLoader2>, ITileSink
{
    /// <summary>
    /// Pixel loader created per region in ReadContiguousRegion and replaced on each call.
    /// </summary>
    private IRangeBuffer pixelBuffer;
    private readonly PooledBuffer<byte> pooledBuffer = BufferSource<byte>.Create(CoordinateMode.ExactSize);
    public TiffRawDataLoader(TiffRasterLoader2 loader, SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.RawDataSettings settings, SelneNo.IPartialRawDataLoader partialLoader):base(reader, settings, partialLoader, loader, Rectangle.Empty) 
    {
    }

    /// <summary>
    /// Uses the target settings when set and otherwise the source settings, and passes this loader
    /// as the ITileSink to the tiler.
    /// </summary>
    public override void LoadRawData(Rectangle rectangle)
    {
        PartialRawDataTiler tiler = new PartialRawDataTiler(RasterLoader.Width, RasterLoader.TileWidth, RasterLoader.TileHeight, PartialLoader, TargetSettings ?? SourceSettings, TileLayout);
        tiler.ProcessTiles(rectangle, this);
    }

    /// <summary>
    /// Picks the read path from the planar configuration, then converts the bytes for the region
    /// before returning them.
    /// </summary>
    public byte[] ReadRegion(int tileIndex, int x, int y, Rectangle region)
    {
        byte[] data = GetDecoderOptions().PlanarConfiguration == SelneNo.FileFormats.Tiff.Enums.TiffPlanarConfigs.Contiguous ? ReadContiguousRegion(tileIndex, x, y, region) : ReadPlanarRegion(tileIndex, x, y, region);
        return ConvertTileData(data, region);
    }

    /// <summary>
    /// Raw tile reads are not supported here; region data comes from ReadRegion instead.
    /// </summary>
    protected override byte[] ReadRawTileData(Rectangle rectangle)
    {
        throw new NotSupportedException();
    }

    private byte[] ReadContiguousRegion(int tileIndex, int x, int y, Rectangle region)
    {
        int pixelCount = region.Width * region.Height;
        int offset = 0;
        byte[] buffer = GetScratchBuffer();
        // When planar decoding is needed the block is decoded into a pooled buffer sized by
        // GetBuffer().GetLength(), so the scratch buffer can receive the reassembled planes.
        byte[] decodeBuffer = RequiresPlanarDecoding() ? pooledBuffer.Allocate((int)GetBuffer().GetLength()) : buffer;
        // The header must point at this tile and be processed before DecodeBlock, which decodes
        // whatever block the header currently selects.
        StripHeader.SetIndex(tileIndex);
        RasterLoader.ProcessHeader(StripHeader);
        ResultInfo result = RasterLoader.DecodeBlock(decodeBuffer, decodeBuffer.Length);
        // Reports a failed decode for this tile index with the decoder's message.
        HandleStripError(!result.IsValid, tileIndex, result.Message);
        pixelBuffer = RasterLoader.CreatePixelLoader(TargetSettings, GetDecoderOptions(), region);
        pixelBuffer.SetLimit(0);
        if (RequiresPlanarDecoding())
        {
            int position = 0;
            // Planes are copied back to back into the scratch buffer in the order SplitPlanes
            // returns them.
            foreach (byte[] plane in GetBuffer().SplitPlanes(decodeBuffer, 0, decodeBuffer.Length))
            {
                plane.CopyTo(buffer, position);
                position += plane.Length;
            }

            pixelBuffer.ReadBytes(buffer, buffer.Length, pixelCount, ref offset);
        }
        else
        {
            pixelBuffer.ReadBytes(buffer, buffer.Length, pixelCount, ref offset);
        }

        // Final step aligns the rows of the decoded buffer to the region using the source settings
        // and raster loader.
        return TileRowAligner.Align(buffer, region, SourceSettings, RasterLoader);
    }
}
