/*
 * Collects independent helpers for binary image and table formats. The table path has two entry
 * points: ResourceTableWriter.BuildEntries collects entries from a source object, or
 * StreamDocumentReader.ReadEntries parses them from an existing stream. Either way the result is a
 * SortedDictionary keyed by tag, which WriteTable serializes as a header, a directory and data
 * blocks in memory, then patches a checksum adjustment into one entry before copying everything to
 * the output. The remaining types share no state with that path or with each other: a tagged
 * payload record, a region enumerator, a spinning reader/writer lock, a format-probing loader
 * factory, PSD layer helpers, a bitmap header, an XMP packet base and a GIF-to-PSD animation
 * importer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD.FileFormats.Psd;

/// <summary>
/// Holds a one-byte kind and an optional payload and writes them as a small record. The setters
/// flag close-on-save only when the new value differs. For the byte array that test compares
/// references, so changing the contents of the same array sets no flag.
/// </summary>
internal sealed class PayloadRecord : SaveableImageBase
{
    private byte kind;
    private byte[] payloadBytes;

    public PayloadRecord()
    {
    }

    public PayloadRecord(byte kind, byte[] payloadBytes)
    {
        this.kind = kind;
        this.payloadBytes = payloadBytes;
    }

    public byte Kind()
    {
        return this.kind;
    }

    public void Kind(byte value)
    {
        if (this.kind != value)
        {
            this.kind = value;
            this.SetCloseOnSave(true);
        }
    }

    public byte[] PayloadBytes()
    {
        return this.payloadBytes;
    }

    public void PayloadBytes(byte[] value)
    {
        if (this.payloadBytes != value)
        {
            this.payloadBytes = value;
            this.SetCloseOnSave(true);
        }
    }

    public override void Save(System.IO.Stream stream)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109621699));
        }

        // Every record starts with the byte 33 and then the kind byte, whatever the payload holds.
        stream.WriteByte((byte)33);
        stream.WriteByte(kind);
        // A null payload becomes one zero byte. A non-null payload, even an empty array, goes to
        // the serializer from CompressionFactory.hrx(0), which chooses its own encoding.
        if (payloadBytes != null)
        {
            IStreamSerializer serializer = CompressionFactory.hrx(0);
            serializer.WriteBytes(payloadBytes, stream);
        }
        else
        {
            stream.WriteByte(0);
        }
    }
}

internal sealed partial class ItemExpanderSource : TokenNavigator {
    internal string sourceName;

    public ItemExpanderSource(string sourceName) {
        this.sourceName = sourceName;
    }

    /// <summary>
    /// Returns an iterator object instead of a finished sequence. It is built with -2 and given
    /// this source and the incoming items. Item and flags are not passed on, and nothing is
    /// enumerated until the caller iterates.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<EnumerationItem> Expand(EnumerationItem item, System.Collections.Generic.IEnumerable<EnumerationItem> items, FlagHolder flags) {
        coz iterator = new coz(-2);
        iterator.vxy = this;
        iterator.vxx = items;
        return iterator;
    }
}

internal sealed partial class StreamDocumentReader : ResourceTableWriter {
    protected ByteSourceBase source2;
    private long streamLength;

    public StreamDocumentReader(ByteSourceBase source, System.IO.Stream stream) {
        source2 = source;
        this.input = stream;
    }

    public override void GetPosition() {
        RecordHeader3 header;
        var entries = ReadEntries(out header);
        // The callback delegate is created on first use and cached in the static
        // SharedHandlers.Handler, so later calls reuse the same instance.
        WriteTable(entries, SharedHandlers.Handler ?? (SharedHandlers.Handler = new ResourceTableWriter.EntrySizeCallback(SharedHandlers.Instance.vyj)), header.GetChecksum(), this.input);
    }

    /// <summary>
    /// Holds the length recorded by the last ReadEntries call that got past the emptiness check; it
    /// stays 0 before that.
    /// </summary>
    public long StreamLength()
    {
        return this.streamLength;
    }

    protected System.Collections.Generic.SortedDictionary<string, ResourceTableWriter.TableEntry> ReadEntries(out RecordHeader3 header)
    {
        var stream = source2.lbd();
        // The parse seeks back to the start, so a stream that cannot both read and seek is
        // rejected before anything is read.
        if (!stream.CanRead || !stream.CanSeek)
        {
            throw new ExportException(StringTable.DecodeString(2109585813));
        }

        // An empty stream is refused here, so streamLength is only ever set to a positive value.
        if (stream.Length == 0)
        {
            throw new ExportException(StringTable.DecodeString(2109585852));
        }

        streamLength = stream.Length;

        // Every exception raised inside this block is replaced by one generic ExportException,
        // including the ExportExceptions thrown by the switch. A bad signature, a refused checksum
        // and a read failure all reach the caller as the same error.
        try
        {
            // Rewinds so the signature is read from offset 0 even when the stream was left
            // elsewhere; the reader is then built on the same source2.
            stream.Seek(0, SeekOrigin.Begin);

            using (BigEndianReader2 reader = new BigEndianReader2(source2))
            {
                uint signature = reader.ReadUInt32();
                // The first four-byte value picks the parser. One value goes through
                // SizedBlockInfo and SortedTableReader, a second through DictionaryReader, and any
                // other value is rejected with the value in the message.
                switch (signature)
                {
                    case 2001684018u:
                        SizedBlockInfo info = new SizedBlockInfo();
                        info.SetSequence(signature);
                        gea.akcb(reader, info);
                        // Even with the first signature, a header whose checksum field equals this
                        // value is refused.
                        if (info.GetChecksum() == 1953784678u)
                        {
                            throw new ExportException(StringTable.DecodeString(2109585837));
                        }

                        SortedTableReader tableReader = new SortedTableReader(reader, info);
                        header = info;
                        return tableReader.ReadEntries();

                    case 2001684038u:
                        DictionaryReader dictionaryReader = new DictionaryReader(reader, signature);
                        var entries = dictionaryReader.ReadTable();
                        header = dictionaryReader.arjd();
                        return entries;

                    default:
                        throw new ExportException(string.Format(StringTable.DecodeString(2109585667), signature));
                }
            }
        }
        catch (Exception)
        {
            throw new ExportException(StringTable.DecodeString(2109585708));
        }
    }

    protected void ReadSection(BigEndianReader2 reader, uint signature, System.Collections.Generic.SortedDictionary<string, ResourceTableWriter.TableEntry> entries)
    {
    }

    protected void ReadTrailer(BigEndianReader2 reader, uint signature, System.Collections.Generic.SortedDictionary<string, ResourceTableWriter.TableEntry> entries)
    {
    }

    [System.Serializable]
    private sealed partial class SharedHandlers
    {
        /// <summary>
        /// Cache for the size callback used by GetPosition; it is null until the first call fills
        /// it.
        /// </summary>
        public static ResourceTableWriter.EntrySizeCallback Handler;
        public static readonly SharedHandlers Instance = new SharedHandlers();

        public SharedHandlers()
        {
        }
    }
}

/// <summary>
/// Walks a rectangular region of a list in chunks, acting as both the enumerable and its own
/// enumerator. The work is done by a chunk reader chosen from the list's concrete type, which
/// publishes each region back through SetCurrent.
/// </summary>
internal sealed class RectangleSubsetEnumerator<T0> : System.Collections.Generic.IEnumerable<SourceRegion<T0>>, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<SourceRegion<T0>>, System.IDisposable, System.Collections.IEnumerable {
    public readonly Aspose.PSD.Rectangle Bounds;
    public readonly long StartIndex;
    public readonly long Count;
    public readonly bool isReversed;
    public readonly bool isLooped;
    public readonly bool isFullRange;
    private readonly ddh<T0> chunkReader;
    private SourceRegion<T0> current;

    public RectangleSubsetEnumerator(System.Collections.Generic.IList<T0> items, Aspose.PSD.Rectangle bounds, long startIndex, long count, bool reversed, bool looped)
    {
        this.Bounds = bounds;
        this.StartIndex = startIndex;
        this.Count = count;
        this.isReversed = reversed;
        this.isLooped = looped;
        // The span counts as full only when it starts at 0 and covers exactly items.Count
        // elements. For 100 items, a start of 0 and a count of 100 is full; a start of 1 and a
        // count of 99 is not.
        this.isFullRange = startIndex == 0 && count == items.Count;

        // Plain arrays always use ArrayChunkReader. A ResizableBuffer uses dqr for a full span and
        // ArrayPixelBuffer otherwise. Any other IList type throws NotSupportedException naming its
        // type.
        if (items is T0[])
            this.chunkReader = new ArrayChunkReader<T0>((T0[])items, this);
        else if (items is ResizableBuffer<T0>)
            this.chunkReader = !this.isFullRange ? (ddh<T0>)new ArrayPixelBuffer<T0>((ResizableBuffer<T0>)items, this) : (ddh<T0>)new dqr<T0>((ResizableBuffer<T0>)items, this);
        else
            throw new NotSupportedException(string.Format(StringTable.DecodeString(2109670895), (object)items.GetType()));
    }

    object System.Collections.IEnumerator.Current => (object)this.Current;

    public SourceRegion<T0> Current => this.current;

    /// <summary>
    /// Called by the chunk reader, which received this instance in its constructor, to set the
    /// region that Current returns after MoveNext.
    /// </summary>
    public void SetCurrent(SourceRegion<T0> region)
    {
        this.current = region;
    }

    /// <summary>
    /// Returns this same object, so every enumeration of one instance shares one position. A second
    /// foreach continues where the first stopped unless Reset is called.
    /// </summary>
    public IEnumerator<SourceRegion<T0>> GetEnumerator() => (IEnumerator<SourceRegion<T0>>)this;

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => (System.Collections.IEnumerator)this;

    /// <summary>
    /// MoveNext, Reset and Dispose all forward to the chunk reader, which owns the iteration state.
    /// </summary>
    public bool MoveNext()
    {
        return this.chunkReader.MoveNextChunk();
    }

    public void Reset()
    {
        this.chunkReader.ResetChunk();
    }

    public void Dispose()
    {
        this.chunkReader.Dispose();
    }
}

/// <summary>
/// Reports the sBIT chunk kind but reads nothing: ReadChunk returns null for any stream and length.
/// </summary>
internal sealed class DefaultFactory2 : PngChunk {
    public DefaultFactory2() {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ChunkKind GetChunkType() {
        return ChunkKind.sBIT;
    }

    protected override ChunkBase ReadChunk(BigEndianStream stream, int length) {
        return null;
    }
}

internal partial class ResourceTableWriter : ContentHandlerFactory, IPhaseHandler
{
    /// <summary>
    /// Set through SetOptions and passed to BuildEntries and both container writers. Only the value
    /// 0 adds the three extra entries and the named blocks.
    /// </summary>
    private LayerBase.ColorModeKind colorModeKind;
    /// <summary>
    /// Output position captured by Begin so that End can compute how many bytes were written.
    /// </summary>
    private long startPosition;

    public ResourceTableWriter() {
    }

    public override void GetPosition() {
        this.WriteResources(this.input);
    }

    /// <summary>
    /// Wraps WriteTable between Begin and End, so the inherited position becomes the number of
    /// bytes this table added to the output. The version word passed is 65536.
    /// </summary>
    private void WriteResources(System.IO.Stream output)
    {
        // The context carries the source so that its vza method can act as the size callback for
        // the patched entry.
        ResourceTableWriter.WriterContext context = new ResourceTableWriter.WriterContext();
        context.source = (FontFile)this.source;
        Begin(null);
        var entries = BuildEntries(context.source, colorModeKind);

        WriteTable(entries, new EntrySizeCallback(context.vza), 65536, output);
        End(null);
    }

    public void SetOptions(LayerBase.ColorModeKind value)
    {
        colorModeKind = value;
    }

    /// <summary>
    /// Builds the whole table in a MemoryStream first, because the checksum adjustment inside one
    /// entry can only be computed once every byte is known. Only then is the buffer copied to
    /// output.
    /// </summary>
    protected void WriteTable(System.Collections.Generic.SortedDictionary<string, TableEntry> entries, EntrySizeCallback entrySize, uint version, System.IO.Stream output)
    {
        System.IO.MemoryStream buffer = new System.IO.MemoryStream();
        BigEndianWriter writer = new BigEndianWriter((System.IO.Stream)buffer, false);
        try
        {
            // The first data block follows a 12-byte header and a 16-byte directory record per
            // entry. With 10 entries it starts at 16 * 10 + 12 = 172.
            uint dataOffset = (uint)(16 * entries.Count + 12);
            ColumnSet tableHeader = FontUtilities.CreateTableEntry(entries.Count, version);
            writer.yhf(tableHeader.zdu());
            writer.yhe((ushort)entries.Count);
            writer.yhe(tableHeader.zdv());
            writer.yhe(tableHeader.zdw());
            writer.yhe(tableHeader.zdx());
            // Keys are recorded in the dictionary's ordinal order, so the data pass writes blocks
            // in the same order as the directory records and each running offset matches its
            // block.
            System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>(entries.Keys.Count);
            // Each directory record holds the padded tag, entry.Offset, the running data offset
            // and entry.Size. The running offset grows by the real Data length, not by Size. With
            // data lengths 20 and 36 after a 172-byte directory, the records point at 172 and 192.
            foreach (string key in entries.Keys)
            {
                ResourceTableWriter.TableEntry entry = entries[key];
                string tag = PadTag(entry.Key);
                writer.yhe(tag);
                writer.yhf(entry.Offset);
                writer.yhf(dataOffset);
                writer.yhf(entry.Size);
                dataOffset += (uint)entry.Data.Length;
                keys.Add(key);
            }

            // 0 means no entry needs patching; a real patch position can never be 0 because the
            // header comes first.
            long adjustmentPosition = 0;
            foreach (string key in keys)
            {
                ResourceTableWriter.TableEntry entry = entries[key];
                // Keys are unique, so at most one entry matches. Its patch position is the
                // writer's position before its data plus the offset the callback returns for it.
                if (entry.Key == ImageMetadataState.lqt())
                {
                    adjustmentPosition = writer.ashu() + entrySize(entry);
                }

                writer.yhe(entry.Data);
            }

            // MemoryStream.ToArray still returns the contents after Close, so the buffer can be
            // closed before it is copied.
            buffer.Close();
            byte[] bytes = buffer.ToArray();

            if (adjustmentPosition != 0)
            {
                // The four target bytes are zeroed before the checksum is taken, so an old value
                // in the entry cannot affect the result.
                for (int index = 0; index < 4; index++)
                {
                    bytes[adjustmentPosition + index] = 0;
                }

                // The stored word is the constant minus the checksum of the whole buffer, computed
                // while that word is zero.
                uint adjustment = (uint)2981146554 - LazyBlock.ComputeChecksum(bytes);

                using (System.IO.MemoryStream patchStream = new System.IO.MemoryStream(bytes))
                {
                    patchStream.Position = adjustmentPosition;
                    using (BigEndianWriter patchWriter = new BigEndianWriter(patchStream, false))
                    {
                        patchWriter.yhe(adjustment);
                    }

                    patchStream.Close();
                }
            }

            // The output receives the table in one write, after any patching.
            output.Write(bytes, 0, bytes.Length);
        }
        finally
        {
            // Disposing the writer in finally runs even when building or patching throws; in that
            // case nothing is written to output.
            writer.Dispose();
        }
    }

    /// <summary>
    /// Collects one entry per block that is present on the source. The optional blocks are loaded
    /// from their offset when needed and listed only if they hold data. Option 0 adds three more
    /// entries and every named block.
    /// </summary>
    protected System.Collections.Generic.SortedDictionary<string, ResourceTableWriter.TableEntry> BuildEntries(FontFile font, LayerBase.ColorModeKind options)
    {
        // The ordinal comparer sorts tags by UTF-16 code unit, so "Zz" comes before "aa". That
        // order becomes the directory order in WriteTable.
        System.Collections.Generic.SortedDictionary<string, ResourceTableWriter.TableEntry> entries = new System.Collections.Generic.SortedDictionary<string, ResourceTableWriter.TableEntry>(new OrdinalKeyComparer());

        // An optional block with a nonzero offset is loaded first. It is listed only when its data
        // is non-null and non-empty, so a block with no bytes leaves no directory record.
        if (font.mhh().arqr() != null)
        {
            if (font.mhh().arqr().GetOffset() != 0)
            {
                font.mhh().arqr().EnsureLoaded();
            }

            if (font.mhh().arqr().data != null && font.mhh().arqr().data.Length != 0)
            {
                AddEntry(entries, ShortDataBlock.DefaultName(), font.mhh().arqr());
            }
        }

        if (font.mhh().arqs() != null)
        {
            if (font.mhh().arqs().GetOffset() != 0)
            {
                font.mhh().arqs().EnsureLoaded();
            }

            if (font.mhh().arqs().tableData != null && font.mhh().arqs().tableData.Length != 0)
            {
                AddEntry(entries, CompressedTable.TableTag(), font.mhh().arqs());
            }
        }

        // AddEntry skips null blocks. A tag already present makes SortedDictionary.Add throw
        // ArgumentException.
        AddEntry(entries, LzwCodec.vlt(), font.mhh().arqk());
        AddEntry(entries, ImageMetadataState.lqt(), font.mhh().arqg());
        AddEntry(entries, RangeStatistics.GetDisplayName(), font.mhh().arqm());
        AddEntry(entries, PairTable2.GetTableTag(), font.mhh().arqn());
        AddEntry(entries, GlyphOffsetTable.GetTableName(), font.mhh().arqj());
        AddEntry(entries, CodingStyle.tuy(), font.mhh().arqi());

        if (font.mhh().arqt() != null)
        {
            if (font.mhh().arqt().GetOffset() != 0)
            {
                font.mhh().arqt().EnsureLoaded();
            }

            if (font.mhh().arqt().CompressedData != null && font.mhh().arqt().CompressedData.Length != 0)
            {
                AddEntry(entries, CompressedDataBlock.GetFormatName(), font.mhh().arqt());
            }
        }

        AddEntry(entries, NameTable.adxy(), font.mhh().arqh());
        AddEntry(entries, ResourceBlockStore.GetDefaultName(), font.mhh().arql());
        AddEntry(entries, GlyphNameTable.GetTableTag(), font.mhh().arqo());
        AddEntry(entries, FontWriter.pju(), font.mhh().arqu());

        if (options == 0)
        {
            AddEntry(entries, ColorSpace3.gqj(), font.mhh().arqd());
            AddEntry(entries, ImageHeader.two(), font.mhh().arqc());
            AddEntry(entries, TileContext.GetRegistryKey(), font.mhh().uhr());
        }

        AddEntry(entries, GlyphTexture.GetClassName(), font.mhh().arqq());
        AddEntry(entries, PairAdjustmentTable.GetTableName(), font.mhh().arqp());
        AddEntry(entries, ImageGeometry.zmy(), font.mhh().arqv());
        AddEntry(entries, ChannelMap.pte(), font.mhh().arqw());
        AddEntry(entries, VersionedDataBlock.GetDescription(), font.mhh().arqx());

        if (options == 0)
        {
            // Named blocks go straight into the dictionary under their own names, so a name equal
            // to an existing tag throws ArgumentException. Padding to four characters happens only
            // later, when the directory is written.
            foreach (NamedBlock block in font.mhh().arqy())
            {
                ResourceTableWriter.TableEntry entry = new ResourceTableWriter.TableEntry();

                entry.Key = block.GetName();
                block.ReadData(out entry.Data, out entry.Size, out entry.Offset);

                entries.Add(entry.Key, entry);
            }
        }

        return entries;
    }

    internal void RunLegacyWriter()
    {
        // Both writers get the source through "as", so a source of another type reaches them as
        // null.
        FontUtilities.ExportFont(this.source as FontFile, this.input, colorModeKind, this);
    }

    internal void Run()
    {
        LayerInfoWriter infoWriter = new LayerInfoWriter(this.source as FontFile, this.input, colorModeKind, this);
        infoWriter.WriteContainer();
    }

    /// <summary>
    /// Fills an entry from the block's ReadData, which supplies Data, Size and Offset, and adds it
    /// under the given tag. A null block adds nothing.
    /// </summary>
    private void AddEntry(System.Collections.Generic.SortedDictionary<string, ResourceTableWriter.TableEntry> entries, string key, LazyBlock block)
    {
        if (block != null)
        {
            ResourceTableWriter.TableEntry entry = new ResourceTableWriter.TableEntry();
            entry.Key = key;
            block.ReadData(out entry.Data, out entry.Size, out entry.Offset);
            entries.Add(key, entry);
        }
    }

    /// <summary>
    /// Pads short tags on the right with spaces, so "ab" becomes "ab  ". A tag longer than four
    /// characters gives a negative count, and the string constructor throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private string PadTag(string tag)
    {
        string value = tag;
        if (value.Length == 4)
        {
            return value;
        }

        string padding = new string(' ', 4 - value.Length);
        return value + padding;
    }

    public void Begin(gje phase)
    {
        startPosition = this.input.Position;
    }

    /// <summary>
    /// Must follow Begin on the same stream; it sets position to the bytes written between the two
    /// calls. The phase argument is ignored by both.
    /// </summary>
    public void End(gje phase)
    {
        this.position = this.input.Position - startPosition;
    }

    private sealed partial class WriterContext
    {
        public FontFile source;

        public WriterContext()
        {
        }
    }

    private sealed class OrdinalKeyComparer : System.Collections.Generic.IComparer<string>
    {
        public OrdinalKeyComparer()
        {
        }

        public int Compare(string left, string right)
        {
            return string.CompareOrdinal(left, right);
        }
    }

    /// <summary>
    /// One table record. Data is what gets written and decides the layout, while Offset and Size
    /// are copied into the directory as given.
    /// </summary>
    internal sealed class TableEntry
    {
        public string Key;
        public byte[] Data;
        public uint Offset;
        public uint Size;

        public TableEntry()
        {
            Offset = 0;
            Size = 0;
            Data = null;
            Key = null;
        }
    }

    /// <summary>
    /// Returns the offset, within an entry's data, at which WriteTable stores the checksum
    /// adjustment.
    /// </summary>
    internal delegate long EntrySizeCallback(ResourceTableWriter.TableEntry entry);
}

/// <summary>
/// Lets many readers or one writer in at a time. state is 0 when free, 1 while readers hold it and
/// 2 while a writer holds or waits for it, and readerCount counts readers who are inside or trying
/// to enter.
/// </summary>
internal sealed class SpinReaderWriterLock
{
    /// <summary>
    /// Serializes writers. Mutex is owned by a thread, so ExitWrite must run on the thread that
    /// called EnterWrite.
    /// </summary>
    private readonly System.Threading.Mutex writerMutex = new System.Threading.Mutex();
    private int readerCount;
    private int state;

    public SpinReaderWriterLock()
    {
    }

    /// <summary>
    /// A reader announces itself by incrementing readerCount before looking at state. This is what
    /// keeps a writer that is waiting for readerCount to reach 0 from proceeding.
    /// </summary>
    public void EnterRead()
    {
        var spinner = new System.Threading.SpinWait();
        System.Threading.Interlocked.Increment(ref readerCount);
        // The compare-exchange moves state from 0 to 1. If state is already 1 it returns 1 and the
        // reader is in. If a writer set 2, the reader withdraws its count, spins, announces itself
        // again and retries.
        while (System.Threading.Interlocked.CompareExchange(ref state, 1, 0) == 2)
        {
            ExitRead();
            spinner.SpinOnce();
            System.Threading.Interlocked.Increment(ref readerCount);
        }
    }

    public void ExitRead()
    {
        if (System.Threading.Interlocked.Decrement(ref readerCount) == 0)
        {
            // Only the last reader out resets state, and only from 1 to 0. A 2 set by a waiting
            // writer is left untouched.
            System.Threading.Interlocked.CompareExchange(ref state, 0, 1);
        }
    }

    public void EnterWrite()
    {
        writerMutex.WaitOne();

        var spinner = new System.Threading.SpinWait();
        // Setting 2 before waiting stops new readers. With one reader inside, the count is 1. A
        // late reader raises it to 2, sees the 2, drops back to 1 and spins. When the first reader
        // leaves, the count is 0 and the writer proceeds.
        System.Threading.Interlocked.Exchange(ref state, 2);
        while (System.Threading.Volatile.Read(ref readerCount) != 0)
        {
            spinner.SpinOnce();
        }
    }

    public void ExitWrite()
    {
        // The plain write of 0 frees the lock for readers before the mutex lets the next writer
        // in.
        state = 0;
        writerMutex.ReleaseMutex();
    }
}

internal static class DecoderFactory
{
    public static RawLoaderBase Create(System.IO.Stream stream)
    {
        // Probing the format consumes bytes, so the position is saved and restored; the chosen
        // loader then starts where the caller left the stream. The stream must be seekable.
        long position = stream.Position;
        acy format = RawLoaderBase.aaqe(stream);
        stream.Position = position;

        // Two recognized values get dedicated readers. 0 and any unrecognized value both fall back
        // to RawStreamLoader.
        switch (format)
        {
            case (acy)0:
                return new RawStreamLoader();

            case (acy)1970628964:
                return new SignatureAwareReader();

            case (acy)1668246642:
                return new FontTableReader();

            default:
                return new RawStreamLoader();
        }
    }
}

/// <summary>
/// Adds no members and behaves exactly as its base bhv.
/// </summary>
internal sealed class UnsupportedReader : bhv {
    public UnsupportedReader() {
    }
}

/// <summary>
/// Loads a PSD layer's pixels as ARGB32 or as raw data. It holds the layer, the palette and a
/// header, and derives the default raw settings from them.
/// </summary>
internal class LayerPixelLoader : Aspose.PSD.IRasterImageArgb32PixelLoader, Aspose.PSD.IRasterImageRawDataLoader
{
    private Aspose.PSD.FileFormats.Psd.Layers.Layer layer;
    private Aspose.PSD.IColorPalette palette;
    private PsdHeader2 header;

    private Aspose.PSD.RawDataSettings rawDataSettings = new Aspose.PSD.RawDataSettings();

    public LayerPixelLoader(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, Aspose.PSD.IColorPalette palette, PsdHeader2 header)
    {
        this.SetLayer(layer);
        this.palette = palette;
        this.header = header;
        var self = this;
        // Replaces the field-initializer settings with ones built from the palette and the
        // header's pixel format. The header must therefore be non-null at construction.
        var settings = new Aspose.PSD.RawDataSettings();
        settings.ColorPalette = palette;
        settings.PixelDataFormat = header.GetPixelFormat();
        self.rawDataSettings = settings;
    }

    /// <summary>
    /// The null check matters because SetSource can replace the header after construction. Raw data
    /// is offered only for a CMYK header.
    /// </summary>
    public bool IsRawDataAvailable => this.header != null && this.header.ColorMode() == Aspose.PSD.FileFormats.Psd.ColorModes.Cmyk;

    public Aspose.PSD.RawDataSettings RawDataSettings => this.rawDataSettings;

    public Aspose.PSD.FileFormats.Psd.Layers.Layer GetLayer()
    {
        return this.layer;
    }

    public void SetLayer(Aspose.PSD.FileFormats.Psd.Layers.Layer value)
    {
        this.layer = value;
    }

    internal PsdHeader2 GetSource()
    {
        return this.header;
    }

    internal void SetSource(PsdHeader2 value)
    {
        this.header = value;
    }

    public virtual void LoadPartialArgb32Pixels(
      Aspose.PSD.Rectangle rectangle,
      Aspose.PSD.IPartialArgb32PixelLoader loader)
    {
        // Hands this loader, the rectangle and the caller's loader to the host's rjh call along
        // with the host resource stream; the actual loading happens there.
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", (object) this, (object) rectangle, (object) loader);
    }

    public void LoadRawData(
      Aspose.PSD.Rectangle rectangle,
      Aspose.PSD.RawDataSettings rawDataSettings,
      Aspose.PSD.IPartialRawDataLoader partialRawDataLoader)
    {
        // Uses the caller's settings, not this.rawDataSettings, with the rectangle as both bounds
        // and area. The context constructor overwrites LineSize on that caller-owned object.
        LayerPixelLoader.RawDataLoadContext loader = new LayerPixelLoader.RawDataLoadContext((Aspose.PSD.FileFormats.Psd.Layers.Layer) this.layer, this.palette, this.layer.avgq(), rectangle, partialRawDataLoader, rectangle, rawDataSettings);
        PixelPipeline.gry(rectangle, loader, (IProgressReporter) null);
    }

    /// <summary>
    /// Converts one region from the source pixel format to the target format, reading colour and
    /// alpha from stream sources into the two output arrays.
    /// </summary>
    internal static void ConvertRegion(
      Aspose.PSD.Rectangle bounds,
      byte[] rgb32Pixels,
      byte[] alphaPixels,
      Aspose.PSD.Sources.StreamSource streamSource,
      Aspose.PSD.Sources.StreamSource alphaSource,
      Aspose.PSD.PixelDataFormat sourceFormat,
      Aspose.PSD.PixelDataFormat targetFormat,
      object progressEventHandler,
      PsdHeader2 colorMode,
      int loadMode)
    {
        CmykToRgbConverter imageWriter = new CmykToRgbConverter();
        // Row strides are width times channel count. A 100-pixel-wide region with 4 source
        // channels has a 400-byte source stride.
        imageWriter.Initialize(bounds.Width, bounds.Height, bounds.Width * sourceFormat.ChannelsCount, (Aspose.PSD.IColorPalette) null, sourceFormat, bounds, (Aspose.PSD.IColorPalette) null, targetFormat, bounds.Width * targetFormat.ChannelsCount, Aspose.PSD.DitheringMethods.PaletteIgnore, (Aspose.PSD.IIndexedColorConverter) null, (Aspose.PSD.IColorConverter) null, 0, progressEventHandler);
        Aspose.PSD.StreamContainer sourceContainer = LayerPixelLoader.CreateContainer(streamSource.Stream);
        // With no alpha source, a container from the embedded alternate stream source stands in.
        Aspose.PSD.StreamContainer alphaContainer = alphaSource != null ? LayerPixelLoader.CreateContainer(alphaSource.Stream) : EmbeddedResourceSources.CreateAltStreamSource().GetStreamContainer();
        // Both containers are released back to StreamCache in the finally block, even when
        // initialization or reading throws.
        try
        {
            imageWriter.Initialize(sourceContainer, alphaContainer, false, true);
            imageWriter.ReadPixels(bounds, rgb32Pixels, 0, alphaPixels, 0);
        }
        finally
        {
            ((StreamCache) StreamCache.GetInstance()).ReleaseContainer(sourceContainer);
            ((StreamCache) StreamCache.GetInstance()).ReleaseContainer(alphaContainer);
        }
    }

    private static Aspose.PSD.StreamContainer CreateContainer(System.IO.Stream sourceStream)
    {
        // Rewinds the caller's stream to 0 before wrapping it, so the caller's position is not
        // kept.
        sourceStream.Position = 0L;
        return new Aspose.PSD.StreamContainer(sourceStream);
    }

    /// <summary>
    /// Stores what a partial ARGB32 load needs: layer, palette, header, bounds and the target
    /// loader.
    /// </summary>
    private sealed class PartialLoadContext : IRegionSetter
    {
        private readonly Aspose.PSD.IPartialArgb32PixelLoader loader;
        private readonly Aspose.PSD.FileFormats.Psd.Layers.Layer layer;
        private readonly Aspose.PSD.IColorPalette palette;
        private readonly PsdHeader2 header;
        private Aspose.PSD.Rectangle bounds;

        public PartialLoadContext(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, Aspose.PSD.IColorPalette palette, PsdHeader2 header, Aspose.PSD.Rectangle bounds, Aspose.PSD.IPartialArgb32PixelLoader loader, Aspose.PSD.Rectangle area)
        {
            this.layer = layer;
            this.bounds = bounds;
            this.loader = loader;
            this.palette = palette;
            this.header = header;
        }
    }

    internal sealed class RawDataLoadContext : IRegionSetter
    {
        private readonly Aspose.PSD.IPartialRawDataLoader loader;
        private readonly Aspose.PSD.FileFormats.Psd.Layers.Layer layer;
        private readonly Aspose.PSD.IColorPalette palette;
        private readonly PsdHeader2 header;
        private Aspose.PSD.Rectangle bounds;
        private Aspose.PSD.RawDataSettings settings;

        public RawDataLoadContext(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, Aspose.PSD.IColorPalette palette, PsdHeader2 header, Aspose.PSD.Rectangle bounds, Aspose.PSD.IPartialRawDataLoader loader, Aspose.PSD.Rectangle area, Aspose.PSD.RawDataSettings settings)
        {
            this.layer = layer;
            this.bounds = bounds;
            this.loader = loader;
            this.palette = palette;
            this.header = header;
            this.settings = settings;
            // LineSize is set to channels times bounds width, so a 4-channel layer read over 100
            // pixels gets 400. This changes the settings object the caller passed in.
            this.settings.LineSize = layer.ChannelsCount * this.bounds.Width;
        }
    }
}

/// <summary>
/// Holds the five fields of a bitmap file header and writes them either to a BinaryWriter or into a
/// byte array.
/// </summary>
internal sealed class BitmapFileHeader
{
    private short signature;
    private int fileSize;
    private short reserved1;
    private short reserved2;
    private int dataOffset;

    public BitmapFileHeader()
    {
        // New headers start with signature 19778; the size, reserved and offset fields start at 0.
        Signature((short)19778);
    }

    public short Signature()
    {
        return signature;
    }

    public void Signature(short value)
    {
        this.signature = value;
    }

    public int FileSize()
    {
        return fileSize;
    }

    public void FileSize(int value)
    {
        this.fileSize = value;
    }

    public short Reserved1()
    {
        return reserved1;
    }

    public void Reserved1(short value)
    {
        this.reserved1 = value;
    }

    public short Reserved2()
    {
        return reserved2;
    }

    public void Reserved2(short value)
    {
        this.reserved2 = value;
    }

    public int DataOffset()
    {
        return dataOffset;
    }

    public void DataOffset(int value)
    {
        this.dataOffset = value;
    }

    /// <summary>
    /// BinaryWriter writes little-endian values in field order: 2 + 4 + 2 + 2 + 4 = 14 bytes.
    /// </summary>
    internal void WriteTo(System.IO.BinaryWriter writer)
    {
        writer.Write(Signature());
        writer.Write(FileSize());
        writer.Write(Reserved1());
        writer.Write(Reserved2());
        writer.Write(DataOffset());
    }

    /// <summary>
    /// Writes the same fields in the same order into the buffer. startIndex is advanced past each
    /// value, so the caller can continue writing after the header.
    /// </summary>
    internal void WriteTo(byte[] buffer, ref int startIndex)
    {
        BitmapHelpers.WriteInt16(buffer, ref startIndex, Signature());
        BitmapHelpers.WriteInt32(buffer, ref startIndex, FileSize());
        BitmapHelpers.WriteInt16(buffer, ref startIndex, Reserved1());
        BitmapHelpers.WriteInt16(buffer, ref startIndex, Reserved2());
        BitmapHelpers.WriteInt32(buffer, ref startIndex, DataOffset());
    }
}

/// <summary>
/// Base for XMP packets built from bytes or from a string. Subclasses supply CreatePacket, and
/// throwOnError decides whether parse failures propagate.
/// </summary>
internal abstract class XmpPacketBase : ServiceHolder, IPacketProvider {
    protected readonly byte[] data;
    protected readonly string packetText;

    protected abstract Aspose.PSD.Xmp.XmpPacketWrapper CreatePacket();

    protected readonly System.Text.Encoding encoding;
    protected bool padding;
    protected bool throwOnError;

    /// <summary>
    /// A null array throws ArgumentNullException and an empty one throws
    /// ArgumentOutOfRangeException. The bytes are decoded as UTF-8 and, unlike in the string
    /// constructors, not parsed as XML.
    /// </summary>
    protected XmpPacketBase(byte[] packetData)
    {
        this.encoding = System.Text.Encoding.UTF8;
        this.padding = true;
        this.throwOnError = true;
        if (packetData == null)
            throw new System.ArgumentNullException(StringTable.DecodeString(2109726929));
        if (packetData.Length == 0)
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109726940));
        this.data = packetData;
        this.packetText = this.encoding.GetString(packetData, 0, packetData.Length);
    }

    protected XmpPacketBase(string packet)
      : this(packet, true)
    {
    }

    /// <summary>
    /// The second argument becomes throwOnError, so true means XML errors are thrown. A null or
    /// empty string throws ArgumentNullException, and data stays null for packets built this way.
    /// </summary>
    protected XmpPacketBase(string packet, bool handleXmlExceptions)
    {
        this.throwOnError = handleXmlExceptions;
        this.encoding = System.Text.Encoding.UTF8;
        this.padding = true;
        if (string.IsNullOrEmpty(packet))
            throw new System.ArgumentNullException(StringTable.DecodeString(2109726923), StringTable.DecodeString(2109726966));
        try
        {
            // The document is parsed only to check well-formedness and then discarded. With
            // XmlResolver set to null, no external resources are fetched during the parse.
            new System.Xml.XmlDocument { XmlResolver = null }.LoadXml(packet);
        }
        catch (System.Xml.XmlException ex)
        {
            // When throwOnError is false the XmlException is swallowed and the invalid text is
            // kept as the packet.
            if (this.throwOnError)
            {
                string message = string.Format(StringTable.DecodeString(2109726737), (object)ex.Message, (object)packet);
                throw new Aspose.PSD.CoreExceptions.XmpException(message);
            }
        }
        this.packetText = packet;
    }

    public string PacketText()
    {
        return this.packetText;
    }

    public bool Padding()
    {
        return this.padding;
    }

    public void Padding(bool value)
    {
        this.padding = value;
    }

    /// <summary>
    /// Failures from CreatePacket are rethrown with their original stack when throwOnError is set;
    /// otherwise the method returns null.
    /// </summary>
    public Aspose.PSD.Xmp.XmpPacketWrapper GetPacket()
    {
        try
        {
            return this.CreatePacket();
        }
        catch (System.Exception )
        {
            if (this.throwOnError)
                throw;
        }
        return (Aspose.PSD.Xmp.XmpPacketWrapper) null;
    }
}

internal static class ByteSignatures
{
    public static byte[] GetDefaultSignature()
    {
        // Each call returns a new array, so a caller may change its copy without affecting other
        // callers; GetEmptyBytes does the same.
        return new byte[8]
        {
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0
        };
    }

    public static byte[] GetEmptyBytes()
    {
        return new byte[0];
    }
}

/// <summary>
/// Recognizes and loads a layer resource holding a descriptor. It takes the colour from the first
/// structure whose class name matches, then leaves the stream just past the resource.
/// </summary>
internal sealed class SoCoResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
    public SoCoResourceLoader()
    {
    }

    /// <summary>
    /// Reads eight bytes as two big-endian integers and accepts only one exact pair. A short read
    /// returns false, and the stream position moves either way.
    /// </summary>
    public bool CanLoad(Aspose.PSD.StreamContainer s, int length)
    {
        bool canLoad = false;
        byte[] header = new byte[8];
        if (s.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32((IList<byte>) header, 0);
            int key = BigEndianConverter.ReadInt32((IList<byte>) header, 4);
            canLoad = signature == 943868237 && 1399800687 == key;
        }
        return canLoad;
    }

    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer s, int length)
    {
        // Seeks to absolute offset 8 and reads the data length and version; the length parameter
        // is not used.
        int startOffset = 8;
        s.Seek(startOffset, Aspose.PSD.SeekOrigin.Begin);
        byte[] header = PsdStringIO.ReadBytes(s, 8L);
        int dataLength = BigEndianConverter.ReadInt32((IList<byte>) header, 0);
        int version = BigEndianConverter.ReadInt32((IList<byte>) header, 4);
        // Only version 16 is accepted; any other value throws PsdImageException.
        if (version != 16)
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109658955));
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] osTypeStructureArray = Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructuresRegistry.amxy(s, out string _, out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID _);
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.SoCoResource soCoResource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.SoCoResource();
        // The first structure with a matching class name supplies Color. If none matches, the
        // resource keeps its default colour.
        foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure osTypeStructure in osTypeStructureArray)
        {
            if (osTypeStructure.KeyName.ClassName == StringTable.DecodeString(2109622944))
            {
                soCoResource.Color = BlendModeDecoder.kgy((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure) osTypeStructure);
                break;
            }
        }
        // The stream is put at 8 + 4 + dataLength, however much the structure parser consumed. A
        // dataLength of 100 puts it at 112.
        s.Seek(startOffset + 4 + dataLength, Aspose.PSD.SeekOrigin.Begin);
        return (Aspose.PSD.FileFormats.Psd.Layers.LayerResource) soCoResource;
    }
}

/// <summary>
/// Turns 3-byte pixels stored blue, green, red into 2-byte pixels of luminance plus an opaque byte,
/// one row at a time.
/// </summary>
internal sealed class LuminanceRowConverter : PixelConverterBase {
    public LuminanceRowConverter() {
    }

    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        int sourceIndex;
        int row = 0;
        while (row < height) {
            int destinationIndex, column;
            int rowStart = sourceOffset + rowStride * row;
            // Destination rows start at destinationOffset plus row times destinationStride. Each
            // row writes 2 * width bytes from there.
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            for (column = 0; column < width; column++) {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                // The weights sum to 1, so the result fits in a byte, and the cast truncates. Red
                // 200, green 100 and blue 50 give 42.52 + 71.52 + 3.61 = 117.65, stored as 117.
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                // The second output byte is always 255.
                destination[destinationIndex++] = 255;
            }

            row++;
        }
    }
}

internal sealed class EncodedStreamWriter2 : StreamWriterBase {
    internal EncodedStreamWriter2(System.IO.Stream stream) : base(stream) {
    }

    /// <summary>
    /// Wraps the buffer in eix and passes the range, the inherited aaqi and mode value 1 to
    /// dcb.ycl.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count) {
        this.WriteEncoded(new eix(buffer), offset, count);
    }

    public void WriteEncoded(eix buffer, int offset, int count) {
        dcb.ycl(buffer, offset, count, this.aaqi, (ady)1);
    }
}

/// <summary>
/// Wraps a single int, fixed at construction.
/// </summary>
[FlagAttribute]
internal struct Handle
{
    public readonly int Value;

    public Handle(int data)
    {
        Value = data;
    }
}

/// <summary>
/// Builds an animated PSD from a GIF. Each image block becomes a hidden layer, each control block
/// becomes a frame, and each frame shows only the layer at its own index.
/// </summary>
internal sealed class AnimatedPsdImporter : AbstractMarker {
    public AnimatedPsdImporter() {
    }

    public override Aspose.PSD.FileFormats.Psd.PsdImage Import(Aspose.PSD.RasterImage source, Aspose.PSD.LoadOptions options) {
        // The source is cast through object, so anything other than GifImage2 throws
        // InvalidCastException.
        var gif = (GifImage2)(object)source;
        var image = new Aspose.PSD.FileFormats.Psd.PsdImage(gif.Width, gif.Height);
        var timeline = image.Timeline;

        var slices = gif.auzi();
        ushort loopesCount;
        Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame[] frames;
        Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers;
        this.ExtractFrames((IStreamSaver[])slices, out loopesCount, out frames, out layers);
        timeline.LoopesCount = loopesCount;
        foreach (Aspose.PSD.FileFormats.Psd.Layers.Layer layer in layers)
            image.AddLayer(layer);

        var layerList = new List<Aspose.PSD.FileFormats.Psd.Layers.Layer>((IEnumerable<Aspose.PSD.FileFormats.Psd.Layers.Layer>)image.Layers);
        // The layer list is copied, its first entry removed and the shorter array assigned back to
        // image.Layers.
        layerList.RemoveAt(0);
        image.Layers = layerList.ToArray();
        // Each frame gets one state per frame, with only the state at its own index enabled. This
        // assumes frames and layers come in the same order and count.
        for (int frameIndex = 0; frameIndex < frames.Length; ++frameIndex)
        {
            var frame = frames[frameIndex];
            var layerStateArray = new Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState[frames.Length];
            for (int stateIndex = 0; stateIndex < layerStateArray.Length; ++stateIndex)
            {
                layerStateArray[stateIndex] = new Aspose.PSD.FileFormats.Psd.Layers.Animation.LayerState()
                {
                    Enabled = frameIndex == stateIndex
                };
            }

            frame.LayerStates = layerStateArray;
        }

        timeline.Frames = frames;
        return image;
    }

    private void ExtractFrames(IStreamSaver[] blocks, out ushort loopCount, out Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame[] frames, out Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers)
    {
        // With no matching application extension, the loop count stays 1.
        ushort loops = 1;
        var frameList = new List<Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame>();
        var layerList = new List<Aspose.PSD.FileFormats.Psd.Layers.Layer>();
        foreach (IStreamSaver block in blocks)
        {
            if (block is ApplicationExtensionBlock)
            {
                ApplicationExtensionBlock extension = (ApplicationExtensionBlock)block;
                if (string.Equals(extension.GetAppId(), StringTable.DecodeString(2109496008)))
                {
                    byte[] blockData = extension.GetDataBlocks();
                    // The last two data bytes form a little-endian count, which is then raised by
                    // one unless it is 0. Trailing bytes 3 and 0 give 3, stored as 4; bytes 0 and
                    // 0 stay 0.
                    loops = (ushort)((int)blockData[blockData.Length - 1] << 8 | (int)blockData[blockData.Length - 2]);
                    loops = (ushort)((uint)loops + (loops > 0 ? 1u : 0u));
                }
            }
            else if (block is GifGraphicControlBlock)
            {
                var control = (GifGraphicControlBlock)block;
                ushort delay = control.aaor();
                // Disposal value 2 maps to 2; every other value maps to 1.
                Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod disposalMethod = (Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod)(control.aswo() == (GifDisposalMethod)2 ? 2 : 1);
                var frame = new Aspose.PSD.FileFormats.Psd.Layers.Animation.Frame()
                {
                    Delay = delay,
                    DisposalMethod = disposalMethod
                };
                frameList.Add(frame);
            }
            else if (block is GifImage)
            {
                var gifBlock = (GifImage)block;
                var blockBounds = gifBlock.Bounds;
                var bounds = new Aspose.PSD.Rectangle(blockBounds.X, gifBlock.Bounds.Y, gifBlock.Bounds.Width, gifBlock.Bounds.Height);
                // The layer is named from the number of control blocks seen so far. Its three
                // channel arrays start zeroed and are then filled from the block's ARGB32 pixels.
                var layer = new Aspose.PSD.FileFormats.Psd.Layers.Layer(bounds, new byte[bounds.Width * bounds.Height], new byte[bounds.Width * bounds.Height], new byte[bounds.Width * bounds.Height], StringTable.DecodeString(2109496059) + frameList.Count)
                {
                    IsVisible = false
                };
                var pixels = gifBlock.LoadArgb32Pixels(gifBlock.Bounds);
                layer.SaveArgb32Pixels(bounds, pixels);
                layerList.Add(layer);
            }
        }

        // Only the first layer is made visible. At least one image block is required, since
        // indexing an empty list throws ArgumentOutOfRangeException.
        layerList[0].IsVisible = true;
        frames = frameList.ToArray();
        layers = layerList.ToArray();
        loopCount = loops;
    }

}
