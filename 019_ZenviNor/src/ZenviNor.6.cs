/*
 * Gathers small internal helpers used across the program: a string table resolved through
 * ResourceStrings2, a renderer that paints a RasterCanvas into a BitmapTexture node, and a set of
 * record readers and writers that move fields between binary streams and record objects in a fixed
 * order. The readers either replace the passed-in key or header with a concrete record and return
 * true, or return false and leave it as it was. The rest are standalone: an FNV-1a string hash, a
 * name-keyed cache of text tables, an equality-comparable table of int rows and a per-side view of
 * CSS border properties.
 */
using System;
using System.Collections;
using System.IO;
using ZenviNor;

internal static class StringTable2
{
    /// <summary>
    /// Each entry is resolved to a string by ResourceStrings2.GetString, and the result lands at
    /// the same index in strings, so the order of this array fixes the index every caller uses.
    /// </summary>
    private static readonly int[] stringIds =
    {
        -923455290, -923455288, -923455268, -923455313, -923455312, -923455345, -923455342, -923455388, -923454668, -923455422,
        -923455406, -923455455, -923455438, -923455481, -923455477, -923455458, -923455007, -923454987, -923454982, -923455040,
        -923455018, -923455014, -923455057, -923455052, -923455046, -923455090, -923455086, -923455129, -923455125, -923455109,
        -923455168, -923455148, -923455194, -923300957, -923306869, -923277291, -923301322, -923455177, -923320014, -923330711,
        -923316585, -923394467, -923331013, -923455169, -923455225, -923300909, -923394475, -923338889, -923455217, -923398659,
        -923455209, -923455201, -923454745, -923324919, -923454737, -923394515, -923454729, -923316904, -923454721, -923394491,
        -923454777, -923454763, -923454811, -923454798, -923454848, -923454684, -923394499, -923392289, -923349898, -923349890,
        -923454877, -923399063, -923336163, -923394523, -923305516, -923454869, -923332529, -923305508, -923292522, -923454861,
        -923459616, -923300901, -923454853, -923392297, -923338919, -923305564, -923454909, -923394507, -923454901, -923320733,
        -923301314, -923394483, -923454893, -923454941, -923454935, -923454920, -923454361, -923454346, -923454341, -923448433,
        -923454371, -923454470, -923454413, -923454388, -923455372, -923454717, -923453980, -923454594, -923454295, -923457230,
        -923448392, -923454228, -923454549, -923454530, -923454135, -923454087, -923454953, -923454481, -923454515, -923454704,
        -923454191, -923454502, -923454563, -923453735, -923454817, -923454098, -923454578, -923454270, -923453986, -923448631,
        -923448789, -923454459, -923447559, -923454172, -923448531, -923447884, -923448653, -923454209, -923453887, -923454442,
        -923448285, -923453630, -923454646, -923454204, -923449206, -923448773, -923448266, -923448947, -923457061, -923449120,
        -923454154, -923453968, -923454094, -923454250, -923453487, -923453701, -923454028, -923453668, -923453716, -923448902,
        -923454429, -923454047, -923449049, -923453747, -923454076, -923454001, -923448263, -923449318, -923453583, -923454062,
        -923353444, -923453767, -923453812, -923453843, -923453770, -923453827, -923453798, -923453880, -923453908, -923453889,
        -923453939, -923453863, -923453472, -923453453, -923453503, -923453923, -923453529, -923453507, -923453568, -923453599,
        -923453526, -923453538, -923454613, -923453608, -923453653, -923453639, -923453611, -923453687, -923454313, -923454639,
        -923449150, -923449131, -923449162, -923449089, -923449210, -923449181, -923449199, -923449227, -923449224, -923449258,
        -923449246, -923449303, -923449284, -923449334, -923449306, -923448864, -923448890, -923448887, -923448918, -923448845,
        -923448921, -923454298, -923448989, -923448970, -923449020, -923448944, -923449004, -923449045, -923454332, -923530121,
        -923530171, -923530147, -923530200, -923530237, -923530210, -923529747, -923529787, -923526736, -923529801, -923529854,
        -923529825, -923529875, -923529861, -923529897, -923529948, -923529935, -923529969, -923529957, -923529481, -923529532,
        -923529520, -923529546, -923529599, -923529571, -923529619, -923529603, -923529654, -923529638, -923529686, -923529670,
        -923529718, -923529702, -923529238, -923529222, -923529270, -923529254, -923529302, -923529295, -923529337, -923529331,
        -923529371, -923529348, -923529386, -923529439, -923529424, -923529469, -923529450, -923529447, -923533076, -923533057,
        -923533118, -923533099, -923533096, -923533141, -923533122, -923533183, -923533164, -923533209, -923533206, -923533187,
        -923533248, -923533229, -923533274, -923533271, -923533252, -923533297, -923533294, -923532827, -923532824, -923532805,
        -923532850, -923532838, -923532886, -923532867, -923532916, -923532954, -923532941, -923532991, -923532961, -923533011,
        -923532999, -923533048, -923532569, -923532558, -923532608, -923532577, -923532630, -923532616, -923532664, -923532699,
        -923532675, -923532723, -923532710, -923532760, -923532795, -923532778, -923532314, -923532301, -923532352, -923532323,
        -923532373, -923532409, -923532397, -923532448, -923532419, -923532469, -923532455, -923532491, -923532542, -923532513,
        -923532051, -923532039, -923532075, -923532126, -923532097, -923532150, -923532187, -923532175, -923532209, -923532195,
        -923532234, -923532284, -923532257, -923531794, -923531792, -923531828, -923531814, -923531864, -923531903, -923531876,
        -923531926, -923531912, -923531951, -923531988, -923531971, -923532021, -923532007, -923531529, -923531584, -923531554,
        -923531607, -923531589, -923531639, -923531673, -923531659, -923531698, -923531687, -923531721, -923531770, -923526781,
        -923526763, -923526809, -923526807, -923434344, -923526789, -923526848, -923526827, -923526823, -923526868, -923526850,
        -923526910
    };

