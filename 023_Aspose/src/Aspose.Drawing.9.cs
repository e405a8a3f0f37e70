/// <summary>
/// Reads and holds several binary structures and helpers. RecordTable reads a list of ushort
/// offsets and builds one TRecord per offset, and MaxpTable checks a version and then reads a fixed
/// run of ushort fields. ByteSource2 serves typed reads from either a byte-array window or a
/// ByteBuffer. Every typed read goes through ReadBytesInto, which clamps the count to the source
/// length, and the overridable To* methods then reinterpret the bytes by block copy. ColumnBinding
/// walks the positions of an ItemRecord and offers each one to its children until one reports a
/// match, while the remaining classes hold constants, a guard check, a capped chunk builder and a
/// Complex fill routine.
/// </summary>
internal sealed class RecordTable<TRecord> : IndexReader where TRecord : BoundedCounterBase, new()
{
    /// <summary>
    /// Filled only by Read, in the order of the offset list; Count, the indexer and ToArray all
    /// read this list directly.
    /// </summary>
    private System.Collections.Generic.List<TRecord> records = new System.Collections.Generic.List<TRecord>();

    internal RecordTable(long baseOffset, long offset)
        : base(baseOffset, offset)
    { }

    public int Count()
    {
        return records.Count;
    }

    /// <summary>
    /// Indexes the list directly, so an index outside 0 to Count - 1 throws the List's
    /// ArgumentOutOfRangeException.
    /// </summary>
    public TRecord this[int index]
    {
        get
        {
            return records[index];
        }
    }

    /// <summary>
    /// List.ToArray returns a new array, so changing the result does not change the table.
    /// </summary>
    public TRecord[] ToArray()
    {
        return records.ToArray();
    }

    /// <summary>
    /// Appends and never clears, so a second call adds its records after the ones already held;
    /// each record receives fmj, its own offset and the shared reader.
    /// </summary>
    internal override void Read(DataReader reader)
    {
        reader.d(fmj);
        // The record order follows this list, and an empty list leaves the table with no records.
        System.Collections.Generic.List<ushort> offsets = IndexReader.d(reader);
        for (int i = 0; i < offsets.Count; i++)
        {
            TRecord record = new TRecord();
            record.d(fmj, offsets[i], reader);
            records.Add(record);
        }
    }

    /// <summary>
    /// Returns one entry per offset read, in order, so positions in the result line up with
    /// positions in the offset list; for example offsets [0, 12] give [null, table at 12] when
    /// allowEmpty is true, and two tables when it is false.
    /// </summary>
    internal static System.Collections.Generic.List<RecordTable<RuleTableType>> ReadTable<RuleTableType>(long baseOffset, DataReader reader, bool allowEmpty) where RuleTableType: BoundedCounterBase, new ()
    {
        System.Collections.Generic.List<RecordTable<RuleTableType>> tables = new System.Collections.Generic.List<RecordTable<RuleTableType>>();
        System.Collections.Generic.List<ushort> offsets = IndexReader.d(reader);
        for (int i = 0; i < offsets.Count; i++)
        {
            ushort offset = offsets[i];
            // Only the zero check differs between the branches; when allowEmpty is false a zero
            // offset is read like any other.
            if (allowEmpty)
            {
                if (offset == 0)
                {
                    tables.Add(null);
                }
                else
                {
                    tables.Add(IndexReader.d(new RecordTable<RuleTableType>(baseOffset, offset), reader));
                }
            }
            else
            {
                tables.Add(IndexReader.d(new RecordTable<RuleTableType>(baseOffset, offset), reader));
            }
        }
        return tables;
    }
}

internal sealed class EmptyRecord3
{
    public EmptyRecord3()
    { }
}

