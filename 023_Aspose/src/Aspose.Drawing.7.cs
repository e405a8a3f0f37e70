/// <summary>
/// Helpers used by the imaging and font code. ConsoleLogger reports debug and verbose output as
/// always enabled and writes both to standard output. ChainedEntry is a cache key made of a
/// rectangle and an optional parent. RangeMapTable2 maps character codes to glyph indices through
/// consecutive ranges, and PhysChunkHandler reads pHYs chunks. BufferHandler runs a per-channel
/// median filter over packed pixels, one task per row, where every row reads only Source and writes
/// only its own slots in Target. The remaining types hold lookup tables, point scaling,
/// colour-profile output and small state records.
/// </summary>
internal sealed class ConsoleLogger : Gc
{
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsDebugEnabled()
    {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsVerboseEnabled()
    {
        return true;
    }

    public void WriteDebug(string message)
    {
        System.Console.Out.WriteLine(message);
    }

    public void WriteVerbose(string message)
    {
        System.Console.Out.WriteLine(message);
    }

}

/// <summary>
/// Cache entry keyed by its rectangle and, when one is given, its parent. Its equality and hashing
/// change with whether a parent was supplied.
/// </summary>
internal sealed class ChainedEntry : ICacheOwner
{
    /// <summary>
    /// Chains to the bounds-only constructor, then wraps the parent in a dP holder. Entries built
    /// this way compare by value.
    /// </summary>
    public ChainedEntry(ICacheOwner parent, IntRect bounds) : this(bounds)
    {
        parentRef = new dP<ICacheOwner>(parent);
    }

