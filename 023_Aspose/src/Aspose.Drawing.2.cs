/*
 * Holds a set of small internal helpers for records, glyph tables and images. A record writer, an
 * entry table reader and a subtable header read or write binary records, and a pair adjustment
 * reader decodes OpenType pair positioning data into per-glyph adjustments. Rgb555GrayFilter and
 * PngUnfilter turn raw pixel rows into usable bytes. RuleMatcher rewrites a run of items in place
 * when one of its rules matches. The types do not call each other; each is driven from outside.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class RecordWriter3 : BinaryRecord
{
    public RecordWriter3()
    {
    }
    /// <summary>
    /// Calls the shared base step BinaryRecord.d first, then writes the M1 payload through a new
    /// ChildSerializer. The cast throws InvalidCastException for any record that is not an M1. The
    /// method returns true whenever it finishes without throwing.
    /// </summary>
    internal override bool WriteRecord(Record2 record, System.IO.BinaryWriter writer)
    {
        BinaryRecord.d(record, writer);
        var source = (M1)record;
        var serializer = new ChildSerializer();
        serializer.LUFiFd(writer, source.d());
        return true;
    }
}

internal sealed class DerivedWrapper : RecordBase4
{
    internal DerivedWrapper(RecordBase4 source)
        : base(source)
    {
    }
}

/// <summary>
/// Carries three values through one decode: a FloatRect that can be replaced later through
/// Root(value), and options and codec that stay fixed for the life of the object.
/// </summary>
internal sealed class DecodeContext
{
    private FloatRect root;
    private readonly Glyph options;
    private readonly DrawingContext codec;
    public DecodeContext(FloatRect root, Glyph options, DrawingContext codec)
    {
        this.Root(root);
        this.options = options;
        this.codec = codec;
    }
    public FloatRect Root()
    {
        return this.root;
    }
    public void Root(FloatRect value)
    {
        this.root = value;
    }
    public Glyph Options()
    {
        return this.options;
    }
    public DrawingContext Codec()
    {
        return this.codec;
    }
}

internal sealed class EntryTableReader : BinaryElementReader
{
    public EntryTableReader()
    {
    }
    /// <summary>
    /// Reads a 16-bit value, then a count, then that many child elements, each read by a fresh fUq
    /// reader.
    /// </summary>
    internal override Record ReadElement(System.IO.BinaryReader reader)
    {
        var record = new ElementRecord();
        record.d(reader.ReadUInt16());
        // Any first value other than 768 is used as an absolute stream position. For example, a
        // value of 40 seeks to byte 40 before the count is read. With 768 the count is read from
        // where the stream already is.
        if (record.d() != 768)
        {
            long offset = (long)record.d();
            reader.BaseStream.Seek(offset, SeekOrigin.Begin);
        }
        record.v(reader.ReadUInt16());
        // The array is sized from the count just read, so a count of zero gives an empty array and
        // the loop does not run.
        record.d(new qUZ[record.v()]);
        for (int i = 0; i < record.v(); i++)
        {
            record.ijk()[i] = (qUZ)new fUq().ReadElement(reader);
        }
        return record;
    }
}

internal static class CodeConverter
{
    /// <summary>
    /// The short cast keeps only the low 16 bits before the enum conversion. For example, 70000
    /// becomes 4464 (70000 - 65536), and 40000 becomes -25536.
    /// </summary>
    internal static fUu ToCode(int value)
    {
        return (fUu)((short)value);
    }
}

/// <summary>
/// Has no state of its own: both the getter and the setter forward to BufferFactory3.d, so every
/// caller shares that one value.
/// </summary>
internal static class SharedCounter
{
    public static int Counter()
    {
        return BufferFactory3.d();
    }
    public static void Counter(int value)
    {
        BufferFactory3.d(value);
    }
}

internal sealed class SubtableHeader : IndexReader
{
    private int format;
    private short startIndex;
    private short endIndex;
    private ushort defaultGlyph;
    private IndexTable2 leftSubtable;
    private IndexTable2 rightSubtable;
    internal SubtableHeader(long offset)
        : base(offset)
    {
    }
    public int Format()
    {
        return this.format;
    }
    public short StartIndex()
    {
        return this.startIndex;
    }
    public short EndIndex()
    {
        return this.endIndex;
    }
    public ushort DefaultGlyph()
    {
        return this.defaultGlyph;
    }
    public IndexTable2 LeftSubtable()
    {
        return this.leftSubtable;
    }
    public IndexTable2 RightSubtable()
    {
        return this.rightSubtable;
    }
    /// <summary>
    /// Seeks to the base offset fmj before reading, so fields are read from the start of this
    /// header whatever the reader's previous position was.
    /// </summary>
    internal override void ReadFields(DataReader reader)
    {
        reader.d((long)this.fmj);
        this.format = reader.ihl();
        // Only formats 0 to 3 are accepted; any other value throws before more bytes are read.
        if ((this.format < 0) || (this.format > 3))
        {
            throw new ProcessingException2(string.Format(ResourceCache.Lookup(596737215), this.format));
        }
        this.startIndex = reader.ihj();
        this.endIndex = reader.ihj();
        // Format 1 stops after the two indices, so its default glyph stays 0 and both subtables
        // stay null.
        if (this.format == 1)
        {
            return;
        }
        if (this.format == 2)
        {
            this.defaultGlyph = reader.ihl();
        }
        else
        {
            // Formats 0 and 3 both read two offsets, which count from fmj rather than from the
            // stream start. For example, with fmj 100 and a left offset of 12, the left table is
            // read at 112. An offset of 0 leaves that side null and reads nothing.
            int leftOffset = reader.ihl();
            int rightOffset = reader.ihl();
            this.leftSubtable = leftOffset == 0 ? null : IndexReader.d<IndexTable2>(new IndexTable2(this.fmj + leftOffset), reader);
            this.rightSubtable = rightOffset == 0 ? null : IndexReader.d<IndexTable2>(new IndexTable2(this.fmj + rightOffset), reader);
        }
    }
}

/// <summary>
/// Wraps a byte array with a start offset and an inclusive end index.
/// </summary>
internal sealed class ByteSlice
{
    private byte[] data;
    private int offset;
    private int end;
    public ByteSlice(byte[] data)
    {
        this.data = data;
        this.offset = 0;
        // The end index is inclusive, so a 10-byte array gives an end of 9 and an empty array
        // gives -1.
        this.end = data.Length - 1;
    }
    public ByteSlice(byte[] data, int offset, int end)
    {
        this.data = data;
        this.offset = offset;
        this.end = end;
    }
    public byte this[int index]
    {
        get
        {
            // The index selects from the whole array; Offset is not added to it.
            return this.data[index];
        }
    }
    public byte[] Data()
    {
        return this.data;
    }
    public int Offset()
    {
        return this.offset;
    }
    public int End()
    {
        return this.end;
    }
}

/// <summary>
/// Each method calls zu.d() and then returns. Deserialize and DeserializeAs return null,
/// Passthrough returns its argument as given, and none of them read the stream or type arguments.
/// </summary>
internal sealed class ObjectSerializer
{
    public ObjectSerializer()
    {
    }
    public static object Deserialize(System.IO.Stream stream)
    {
        zu.d();
        return null;
    }
    public static object DeserializeAs(System.IO.Stream stream, System.Type type)
    {
        zu.d();
        return null;
    }
    public static T Passthrough<T>(T value)
    {
        zu.d();
        return value;
    }
    public static void Serialize(object value, System.IO.Stream stream)
    {
        zu.d();
    }
}

internal sealed class ItemCollection3 : System.Collections.CollectionBase
{
    public ItemCollection3()
    {
    }
    /// <summary>
    /// CollectionBase validates each value, so a null handler is rejected with
    /// ArgumentNullException.
    /// </summary>
    public void Add(IAddHandler handler)
    {
        this.List.Add(handler);
    }
    /// <summary>
    /// Removes the first matching handler. CollectionBase throws ArgumentException when the handler
    /// is not in the list.
    /// </summary>
    public void Remove(IAddHandler handler)
    {
        this.List.Remove(handler);
    }
}

/// <summary>
/// Decodes a pair adjustment subtable into the ag map, which is keyed by first glyph. The stream
/// position is saved at construction and restored at the end of ReadAdjustments, so the caller's
/// position is unchanged afterwards. Only the first entry of offsets is read.
/// </summary>
internal sealed class PairAdjustmentReader
{
    private BigEndianReader reader;
    private long tableOffset;
    private long savedPosition;
    private System.Collections.Generic.List<long> offsets;
    private ag adjustments = new ag();
    public PairAdjustmentReader(BigEndianReader reader, long tableOffset, long subtableOffset)
    {
        this.reader = reader;
        this.savedPosition = this.reader.d().Position;
        this.tableOffset = tableOffset;
        System.Collections.Generic.List<long> list = new System.Collections.Generic.List<long>();
        list.Add(subtableOffset);
        this.offsets = list;
    }
    public PairAdjustmentReader(BigEndianReader reader, long tableOffset, System.Collections.Generic.List<long> offsets)
    {
        this.reader = reader;
        this.savedPosition = this.reader.d().Position;
        this.tableOffset = tableOffset;
        this.offsets = offsets;
    }
    public ag Adjustments()
    {
        return this.adjustments;
    }
    public void ReadAdjustments()
    {
        // Every offset in the subtable is relative to tableOffset plus offsets[0], so that sum is
        // the base for the coverage, the pair sets, the class tables and the device tables.
        this.reader.d().Position = this.tableOffset + this.offsets[0];
        short format = this.reader.ife();
        long coverageOffset = this.reader.iff();
        og firstFormat = (og)(byte)this.reader.ife();
        og secondFormat = (og)(byte)this.reader.ife();
        ug coverage = new ug(this.reader, this.tableOffset + this.offsets[0] + coverageOffset);
        coverage.nqm();
        // Format 1 lists explicit pairs. Any other format value is decoded in the class-based
        // layout of the else branch.
        if (format == 1)
        {
            int pairSetCount = this.reader.ife();
            for (uint setIndex = 0u; setIndex < pairSetCount; setIndex++)
            {
                // Each pair set offset is read in sequence. The position after it is kept so that
                // the loop can return there and read the next offset once the set has been
                // decoded.
                long pairSetOffset = this.reader.iff();
                long position = this.reader.d().Position;
                this.reader.d().Position = this.tableOffset + this.offsets[0] + pairSetOffset;
                uint pairCount = this.reader.iff();
                for (uint pairIndex = 0u; pairIndex < pairCount; pairIndex++)
                {
                    ushort secondGlyph = this.reader.iff();
                    Jg firstValue = this.ReadValueRecord(firstFormat);
                    Jg secondValue = this.ReadValueRecord(secondFormat);
                    Hg pair = new Hg(secondGlyph, firstValue, secondValue);
                    // The pair set index also indexes the coverage list, which gives the first
                    // glyph. For example, set 2 applies to coverage.d()[2].
                    this.adjustments.d(coverage.d()[setIndex], pair);
                }
                this.reader.d().Position = position;
            }
        }
        else
        {
            long firstClassOffset = this.reader.iff();
            Og firstClasses = new Og(this.reader, this.tableOffset + this.offsets[0] + firstClassOffset);
            firstClasses.jpe();
            long secondClassOffset = this.reader.iff();
            Og secondClasses = new Og(this.reader, this.tableOffset + this.offsets[0] + secondClassOffset);
            secondClasses.jpe();
            // Both value records are read for every class pair, even when they are not stored, so
            // that the stream stays aligned with the next record.
            uint firstClassCount = this.reader.iff();
            uint secondClassCount = this.reader.iff();
            for (uint firstClass = 0u; firstClass < firstClassCount; firstClass++)
            {
                for (uint secondClass = 0u; secondClass < secondClassCount; secondClass++)
                {
                    Jg firstValue = this.ReadValueRecord(firstFormat);
                    Jg secondValue = this.ReadValueRecord(secondFormat);
                    // A pair is stored unless iyn() holds for both values. Storing it expands the
                    // pair to every glyph combination of the two classes: with 3 glyphs in the
                    // first class and 2 in the second, 6 entries are added.
                    if (!firstValue.iyn() || !secondValue.iyn())
                    {
                        for (int i = 0; i < firstClasses.d()[firstClass].Count; i++)
                        {
                            for (int j = 0; j < secondClasses.d()[secondClass].Count; j++)
                            {
                                Hg pair = new Hg(secondClasses.d()[secondClass][j], firstValue, secondValue);
                                this.adjustments.d(firstClasses.d()[firstClass][i], pair);
                            }
                        }
                    }
                }
            }
        }
        this.reader.d().Position = this.savedPosition;
    }
    /// <summary>
    /// Reads the value record fields in a fixed bit order: four placement and advance values, then
    /// four device tables. The order must match the byte layout, because each field is present only
    /// when its format bit is set. Fields whose bits are clear are not read and keep their
    /// defaults.
    /// </summary>
    private Jg ReadValueRecord(og format)
    {
        var value = new Jg();
        if ((format & og.XPlacement) != 0)
        {
            value.d((int)this.reader.ife());
        }
        if ((format & og.YPlacement) != 0)
        {
            value.v((int)this.reader.ife());
        }
        if ((format & og.XAdvance) != 0)
        {
            value.c((int)this.reader.ife());
        }
        if ((format & og.YAdvance) != 0)
        {
            value.t((int)this.reader.ife());
        }
        if ((format & og.XPlacementDevice) != 0)
        {
            value.d(this.ReadDeviceTable());
        }
        if ((format & og.YPlacementDevice) != 0)
        {
            value.v(this.ReadDeviceTable());
        }
        if ((format & og.XAdvanceDevice) != 0)
        {
            value.c(this.ReadDeviceTable());
        }
        if ((format & og.YAdvanceDevice) != 0)
        {
            value.t(this.ReadDeviceTable());
        }
        return value;
    }
    /// <summary>
    /// Returns null when the device offset is 0 or the delta format is not one of the three local
    /// formats. In every non-null-offset case the stream position is restored, so the caller's
    /// sequential reading continues correctly.
    /// </summary>
    private System.Collections.Generic.Dictionary<uint, int> ReadDeviceTable()
    {
        System.Collections.Generic.Dictionary<uint, int> table = null;
        long offset = this.reader.iff();
        if (offset == 0)
        {
            return table;
        }
        long position = this.reader.d().Position;
        this.reader.d().Position = this.tableOffset + this.offsets[0] + offset;
        uint startSize = this.reader.iff();
        uint endSize = this.reader.iff();
        gg deltaFormat = (gg)this.reader.iff();
        if (deltaFormat == gg.Local2BitDeltas || deltaFormat == gg.Local4BitDeltas || deltaFormat == gg.Local8BitDeltas)
        {
            table = new System.Collections.Generic.Dictionary<uint, int>();
            // The delta format sets the bits per value as 2 to that power. A format value of 2
            // gives 4-bit values, 4 per 16-bit word and a mask of 15. Values are taken from the
            // high bits of each word first and are signed.
            int bits = (int)System.Math.Pow(2, (int)deltaFormat);
            int valuesPerWord = 16 / bits;
            int mask = (int)(System.Math.Pow(2, bits) - 1);
            uint size = startSize;
            do
            {
                uint word = this.reader.iff();
                // The loop stops once table.Count passes endSize - startSize, so unused slots at
                // the end of the last word are ignored. For example, 4-bit deltas with start 9 and
                // end 12 take all four values from a single word and end with size 13.
                for (int i = 0; i < valuesPerWord && table.Count <= (endSize - startSize); i++)
                {
                    int delta = (int)((word >> (16 - bits * (i + 1))) & mask);
                    // Values are sign-extended by hand. With 4 bits the mask is 15, so a raw 15 is
                    // greater than 7 and becomes 15 - 16 = -1, while a raw 7 stays 7.
                    if (delta > (mask >> 1))
                    {
                        delta -= mask + 1;
                    }
                    table.Add(size++, delta);
                }
            }
            while (size <= endSize);
        }
        this.reader.d().Position = position;
        return table;
    }
}

internal sealed class AffineMatrix2 : ih
{
    private double m11;
    private double m21;
    private double offsetX;
    private double m12;
    private double m22;
    private double offsetY;
    /// <summary>
    /// The arguments are in row order (m11, m12, m21, m22, then the offsets), which differs from
    /// the order the fields are declared in. Callers must follow the parameter order.
    /// </summary>
    public AffineMatrix2(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m21 = m21;
        this.m22 = m22;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
    }
    public double M11()
    {
        return this.m11;
    }
    public double M12()
    {
        return this.m12;
    }
    public double M21()
    {
        return this.m21;
    }
    public double M22()
    {
        return this.m22;
    }
    public double OffsetX()
    {
        return this.offsetX;
    }
    public double OffsetY()
    {
        return this.offsetY;
    }
}

internal sealed class Rgb555GrayFilter : PixelConverter4
{
    public Rgb555GrayFilter()
    {
    }
    /// <summary>
    /// Converts packed 16-bit pixels into one gray byte each. Each source row starts at
    /// sourceOffset plus y times the inherited field u, and each destination row starts at y times
    /// destinationStride plus destinationOffset.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceOffset, int extra, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int sourceIndex = sourceOffset + this.u * y;
            int destinationIndex = (y * destinationStride) + destinationOffset;
            int byteOffset = 0;
            for (int x = 0; x < width; x++)
            {
                // Reads the pixel little-endian: low byte first, then high byte shifted by 8.
                int pixel = source[sourceIndex + byteOffset] | (source[sourceIndex + byteOffset + 1] << 8);
                // Multiplies each 5-bit channel (0 to 31) by 255/31 and rounds with +0.5, so a 31
                // becomes 255 and a 16 becomes 132.
                byte r = (byte)(8.225806451612904 * ((pixel & 0x7C00) >> 10) + .5);
                byte g = (byte)(8.225806451612904 * ((pixel & 0x03E0) >> 5) + .5);
                byte b = (byte)(8.225806451612904 * (pixel & 0x001F) + .5);
                // Combines the channels with the Rec. 709 luma weights, which add up to 1, so
                // white stays at 255 and the result fits in a byte.
                destination[destinationIndex++] = (byte)(.2126 * r + .7152 * g + .0722 * b);
                byteOffset += 2;
            }
        }
    }
}

internal static class PngUnfilter
{
    /// <summary>
    /// Reverses PNG row filtering. The filter type is the byte at offset, and the filtered row
    /// bytes start at offset + 1. previousRow with previousOffset supplies the already decoded row
    /// above, and row.Length sets how many bytes are produced.
    /// </summary>
    public static void Unfilter(byte[] data, int offset, byte[] previousRow, int previousOffset, byte[] row, int bytesPerPixel)
    {
        switch ((Ej)data[offset])
        {
            case Ej.None:
                PngUnfilter.NoFilter(data, offset, row, bytesPerPixel);
                break;
            case Ej.Sub:
                PngUnfilter.SubFilter(data, offset, row, bytesPerPixel);
                break;
            case Ej.Up:
                PngUnfilter.UpFilter(data, offset, previousRow, previousOffset, row);
                break;
            case Ej.Average:
                PngUnfilter.AverageFilter(data, offset, previousRow, previousOffset, row, bytesPerPixel);
                break;
            case Ej.Paeth:
                PngUnfilter.PaethFilter(data, offset, previousRow, previousOffset, row, bytesPerPixel);
                break;
            // Any filter byte that is not one of the five PNG types throws
            // ArgumentOutOfRangeException before the row is touched.
            default:
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596831237), ResourceCache.Lookup(596831240));
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void UpFilter(byte[] data, int offset, byte[] previousRow, int previousOffset, byte[] row)
    {
        // Each filter checks the type byte again, so calling it directly with a row of another
        // type throws InvalidOperationException.
        PngUnfilter.CheckFilterType(data, offset, Ej.Up);
        int start = offset + 1;
        for (int j = 0, k = 0; j < row.Length; j++, k++)
        {
            // The byte cast wraps modulo 256 as PNG requires. For example, 200 plus 100 gives 44.
            row[j] = (byte)(data[start + j] + previousRow[previousOffset + k]);
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void SubFilter(byte[] data, int offset, byte[] row, int bytesPerPixel)
    {
        PngUnfilter.CheckFilterType(data, offset, Ej.Sub);
        int i = 1;
        int k = 0;
        // The first pixel has no left neighbour, so its bytes are copied unchanged. After that,
        // each byte adds the byte one pixel to its left in the already decoded output.
        for (; i <= bytesPerPixel; i++, k++)
        {
            row[k] = data[offset + i];
        }
        while (i <= row.Length)
        {
            row[k] = (byte)(data[offset + i] + row[k - bytesPerPixel]);
            i++;
            k++;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void NoFilter(byte[] data, int offset, byte[] row, int bytesPerPixel)
    {
        PngUnfilter.CheckFilterType(data, offset, Ej.None);
        Buffer.BlockCopy(data, offset + 1, row, 0, row.Length);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void PaethFilter(byte[] data, int offset, byte[] previousRow, int previousOffset, byte[] row, int bytesPerPixel)
    {
        PngUnfilter.CheckFilterType(data, offset, Ej.Paeth);
        int i = 0;
        int s = 1;
        // For the first pixel, left and upper-left count as zero, so the predictor always picks
        // above. That reduces the step to adding the byte above.
        while (s <= bytesPerPixel)
        {
            byte up = previousRow[previousOffset + i];
            row[i] = (byte)(data[offset + s] + up);
            s++;
            i++;
        }
        while (s <= row.Length)
        {
            byte left = row[i - bytesPerPixel];
            int l = previousOffset + i;
            byte above = previousRow[l];
            // Needs previousOffset to be at least bytesPerPixel past index 0, so that the
            // upper-left byte exists in previousRow.
            byte upperLeft = previousRow[l - bytesPerPixel];
            row[i] = (byte)(data[offset + s] + PngUnfilter.PaethPredictor(left, above, upperLeft));
            s++;
            i++;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void AverageFilter(byte[] data, int offset, byte[] previousRow, int previousOffset, byte[] row, int bytesPerPixel)
    {
        PngUnfilter.CheckFilterType(data, offset, Ej.Average);
        int h = 1;
        int j = 0;
        // For the first pixel, left counts as zero, so the average is just above halved. For
        // example, above 9 gives 4.
        while (h <= bytesPerPixel)
        {
            byte up = previousRow[previousOffset + j];
            row[j] = (byte)(data[offset + h] + (up >> 1));
            h++;
            j++;
        }
        while (h <= row.Length)
        {
            byte left = row[j - bytesPerPixel];
            byte above = previousRow[previousOffset + j];
            row[j] = (byte)(data[offset + h] + PngUnfilter.Average(left, above));
            h++;
            j++;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int Average(byte left, byte above)
    {
        // The sum is taken as an int before shifting, so it cannot overflow a byte. For example,
        // left 200 and above 100 give 150, not a wrapped value.
        return ((left + above) >> 1);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static byte PaethPredictor(byte left, byte above, byte upperLeft)
    {
        int estimate = left + above - upperLeft;
        int leftDistance = System.Math.Abs(estimate - left);
        int aboveDistance = System.Math.Abs(estimate - above);
        int upperLeftDistance = System.Math.Abs(estimate - upperLeft);
        if ((leftDistance <= aboveDistance) && (leftDistance <= upperLeftDistance))
        {
            return left;
        }
        if (aboveDistance <= upperLeftDistance)
        {
            return above;
        }
        return upperLeft;
    }
    private static void CheckFilterType(byte[] data, int offset, Ej filterType)
    {
        if (data[offset] != (byte)filterType)
        {
            throw new System.InvalidOperationException(ResourceCache.Lookup(596831240));
        }
    }
}

internal sealed class RuleMatcher : ChannelSlot
{
    private CloseCommand lookup;
    private RecordBase record;
    internal RuleMatcher(CloseCommand lookup, RecordBase record)
    {
        this.lookup = lookup;
        this.record = record;
    }
    /// <summary>
    /// Returns false and leaves items and position unchanged when the item at position is not found
    /// in the lookup (index -1) or when no rule for it matches. On a match, the item at position is
    /// replaced by a new qk built from the rule's mtl(), the following match.d() - 1 items are
    /// removed, and position moves one past the replacement.
    /// </summary>
    public bool Apply(ItemRecord items, ref int position)
    {
        int ruleIndex = this.lookup.d().ikq(items.d(position).d());
        if (ruleIndex == -1)
        {
            return false;
        }
        bool skipIgnored;
        var match = this.FindMatch(items, position, ruleIndex, out skipIgnored);
        if (match == null)
        {
            return false;
        }
        if (!skipIgnored)
        {
            items.d()[position] = new qk(match.mtl());
            // With no skipped items, the removed items are contiguous. For example, at position 5
            // with match.d() of 3, item 5 is replaced, items 6 and 7 are removed, and position
            // becomes 6.
            items.d().RemoveRange(position + 1, match.d() - 1);
            position = position + 1;
        }
        else
        {
            items.d()[position] = new qk(match.mtl());
            int index = position + 1;
            for (int removed = 1; removed < match.d(); removed++)
            {
                // Items for which BitMath2.IsApplicable holds are stepped over and left in place
                // between the removed items. index is not advanced after a removal, because
                // RemoveRange shifts the next item into that slot.
                while (BitMath2.IsApplicable(items.d(index).d(), items.imc().c7iFd().ljh(), this.record, this.record.GetLink()))
                {
                    index++;
                }
                items.d().RemoveRange(index, 1);
            }
            position = position + 1;
        }
        return true;
    }
    /// <summary>
    /// Tries the rules for ruleIndex in collection order, starting the comparison at position + 1,
    /// and returns the first one that matches. skipIgnored is overwritten by every attempt, so
    /// after a match it reflects that rule's attempt.
    /// </summary>
    private ok FindMatch(ItemRecord items, int position, int ruleIndex, out bool skipIgnored)
    {
        skipIgnored = false;
        SegmentCollection segments = this.lookup[ruleIndex];
        bool reversed = false;
        foreach (ok rule in segments.GetItems())
        {
            // reversed is never set, so true is always passed for that argument.
            if (vk.d(items, position + 1, rule.mtk(), !reversed, true, this.record, this.record.GetLink(), out skipIgnored))
            {
                return rule;
            }
        }
        return null;
    }
}