/// <summary>
/// Parses its byte data once, in the constructor, and rejects any data whose version is not
/// accepted or whose length does not match what the decoder consumed.
/// </summary>
internal sealed class MaxpTable : TableBase
{
    /// <summary>
    /// After construction this holds only 20480 or 65536, because any other value makes the
    /// constructor throw.
    /// </summary>
    public int Version;

    public ushort Flags;

    /// <summary>
    /// Slot1 to Slot11, slot12 and slot13 stay 0 when Version is 20480, because they are read only
    /// for 65536.
    /// </summary>
    public ushort Slot1;

    public ushort Slot2;

    public ushort Slot3;

    public ushort Slot4;

    public ushort Slot5;

    public ushort Slot6;

    public ushort Slot7;

    public ushort Slot8;

    public ushort Slot9;

    public ushort Slot10;

    public ushort Slot11;

    /// <summary>
    /// Private so that it changes only through WriteSlot12, which updates the base data first.
    /// </summary>
    private ushort slot12;

    private ushort slot13;

    public MaxpTable(byte[] data)
        : base(FourCC.B, data)
    {
        DeltaDecoder decoder = new DeltaDecoder(data);
        Version = decoder.c();
        // The message is formatted with the value found and the two accepted values.
        if (Version != 20480 && Version != 65536)
        {
            throw new System.InvalidOperationException(string.Format(ResourceCache.Lookup(596724744), Version, 20480, 65536));
        }
        // Read for both versions, right after the version.
        Flags = decoder.itk();
        if (Version == 65536)
        {
            this.Slot1 = decoder.itk();
            this.Slot2 = decoder.itk();
            this.Slot3 = decoder.itk();
            this.Slot4 = decoder.itk();
            this.Slot5 = decoder.itk();
            this.Slot6 = decoder.itk();
            this.Slot7 = decoder.itk();
            this.Slot8 = decoder.itk();
            this.Slot9 = decoder.itk();
            this.Slot10 = decoder.itk();
            // In the data slot12 and slot13 come before Slot11, so the field numbering does not
            // follow byte order, and moving these lines would shift the values.
            this.slot12 = decoder.itk();
            this.slot13 = decoder.itk();
            this.Slot11 = decoder.itk();
        }
        // Construction fails unless data.Length equals the value returned by decoder.d(); with
        // Version 20480 the data therefore ends after the version and flags.
        if (data.Length != decoder.d())
        {
            throw new System.InvalidOperationException(ResourceCache.Lookup(596725667));
        }
    }

    public ushort ReadSlot12()
    {
        return slot12;
    }

    /// <summary>
    /// Calls the base update before setting the field, so if that call throws, ReadSlot12 still
    /// returns the old value.
    /// </summary>
    public void WriteSlot12(ushort value)
    {
        this.d(26, value);
        slot12 = value;
    }

    public ushort ReadSlot13()
    {
        return slot13;
    }

    /// <summary>
    /// Follows the same order as WriteSlot12: the base update runs first, then the cached field.
    /// </summary>
    public void WriteSlot13(ushort value)
    {
        this.d(28, value);
        slot13 = value;
    }
}

[MarkerAttribute2]
internal static class Guard2
{
    /// <summary>
    /// A null context never throws; otherwise it throws CodecException with the given message
    /// whenever context.cdiFd() returns true.
    /// </summary>
    [MarkerAttribute2]
    public static void ThrowIfLocked(ContextBase2 context, string message)
    {
        if (context != null && context.cdiFd())
        {
            throw new CodecException(message);
        }
    }
}

[MarkerAttribute]
internal sealed class Defaults6
{
    /// <summary>
    /// The private constructor prevents instances, so the class holds only its static fields.
    /// </summary>
    private Defaults6()
    { }

    /// <summary>
    /// Static readonly fields are set once, when the class is first used.
    /// </summary>
    public static readonly string PrimaryLabel = ResourceCache.Lookup(596687045);

    public static readonly string FallbackLabel = ResourceCache.Lookup(596686887);