    public ChainedEntry(IntRect bounds)
    {
        this.bounds = bounds;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public DataSource2 Size()
    {
        return Bounds().GetSize();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IntRect Bounds()
    {
        return this.bounds;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int Width()
    {
        return Bounds().GetWidth();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int Length()
    {
        return Bounds().GetHeight();
    }

    public ICacheOwner Parent()
    {
        // Returns null for an entry built without a parent, because parentRef is never assigned in
        // that case.
        return parentRef?.d();
    }

    public override int GetHashCode()
    {
        // With a parent, the hash is the bounds hash XOR the holder's hash, which matches the
        // value equality in Equals. Without a parent, it falls back to the identity hash.
        return parentRef != null ? Bounds().GetHashCode() ^ parentRef.GetHashCode() : base.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (!(obj is ChainedEntry other))
        {
            return false;
        }

        // With a parent, two entries are equal only when object.Equals on the two holders is true
        // and the rectangles compare equal. Without a parent, only the same instance is equal. An
        // entry that has a parent never equals one that lacks a parent, because the holder is
        // compared against null.
        return parentRef != null ? object.Equals(parentRef, other.parentRef) && Bounds() == other.Bounds() : base.Equals(obj);
    }

    private readonly dP<ICacheOwner> parentRef;

    private readonly IntRect bounds;

}

/// <summary>
/// Table of count entries, each a ushort value and a short shift, decoded one after the other from
/// data. The base is also given the raw bytes and the FourCC.n tag.
/// </summary>
internal sealed class PairedLookupTable : of
{
    public PairedLookupTable(int count, byte[] data) : base(FourCC.n, data)
    {
        // A positive count also keeps Length - 1 a valid index for the clamping getters below.
        if (count <= 0)
        {
            throw new System.ArgumentException(ResourceCache.Lookup(596724894));
        }

        DeltaDecoder decoder = new DeltaDecoder(data);
        Length = count;
        this.values = new ushort[count];
        this.shifts = new short[count];
        // The decoder is sequential, so each iteration must read the value before the shift.
        // Swapping the two calls would pair every value with the wrong shift.
        for (int i = 0; i < count; i++)
        {
            this.values[i] = decoder.itk();
            this.shifts[i] = decoder.itl();
        }
    }

    public ushort GetValue(int index)
    {
        // Indexes at or past Length fall back to the last entry. For example, with Length 3, index
        // 7 returns values[2]. A negative index is not clamped and throws
        // IndexOutOfRangeException.
        return index < Length ? this.values[index] : this.values[Length - 1];
    }

    public short GetShift(int index)
    {
        return index < Length ? this.shifts[index] : this.shifts[Length - 1];
    }

    public int Length;

    private ushort[] values;

    private short[] shifts;

}

internal static class MathUtil
{
    public static double ToRadians(double degrees)
    {
        // Multiplies by pi / 180, so 180 degrees gives pi.
        return 0.017453292519943295 * degrees;
    }

    public static double ToDegrees(double radians)
    {
        // Multiplies by 180 / pi, so pi gives 180.
        return 57.29577951308232 * radians;
    }

}

internal static class BlockFactory2
{
    /// <summary>
    /// Starts with an et handler. Only when options.meb() is zero does the code look at
    /// Up.d(options) and swap in mt, Ot, ut or gt for cases 1 to 4. Any other combination keeps the
    /// et instance. A null options throws before any handler is built.
    /// </summary>
    public static ITagHandler Create(CompressionOptions options, ColorSpace3 colorSpace, IntRect bounds)
    {
        if (options == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596831821));
        }

        ITagHandler handler = new et(colorSpace, options, bounds);
        if ((ushort) options.meb() == 0)
        {
            switch (Up.d(options))
            {
                case (CL) 1:
                    handler = new mt(colorSpace, options, bounds);
                    break;
                case (CL) 2:
                    handler = new Ot(colorSpace, options, bounds);
                    break;
                case (CL) 3:
                    handler = new ut(colorSpace, options, bounds);
                    break;
                case (CL) 4:
                    handler = new gt(colorSpace, options, bounds);
                    break;
            }
        }

        return handler;
    }

}

internal abstract class IndexedSource<T> : Gl<T>
{
    protected IndexedSource(dv<T> source, int index, long start, long end) : base(start, end)
    {
        this.source = source;
        this.index = index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object Value()
    {
        // Reads source.eso.bde at the stored index on every call, so the result tracks the current
        // contents rather than a snapshot taken at construction.
        return this.source.eso.bde[this.index];
    }

    protected readonly dv<T> source;

    protected readonly int index;

}

/// <summary>
/// Character map made of (Start, End, Offset) ranges. Each code in [Start, End] maps to Offset +
/// (code - Start).
/// </summary>
internal sealed class RangeMapTable2 : NameRecord
{
    internal RangeMapTable2(ushort platformId, ushort encodingId, CmapHeader header) : base(platformId, encodingId, header)
    {
    }

    internal override void Visit(BigEndianReader reader)
    {
        // The first two values are read only to move the reader past them. The third value is the
        // number of range triplets that follow.
        reader.ifd();
        reader.ifd();
        uint count = reader.ifd();
        System.Collections.Generic.List<RangeMapTable2.RangeEntry> entries = new System.Collections.Generic.List<RangeMapTable2.RangeEntry>();
        for (uint i = 0; i < count; i++)
        {
            RangeMapTable2.RangeEntry entry = new RangeMapTable2.RangeEntry();
            entry.Start = reader.ifd();
            entry.End = reader.ifd();
            entry.Offset = reader.ifd();
            entries.Add(entry);
        }

        this.ranges = entries.ToArray();
        // The base visit runs only after all triplets are consumed, so it continues from the
        // reader position just past the ranges.
        base.Visit(reader);
    }

    /// <summary>
    /// Linear scan over the ranges. For example, a range Start 65, End 90, Offset 10 maps code 67
    /// to 12. The loop stops early once code lies below both Start and End of a range, which
    /// assumes ascending ranges. Codes that match no range resolve to 0.
    /// </summary>
    public override int ResolveGlyph(int code)
    {
        for (int i = 0; i < this.ranges.Length; i++)
        {
            if (code >= this.ranges[i].Start && code <= this.ranges[i].End)
            {
                // Mixing uint fields with the int code makes the sum long. It is cast back to int
                // only at the end.
                return (int) (this.ranges[i].Offset + code - this.ranges[i].Start);
            }

            if (code < this.ranges[i].End && code < this.ranges[i].Start)
            {
                break;
            }
        }

        return 0;
    }

    /// <summary>
    /// Expands every range code by code. For each code it fetches glyph data from the mapper for
    /// the computed index and adds a GridRegion to the result. Regions whose Top() is zero are also
    /// passed to result.v.
    /// </summary>
    internal override GlyphIndexResult Visit(CodeMapper mapper)
    {
        int i;
        uint code;
        GlyphIndexResult result = new GlyphIndexResult(((FontContext) (object) this.GetOwner()).kkc());
        for (i = 0; i < this.ranges.Length; i++)
        {
            for (code = this.ranges[i].Start; code <= this.ranges[i].End; code++)
            {
                GridRegion region;
                int glyphIndex = (int) (this.ranges[i].Offset + code - this.ranges[i].Start);
                GlyphInfo glyph = mapper.d(glyphIndex);
                region = new GridRegion((int) code, glyphIndex, glyph.Position, glyph.Delta);
                result.d(region);
                if (region.Top() == 0)
                {
                    result.v(region);
                }
            }
        }

        return result;
    }

    private RangeMapTable2.RangeEntry[] ranges;

    private sealed class RangeEntry
    {
        public uint Start;

        public uint End;

        public uint Offset;
    }

}

internal sealed class PhysChunkHandler : ChunkDecoder
{
    public PhysChunkHandler()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ChunkKind ChunkType()
    {
        return ChunkKind.pHYs;
    }

    /// <summary>
    /// Reads the pHYs fields in stored order: two values through iho (horizontal, then vertical
    /// pixels per unit), then the single unit byte.
    /// </summary>
    protected override ChunkWriterBase ParseChunk(ChunkReader reader, int length)
    {
        PhysicalDimensionsChunk chunk = new PhysicalDimensionsChunk();
        chunk.d(reader.iho());
        chunk.v(reader.iho());
        chunk.c(((ByteBuffer) reader).sziFd());
        return chunk;
    }

}

[Marker]
internal sealed class ChunkFormatException : BaseDetailException
{
    public ChunkFormatException(string message) : base(message)
    {
    }

    public ChunkFormatException(string message, System.Exception innerException) : base(message, innerException)
    {
    }

}

internal static class PointScaler
{
    /// <summary>
    /// Multiplies the two coordinates component-wise by the matching components of factor.
    /// </summary>
    public static ControlPoint Scale(ControlPoint point, DataSource2 factor)
    {
        return new ControlPoint(point.GetX() * factor.GetWidth(), point.v() * factor.v());
    }

    private static ControlPoint InverseScale(ControlPoint point, DataSource2 factor)
    {
        return new ControlPoint(point.GetX() / factor.GetWidth(), point.v() / factor.v());
    }

    /// <summary>
    /// Returns a new array in which each point is divided component-wise by factor, because it
    /// calls InverseScale rather than Scale. For example, (10, 4) with factor (2, 4) becomes (5,
    /// 1). The input array is left unchanged.
    /// </summary>
    public static ControlPoint[] ScaleAll(DataSource2 factor, ControlPoint[] points)
    {
        if (points == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596810915));
        }

        ControlPoint[] result = new ControlPoint[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            result[i] = PointScaler.InverseScale(points[i], factor);
        }

        return result;
    }

}

internal sealed class BufferHandler : RowSource
{
    public BufferHandler(ResourceBase resource) : base(resource)
    {
        // Rejects any source that is not a BufferSource, because FillItems casts the source to
        // that type without a further check.
        if (!(GetSource() is BufferSource))
        {
            throw new System.ArgumentException(ResourceCache.Lookup(596813226));
        }
    }