    private static string[] strings;

    /// <summary>
    /// Runs once, on first use of the class, so every id is resolved up front and later calls to
    /// GetStrings do no lookups.
    /// </summary>
    static StringTable2()
    {
        strings = new string[stringIds.Length];
        for (int i = 0; i < stringIds.Length; i++)
        {
            strings[i] = ResourceStrings2.GetString(stringIds[i]);
        }
    }

    /// <summary>
    /// Hands out the cached array itself rather than a copy, so a caller that writes into an
    /// element changes what every other caller sees.
    /// </summary>
    public static string[] GetStrings()
    {
        return strings;
    }
}

internal static class ImageFactory2
{
    /// <summary>
    /// The output size is chosen first. An explicit non-empty size wins only in Default mode;
    /// Points mode converts the canvas pixel size to points; every other case keeps the canvas
    /// size. For example, Default mode with size 200x100 gives a 200x100 texture whatever the
    /// canvas is, while Default with SizeF.Empty falls back to the canvas size. The canvas is then
    /// drawn tile by tile into the texture, and the texture is wrapped in a ToleranceValue of that
    /// size.
    /// </summary>
    public static ToleranceValue RenderImage(RasterCanvas canvas, ImageBase image, FillMode mode, SizeF size)
    {
        SizeF imageSize = (SizeF)canvas.GetSize();
        if (size != SizeF.Empty && mode == FillMode.Default)
        {
            imageSize = size;
        }
        else if (mode == FillMode.Points)
        {
            imageSize = new SizeF(
                (float)UnitConverter3.PixelsToPoints((double)imageSize.Width),
                (float)UnitConverter3.PixelsToPoints((double)imageSize.Height));
        }

        BitmapTexture texture = new BitmapTexture(Vector3D2.Default, GeometryConverter3.ToInternal(imageSize));
        // The writer is scoped to the drawing call, so it is disposed before the texture is
        // attached to the result; the canvas DPI is passed so pixel tiles map onto the chosen
        // size.
        using (BitmapPageWriter writer = new BitmapPageWriter(new PixelPoint(canvas.GetDpiX(), canvas.GetDpiY()), texture))
        {
            IRegionFiller painter = new RegionPainter(writer);
            canvas.Draw(canvas.GetBounds(), painter);
        }

        ToleranceValue result = new ToleranceValue(imageSize.Width, imageSize.Height);
        // Points mode adds an extra VisitableNode2 level between the result and the texture; other
        // modes attach the texture directly.
        if (mode == FillMode.Points)
        {
            VisitableNode2 group = new VisitableNode2();
            group.AddChild(texture);
            result.AddChild(group);
        }
        else
        {
            result.AddChild(texture);
        }
        return result;
    }

    private sealed class RegionPainter : IRegionFiller
    {
        private readonly BitmapPageWriter writer;

        public RegionPainter(BitmapPageWriter writer)
        {
            this.writer = writer;
        }