    /// <summary>
    /// Uses the same lookup key as FallbackLabel, so the two strings are equal.
    /// </summary>
    public static readonly string ErrorLabel = ResourceCache.Lookup(596686887);

    /// <summary>
    /// Static readonly rather than const, so other assemblies read the value at run time instead of
    /// copying it in when they are compiled.
    /// </summary>
    public static readonly int BufferSize = 22;

    public static readonly int RetryLimit = 3;
}

internal sealed class TransparencyChunkBuilder : ChunkDecoder
{
    /// <summary>
    /// This is an inclusive bound, so a length of exactly 256 is accepted.
    /// </summary>
    private const int MaxTransparencyLength = 256;

    public TransparencyChunkBuilder()
    { }

    public override ChunkKind ChunkType()
    {
        return ChunkKind.tRNS;
    }

    protected override ChunkWriterBase CreateChunkData(ChunkReader reader, int length)
    {
        // Rejects the length before anything is allocated; for example 257 or -1 throws
        // InvalidDataException, and 0 yields an empty chunk.
        if (length < 0 || length > MaxTransparencyLength)
        {
            throw new System.IO.InvalidDataException();
        }
        PaletteChunk chunk = new PaletteChunk();
        // The chunk gets a new array of exactly length bytes, which the reader then fills from
        // index 0 for its full length; the reader must be a ByteBuffer or the cast throws
        // InvalidCastException.
        chunk.d(new byte[length]);
        ((ByteBuffer)reader).sziFd(chunk.d(), 0, chunk.d().Length);
        return chunk;
    }
}

/// <summary>
/// Children are created on demand: both scan methods call InitializeChildren the first time they
/// run.
/// </summary>
internal abstract class ColumnBinding : Visitor2, ChannelSlot
{
    protected RecordBase Context;

    protected ChannelOptions Options;

    /// <summary>
    /// Null until InitializeChildren runs; VisitNode indexes it up to Context.GetItems().Count, so
    /// it must hold at least that many entries.
    /// </summary>
    protected ChannelSlot[] Children;

    protected abstract void InitializeChildren();

    internal ColumnBinding(RecordBase context, ChannelOptions options)
    {
        Context = context;
        this.Options = options;
    }

    /// <summary>
    /// Moves the caller's index forward by one only when VisitNode returns false; on true the index
    /// keeps whatever value VisitNode left in it. For example index 2, end 10 and record.ily() 6
    /// scan positions 2 to 5, and end is clamped only once, before the loop.
    /// </summary>
    public virtual bool ScanRange(ItemRecord record, ref int index, int end)
    {
        if (this.Children == null)
        {
            InitializeChildren();
        }
        bool changed = false;
        if (end > record.ily())
        {
            end = record.ily();
        }
        while (index < end)
        {
            if (VisitNode(record, ref index))
            {
                changed = true;
            }
            else
            {
                index++;
            }
        }
        return changed;
    }

    /// <summary>
    /// Unlike ScanRange, this calls record.ily() again on each pass, so the bound follows any
    /// change in the record made during a visit.
    /// </summary>
    public virtual bool ScanAll(ItemRecord record)
    {
        if (this.Children == null)
        {
            InitializeChildren();
        }
        int index = 0;
        bool changed = false;
        while (index < record.ily())
        {
            if (VisitNode(record, ref index))
            {
                changed = true;
            }
            else
            {
                index++;
            }
        }
        return changed;
    }