    /// <summary>
    /// Sets up one shared worker and filters every row in parallel. Both kernel sizes come from
    /// settings.d(), read twice.
    /// </summary>
    protected override void FillItems(System.Collections.Generic.IList<int> source, System.Collections.Generic.IList<int> target)
    {
        BufferHandler.MedianWorker worker = new BufferHandler.MedianWorker();
        worker.Source = source;
        worker.Target = target;
        BufferSource settings = (BufferSource) (object) GetSource();
        int kernelWidth, kernelHeight, rows;
        IntRect bounds = ((StreamHandler) this).IsDisposed();
        worker.RowCount = bounds.GetWidth();
        rows = bounds.GetHeight();
        worker.Width = bounds.GetWidth();
        // Height is derived from the buffer length rather than from bounds, so Source must hold
        // whole rows of width Width.
        worker.Height = worker.Source.Count / worker.Width;
        kernelWidth = settings.d();
        kernelHeight = settings.d();
        // The window spans [Start, Start + kernel). A size of 3 gives offsets -1, 0, 1. A size of
        // 4 gives -2 to 1, so an even window leans toward the top and left.
        worker.StartX = -(kernelWidth / 2);
        worker.StartY = -(kernelHeight / 2);
        worker.EndX = worker.StartX + kernelWidth;
        worker.EndY = worker.StartY + kernelHeight;
        worker.Area = kernelWidth * kernelHeight;
        worker.Offset = 0;
        // BaseIndex is the offset from a pixel to the top-left sample of its window. For Width 10
        // and a 3x3 kernel it is -11.
        worker.BaseIndex = worker.StartY * worker.Width + worker.StartX;
        System.Threading.Tasks.Parallel.For(0, rows, new System.Action<int>(worker.FilterRow));
    }