        /// <summary>
        /// Converts the two corner points into an origin plus width and height; start (10,20) and
        /// end (74,52) give a tile at 10,20 sized 64x32. End is therefore exclusive, and it must
        /// not be left of or above start, or the size goes negative.
        /// </summary>
        public void FillRegion(Rectangle bounds, int[] pixels, Point start, Point end)
        {
            writer.WriteTile(pixels, new IntRectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y));
        }
    }
}

/// <summary>
/// An entry event marked with DataType2.Error that carries the exception that caused it, with its
/// message held in the header.
/// </summary>
internal sealed class FailureResult : EntryEventArgs
{
    private Exception innerException;

    /// <summary>
    /// The source, name and header are set through the base setters before the exception is stored;
    /// GetMessage later reads the message back from this header.
    /// </summary>
    internal static FailureResult Create(string name, DataValue header, Exception exception)
    {
        FailureResult result = new FailureResult();
        result.SetSource(DataType2.Error);
        result.SetName(name);
        result.SetHeader(header);
        result.innerException = exception;
        return result;
    }

    public Exception GetInnerException()
    {
        return innerException;
    }

    public string GetMessage()
    {
        return GetHeader().AsString();
    }
}

internal sealed class ContentApplier : IVisitor4
{
    /// <summary>
    /// Moves nothing itself: when the node's primary reference sits in a parent, the secondary
    /// reference is appended to that same parent, and nodes whose primary has no parent are
    /// skipped. The cast requires that parent to be a ContainerElement.
    /// </summary>
    public void Visit(VisitableNode node)
    {
        if (node.PrimaryRef.GetParent() != null)
        {
            ContainerElement parent = (ContainerElement)node.PrimaryRef.GetParent();
            parent.AddChild(node.SecondaryRef);
        }
    }
}

internal sealed class ValueHolder8
{
    private int value;

    public ValueHolder8(int value)
    {
        SetValue(value);
    }

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int value)
    {
        this.value = value;
    }
}

internal sealed class Hashing
{
    /// <summary>
    /// Standard 32-bit FNV-1a over the UTF-16 chars of the text, one whole char per step. A null
    /// text hashes to 0, while an empty string returns the offset basis 2166136261, so the two stay
    /// distinct.
    /// </summary>
    internal static uint Fnv1aHash(string text)
    {
        uint hash = 0;
        if (text != null)
        {
            hash = 2166136261u;
            for (int i = 0; i < text.Length; i++)
            {
                // XOR first, then multiply by the FNV prime; the uint product keeps only the low
                // 32 bits when arithmetic is unchecked.
                hash = (text[i] ^ hash) * 16777619u;
            }
        }
        return hash;
    }
}

internal sealed class ObjectWriter : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
        // The cast requires the header to be a MultiplyWorldTransformRecord; only its transform is
        // written, through TransformBinaryWriter.
        MultiplyWorldTransformRecord record = (MultiplyWorldTransformRecord)header;
        BinaryWriter writer = new BinaryWriter(stream);
        new TransformBinaryWriter().WriteTo(record.GetTransform(), writer);
    }
}

internal sealed class ObjectReader : StreamHeaderCodec
{
    /// <summary>
    /// Reads the key, tension and segment count in that order, then picks one point encoding. The
    /// extended flag is tested first and wins over IsFillClosed: extended means Int32 pairs (8
    /// bytes each), fill-closed means Int16 pairs (4 bytes each), and otherwise Single pairs (8
    /// bytes each). The header is replaced only on success, so a false return leaves the caller's
    /// header untouched.
    /// </summary>
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        FillClosedCurveRecord record = new FillClosedCurveRecord(header);
        BinaryReader reader = new BinaryReader(stream);
        record.SetKey(reader.ReadInt32());
        record.SetTension(reader.ReadSingle());
        record.SetSegmentCount(reader.ReadInt32());
        if (record.GetExtendedFlag())
        {
            if (!FitsInStream(stream, record.GetSegmentCount(), 8))
            {
                return false;
            }
            record.SetPoints(RecordArrayReaders.ReadInt32PairArray(record.GetSegmentCount(), reader));
        }
        else if (record.IsFillClosed())
        {
            if (!FitsInStream(stream, record.GetSegmentCount(), 4))
            {
                return false;
            }
            record.SetPoints(RecordArrayReaders.ReadInt16PairArray(record.GetSegmentCount(), reader));
        }
        else
        {
            if (!FitsInStream(stream, record.GetSegmentCount(), 8))
            {
                return false;
            }
            record.SetPoints(RecordArrayReaders.ReadSinglePairArray(record.GetSegmentCount(), reader));
        }
        header = record;
        return true;
    }

    /// <summary>
    /// Rejects negative counts. On a non-seekable stream the remaining length cannot be known, so
    /// the check passes. Otherwise it compares in long arithmetic so a large count cannot overflow
    /// int; for example, count 1000 with itemSize 8 needs 8000 bytes and fails if only 100 bytes
    /// remain.
    /// </summary>
    private static bool FitsInStream(Stream stream, int count, int itemSize)
    {
        if (count < 0)
        {
            return false;
        }
        return !stream.CanSeek || (long)count * itemSize <= stream.Length - stream.Position;
    }
}