    /// <summary>
    /// Returns false at once for positions the first two checks exclude; otherwise it offers the
    /// position to the children in order and returns true as soon as one of them does.
    /// </summary>
    public virtual bool VisitNode(ItemRecord record, ref int index)
    {
        if (record.imd() != null && ((NameContext)record.imd()).d().Equals(ResourceCache.Lookup(596737693)) && (~record.d(index).mzd() & 4UL) == 0UL)
        {
            return false;
        }
        if (this.ShouldSkip(record.d(index).d(), record))
        {
            return false;
        }
        // The loop bound comes from Context.GetItems().Count, not from Children.Length.
        for (int i = 0; i < Context.GetItems().Count; i++)
        {
            if (Children[i].VisitNode(record, ref index))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Looks up the kind of the code through the record and decides by kind: eoZ and eoX skip when
    /// the matching check on Context.GetLink() is true, Ti leaves the answer to
    /// BitMath2.IsApplicable, and any other kind is never skipped.
    /// </summary>
    protected bool ShouldSkip(CharCode code, ItemRecord record)
    {
        switch (KindMapper.d(record.imc().c7iFd().ljh().iyf().jsk(code)))
        {
            case KindMapper.aeo.eoZ:
                if (Context.GetLink().v())
                {
                    return true;
                }
                break;
            case KindMapper.aeo.eoX:
                if (Context.GetLink().c())
                {
                    return true;
                }
                break;
            case KindMapper.aeo.Ti:
                return BitMath2.IsApplicable(code, record.imc().c7iFd().ljh(), Context, Context.GetLink());
            default:
                return false;
        }
        return false;
    }
}

/// <summary>
/// Works in one of two modes: a window over a byte array (data, offset and length), or a ByteBuffer
/// (buffer and length); each constructor sets up only one of the two.
/// </summary>
internal class ByteSource2 : ImageFormatBase
{
    private readonly ByteBuffer buffer;

    private readonly byte[] data;

    private readonly int offset;

    /// <summary>
    /// The number of bytes that reads may return; ReadBytesInto clamps every read to it.
    /// </summary>
    private readonly long length;

    /// <summary>
    /// A null array becomes count 0 here, so the main constructor is reached and throws
    /// ArgumentNullException.
    /// </summary>
    public ByteSource2(byte[] data)
        : this(data, 0, data != null ? data.Length : 0)
    { }

    /// <summary>
    /// The count defaults to the rest of the array; an offset past the end makes that count
    /// negative, and the main constructor rejects it.
    /// </summary>
    public ByteSource2(byte[] data,
        int offset)
            : this(data, offset, data != null ? data.Length - offset : 0)
    { }

    /// <summary>
    /// The field initializer runs for every constructor, so throwOnError starts true in both modes;
    /// it affects only the negative byte-count checks in the typed array reads.
    /// </summary>
    private bool throwOnError = true;

    public ByteSource2(byte[] data,
        int offset,
        int count)
    {
        if (data == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596809806));
        }
        if (offset < 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596810677), ResourceCache.Lookup(596810680));
        }
        // An offset equal to data.Length is allowed when count is 0; for example a 10-byte array
        // with offset 10 and count 0 gives an empty window.
        if (offset >= data.Length
            && count > 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596810633), ResourceCache.Lookup(596810748));
        }
        if (count < 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596810534), ResourceCache.Lookup(596810541));
        }
        if (offset + count > data.Length)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596810618), ResourceCache.Lookup(596810593));
        }
        this.data = data;
        this.offset = offset;
        this.length = count;
    }

    public ByteSource2(ByteBuffer source)
    {
        throwOnError = true;
        buffer = source;
        // The length is taken once, when the source is built.
        this.length = source.sziFv();
    }

    public long Length()
    {
        return length;
    }

    public bool GetThrowOnError()
    {
        return throwOnError;
    }

    public void SetThrowOnError(bool value)
    {
        throwOnError = value;
    }

    /// <summary>
    /// In array mode the stream runs from offset to the end of the array, not just to offset plus
    /// length.
    /// </summary>
    internal System.IO.Stream GetStream()
    {
        return buffer?.sziFd() ?? new System.IO.MemoryStream(data, offset, data.Length - offset);
    }

    /// <summary>
    /// Returns how many bytes were copied; the bytes of destination past that count are left as
    /// they were.
    /// </summary>
    public long ReadBytesInto(byte[] destination,
        int destinationIndex,
        long position,
        long count)
    {
        if (destination == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596810428));
        }
        long destinationLength = destination.Length;
        if (count + destinationIndex > destinationLength)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596810403), ResourceCache.Lookup(596810390));
        }
        if (position < 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596810454), ResourceCache.Lookup(596810461));
        }
        long sourceIndex = position + this.offset;
        long end = position + count;
        // Clamps the copy to the readable length; for example length 100, position 90 and count 20
        // give end 110 and 10 bytes, while position 120 and count 5 give max(0, 5 - 25) = 0.
        long available = System.Math.Max(0, count - System.Math.Max(0, end - this.length));
        if (this.data != null)
        {
            // Locks on the array itself, so copies from sources that share the array run one at a
            // time.
            lock (this.data)
            {
                System.Array.Copy(this.data, sourceIndex, destination, destinationIndex, available);
            }
        }
        else
        {
            // Under the buffer's lock object it saves the value from buffer.sziFd(), reads at
            // position, then passes the saved value back, so other users of the buffer keep their
            // state; a short read throws ArgumentOutOfRangeException.
            lock (buffer.XziFOpA56jOExLI92y0cACAWmu0T5M4())
            {
                long previousPosition = buffer.sziFd();
                buffer.sziFd(position, SeekMode.vSQ);
                long read = buffer.sziFd(destination, destinationIndex, (int)available);
                buffer.sziFd(previousPosition);
                if (read != available)
                {
                    throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596810270), ResourceCache.Lookup(596808209) + available + string.Empty + ResourceCache.Lookup(596718191));
                }
            }
        }
        return available;
    }

    /// <summary>
    /// Allocates the full count even when fewer bytes are available, so the tail past the source
    /// end stays zero; a negative count makes the allocation throw OverflowException.
    /// </summary>
    public byte[] ReadBytes(long position,
        long count)
    {
        byte[] bytes = new byte[count];
        this.ReadBytesInto(bytes, 0, position, count);
        return bytes;
    }

    /// <summary>
    /// Returns 0 when the array read yields null or does not hold exactly one value; the other
    /// single-value readers follow the same pattern, and the pair readers return null instead.
    /// </summary>
    public double ReadDouble(long position)
    {
        double[] values = ReadDoubles(position, 1);
        double value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }
        return value;
    }

    /// <summary>
    /// A negative count gives a negative byte count, which throws when throwOnError is true and
    /// otherwise returns null; for example count 3 reads 24 bytes.
    /// </summary>
    public double[] ReadDoubles(long position, long count)
    {
        double[] values = null;
        long byteCount = count * 8;
        if (byteCount < 0)
        {
            if (throwOnError)
            {
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596810245), ResourceCache.Lookup(596810248) + count + ResourceCache.Lookup(596810322) + byteCount);
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(position, byteCount);
            if (bytes != null)
            {
                values = ToDoubles(bytes);
            }
        }
        return values;
    }

    /// <summary>
    /// Reads 4 bytes through ReadSingles and uses the same fallback to 0.
    /// </summary>
    public float ReadSingle(long position)
    {
        float[] values = ReadSingles(position, 1);
        float value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }
        return value;
    }

    public float[] ReadSingles(long position, long count)
    {
        float[] values = null;
        long byteCount = count * 4;
        if (byteCount < 0)
        {
            if (throwOnError)
            {
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596810328), ResourceCache.Lookup(596810248) + count + ResourceCache.Lookup(596810319) + byteCount);
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(position, byteCount);
            if (bytes != null)
            {
                values = ToSingles(bytes);
            }
        }
        return values;
    }

    public UIntPair2 ReadUIntPair(long position)
    {
        UIntPair2[] values = ReadUIntPairs(position, 1);
        UIntPair2 value = null;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }
        return value;
    }

    public Rational ReadIntPair(long position)
    {
        Rational[] values = ReadIntPairs(position, 1);
        Rational value = null;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }
        return value;
    }

    /// <summary>
    /// Each pair takes two adjacent uint values: count 2 reads 16 bytes into values[0..3], which
    /// become (v0, v1) and (v2, v3).
    /// </summary>
    public UIntPair2[] ReadUIntPairs(long position, long count)
    {
        UIntPair2[] pairs = null;
        long byteCount = count * 8;
        if (byteCount < 0)
        {
            if (throwOnError)
            {
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596811189), ResourceCache.Lookup(596810248) + count + ResourceCache.Lookup(596810322) + byteCount);
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(position, byteCount);
            if (bytes != null)
            {
                uint[] values = ToUInt32s(bytes);
                pairs = new UIntPair2[count];
                for (int i = 0; i < count; i++)
                {
                    pairs[i] = new UIntPair2(values[i * 2], values[(i * 2) + 1]);
                }
            }
        }
        return pairs;
    }

    /// <summary>
    /// Same layout as ReadUIntPairs, but with signed values placed into Rational.
    /// </summary>
    public Rational[] ReadIntPairs(long position, long count)
    {
        Rational[] pairs = null;
        long byteCount = count * 8;
        if (byteCount < 0)
        {
            if (throwOnError)
            {
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596811192), ResourceCache.Lookup(596810248) + count + ResourceCache.Lookup(596810322) + byteCount);
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(position, byteCount);
            if (bytes != null)
            {
                int[] values = ToInt32s(bytes);
                pairs = new Rational[count];
                for (int i = 0; i < count; i++)
                {
                    pairs[i] = new Rational(values[i * 2], values[(i * 2) + 1]);
                }
            }
        }
        return pairs;
    }

    public sbyte ReadSByte(long position)
    {
        sbyte[] values = ReadSBytes(position, 1);
        sbyte value = (sbyte)0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }
        return value;
    }

    /// <summary>
    /// The byte count equals the element count, and no negative check is made here; the copy is
    /// split at int.MaxValue because the block copy takes an int length.
    /// </summary>
    public sbyte[] ReadSBytes(long position, long count)
    {
        sbyte[] values = null;
        byte[] bytes = this.ReadBytes(position, count);
        if (bytes != null)
        {
            values = new sbyte[count];
            if (count <= 2147483647L)
            {
                System.Buffer.BlockCopy(bytes, 0, values, 0, (int)count);
            }
            else
            {
                System.Buffer.BlockCopy(bytes, 0, values, 0, int.MaxValue);
                long index;
                uint copied;
                var remaining = count - 2147483647;
                for (index = 2147483647, copied = 0; copied < remaining; copied++)
                {
                    values[index] = (sbyte)bytes[index];
                    index++;
                }
            }
        }
        return values;
    }

    public int ReadInt32(long position)
    {
        int[] values = ReadInt32s(position, 1);
        int value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }
        return value;
    }

    /// <summary>
    /// count * 4 bytes are read; for example count 5 reads 20 bytes.
    /// </summary>
    public int[] ReadInt32s(long position, long count)
    {
        int[] values = null;
        long byteCount = count * 4;
        if (byteCount < 0)
        {
            if (throwOnError)
            {
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596811183), ResourceCache.Lookup(596810248) + count + ResourceCache.Lookup(596810319) + byteCount);
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(position, byteCount);
            if (bytes != null)
            {
                values = ToInt32s(bytes);
            }
        }
        return values;
    }

    public short ReadInt16(long position)
    {
        short[] values = ReadInt16s(position, 1);
        short value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }
        return value;
    }

    /// <summary>
    /// count * 2 bytes are read, and the negative check works as in the other typed readers.
    /// </summary>
    public short[] ReadInt16s(long position, long count)
    {
        short[] values = null;
        long byteCount = count * 2;
        if (byteCount < 0)
        {
            if (throwOnError)
            {
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596811154), ResourceCache.Lookup(596810248) + count + ResourceCache.Lookup(596811161) + byteCount);
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(position, byteCount);
            if (bytes != null)
            {
                values = ToInt16s(bytes);
            }
        }
        return values;
    }

    public uint ReadUInt32(long position)
    {
        uint[] values = ReadUInt32s(position, 1);
        uint value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }
        return value;
    }

    public uint[] ReadUInt32s(long position, long count)
    {
        uint[] values = null;
        long byteCount = count * 4;
        if (byteCount < 0)
        {
            if (throwOnError)
            {
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596811151), ResourceCache.Lookup(596810248) + count + ResourceCache.Lookup(596810319) + byteCount);
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(position, byteCount);
            if (bytes != null)
            {
                values = ToUInt32s(bytes);
            }
        }
        return values;
    }

    public ushort ReadUInt16(long position)
    {
        ushort[] values = ReadUInt16s(position, 1);
        ushort value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }
        return value;
    }

    public ushort[] ReadUInt16s(long position, long count)
    {
        ushort[] values = null;
        long byteCount = count * 2;
        if (byteCount < 0)
        {
            if (throwOnError)
            {
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596811250), ResourceCache.Lookup(596810248) + count + ResourceCache.Lookup(596811161) + byteCount);
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(position, byteCount);
            if (bytes != null)
            {
                values = ToUInt16s(bytes);
            }
        }
        return values;
    }

    /// <summary>
    /// Written with an early return, but gives the same result as the other single-value readers.
    /// </summary>
    public long ReadInt64(long position)
    {
        long[] values = ReadInt64s(position, 1);
        if (values == null || values.Length != 1)
        {
            return 0;
        }
        return values[0];
    }

    public long[] ReadInt64s(long position, long count)
    {
        long[] values = null;
        long byteCount = count * 8;
        if (byteCount < 0)
        {
            if (throwOnError)
            {
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596811257), ResourceCache.Lookup(596810248) + count + ResourceCache.Lookup(596810322) + byteCount);
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(position, byteCount);
            if (bytes != null)
            {
                values = ToInt64s(bytes);
            }
        }
        return values;
    }

    public ulong ReadUInt64(long position)
    {
        ulong[] values = ReadUInt64s(position, 1);
        if (values == null || values.Length != 1)
        {
            return 0;
        }
        return values[0];
    }

    public ulong[] ReadUInt64s(long position, long count)
    {
        ulong[] values = null;
        long byteCount = count * 8;
        if (byteCount < 0)
        {
            if (throwOnError)
            {
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596811244), ResourceCache.Lookup(596810248) + count + ResourceCache.Lookup(596810322) + byteCount);
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(position, byteCount);
            if (bytes != null)
            {
                values = ToUInt64s(bytes);
            }
        }
        return values;
    }

    /// <summary>
    /// Array mode wraps the bytes from offset + position up to length in a MemoryStream, so a
    /// position past length gives a negative count and MemoryStream throws; buffer mode hands
    /// buffer.sziFd() and position to a new ByteBuffer.
    /// </summary>
    public ByteBuffer Slice(long position)
    {
        ByteBuffer slice;
        if (this.data != null)
        {
            int count = (int)(length - position);
            slice = new ByteBuffer(new System.IO.MemoryStream(this.data, offset + (int)position, count), true);
        }
        else
        {
            slice = new ByteBuffer(buffer.sziFd(), position, false);
        }
        slice.sziFv();
        return slice;
    }

    /// <summary>
    /// Static and always reads the first two bytes of the source under its lock object; unlike
    /// ReadBytesInto it does not restore anything afterwards.
    /// </summary>
    internal static ByteOrder ReadByteOrder(ByteBuffer source)
    {
        byte[] marker = new byte[2];
        lock (source.XziFOpA56jOExLI92y0cACAWmu0T5M4())
        {
            source.sziFd(0, SeekMode.vSQ);
            source.sziFd(marker);
        }
        // BitConverter.ToInt16 uses the machine's byte order, and the cast through ushort keeps
        // all 16 bits for the enum value.
        return (ByteOrder)(ushort)System.BitConverter.ToInt16(marker, 0);
    }

    /// <summary>
    /// Encoding.ASCII turns bytes above 127 into '?', and zero bytes left by a short read become
    /// NUL characters.
    /// </summary>
    internal string ReadAsciiString(long position,
        long count)
    {
        byte[] bytes = this.ReadBytes(position, count);
        return System.Text.Encoding.ASCII.GetString(bytes);
    }

    /// <summary>
    /// Reads from position to the end of the readable length.
    /// </summary>
    internal string ReadRemainingAscii(long position)
    {
        return ReadAsciiString(position, length - position);
    }

    /// <summary>
    /// Widening the unsigned value to long keeps offsets above int.MaxValue positive; the three
    /// offset readers are virtual so subclasses can change how offsets are read.
    /// </summary>
    internal virtual long ReadOffset32(long position)
    {
        return ReadUInt32(position);
    }

    internal virtual long ReadOffset16(long position)
    {
        return ReadUInt16(position);
    }

    internal virtual long ReadOffsetAlt(long position)
    {
        return ReadUInt32(position);
    }

    /// <summary>
    /// Buffer.BlockCopy copies bytes in machine order without swapping them; the readers here
    /// always pass a multiple of 8, since a remainder would make the copy larger than the target
    /// and throw.
    /// </summary>
    protected virtual double[] ToDoubles(byte[] bytes)
    {
        double[] values = new double[bytes.Length / 8];
        System.Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
        return values;
    }

    protected virtual float[] ToSingles(byte[] bytes)
    {
        float[] values = new float[bytes.Length / 4];
        System.Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
        return values;
    }

    protected virtual int[] ToInt32s(byte[] bytes)
    {
        int[] values = new int[bytes.Length / 4];
        System.Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
        return values;
    }

    protected virtual short[] ToInt16s(byte[] bytes)
    {
        short[] values = new short[bytes.Length / 2];
        System.Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
        return values;
    }

    protected virtual uint[] ToUInt32s(byte[] bytes)
    {
        uint[] values = new uint[bytes.Length / 4];
        System.Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
        return values;
    }

    protected virtual ushort[] ToUInt16s(byte[] bytes)
    {
        ushort[] values = new ushort[bytes.Length / 2];
        System.Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
        return values;
    }

    protected virtual long[] ToInt64s(byte[] bytes)
    {
        long[] values = new long[bytes.Length / 8];
        System.Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
        return values;
    }

    protected virtual ulong[] ToUInt64s(byte[] bytes)
    {
        ulong[] values = new ulong[bytes.Length / 8];
        System.Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
        return values;
    }
}

/// <summary>
/// FillFrom writes the Complex array from this.d with values converted from a list of longs.
/// </summary>
internal sealed class SortedArrayAdapter : BufferBase, SampleWriter, IBufferControl
{
    public SortedArrayAdapter(Complex[] values)
        : base(values)
    { }

    public void FillFrom(System.Collections.Generic.IList<long> source,
        int start)
    {
        // A start beyond source.Count gives a negative count and nothing is written; for example
        // 10 values, start 4 and an 8-entry array write 6 entries and leave the last 2 unchanged.
        int count = System.Math.Min(source.Count - start, this.d.Length);
        Complex[] target = this.d;
        // A long[] is indexed directly instead of through the IList indexer; both loops write the
        // same values.
        if (source is long[])
        {
            long[] array = (long[])source;
            for (int i = 0; i < count; i++)
            {
                target[i] = ItemFactory2.d(array[i + start]);
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                target[i] = ItemFactory2.d(source[i + start]);
            }
        }
    }
}