    /// <summary>
    /// Quickselect with a three-way partition around the middle element. It reorders
    /// values[left..right] in place and returns the nth smallest. The shift binds after the
    /// addition, so the pivot is values[(left + right) / 2]. For example, {5, 1, 3} with nth 1
    /// returns 3.
    /// </summary>
    private static unsafe byte SelectNth(byte* values, int left, int right, int nth)
    {
        int i, upper, lower;
        byte value, pivot;
        while (true)
        {
            pivot = values[left + right >> 1];
            lower = left;
            i = left;
            upper = right;
            while (i <= upper)
            {
                value = values[i];
                if (value < pivot)
                {
                    values[i] = values[lower];
                    values[lower] = value;
                    i++;
                    lower++;
                }
                else if (value == pivot)
                {
                    i++;
                }
                else
                {
                    values[i] = values[upper];
                    values[upper] = value;
                    upper--;
                }
            }

            // After partitioning, [left, lower) is below the pivot, [lower, upper] equals it, and
            // (upper, right] is above it. The search continues only in the part that holds nth.
            if (nth < lower)
            {
                right = lower - 1;
            }
            else if (nth <= upper)
            {
                break;
            }
            else
            {
                left = upper + 1;
            }
        }

        return pivot;
    }

    /// <summary>
    /// Filter parameters shared read-only by all parallel row calls. Each call gets its own stack
    /// scratch buffers, so the threads never share working memory.
    /// </summary>
    private sealed class MedianWorker
    {
        public int Area;

        public int Width;

        public int StartY;

        public int Height;

        public int StartX;

        public System.Collections.Generic.IList<int> Source;

        public int EndX;

        public int EndY;

        public System.Collections.Generic.IList<int> Target;

        public int RowCount;

        public int Offset;

        public int BaseIndex;

        internal unsafe void FilterRow(int y)
        {
            int count, check, x, kx, ky, index, pixel, middle;
            // Area is the largest possible sample count. Windows near the edges fill fewer slots,
            // and count tracks how many were filled.
            byte* reds = stackalloc byte[Area];
            byte* greens = stackalloc byte[Area];
            byte* blues = stackalloc byte[Area];
            int rowStart = y * this.Width;
            int targetRow = this.Offset + rowStart;
            // Index of the top-left window sample for pixel x = 0 of row y. It can be negative
            // before the bounds checks apply.
            int sourceRow = this.BaseIndex + rowStart;
            for (x = 0; x < this.RowCount; x++)
            {
                index = sourceRow + x;
                count = 0;
                check = 0;
                for (ky = this.StartY; ky < this.EndY; ky++)
                {
                    check = y + ky;
                    if (check >= 0 && check < this.Height)
                    {
                        for (kx = this.StartX; kx < this.EndX; kx++)
                        {
                            check = x + kx;
                            if (check >= 0 && check < this.Width)
                            {
                                // Traced for Width 10, a 3x3 window and pixel (0, 0): index starts
                                // at -11, the ky = -1 row is skipped, and samples 0, 1, 10 and 11
                                // are collected, giving count 4.
                                pixel = this.Source[index + (kx - this.StartX)];
                                // Splits the packed int into three bytes taken from bits 16 to 23,
                                // 8 to 15 and 0 to 7.
                                reds[count] = (byte) (pixel >> 16);
                                greens[count] = (byte) (pixel >> 8);
                                blues[count] = (byte) pixel;
                                count++;
                            }
                        }
                    }

                    // Advances one row even when that row was skipped as out of range. This keeps
                    // index aligned with ky.
                    index += this.Width;
                }

                // For an odd count this is the true median position, for example 4 of 9. For an
                // even count it picks the upper middle, for example 2 of 4.
                middle = count >> 1;
                byte red = BufferHandler.SelectNth(reds, 0, count - 1, middle);
                byte green = BufferHandler.SelectNth(greens, 0, count - 1, middle);
                byte blue = BufferHandler.SelectNth(blues, 0, count - 1, middle);
                check = targetRow + x;
                // Keeps the top byte of the source pixel at the same index and replaces the low 24
                // bits with the three channel medians. Because each channel is selected on its
                // own, the output colour need not occur anywhere in the window.
                this.Target[check] = this.Source[check] >> 24 << 24 | red << 16 | green << 8 | blue;
            }
        }

    }

}

internal abstract class BufferedWriterBase : StreamPipeline.alj
{
    protected BufferedWriterBase()
    {
    }

    protected BufferedWriterBase(CompressionOptions options, int width, int height, int bitsPerPixel, int stride, BufferFactory3 bufferFactory) : base(options, width, height, bitsPerPixel, stride, bufferFactory)
    {
    }