internal sealed class ComponentWriter : BinaryPayloadWriter
{
    /// <summary>
    /// Writes the header, brush and flags in that order; the item array follows only when the flags
    /// are non-zero, so a reader must use the flags to decide whether items are present.
    /// </summary>
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        WriteHeader(key, writer);
        StyleKey style = (StyleKey)key;
        new BrushWriter2().WriteTo(writer, style.GetBrush());
        writer.Write(style.GetFlags());
        if (style.GetFlags() > 0u)
        {
            ArrayWriters.WriteJsiArray(writer, style.GetItems());
        }
        return true;
    }
}

/// <summary>
/// Holds rows as a jagged array. The GetRowN and SetRowN accessors index straight into it, so
/// SetRows must first supply an array with at least N+1 entries.
/// </summary>
internal sealed class IntArrayTable : ArrayBase
{
    private int[][] rows;

    internal int[] GetRow0()
    {
        return rows[0];
    }

    internal void SetRow0(int[] row)
    {
        rows[0] = row;
    }

    internal int[] GetRow1()
    {
        return rows[1];
    }

    internal void SetRow1(int[] row)
    {
        rows[1] = row;
    }

    internal int[] GetRow2()
    {
        return rows[2];
    }

    internal void SetRow2(int[] row)
    {
        rows[2] = row;
    }

    internal int[] GetRow3()
    {
        return rows[3];
    }

    internal void SetRow3(int[] row)
    {
        rows[3] = row;
    }

    internal int[] GetRow4()
    {
        return rows[4];
    }

    internal void SetRow4(int[] row)
    {
        rows[4] = row;
    }

    internal int[][] GetRows()
    {
        return rows;
    }

    internal void SetRows(int[][] rows)
    {
        this.rows = rows;
    }

    protected bool RowsEqual(IntArrayTable other)
    {
        return TextLayout2.ArraysEqual<int[]>(rows, other.rows);
    }

    /// <summary>
    /// Equality demands the exact same runtime type, not just any IntArrayTable, and then compares
    /// the rows through TextLayout2.ArraysEqual.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return RowsEqual((IntArrayTable)obj);
    }

    /// <summary>
    /// Null rows hash to 0. Otherwise each row's hash is folded in as hash*31+h, so two rows with
    /// hashes h1 and h2 give (17*31+h1)*31+h2, and the result depends on row order; overflow wraps
    /// inside unchecked.
    /// </summary>
    public override int GetHashCode()
    {
        if (rows == null)
        {
            return 0;
        }
        int hash = 17;
        unchecked
        {
            foreach (int[] row in rows)
            {
                hash = hash * 31 + ArrayHelper.GetArrayHashCode(row);
            }
        }
        return hash;
    }

    internal override int GetTypeId()
    {
        return 100;
    }
}

internal sealed class ModifierReader : FrameReader
{
    /// <summary>
    /// Reads one point with IntPairReader3 and swaps the key for a move-to record targeting it;
    /// this reader never returns false.
    /// </summary>
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        EmfMoveToRecord record = new EmfMoveToRecord(key);
        record.SetTarget((IntegerPoint)new IntPairReader3().ReadEntity(reader));
        key = record;
        return true;
    }
}

internal sealed class ProxyReader : FrameReader
{
    /// <summary>
    /// Consumes no bytes from the stream and only replaces the key with a SaveDcRecord built from
    /// it.
    /// </summary>
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        SaveDcRecord record = new SaveDcRecord(key);
        key = record;
        return true;
    }
}

internal sealed class ComponentReader : EntryReaderBase
{
    /// <summary>
    /// The region handle must be read first, because its row count tells how many rectangles follow
    /// in the stream.
    /// </summary>
    internal override RecordBase7 ReadEntry(BinaryReader reader)
    {
        RegionData region = new RegionData();
        region.SetRegionHandle((IndexedHeader)new GradientBrushReader().ReadEntry(reader));
        uint count = region.GetRegionHandle().GetRowCount();
        region.SetRectangles(RecordArrayReader.ReadFontArray(count, reader));
        return region;
    }
}

