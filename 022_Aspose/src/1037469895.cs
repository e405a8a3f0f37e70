/*
 * Helpers for reading and writing raster data, which share no state with one another. The raw-data
 * loaders receive image data in pieces, each given as an area rectangle and its bytes. One
 * converts each piece and forwards it to another loader; another assembles the pieces into a
 * single buffer for a target region. Other classes undo horizontal deltas in 16-bit RGB rows, move
 * a region of pixels and fill the area it leaves, read and write TIFF offset arrays, and parse
 * length-prefixed resource records. There is also a one-pass enumerator that flattens a sequence
 * of sequences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// Rebuilds 16-bit-per-channel RGB pixels from per-row deltas: each pixel's three 16-bit values are
/// added to running sums that BeginRow resets to zero. Sums wrap modulo 65536, so they always stay
/// in 0..65535.
/// </summary>
internal sealed class Rgb16DeltaDecoder : PackedBitReader
{
    /// <summary>
    /// Byte distance between consecutive pixels; only the first six bytes of each pixel are read,
    /// so any extra bytes (for example a fourth channel) are skipped.
    /// </summary>
    private readonly int bytesPerPixel;
    private readonly bool littleEndian;
    /// <summary>
    /// Running channel sums, carried across calls within one row so a row may arrive in several
    /// runs.
    /// </summary>
    private int red;
    private int green;
    private int blue;

    public Rgb16DeltaDecoder(int bitsPerPixel, int width, int height, Rectangle bounds, TiffByteOrder byteOrder)
        : base(bitsPerPixel, width, height, bounds)
    {
        // For example, 48 bits per pixel gives a step of 6 bytes.
        bytesPerPixel = bitsPerPixel / 8;
        littleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    /// <summary>
    /// Decodes count pixels starting at offset and stores each one as a 64-bit value in the long
    /// array at destinationIndex, which is advanced past the written pixels.
    /// </summary>
    protected override void EmitRun(
        object destination, ref int destinationIndex, IList<byte> source, int offset, int unusedArg, int count)
    {
        long[] pixels = (long[])destination;
        int r = red;
        int g = green;
        int b = blue;
        int step = bytesPerPixel;
        bool isLittleEndian = littleEndian;
        for (int i = 0; i < count; i++)
        {
            int t0, t1, t2;
            if (isLittleEndian)
            {
                // Little-endian: the second byte is the high byte, so bytes 0x34,0x12 give 0x1234.
                t0 = (source[offset + 1] << 0x08) + source[offset];
                t1 = (source[offset + 0x03] << 0x08) + source[offset + 0x02];
                t2 = (source[offset + 0x05] << 0x08) + source[offset + 0x04];
            }
            else
            {
                t0 = (source[offset] << 0x08) + source[offset + 1];
                t1 = (source[offset + 0x02] << 0x08) + source[offset + 0x03];
                t2 = (source[offset + 0x04] << 0x08) + source[offset + 0x05];
            }

            var mask = 0xffff;
            // Masking keeps only the low 16 bits: a running red of 65530 plus a delta of 10 gives
            // 65540, which becomes 4.
            r = (r + t0) & mask;
            g = (g + t1) & mask;
            b = (b + t2) & mask;
            // Packs the pixel as four 16-bit fields: 0xFFFF in the top field, then red, green and
            // blue, so r=1, g=2, b=3 gives 0xFFFF000100020003.
            long pixel = unchecked((long)0xFFFF000000000000UL) | ((long)r << 32) | ((long)g << 16) | (long)b;
            pixels[destinationIndex++] = pixel;
            offset += step;
        }

        red = r;
        green = g;
        blue = b;
    }

    /// <summary>
    /// Advances the running sums over count pixels exactly as EmitRun does but writes nothing, so
    /// later runs in the same row still start from the right sums.
    /// </summary>
    protected override void EmitRowBytes(
        IList<byte> source, int offset, int unusedArg, int count)
    {
        bool isLittleEndian = littleEndian;
        int r = red;
        int g = green;
        int b = blue;
        int step = bytesPerPixel;
        for (int i = 0; i < count; i++)
        {
            int t0, t1, t2;
            if (isLittleEndian)
            {
                t0 = (source[0x01 + offset] << 0x08) + source[offset];
                t1 = (source[0x03 + offset] << 0x08) + source[0x02 + offset];
                t2 = (source[0x05 + offset] << 0x08) + source[0x04 + offset];
            }
            else
            {
                t0 = (source[offset] << 0x08) + source[0x01 + offset];
                t1 = (source[0x02 + offset] << 0x08) + source[0x03 + offset];
                t2 = (source[0x04 + offset] << 0x08) + source[0x05 + offset];
            }

            var mask = 0xffff;
            r = (r + t0) & mask;
            g = (g + t1) & mask;
            b = (b + t2) & mask;
            offset += step;
        }

        red = r;
        green = g;
        blue = b;
    }

    /// <summary>
    /// Deltas never carry over between rows; each row's first pixel is added to zero.
    /// </summary>
    protected override void BeginRow()
    {
        red = 0;
        green = 0;
        blue = 0;
    }
}

/// <summary>
/// Moves the pixels of a region by (-shiftX, -shiftY) in the same image and paints the strips that
/// the move uncovers with fillColor.
/// </summary>
internal sealed class ImageShiftFixer
    : IRegionSetter
{
    private readonly RasterImage image;
    private readonly int fillColor;
    private readonly int shiftY;
    private readonly int shiftX;

    internal ImageShiftFixer(RasterImage image, int fillColor, int shiftY, int shiftX)
    {
        this.image = image;
        this.fillColor = fillColor;
        this.shiftY = shiftY;
        this.shiftX = shiftX;
    }

    public void SetRegion(Rectangle region)
    {
        // With no shift there is nothing to move or fill.
        if (shiftY == 0 && shiftX == 0)
            return;

        // Pixels are read from the original region and written to the shifted one; the image is
        // cast to IProgressReporter later, so it must implement that interface too.
        int newY = region.Y - shiftY;
        int newX = region.X - shiftX;
        Rectangle shifted = new Rectangle(newX, newY, region.Width, region.Height);
        int[] pixels = image.LoadArgb32Pixels(region);
        image.SaveArgb32Pixels(shifted, pixels);
        // Filling works on the original rectangle, after its pixels have been copied out.
        FillUncovered(region);
    }

    /// <summary>
    /// Fills a bottom strip of fillHeight rows and a right strip of fillWidth columns inside r.
    /// Example: r at (0,10) with size 100x50 and shiftY=5, shiftX=0 gives fillHeight 5, so rows
    /// 55..59 are filled, and fillWidth 0 ends the method.
    /// </summary>
    private void FillUncovered(Rectangle r)
    {
        Rectangle emptyRect = Rectangle.Empty;
        int fillHeight = r.Height;
        // The strip height is shiftY only when r is not at the top edge and the shift fits in r; a
        // zero shift fills no rows, and any other case, such as a negative shift, fills the whole
        // height.
        if (shiftY > 0 && r.Top > 0 && shiftY <= r.Height)
            fillHeight = shiftY;
        else if (shiftY == 0)
            fillHeight = 0x00;

        // Same choice for columns: shiftX when r is not at the left edge and it fits, none for
        // zero, otherwise the full width.
        int fillWidth = r.Width;
        if (shiftX > 0 && r.Left > 0 && shiftX <= r.Width)
            fillWidth = shiftX;
        else if (shiftX == 0)
            fillWidth = 0x00;

        RectangleFiller filler = new RectangleFiller(image, fillColor);
        if (fillHeight > 0)
        {
            // The bottom strip spans the full width of r.
            emptyRect = new Rectangle(r.X, r.Bottom - fillHeight, r.Width, fillHeight);
            PixelPipeline.gry(emptyRect, filler, (IProgressReporter)image);
        }

        if (fillWidth == 0)
            return;
        Rectangle forSkipHorisontal = new Rectangle(r.Right - fillWidth, r.Y, fillWidth, r.Height);
        // When a bottom strip was filled, the right strip is shortened by fillHeight so the shared
        // corner is not painted twice; if both strips are the whole rectangle, they are equal and
        // it is kept as is.
        if (!emptyRect.IsEmpty && !forSkipHorisontal.Equals(emptyRect))
            forSkipHorisontal = new Rectangle(r.Right - fillWidth, r.Y, fillWidth, r.Height - fillHeight);

        PixelPipeline.gry(forSkipHorisontal, filler, (IProgressReporter)image);
    }
}

/// <summary>
/// Converts pairs of big-endian 16-bit samples to 8-bit values and passes the shortened data, with
/// the same area and points, to the wrapped loader; the flag field is not read here.
/// </summary>
internal sealed class SixteenToEightBitLoader
    : IPartialRawDataLoader
{
    private readonly bool flag;
    private readonly IPartialRawDataLoader innerLoader;

    public SixteenToEightBitLoader(bool flag, IPartialRawDataLoader innerLoader)
    {
        this.flag = flag;
        this.innerLoader = innerLoader;
    }

    public void Process(Rectangle area, byte[] data, Point zero, Point current)
    {
        Process(area, data, zero, current, null);
    }

    public void Process(Rectangle area, byte[] data, Point zero, Point current,
        LoadOptions options)
    {
        // One output byte for each pair of input bytes; with an odd length the final byte has no
        // partner and is read with a low byte of 0.
        int count = (data.Length + 1) / 2;
        byte[] bytes = new byte[count];
        int index = 0;
        // Each 16-bit value v becomes floor(v * 0.003891 + 0.5): 65535 gives 255, 32768 gives 128
        // and 0 gives 0.
        for (int i = 0; i < data.Length; i += 2)
            bytes[index++] = (byte)(Math.Floor(((data[i] << 8) + (i + 1 < data.Length ? data[i + 1] : 0)) *
                0.003891 + 0.5));

        innerLoader.Process(area, bytes, zero, current, options);
    }
}

/// <summary>
/// Layout that yields exactly one point, the given center; radius is ignored.
/// </summary>
internal sealed class SingleNodeProvider : PathBuilderBase
{
    public SingleNodeProvider(TextFrameSplitter options) : base(options)
    {
    }

    public override LayoutElement[] BuildPoints(float radius, LayoutElement center)
    {
        var result = new LayoutElement[1];
        result[0] = center;
        return result;
    }
}

/// <summary>
/// Holds no state and does nothing.
/// </summary>
internal sealed class EmptyHelper3
{
    public EmptyHelper3()
    {
    }
}

/// <summary>
/// Holds no state; DoNothing has an empty body.
/// </summary>
internal sealed class NoOpUtility
{
    public NoOpUtility()
    {
    }

    internal static void DoNothing()
    {
    }
}

/// <summary>
/// Triple of kind, size and flags, built directly or read from a flat table of three ints per row.
/// </summary>
internal sealed class CodeTableEntry
{
    /// <summary>
    /// Seven rows of three values; FromTable reads row n at positions 3n, 3n+1 and 3n+2.
    /// </summary>
    private static readonly int[] codeTable;
    private int kind;
    private int size;
    private int flags;

    static CodeTableEntry()
    {
        codeTable = new int[21]
        {
            0x00000007, 0x00000003, 0x00000000, 0x00000006, 0x00000003, 0x00000000, 0x00000003,
            0x00000003, 0x00000000,
            0x00000001, 0x00000001, 0x00000000, 0x00000003, 0x00000002, 0x00000000, 0x00000006,
            0x00000002, 0x00000000,
            0x00000007, 0x00000002, 0x00000000
        };
    }

    public CodeTableEntry()
    {
    }

    /// <summary>
    /// Kind 3, size 1 and flags 0; CreateFourChannel differs only by kind 4.
    /// </summary>
    public static CodeTableEntry CreateThreeChannel()
    {
        CodeTableEntry entry = new CodeTableEntry();
        entry.SetKind(3);
        entry.SetSize(1);
        entry.SetFlags(0);
        return entry;
    }

    public static CodeTableEntry CreateFourChannel()
    {
        CodeTableEntry entry = new CodeTableEntry();
        entry.SetKind(4);
        entry.SetSize(1);
        entry.SetFlags(0);
        return entry;
    }

    public int GetKind()
    {
        return kind;
    }

    public void SetKind(int value)
    {
        kind = value;
    }

    public int GetSize()
    {
        return size;
    }

    public void SetSize(int value)
    {
        size = value;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }

    /// <summary>
    /// Row index + 3 of codeTable, so index 1 reads positions 12, 13 and 14; with seven rows, only
    /// -3..3 stay inside the array.
    /// </summary>
    public static CodeTableEntry FromTableIndex(int index)
    {
        CodeTableEntry entry = FromTable(codeTable, index + 3);
        return entry;
    }

    /// <summary>
    /// Multiplies row by three to reach the first value of that row; there is no bounds check, so a
    /// row past the end of values throws IndexOutOfRangeException.
    /// </summary>
    public static CodeTableEntry FromTable(int[] values, int row)
    {
        row *= 3;
        CodeTableEntry entry = new CodeTableEntry();
        entry.SetKind(values[row]);
        entry.SetSize(values[row + 1]);
        entry.SetFlags(values[row + 2]);
        return entry;
    }
}

/// <summary>
/// Node collection backed by a list, plus a dictionary of lazily produced values filled in through
/// Register.
/// </summary>
internal sealed class IndexedPage
    : Aspose.Rendering.GarmenixPage, ISchemaRegistry
{
    private readonly Dictionary<string, LazyBinaryValue> values;
    private readonly IList<Aspose.Rendering.GarmenixNode> nodes;

    /// <summary>
    /// Looks up the entry under a fixed key and casts its value to FillStyle; a missing key makes
    /// the dictionary throw KeyNotFoundException.
    /// </summary>
    public override FillStyle Content()
    {
        return (FillStyle)values[StringTable.DecodeString(2109623967)].GetValue();
    }

    /// <summary>Gets the node count.</summary>
    public override int Count()
    {
        return nodes.Count;
    }

    /// <summary>Indexer of this collection.</summary>
    public override Aspose.Rendering.GarmenixNode this[int nodeIndex]
    {
        get
        {
            // Every read calls aoqs(this) on the node before handing it out, while every store
            // through the setter, InsertNode or Add calls aoqs(null) first.
            Aspose.Rendering.GarmenixNode node = nodes[nodeIndex];
            node.aoqs(this);
            return node;
        }

        set
        {
            Aspose.Rendering.GarmenixNode node = value;
            if (node == null)
                throw new ArgumentNullException();

            // Only the setter rejects null; InsertNode and Add call aoqs on the item without a
            // check.
            node.aoqs(null);
            nodes[nodeIndex] = node;
        }
    }

    public override void InsertNode(int index, Aspose.Rendering.GarmenixNode item)
    {
        item.aoqs(null);
        nodes.Insert(index, item);
    }

    /// <summary>Adds the specified node.</summary>
    public override int Add(Aspose.Rendering.GarmenixNode node)
    {
        node.aoqs(null);
        nodes.Add(node);
        // The new node is last, so its index is the count minus one: adding to three nodes returns
        // 3.
        return Count() - 1;
    }

    /// <summary>Removes a node.</summary>
    public override void Remove(Aspose.Rendering.GarmenixNode node)
    {
        // List.Remove drops only the first equal node and does nothing if it is absent; aoqs is
        // not called on removal.
        nodes.Remove(node);
    }

    /// <summary>Clears all nodes.</summary>
    public override void Clear()
    {
        nodes.Clear();
    }

    /// <summary>
    /// Only initializes an existing entry; an unknown name throws KeyNotFoundException rather than
    /// adding one.
    /// </summary>
    public void Register(string name, long value, Type type)
    {
        values[name].Initialize(value, type);
    }
}

/// <summary>
/// Applies once to a class or interface and passes the optional name to ConfigurationAttribute.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
internal sealed class TypeScopeAttribute : ConfigurationAttribute
{
    public TypeScopeAttribute() : base()
    {
    }

    public TypeScopeAttribute(string name) : base(name)
    {
    }
}

/// <summary>
/// Range on one axis that keeps its starting start and length for IsInRange while start, length and
/// shift may change; ApplyShift clamps into the current range.
/// </summary>
internal sealed class SliderTrack : RangeBase, IRange2
{
    private double initialStart;

    private double initialLength;

    private double start;

    private double length;

    private double shift;

    public SliderTrack(double index, double length)
    {
        initialStart = index;
        initialLength = length;
        start = index;
        this.length = length;
    }

    public double GetInitialStart()
    {
        return initialStart;
    }

    public double GetInitialLength()
    {
        return initialLength;
    }

    public double GetStart()
    {
        return start;
    }

    public void SetStart(double value)
    {
        start = value;
    }

    public double GetShift()
    {
        return shift;
    }

    public void SetShift(double value)
    {
        shift = value;
    }

    public double GetLength()
    {
        return length;
    }

    public void SetLength(double value)
    {
        length = value;
    }

    /// <summary>
    /// Tests b against the initial range widened by Threshold on both ends, for either sign of
    /// length. Start 10, length 5 and threshold 0.1 accept 9.9..15.1; start 10 and length -5 accept
    /// 4.9..10.1.
    /// </summary>
    public bool IsInRange(double b)
    {
        return (b >= initialStart - EngineSettings.Instance().Threshold()
            && b <= initialStart + initialLength + EngineSettings.Instance().Threshold())
            || (b <= initialStart + EngineSettings.Instance().Threshold()
                && b >= initialStart + initialLength - EngineSettings.Instance().Threshold());
    }

    /// <summary>
    /// Adds shift to diff and, if the result lies outside start..start+length, puts it Tolerance
    /// inside the near end. Start 10, length 5, shift 2 and diff 20 give 22, which becomes 15 minus
    /// Tolerance; a value exactly on an end is kept.
    /// </summary>
    public double ApplyShift(double diff)
    {
        double val = diff + shift;
        if (length > 0)
        {
            if (val > start + length)
                val = start + length - EngineSettings.Instance().Tolerance();
            else if (val < start)
                val = start + EngineSettings.Instance().Tolerance();
        }
        else
        {
            // Zero or negative length: the range is start+length..start. For length 0 any value
            // other than start is moved Tolerance to one side of start.
            if (val < start + length)
                val = start + length + EngineSettings.Instance().Tolerance();

            if (val > start)
                val = start - EngineSettings.Instance().Tolerance();
        }

        return val;
    }
}

/// <summary>
/// Flattens a sequence of sequences lazily: each outer element is mapped through selector only when
/// the previous inner sequence runs out. GetEnumerator returns this same object, so it can be
/// walked only once.
/// </summary>
internal sealed class FlatMapEnumerator<T0, T1> : IEnumerable<T1>, System.Collections.IEnumerable,
    IEnumerator<T1>, IDisposable, System.Collections.IEnumerator
{
    private readonly Mapper<T0, IEnumerable<T1>> selector;

    private readonly IEnumerator<T0> outer;

    private IEnumerator<T1> inner;

    public FlatMapEnumerator(IEnumerable<T0> source, Mapper<T0, IEnumerable<T1>> selector)
    {
        this.selector = selector;
        outer = source.GetEnumerator();
    }

    public T1 Current
    {
        get
        {
            // With no active inner sequence (before the first MoveNext or after the end), Current
            // throws instead of returning a default.
            if (inner == null)
                throw new IndexOutOfRangeException(StringTable.DecodeString(2109671900));
            return inner.Current;
        }
    }

    object System.Collections.IEnumerator.Current
    {
        get { return Current; }
    }

    /// <summary>
    /// When an inner sequence runs out, it is disposed and the next outer element is tried in a
    /// loop, so a run of empty inner sequences does not deepen the stack.
    /// </summary>
    public bool MoveNext()
    {
        while (true)
        {
            if (inner == null)
            {
                if (!outer.MoveNext())
                    return false;

                inner = selector.Invoke(outer.Current).GetEnumerator();
            }

            if (inner.MoveNext())
                return true;

            inner.Dispose();
            inner = null;
        }
    }

    /// <summary>
    /// Drops the active inner sequence so the next MoveNext starts from a freshly mapped one;
    /// whether outer.Reset succeeds depends on the source enumerator.
    /// </summary>
    public void Reset()
    {
        outer.Reset();
        if (inner == null)
            return;

        inner.Dispose();
        inner = null;
    }

    /// <summary>
    /// Returns itself rather than a new enumerator, so every caller shares one position.
    /// </summary>
    public IEnumerator<T1> GetEnumerator()
    {
        return this;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Dispose()
    {
        outer.Dispose();
        if (inner != null)
            inner.Dispose();
    }
}

/// <summary>
/// Mutable holder for one directory entry's data type, count, value offset, flags and raw byte
/// blocks, with no checks or derived values.
/// </summary>
internal sealed class TiffIfdEntry
{
    private byte dataType;

    private uint count;

    private uint valueOffset;

    private uint flags;

    private byte[] rawData;

    private byte[] rawHeader;

    private byte[] rawFooter;

    public byte GetDataType()
    {
        return dataType;
    }

    public void SetDataType(byte value)
    {
        dataType = value;
    }

    public uint GetCount()
    {
        return count;
    }

    public void SetCount(uint value)
    {
        count = value;
    }

    public uint GetValueOffset()
    {
        return valueOffset;
    }

    public void SetValueOffset(uint value)
    {
        valueOffset = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public byte[] GetRawData()
    {
        return rawData;
    }

    public void SetRawData(byte[] value)
    {
        rawData = value;
    }

    public byte[] GetRawHeader()
    {
        return rawHeader;
    }

    public void SetRawHeader(byte[] value)
    {
        rawHeader = value;
    }

    public byte[] GetRawFooter()
    {
        return rawFooter;
    }

    public void SetRawFooter(byte[] value)
    {
        rawFooter = value;
    }
}

/// <summary>
/// TIFF tag whose value is an array of 32-bit offsets, stored with type Ifd and 4 bytes per
/// element.
/// </summary>
internal sealed class TiffLongArrayTag : TiffTagBase
{
    private uint[] offsets;

    public TiffLongArrayTag(TiffTags tag) : base((ushort)tag)
    {
    }

    public TiffLongArrayTag(ushort tagId) : base(tagId)
    {
    }

    public uint[] GetOffsets()
    {
        return offsets;
    }

    public void SetOffsets(uint[] value)
    {
        offsets = value;
    }

    public override Array GetArrayValues()
    {
        return offsets;
    }

    public override uint GetElementSize()
    {
        return 4u;
    }

    public override TiffDataTypes TagType
    {
        get
        {
            return TiffDataTypes.Ifd;
        }
    }

    public override object Value
    {
        get
        {
            return offsets;
        }

        // Accepts only null or a uint[]; any other type throws ArgumentException.
        set
        {
            if (value != null && !(value is uint[]))
            {
                throw new ArgumentException(StringTable.DecodeString(2109700020));
            }

            offsets = value as uint[];
        }
    }

    /// <summary>
    /// A null writer throws ArgumentNullException. Returns the number of bytes written outside the
    /// entry: three offsets give 12, while zero or one gives 0 because nothing is written.
    /// </summary>
    public override long WriteAdditionalData(TiffStreamWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109700056));
        }

        long result = 0;
        long num = offsets.LongLength;
        // Following the TIFF rule, one 4-byte value fits in the entry itself and is written by
        // WriteOffsetsData instead.
        if (num > 1)
        {
            writer.WriteULongArray(offsets);
            result = num * (long)GetElementSize();
        }

        return result;
    }

    /// <summary>
    /// With count 1 the value is read in place at offset; otherwise offset holds a pointer to the
    /// array.
    /// </summary>
    protected override void ReadData(TiffStreamReader reader, long offset, long count)
    {
        if (count == 1)
        {
            offsets = reader.ReadULongArray(offset, 1);
            return;
        }

        long num = reader.ReadULong(offset);
        // The array is read only if it ends within the stream. Pointer 1000 with count 3 needs a
        // length of at least 1012; otherwise offsets keeps its previous value.
        if (num + count * 4L <= reader.Length)
        {
            offsets = reader.ReadULongArray(num, count);
        }
    }

    protected override TiffDataType CreateInstance()
    {
        return new TiffLongArrayTag(TagId);
    }

    /// <summary>
    /// Clones the array so the copy and the original do not share offsets.
    /// </summary>
    protected override void CopyInstanceData(TiffDataType instance)
    {
        TiffLongArrayTag copy = (TiffLongArrayTag)instance;
        copy.offsets = ArrayHelper.CloneUInts(offsets);
        base.CopyInstanceData(instance);
    }

    /// <summary>
    /// Writes the offsets in the entry's value field and pads it with 4 - 4 * Length zero bytes; a
    /// single offset fills the field exactly and gets no padding.
    /// </summary>
    protected override void WriteOffsetsData(TiffStreamWriter writer)
    {
        writer.WriteULongArray(offsets);
        writer.Write(new byte[4 - offsets.Length * 4]);
    }
}

internal sealed class RealValueEvaluator : ValueEvaluatorBase
{
    public RealValueEvaluator() : base()
    {
    }

    /// <summary>
    /// Wraps the column and row in a CellScale and returns nwh's result for it as a double.
    /// </summary>
    public double ComputeValue(int col, int row)
    {
        CellScale cell = new CellScale(col, row);
        return ((double)nwh(cell));
    }
}

/// <summary>
/// List of items plus a column and row count fixed when it is built; the two counts do not limit
/// how many items can be added.
/// </summary>
internal sealed class ItemGridList
{
    private List<ProfileBase> items;
    private int columns;
    private int rows;

    /// <summary>
    /// The setters are private, so columns and rows cannot change after this point.
    /// </summary>
    public ItemGridList(int columns, int rows)
    {
        items = new List<ProfileBase>();
        SetColumns(columns);
        SetRows(rows);
    }

    public int GetColumns()
    {
        return columns;
    }

    private void SetColumns(int value)
    {
        columns = value;
    }

    public int GetRows()
    {
        return rows;
    }

    private void SetRows(int value)
    {
        rows = value;
    }

    public void AddItem(ProfileBase item)
    {
        items.Add(item);
    }

    public ProfileBase GetItem(int index)
    {
        return items[index];
    }
}

/// <summary>
/// Turns ARGB ints into 32-bit grayscale values written big-endian, four bytes per pixel; alpha is
/// dropped.
/// </summary>
internal sealed class GrayscalePixelConverter : IBlockReader
{
    public GrayscalePixelConverter() : base()
    {
    }

    public void ReadBlock(int unusedArg, int[] pixels, long sourceIndex, long count, ChunkedByteArray destination, long destinationOffset, long destinationLength)
    {
        for (int i = 0; i < count; i++)
        {
            int argb = pixels[sourceIndex++];
            int red = (argb >> 16) & 255;
            int green = (argb >> 8) & 255;
            int blue = argb & 255;
            // Luma weights red 0.2989, green 0.587, blue 0.114, then multiplies by 16843009
            // (0x01010101) to repeat the 8-bit level in all four bytes, so a luma of exactly 128
            // becomes 0x80808080.
            uint gray = (uint)((0.2989 * red + 0.587 * green + 0.114 * blue) * 16843009.0 + 0.5);
            // Only destinationOffset moves; destinationLength is not checked here.
            BigEndianConverter.WriteBytes(gray, destination, destinationOffset);
            destinationOffset += 4;
        }
    }
}

/// <summary>
/// The 14-byte bitmap file header: signature, file size, two reserved words and the offset of the
/// pixel data.
/// </summary>
internal sealed class BitmapFileHeader2
{
    /// <summary>
    /// Magic bytes.Must be 'BM'
    /// </summary>
    internal ushort signature = 0x4d42;

    /// <summary>
    /// Bitmap full size
    /// </summary>
    internal uint fileSize;

    /// <summary>
    /// Gets or sets bitmap reserved area 1.
    /// </summary>
    internal ushort reserved1;

    /// <summary>
    /// Gets or sets bitmap reserved area 2.
    /// </summary>
    internal ushort reserved2;

    /// <summary>
    /// Header offset
    /// </summary>
    internal uint dataOffset;

    internal BitmapFileHeader2()
    {
    }

    /// <summary>
    /// Reads the fields in header order with BinaryReader's little-endian layout, so the default
    /// signature 0x4d42 corresponds to the bytes 'B','M'; the signature is stored without a check.
    /// </summary>
    internal void ReadHeader(BinaryReader reader)
    {
        signature = reader.ReadUInt16();
        fileSize = reader.ReadUInt32();
        reserved1 = reader.ReadUInt16();
        reserved2 = reader.ReadUInt16();
        dataOffset = reader.ReadUInt32();
    }

    /// <summary>
    /// The casts to signed types keep the same bits, so this writes exactly the 14 bytes ReadHeader
    /// reads.
    /// </summary>
    internal void WriteHeader(BinaryWriter bw)
    {
        bw.Write((short)signature);
        bw.Write((int)fileSize);
        bw.Write((short)reserved1);
        bw.Write((short)reserved2);
        bw.Write((int)dataOffset);
    }
}

/// <summary>
/// Gathers data for one target region from pieces that may cover other areas, copying the
/// overlapping bytes into a buffer of LineSize bytes per region row.
/// </summary>
internal sealed class RegionCopyRawDataLoader
    : IPartialRawDataLoader
{
    private readonly Rectangle region;
    private readonly RawDataSettings settings;
    private byte[] buffer;

    public RegionCopyRawDataLoader(Rectangle area, RawDataSettings settings)
    {
        if (settings == null)
            throw new ArgumentNullException(StringTable.DecodeString(2109728880));

        this.region = area;
        this.settings = settings;
    }

    public Rectangle GetRegion()
    {
        return region;
    }

    public byte[] GetBuffer()
    {
        return buffer;
    }

    public void Process(Rectangle area, byte[] data, Point zero, Point current)
    {
        // A piece matching the region exactly becomes the buffer as is, without copying.
        if (area.Equals(region))
        {
            buffer = data;
            return;
        }

        Rectangle rt = Rectangle.Intersect(region, area);
        if (rt.Width > 0 && rt.Height > 0)
        {
            // The buffer is made on the first overlapping piece; failure to allocate or a size
            // overflow is reported as a FrameworkException.
            if (buffer == null)
            {
                try
                {
                    buffer = new byte[settings.LineSize * region.Height];
                }
                catch (OutOfMemoryException)
                {
                    throw new FrameworkException(StringTable.DecodeString(2109728895));
                }
                catch (OverflowException)
                {
                    throw new FrameworkException(StringTable.DecodeString(2109728895));
                }
            }

            // When the piece has the same left and right edges as the region, its rows are
            // contiguous in both arrays, so one copy is enough.
            if (area.Left == region.Left)
            {
                if (area.Right == region.Right)
                {
                    int sourceOffset = 0;
                    // A piece that starts above the region gives a negative offset. With the
                    // region top at 10, the piece top at 6 and LineSize 100, the offset is -400,
                    // so the first 400 source bytes are skipped and writing starts at 0.
                    int destinationOffset = (area.Top - region.Top) * settings.LineSize;
                    if (destinationOffset < 0)
                    {
                        sourceOffset = destinationOffset * -1;
                        destinationOffset = 0;
                    }

                    Array.Copy(data, sourceOffset, buffer, destinationOffset, settings.LineSize * rt.Height);
                    return;
                }
            }

            // Otherwise the copy is done row by row, with pixel columns turned into byte offsets
            // through bitsPerPixel. At 4 bits per pixel, pixel 3 starts in byte 12 / 8 = 1; the
            // right side uses the last bit, Right * bpp - 1, so partly used bytes are included.
            int bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
            int sourceLeftByte = area.Left * bitsPerPixel / 8;
            int right = area.Right * bitsPerPixel - 1;
            int sourceRightByte = right / 8;
            int sourceRowBytes = sourceRightByte - sourceLeftByte + 1;
            Rectangle pt = region;
            int regionLeftByte = pt.Left * bitsPerPixel / 8;
            int intersectRightByte = (rt.Right * bitsPerPixel - 1) / 8;
            // Bytes covered by the overlap in each row. At 8 bits per pixel, a region from 10 to
            // 30 and a piece from 4 to 20 overlap on 10..20, which is 10 bytes, while each source
            // row holds 16.
            int copyBytes = intersectRightByte - rt.Left * bitsPerPixel / 8 + 1;
            int sourceStart = 0;
            int destinationRow = area.Top - region.Top;
            if (destinationRow < 0)
            {
                sourceStart = (region.Top - area.Top) * sourceRowBytes;
                destinationRow = 0;
            }

            // In that example this is 4 - 10 = -6, so each copy starts 6 bytes into the source row
            // and at column 0 of the buffer.
            int destinationColumn = sourceLeftByte - regionLeftByte;
            if (destinationColumn < 0)
            {
                sourceStart += destinationColumn * -1;
                destinationColumn = 0;
            }

            for (int row = 0; row < rt.Height; row++)
            {
                int srcOffset = sourceStart + row * sourceRowBytes;
                int destOffset = destinationRow++ * settings.LineSize + destinationColumn;
                Array.Copy(data, srcOffset, buffer, destOffset, copyBytes);
            }
        }
    }

    public void Process(Rectangle area, byte[] data, Point zero, Point current,
        LoadOptions options)
    {
        Process(area, data, zero, current);
    }
}

internal sealed class ResourceRecord3
{
    private int identifier;

    private Rectangle bounds;

    private short scale;

    private byte mode;

    private ChunkedByteArray payload;

    public ResourceRecord3()
    {
    }

    /// <summary>
    /// Length of the record body without its 4-byte length prefix: 23 header bytes (4 id, 16
    /// rectangle, 2 scale, 1 mode) plus the payload, or 0 when there is no payload.
    /// </summary>
    public long GetTotalLength()
    {
        if (GetPayload() != null)
        {
            const long headerLength = 23;
            return headerLength + GetPayload().GetLength();
        }

        return 0;
    }

    /// <summary>
    /// Gets or sets the tag id.
    /// </summary>
    public int GetIdentifier()
    {
        return identifier;
    }

    /// <summary>
    /// Gets or sets the tag id.
    /// </summary>
    public void SetIdentifier(int value)
    {
        identifier = value;
    }

    /// <summary>
    /// Gets or sets the tag rectangle.
    /// </summary>
    public Rectangle GetBounds()
    {
        return bounds;
    }

    /// <summary>
    /// Gets or sets the tag rectangle.
    /// </summary>
    public void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    /// <summary>
    /// Gets or sets the tag type.
    /// </summary>
    public short GetScale()
    {
        return scale;
    }

    /// <summary>
    /// Gets or sets the tag type.
    /// </summary>
    public void SetScale(short value)
    {
        scale = value;
    }

    /// <summary>
    /// Gets or sets the item flag.
    /// </summary>
    public byte GetMode()
    {
        return mode;
    }

    /// <summary>
    /// Gets or sets the item flag.
    /// </summary>
    public void SetMode(byte value)
    {
        mode = value;
    }

    /// <summary>
    /// Gets or sets the raw data.
    /// </summary>
    public ChunkedByteArray GetPayload()
    {
        return payload;
    }

    /// <summary>
    /// Gets or sets the raw data.
    /// </summary>
    public void SetPayload(ChunkedByteArray value)
    {
        payload = value;
    }

    /// <summary>
    /// Writes to stream with the specified stream container.
    /// </summary>
    public void WriteTo(StreamContainer container)
    {
        container.Write(BigEndianConverter.ToBytes(GetIdentifier()));
        PsdImageLayer.WriteRectangle(container, GetBounds());
        container.Write(BigEndianConverter.ToBytes(GetScale()));
        container.WriteByte(GetMode());
        container.aolf(GetPayload());
    }

    /// <summary>
    /// Parses one record at position and moves position past it; the record length is a big-endian
    /// int32 that counts the bytes after itself.
    /// </summary>
    internal static ResourceRecord3 Read(ChunkedByteArray data, ref int position)
    {
        ResourceRecord3 record;
        int payloadLength;
        int recordLength = BigEndianConverter.ReadInt32(data, position);
        position += 4;
        // A zero length yields an empty record with no payload, and only the 4 prefix bytes are
        // used.
        if (recordLength == 0x00)
            return new ResourceRecord3();

        record = new ResourceRecord3();
        int start = position;
        record.SetIdentifier(BigEndianConverter.ReadInt32(data, position));
        position += 4;
        record.SetBounds(PsdImageLayer.ReadRectangle(data, position));
        position += 16;
        record.SetScale(BigEndianConverter.ReadInt16(data, position));
        position += 2;
        record.SetMode(data[(long)position]);
        position += 1;
        // The fixed fields take 23 bytes, so a record length of 30 leaves a 7-byte payload.
        payloadLength = recordLength - (position - start);
        // A length shorter than the fixed fields, or a payload running past the end of the data,
        // throws.
        if (payloadLength < 0 || (long)position + payloadLength > data.GetLength())
            throw new FrameworkException("Resource record length is out of range.");

        ChunkedByteArray payloadData = new ChunkedByteArray((long)payloadLength);
        ChunkedByteArray.Copy(data, position, payloadData, 0x00, payloadLength);
        position += payloadLength;
        record.SetPayload(payloadData);
        return record;
    }
}

/// <summary>
/// Converts rows of pixels by forwarding to the base class's colorConverter, while InitializeFormat
/// passes this instance to rjh.
/// </summary>
internal sealed class PixelConversionTask : PixelConverterBase
{
    public PixelConversionTask() : base()
    {
    }

    protected override void InitializeFormat()
    {
        object[] args = new object[1];
        args[0] = this;
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "F&c4>;c6KW", args);
    }

    /// <summary>
    /// Passes targetFormat first and sourceFormat later in the call, along with the offsets and
    /// extra arguments exactly as received; arg7 is not passed on.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceOffset, int arg2, int arg3, int arg4,
        byte[] destination, int destinationOffset, int arg7)
    {
        colorConverter.Convert(targetFormat, source, sourceOffset, arg2, arg3, arg4, sourceFormat, destination, destinationOffset);
    }
}