    protected override void WriteBuffer(int[] pixels, int offset, int count)
    {
        // When meh() yields no stream, the pixels are dropped without error. Otherwise the stream
        // and the pixel range are handed to ApplyProfile.
        System.IO.MemoryStream stream = this.b.meh();
        if (stream == null)
        {
            return;
        }

        ColorProfileResources.ApplyProfile(stream, pixels, offset, count);
    }

}

[Marker]
internal sealed class NullContext
{
}

internal sealed class EmptyHost
{
}

internal sealed class DefaultHandler : PixelConverter4
{
}

/// <summary>
/// Two parallel tables of 64 entries each, so any index from 0 to 63 is valid in both.
/// </summary>
internal static class ScanTables
{
    public static byte[] BitLengths = new byte[]
    {
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        2,
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        2,
        1,
        1,
        1,
        1,
        1,
        1,
        2,
        2,
        1,
        1,
        1,
        1,
        1,
        2,
        2,
        3,
        1,
        1,
        1,
        1,
        2,
        2,
        3,
        3,
        1,
        1,
        1,
        2,
        2,
        3,
        3,
        3,
        1,
        1,
        2,
        2,
        3,
        3,
        3,
        3,
        2,
        2,
        2,
        3,
        3,
        3,
        3,
        3
    };

    public static byte[] BitOffsets = new byte[]
    {
        1,
        1,
        1,
        2,
        3,
        3,
        3,
        3,
        1,
        1,
        1,
        2,
        3,
        3,
        3,
        3,
        1,
        1,
        2,
        3,
        3,
        3,
        3,
        3,
        2,
        2,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3
    };

}

/// <summary>
/// Descriptor holding flags, a kind, a name, an owner and key and value arrays. IsPrimary tests bit
/// 0 of the flags and IsSecondary tests bit 1, so flags 3 sets both. Tag() always returns 0.
/// </summary>
internal sealed class TypedDescriptor : PixelFormat3
{
    public TypedDescriptor()
    {
    }

    public byte Flags()
    {
        return flags;
    }

    public void Flags(byte value)
    {
        flags = value;
    }

    public bool IsPrimary()
    {
        return (this.Flags() & 1) != 0;
    }

    public bool IsSecondary()
    {
        return (this.Flags() & 2) != 0;
    }

    public d3 Kind()
    {
        return kind;
    }

    public void Kind(d3 value)
    {
        kind = value;
    }

    public string Name()
    {
        return this.name;
    }

    public void Name(string value)
    {
        this.name = value;
    }

    public d3[] Keys()
    {
        return this.keys;
    }

    public void Keys(d3[] value)
    {
        this.keys = value;
    }

    public d3[] Values()
    {
        return this.values;
    }

    public void Values(d3[] value)
    {
        this.values = value;
    }

    public d3 Owner()
    {
        return this.owner;
    }

    public void Owner(d3 value)
    {
        this.owner = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override byte Tag()
    {
        return 0;
    }

    private byte flags;

    private d3 kind;

    private string name;

    private d3 owner;

    /// <summary>
    /// Keys and values start as empty arrays, so the getters return null only after a setter is
    /// given null.
    /// </summary>
    private d3[] keys = System.Array.Empty<d3>();

    private d3[] values = System.Array.Empty<d3>();

}

internal sealed class StepCounter
{
    public StepCounter(Q5 source, int position, int offset)
    {
        this.Source(source);
        this.Position(position);
        this.Offset(offset);
    }

    public int Offset()
    {
        return this.offset;
    }

    public void Offset(int value)
    {
        this.offset = value;
    }

    public int Position()
    {
        return position;
    }

    public void Position(int value)
    {
        position = value;
    }

    public Q5 Source()
    {
        return source;
    }

    public void Source(Q5 value)
    {
        source = value;
    }

    /// <summary>
    /// Moves Position forward by one, then reloads Offset from the source at the new position. For
    /// example, position 4 becomes 5 and Offset becomes Source().n(5). The constructor stores the
    /// offset it is given as is, so Offset matches the source only after the first Advance.
    /// </summary>
    public void Advance()
    {
        int current = this.Position();
        this.Position(current + 1);
        this.Offset(Source().n(this.Position()));
    }

    private Q5 source;

    private int position;

    private int offset;

}

internal sealed class ForwardingView2 : Record2
{
    internal ForwardingView2(Record2 record) : base(record)
    {
    }

}

internal abstract class NameFormatter
{
    protected NameFormatter()
    {
    }

    public string Format(Chunk2 chunk)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        return builder.ToString();
    }

}