internal sealed class TransformWriter2 : SizedRecordWriter3
{
    /// <summary>
    /// Writes the first item, the second item, the first index and the second index, in that order;
    /// a matching reader has to read them back in the same order.
    /// </summary>
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        PairRecord4 pair = (PairRecord4)record;
        new PairSerializer4().WriteTo(writer, pair.GetFirstItem());
        new PairSerializer4().WriteTo(writer, pair.GetSecondItem());
        writer.Write(pair.GetFirstIndex());
        writer.Write(pair.GetSecondIndex());
        return true;
    }
}

internal sealed class TagWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        ShortValueRecord shortRecord = (ShortValueRecord)record;
        new BinaryWriter(stream).Write(shortRecord.GetShortValue());
        return true;
    }
}

internal sealed class PaddingWriter3 : SizedRecordWriter3
{
    /// <summary>
    /// A non-zero GetFlags5 is treated as a byte count to skip forward from the current position,
    /// which needs a seekable stream. Zero writes and seeks nothing.
    /// </summary>
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        if (record.GetFlags5() != 0)
        {
            writer.BaseStream.Seek(record.GetFlags5(), SeekOrigin.Current);
        }
        return true;
    }
}

internal sealed class ProgramCache
{
    /// <summary>
    /// Maps a name to its OctalKeyedTable; syncRoot serialises writers only, and Find reads without
    /// taking the lock.
    /// </summary>
    private Hashtable table;
    private object syncRoot = new object();

    internal ProgramCache()
    {
        table = new Hashtable();
    }

    /// <summary>
    /// The first unlocked check spares the lock for names already present. The second check inside
    /// the lock stops two threads that both missed from adding the same name, which Hashtable.Add
    /// would reject with an exception. A later call with an existing name is ignored, so the texts
    /// from the first registration are kept.
    /// </summary>
    public void Register(string name, string[] texts)
    {
        if (!table.ContainsKey(name))
        {
            lock (syncRoot)
            {
                if (!table.ContainsKey(name))
                {
                    OctalKeyedTable entry = new OctalKeyedTable();
                    // Each text is stored under its array index, so texts[0] is found at key 0,
                    // texts[1] at key 1, and so on.
                    for (int i = 0; i < texts.Length; i++)
                    {
                        entry.StoreText(i, texts[i]);
                    }
                    table.Add(name, entry);
                }
            }
        }
    }

    /// <summary>
    /// Returns null for a name that was never registered, so callers must handle that case.
    /// </summary>
    internal OctalKeyedTable Find(string name)
    {
        if (table.ContainsKey(name))
        {
            return (OctalKeyedTable)table[name];
        }
        return null;
    }
}

internal sealed partial class BorderSideProperty : StyleBase
{
    /// <summary>
    /// Fixed at construction; it decides which of the four CSS side properties every getter reads.
    /// </summary>
    private readonly BorderSide side;

    private BorderSideProperty(ComponentRegistry registry, BorderSide side) : base(registry)
    {
        this.side = side;
    }

    internal static BorderSideProperty Create(ComponentRegistry registry, BorderSide side)
    {
        return new BorderSideProperty(registry, side);
    }

    /// <summary>
    /// Maps the stored side to its own border-color property; a side outside the four cases returns
    /// the empty color instead of throwing.
    /// </summary>
    public Color2 GetColor()
    {
        switch (side)
        {
            case BorderSide.Left:
                return GetColorValue(CssProperty.BorderLeftColor);
            case BorderSide.Right:
                return GetColorValue(CssProperty.BorderRightColor);
            case BorderSide.Top:
                return GetColorValue(CssProperty.BorderTopColor);
            case BorderSide.Bottom:
                return GetColorValue(CssProperty.BorderBottomColor);
        }
        return Color2.GetEmpty();
    }

    /// <summary>
    /// Reads the matching border-width value and wraps it with OptionBinding.Create; unlike
    /// GetColor, a side outside the four cases returns null.
    /// </summary>
    public OptionBinding GetWidth()
    {
        switch (side)
        {
            case BorderSide.Left:
                return OptionBinding.Create(GetValue(CssProperty.BorderLeftWidth));
            case BorderSide.Right:
                return OptionBinding.Create(GetValue(CssProperty.BorderRightWidth));
            case BorderSide.Top:
                return OptionBinding.Create(GetValue(CssProperty.BorderTopWidth));
            case BorderSide.Bottom:
                return OptionBinding.Create(GetValue(CssProperty.BorderBottomWidth));
        }
        return null;
    }
}
