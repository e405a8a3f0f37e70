/*
 * Reads a chunked document stream and turns its raw text into one output per filter or cipher
 * block, writes an encrypted stream from registered key entries, and works out layout geometry for
 * a page or cell. ChunkReader finds its filter, cipher-block and segment tables through the
 * current header, which ReadNext can replace with the header found after the directory index.
 * SecureStreamWriter collects entries first, then OpenWriteStream writes their key records, sets
 * up a block codec and returns a wrapped stream, and Flush2 writes the digest and codec trailer
 * and clears the open state. TableLayout gathers overlapping layout entities into a shared list
 * through CollectHits, and UpdateBlocks invalidates them and empties that list. Its isDirty flag
 * blocks TryLayout until ResetDirty is called.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reader over a chunk stream that locates the document header and decodes text through the filter,
/// cipher-block and segment tables that the header points to.
/// </summary>
internal sealed class ChunkReader : ChunkStreamBase
{
    /// <summary>
    /// Header that was current before ReadNext replaced it; null until ReadNext has found a valid
    /// index.
    /// </summary>
    private DocumentHeaderReader position;

    public ChunkReader(System.IO.Stream stream) : base(stream)
    {
    }

    /// <summary>
    /// Calls Initialize, then checks the header's primary index against the directory and, if that
    /// index is missing or invalid, searches the stream for one. When an index is found, the old
    /// header is kept as the position and a new header is read from the entry right after the
    /// index. If no index is found, it throws.
    /// </summary>
    public void ReadNext()
    {
        Initialize();
        // A sector size of 8 ends the method early, leaving the header and position unchanged.
        if (GetHeader().GetSectorSize() == 8)
        {
            return;
        }

        int stshOffset = GetHeader().GetPrimaryIndex();

        if (!GetDirectory().Contains(stshOffset) || !GetDirectory().IsValid(GetStream(), stshOffset))
            stshOffset = GetDirectory().FindIndex(GetStream());

        // FindIndex's result is checked again because the fallback search may also fail to find an
        // entry.
        if (GetDirectory().Contains(stshOffset))
        {
            SetPosition(GetHeader());

            // The new header lives in the directory entry right after the index; for example, an
            // index of 5 makes the header come from entry 6.
            int iStshOffset2 = stshOffset + 1;
            GetDirectory().Seek(GetStream(), iStshOffset2);

            SetHeader(new DocumentHeaderReader(GetStream(), iStshOffset2));
            return;
        }

        throw new InvalidOperationException(StringTable.GetString(1247129816));
    }

    /// <summary>
    /// Returns one result per filter, each produced from the same input text; with no filters the
    /// list holds just the unchanged input.
    /// </summary>
    public List<byte[]> ApplyFilters(byte[] text)
    {
        List<byte[]> ret = new List<byte[]>();

        List<FilterEntry> filters = ReadFilters();

        if (filters.Count > 0)
        {
            foreach (FilterEntry filter in filters)
            {
                byte[] decrypted = filter.Apply(text);
                ret.Add(decrypted);
            }
        }
        else
            ret.Add(text);

        return ret;
    }

    /// <summary>
    /// Produces one decrypted array per cipher block, in table order; when no blocks exist the
    /// result holds only the original bytes.
    /// </summary>
    public List<byte[]> DecodeAll(byte[] text)
    {
        List<byte[]> ret = new List<byte[]>();

        CipherBlock[] blocks = ReadCipherBlocks();
        // Segments are read once and shared by every block, because DecryptBlock picks out each
        // block's own segments by row index.
        ByteSegment[] segments = ReadSegments();

        if (blocks.Length > 0)
        {
            foreach (CipherBlock block in blocks)
            {
                ByteSink decryptionData = DecryptBlock(text, block, segments);
                ret.Add(decryptionData.ToArray());
            }

            return ret;
        }

        ret.Add(text);
        return ret;
    }

    /// <summary>
    /// Works like DecodeAll but returns strings. The bytes are first decoded with the header's
    /// encoding so the TextDecoder has the text, and each block then turns its decrypted bytes into
    /// a string using that decoder and the onlyWeakCrypto flag.
    /// </summary>
    public string[] DecodeStrings(byte[] text, bool onlyWeakCrypto)
    {
        CipherBlock[] blocks = ReadCipherBlocks();
        ByteSegment[] segments = ReadSegments();

        string res = GetHeader().GetEncoding().GetString(text);

        TextDecoder decoder = new TextDecoder(blocks, segments, GetHeader().GetEncoding());
        decoder.SetText(res);

        if (blocks.Length > 0)
        {
            string[] ret = new string[blocks.Length];

            for (int index = 0; index < blocks.Length; index++)
            {
                CipherBlock block = blocks[index];
                ByteSink decryptionData = DecryptBlock(text, block, segments);
                ret[index] = block.DecryptString(decryptionData, decoder, onlyWeakCrypto);
            }

            return ret;
        }

        return new string[] { res };
    }

    /// <summary>
    /// Reads the count-prefixed filter list stored at the header's data start, or returns an empty
    /// list when the directory has no such entry.
    /// </summary>
    private List<FilterEntry> ReadFilters()
    {
        List<FilterEntry> ret = new List<FilterEntry>();

        if (!GetDirectory().Contains(GetHeader().GetDataStart()))
            return ret;

        StreamCursor cursor = GetDirectory().OpenCursor(GetStream(), GetHeader().GetDataStart());
        // Both expected values must match before the count is read; Expect is relied on to reject
        // a stream that has another layout at this offset.
        cursor.Expect(1178882900u);
        cursor.Expect(4);

        int count = cursor.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            FilterEntry filter = new FilterEntry(cursor);
            ret.Add(filter);
        }

        return ret;
    }

    /// <summary>
    /// Builds the cipher blocks from the table at the header's third extra offset. The table gives
    /// the byte order, version and number of header blocks, and header block i is read from
    /// directory entry offset + 1 + i. Every record in every header block becomes one CipherBlock.
    /// </summary>
    private CipherBlock[] ReadCipherBlocks()
    {
        if (!GetDirectory().Contains(GetHeader().GetExtraOffset3()))
            return new CipherBlock[0];

        HeaderTable table = new HeaderTable(GetDirectory().OpenCursor(GetStream(), GetHeader().GetExtraOffset3()));

        List<CipherBlock> blocks = new List<CipherBlock>();
        for (int i = 0; i < table.GetCount(); i++)
        {
            HeaderBlock header = new HeaderBlock(GetDirectory().OpenCursor(GetStream(), GetHeader().GetExtraOffset3() + 1 + i),
                table.GetByteOrder(),
                table.GetVersion());

            foreach (HeaderRecord record in header.GetRecords())
            {
                // The block id is its position in the flattened list across all header blocks,
                // which is what DecryptBlock matches segment row indexes against.
                CipherBlock block = new CipherBlock(blocks.Count, record.GetAlgorithmId(),
                    record.GetSalt(), record.GetVerifier());
                blocks.Add(block);
            }
        }

        return blocks.ToArray();
    }

    /// <summary>
    /// Builds key segments from the table at the header's second extra offset, using the same
    /// layout as ReadCipherBlocks: table entry first, then its header blocks in the entries that
    /// follow.
    /// </summary>
    private ByteSegment[] ReadSegments()
    {
        if (!GetDirectory().Contains(GetHeader().GetExtraOffset2()))
            return new ByteSegment[0];

        HeaderTable table = new HeaderTable(GetDirectory().OpenCursor(GetStream(), GetHeader().GetExtraOffset2()));

        List<ByteSegment> segments = new List<ByteSegment>();
        for (int i = 0; i < table.GetCount(); i++)
        {
            HeaderBlock header = new HeaderBlock(GetDirectory().OpenCursor(GetStream(), GetHeader().GetExtraOffset2() + 1 + i),
                table.GetByteOrder(),
                table.GetVersion());

            foreach (HeaderRecord record in header.GetRecords())
            {
                int algId = FormatHelper.ParseIntOrMin(record.GetAlgorithmName());
                // Int32.MinValue from ParseIntOrMin is treated as an algorithm name that is not a
                // number, and reading stops with an exception.
                if (algId == Int32.MinValue)
                    throw new InvalidOperationException(StringTable.GetString(1247129762));

                ByteSegment segment = new ByteSegment(algId, record.GetKeyData(), record.GetSalt(), record.GetVerifier());

                int blockId = segments.Count;
                // Each record must carry its own position in the flattened list as its index; for
                // example, the third record read must report index 2, or reading fails.
                if (record.GetIndex() != blockId)
                    throw new InvalidOperationException(StringTable.GetString(1247129715));

                segments.Add(segment);
            }
        }

        return segments.ToArray();
    }

    /// <summary>
    /// Decrypts one block into a sink sized by the block's output length, feeding it each segment
    /// whose row index equals the block id, in segment order. The number of matching segments must
    /// equal the block's declared segment count; with no segments at all, only a block declaring
    /// zero segments passes.
    /// </summary>
    private static ByteSink DecryptBlock(byte[] encryptedData, CipherBlock block, ByteSegment[] segments)
    {
        ByteSink sink = new ByteSink(block.GetOutputLength(encryptedData));

        int matched = 0;
        foreach (ByteSegment segment in segments)
        {
            if (segment.GetRowIndex() == block.GetId())
            {
                block.Decrypt(sink, encryptedData, segment);
                matched++;
            }
        }

        if (matched != block.GetSegmentCount())
        {
            throw new InvalidOperationException(StringTable.GetString(1247129666));
        }

        return sink;
    }

    public DocumentHeaderReader GetPosition()
    {
        return this.position;
    }

    public void SetPosition(DocumentHeaderReader blk)
    {
        this.position = blk;
    }
}

/// <summary>
/// Bitmap data built from a random source and the fixed size argument 320, with a context object
/// attached.
/// </summary>
internal sealed class ContextHolder3 : BitmapData2
{
    private ContextData context;

    public ContextHolder3(RandomSource random, ContextData context) : base(random, 320)
    {
        this.context = context;
    }

    public ContextData GetContext()
    {
        return this.context;
    }
}

/// <summary>
/// Holds one of three possible targets; each single-argument constructor sets the other two to
/// null, while the three-argument form accepts any mix.
/// </summary>
internal sealed class TargetHolder
{
    private readonly ThemeColorTint node;
    private readonly PageSourceInfo pageSource;
    private readonly BackwardReference bwdRef;

    internal TargetHolder(ThemeColorTint c) : this(c, (PageSourceInfo)null, (BackwardReference)null) { }
    internal TargetHolder(PageSourceInfo p) : this((ThemeColorTint)null, p, (BackwardReference)null) { }
    internal TargetHolder(BackwardReference x) : this((ThemeColorTint)null, (PageSourceInfo)null, x) { }

    internal TargetHolder(ThemeColorTint c, PageSourceInfo p, BackwardReference x)
    {
        node = c;
        pageSource = p;
        bwdRef = x;
    }

    internal ThemeColorTint GetNode()
    {
        return node;
    }

    internal PageSourceInfo GetPageSource()
    {
        return pageSource;
    }

    internal BackwardReference GetBwdRef()
    {
        return bwdRef;
    }
}

/// <summary>
/// Attribute writer step that adds one rule property holding a font item list built from a single
/// text symbol.
/// </summary>
internal sealed class ConfigurationStep : AttributeWriterBase
{
    public ConfigurationStep() { }

    /// <summary>
    /// Ignores the name tree and always adds the same property to the builder.
    /// </summary>
    protected override void Configure(IEditableNameTree tree, AttributeBuilder builder)
    {
        builder.AddProperty(new RuleEntry(StringTable.GetString(1247103138),
            new FontItemList(Value2.TextSymbol163)));
    }
}

internal sealed partial class SecureStreamWriter : IFlushable2
{
    /// <summary>
    /// Writer state for one open encrypted stream. blockWriter, bufferedStream and codec are set by
    /// OpenWriteStream and released by Flush2, and a non-null bufferedStream marks the writer as
    /// open.
    /// </summary>
    private BlockStreamWriter blockWriter;
    private BufferedStream bufferedStream;
    private IBlockCodec codec;
    private bool extendedMode;
    private bool alternateLayout;
    /// <summary>
    /// Set only in extended mode; it hashes everything written through the returned stream so
    /// Flush2 can append the digest.
    /// </summary>
    private DigestStream digestStream;

    private readonly CipherAlgorithm cipher;
    private readonly RandomSource random;
    /// <summary>
    /// Key entries registered before opening; OpenWriteStream needs at least one.
    /// </summary>
    private readonly List<SecureStreamWriter.EntryBase> entries = new List<SecureStreamWriter.EntryBase>();

    /// <summary>
    /// Constructors without a random source use ObjectFactory.CreateDefault; the ones that take a
    /// source reject null.
    /// </summary>
    public SecureStreamWriter(CipherAlgorithm module) { cipher = module; random = ObjectFactory.CreateDefault(); }
    public SecureStreamWriter(CipherAlgorithm module, bool wordProcessing) { cipher = module; extendedMode = wordProcessing; random = ObjectFactory.CreateDefault(); }

    public SecureStreamWriter(CipherAlgorithm module, RandomSource randomSource)
    {
        if (randomSource == null)
            throw new ArgumentNullException(StringTable.GetString(1246073598));

        cipher = module;
        random = randomSource;
    }

    public SecureStreamWriter(CipherAlgorithm module, bool wordProcessing, RandomSource randomSource)
    {
        if (randomSource == null)
            throw new ArgumentNullException(StringTable.GetString(1246073579));

        cipher = module;
        random = randomSource;
        extendedMode = wordProcessing;
    }

    public SecureStreamWriter(CipherAlgorithm module, RandomSource randomSource, bool alternate)
    {
        if (randomSource == null)
            throw new ArgumentNullException(StringTable.GetString(1246073568));

        cipher = module;
        random = randomSource;
        alternateLayout = alternate;
    }

    /// <summary>
    /// Registers a password entry from characters; this differs from WriteCharsAsSecret only in the
    /// flag passed to EncodeChars.
    /// </summary>
    public void WriteChars(char[] password, ChunkKind kind)
    {
        AddBytesEntry(StreamFactory.EncodeChars(password, false), true, kind);
    }

    public void WriteCharsAsSecret(char[] password, ChunkKind kind)
    {
        AddBytesEntry(StreamFactory.EncodeChars(password, true), true, kind);
    }

    /// <summary>
    /// Raw byte passwords are registered with isText false, so ProcessCipherBlocks treats them as
    /// binary rather than encoded text.
    /// </summary>
    public void WriteBytes(byte[] password, ChunkKind kind)
    {
        AddBytesEntry(password, false, kind);
    }

    /// <summary>
    /// Creates fresh key material for the requested kind from the writer's random source, with 96
    /// as the size argument, and stores it with the key that ProcessCipherBlocks derives from the
    /// password.
    /// </summary>
    internal void AddBytesEntry(byte[] password, bool isText, ChunkKind kind)
    {
        EmbeddedImageData keyData = StreamFactory.CreateKeyMaterial(kind, 96, random);

        entries.Add(new BytesEntry(cipher, keyData, StreamFactory.ProcessCipherBlocks(cipher, keyData, password, isText)));
    }

    public void AddEntry(DataEntry entry)
    {
        AddEntryWithFlag(entry, true);
    }

    /// <summary>
    /// Rejects entries whose IsValid check fails before they are stored; isSingle is kept on the
    /// StreamEntry.
    /// </summary>
    public void AddEntryWithFlag(DataEntry entry, bool isSingle)
    {
        if (!entry.IsValid())
        {
            throw new ArgumentException(StringTable.GetString(1246073565));
        }

        entries.Add(new StreamEntry(entry, isSingle));
    }

    /// <summary>
    /// Adds bytes 1 through Length-3, skipping the algorithm byte and the two trailer bytes, and
    /// stores the low 16 bits of the sum big-endian in the last two bytes. For example, a 5-byte
    /// record with bytes 1 and 2 equal to 200 and 100 gets a sum of 300, stored as 0x01 then 0x2C.
    /// </summary>
    private void WriteChecksum(byte[] record)
    {
        int crc32 = 0;

        for (int t = 1; t < record.Length - 2; t++)
            crc32 += record[t];

        record[record.Length - 2] = (byte)(crc32 >> 8);
        record[record.Length - 1] = (byte)crc32;
    }

    /// <summary>
    /// Record layout: one algorithm byte, then the key bytes, then a two-byte checksum, so a
    /// 16-byte key gives a 19-byte record.
    /// </summary>
    private byte[] BuildRecord(CipherAlgorithm algorithm, KeyMaterial6 key)
    {
        int length = key.GetLength();
        byte[] record = new byte[length + 3];
        record[0] = (byte)algorithm;

        key.CopyTo(record, 1, length);
        WriteChecksum(record);

        return record;
    }

    /// <summary>
    /// Writes the key entries, then switches to an encrypting block writer and returns a stream
    /// that encrypts everything written to it. It throws if a stream is already open, if no entries
    /// exist or if output is null, and any failure during codec setup is wrapped in a
    /// WriteException.
    /// </summary>
    private System.IO.Stream OpenWriteStream(System.IO.Stream output, long offset, byte[] key)
    {
        if (this.bufferedStream != null)
            throw new InvalidOperationException(StringTable.GetString(1246076007));

        if (entries.Count == 0)
        {
            throw new InvalidOperationException(StringTable.GetString(1246073514));
        }

        if (output == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1246073484));
        }

        // This first writer only serializes the key entries; it is replaced below once the codec
        // exists.
        this.blockWriter = new BlockStreamWriter(output);

        KeyMaterial6 keyMaterial;
        // A single BytesEntry supplies the session key directly from its password. A single
        // StreamEntry, or any mix of several entries, gets a random session key, and its record is
        // applied to every entry so each of them can recover the same key.
        if (entries.Count == 1)
        {
            BytesEntry bytesEntry = entries[0] as BytesEntry;

            if (bytesEntry != null)
            {
                keyMaterial = bytesEntry.GetKeyMaterial();
            }
            else
            {
                StreamEntry streamEntry = entries[0] as StreamEntry;

                if (streamEntry != null)
                {
                    keyMaterial = StreamFactory.CreateRandomKey(cipher, random);
                    byte[] record = BuildRecord(cipher, keyMaterial);

                    try { streamEntry.ApplyTo(record, random); }
                    catch (Exception ex) { throw new WriteException(StringTable.GetString(1246073465), ex); }
                }
                else
                    throw new InvalidOperationException();
            }

            this.blockWriter.WriteValue(entries[0]);
        }
        else
        {
            keyMaterial = StreamFactory.CreateRandomKey(cipher, random);
            byte[] record = BuildRecord(cipher, keyMaterial);
            foreach (SecureStreamWriter.EntryBase entry in entries)
            {
                try { entry.ApplyTo(record, random); }
                catch (Exception ex) { throw new WriteException(StringTable.GetString(1246073465), ex); }

                this.blockWriter.WriteValue(entry);
            }
        }

        string algorithmName = StreamFactory.GetCipherName(cipher);
        if (algorithmName == null)
        {
            throw new WriteException(StringTable.GetString(1246073426));
        }

        try
        {
            if (extendedMode)
                algorithmName += StringTable.GetString(1246073852);
            else
                algorithmName += StringTable.GetString(1246073406);

            // The codec name is the cipher's name plus a mode suffix chosen by extendedMode.
            codec = CodecRegistry.Create(algorithmName);
            byte[] headerBuf = new byte[codec.GetBlockSize()];
            // The codec is configured for encryption, with the session key and a buffer one block
            // long.
            codec.Configure(true, new WrappedSource(new AesKey(keyMaterial, headerBuf), random));

            if (key == null)
            {
                if (extendedMode)
                {
                    // The length passed here counts past the header record: the offset plus one
                    // block plus its 2 check bytes, plus 1 + 22 more in extended mode. For a
                    // 16-byte block at offset 0 that is 18 in standard mode and 41 in extended
                    // mode.
                    this.blockWriter = new BlockStreamWriter(output, ChunkKind2.Extended, offset + (long)codec.GetBlockSize() + 2 + 1 + 22);
                    // Extended mode writes a single 1 byte before any encrypted data.
                    this.blockWriter.WriteByte(1);
                }
                else
                    this.blockWriter = new BlockStreamWriter(output, ChunkKind2.Standard, offset + (long)codec.GetBlockSize() + 2, alternateLayout);
            }
            else
            {
                if (this.extendedMode)
                {
                    this.blockWriter = new BlockStreamWriter(output, ChunkKind2.Extended, key);
                    this.blockWriter.WriteByte(1);
                }
                else
                    this.blockWriter = new BlockStreamWriter(output, ChunkKind2.Standard, key);
            }

            // The header record is one block of random bytes plus two more, and those two repeat
            // the last two random bytes. For a 16-byte block, the record is 18 bytes and bytes 14
            // and 15 are copied to 16 and 17.
            int headerSize = codec.GetBlockSize();
            byte[] headerRecord = new byte[headerSize + 2];

            random.FillBytes(headerRecord, 0, headerSize);

            Array.Copy(headerRecord, headerRecord.Length - (2 + 2), headerRecord, headerRecord.Length - 2, 2);

            bufferedStream = new BufferedStream(this.blockWriter, null, codec);
            System.IO.Stream stream = bufferedStream;

            // In extended mode the header and all later data pass through the digest stream, so
            // the digest written in Flush2 covers them.
            if (extendedMode)
            {
                digestStream = new DigestStream(stream, null, StreamFactory.CreateCipherBlock(ChunkKind.Sha1));
                stream = digestStream;
            }

            stream.Write(headerRecord, 0, headerRecord.Length);

            // The returned wrapper ties the stream back to this writer.
            return new OwnedStream(this, stream);
        }
        catch (Exception ex) { throw new WriteException(StringTable.GetString(1246073370), ex); }
    }

    public System.IO.Stream OpenWriteStream(System.IO.Stream outDocumentStream, long offsetInWordDocument)
    {
        return OpenWriteStream(outDocumentStream, offsetInWordDocument, (byte[])null);
    }

    public System.IO.Stream OpenWriteStream(System.IO.Stream outDocumentStream, byte[] key)
    {
        return OpenWriteStream(outDocumentStream, 0, key);
    }

    /// <summary>
    /// Finishes the open stream and does nothing if none is open. In extended mode a 20-byte Digest
    /// chunk header goes through the digest stream and is hashed, and the digest itself is then
    /// written straight to the buffered stream so it is not hashed. The codec's final output
    /// becomes the trailer, and the open-state fields are cleared so OpenWriteStream can be called
    /// again.
    /// </summary>
    [Obsolete("Dispose any opened Stream directly")]
    public void Flush2()
    {
        if (this.bufferedStream != null)
        {
            if (this.digestStream != null)
            {
                new BlockStreamWriter(this.digestStream, ChunkKind2.Digest, 20L).Flush();
                this.digestStream.Flush();
                byte[] digest = ByteUtils.ToByteArray(this.digestStream.GetDigest());
                this.bufferedStream.Write(digest, 0, digest.Length);
            }

            this.bufferedStream.Flush();

            try
            {
                this.blockWriter.WriteTrailer(codec.Finish());
                this.blockWriter.ClearBuffer();
            }
            catch (Exception e) { throw new System.IO.IOException(e.Message, e); }

            this.bufferedStream = null;
            this.blockWriter = null;
        }
    }

    /// <summary>
    /// Common base for key entries. ApplyTo receives the session key record and the random source
    /// and prepares the entry's data before the block writer serializes it.
    /// </summary>
    private abstract class EntryBase : ChunkBase
    {
        protected byte[] payload;

        protected CipherAlgorithm kind;

        protected KeyMaterial6 keyMaterial;

        public abstract void ApplyTo(byte[] record, RandomSource random);

        protected EntryBase()
        {
        }
    }

    private sealed partial class StreamEntry : SecureStreamWriter.EntryBase
    {
        /// <summary>
        /// Entry that wraps an external DataEntry; the chunks array is left unset by the
        /// constructor.
        /// </summary>
        internal StreamEntry(DataEntry entry, bool single)
        {
            source = entry;
            isSingle = single;
        }

        internal DataEntry source;
        internal bool isSingle;

        internal byte[][] chunks;
    }

    private sealed partial class BytesEntry : SecureStreamWriter.EntryBase
    {
        /// <summary>
        /// Password-derived entry; its key material doubles as the session key when it is the only
        /// entry.
        /// </summary>
        internal BytesEntry(CipherAlgorithm algorithm, EmbeddedImageData keyData, KeyMaterial6 key)
        {
            kind = algorithm;
            this.keyData = keyData;
            keyMaterial = key;
        }

        private EmbeddedImageData keyData;
    }
}

/// <summary>
/// Layout helper for one page or cell node. It finds child blocks that overlap regions, narrows
/// free horizontal intervals around them, and collects the layout entities that must be
/// invalidated.
/// </summary>
internal sealed class TableLayout
{
    private readonly CompositeNode5 node;
    /// <summary>
    /// Set by TryLayout and cleared only by ResetDirty; while set, IsLayoutBlocked is true, so
    /// TryLayout returns false and FindStartIndex returns 0.
    /// </summary>
    private bool isDirty;
    /// <summary>
    /// Entities gathered by CollectRowHits; UpdateBlocksFrom raises Invalidated on them and then
    /// clears the list.
    /// </summary>
    private List<LayoutEntity> collected = new List<LayoutEntity>();

    internal TableLayout(CompositeNode5 fieldStart)
    {
        node = fieldStart;
    }

    internal CompositeNode5 GetNode()
    {
        return this.node;
    }

    /// <summary>
    /// True only for a Cell node whose style is enabled.
    /// </summary>
    internal bool IsCellNode()
    {
        return (this.GetNode().Kind() == DocumentPartKinds.Cell) && ((CellNode)this.GetNode()).GetStyle().IsEnabled();
    }

    /// <summary>
    /// Runs at most once between ResetDirty calls, because it sets isDirty before anything else,
    /// even for cell-level nodes. On a page it lays out children in order until the first anchored
    /// one, skips children for which IsNotFirstInChain is true, and reports whether any entity was
    /// invalidated.
    /// </summary>
    internal bool TryLayout()
    {
        if (this.IsLayoutBlocked())
            return false;

        isDirty = true;

        if (!IsPageLevel())
        {
            return false;
        }

        foreach (EditContext item in this.GetChildren())
        {
            if (item.IsAnchored())
                break;

            if (!LayoutRow.IsNotFirstInChain(item.GetCell()))
                this.LayoutCell(item, false);
        }

        return this.UpdateBlocks() > 0;
    }

    internal bool IsLayoutBlocked()
    {
        return this.isDirty || this.GetNode().GetDocumentNode().IsFrozen();
    }

    internal void ResetDirty()
    {
        this.isDirty = false;
    }

    internal void ApplyAll()
    {
        foreach (EditContext item in this.GetChildren())
        {
            if (item.IsAnchored())
                break;

            this.LayoutCell(item, false);
        }

        this.UpdateBlocks();
    }

    /// <summary>
    /// A cell's children come from its fill format and a page's from its blocks; the casts assume
    /// the node is one of these two kinds.
    /// </summary>
    internal BlockCollection GetChildren()
    {
        if (!IsPageLevel())
        {
            return ((CellNode)this.GetNode()).GetFillFormat();
        }

        return ((BoxInfo)this.GetNode()).GetBlocks();
    }

    /// <summary>
    /// When the layout is not blocked, FindStartIndex returns the first child that needs a redraw,
    /// or the child count if none does. Because a blocked layout returns 0 early, the page-level
    /// redraw test here depends only on the child being anchored.
    /// </summary>
    internal int FindStartIndex()
    {
        if (IsLayoutBlocked())
            return 0;

        for (int i = 0; i < this.GetChildren().GetCount(); i++)
        {
            if (this.NeedsRedraw(this.GetChildren().GetAt(i)))
                return i;
        }

        return this.GetChildren().GetCount();
    }

    /// <summary>
    /// Invalidates the collected entities only when RemoveUntil reports that something was removed.
    /// </summary>
    internal void RefreshNode(object target)
    {
        if (this.GetChildren().RemoveUntil(target, this))
            this.UpdateBlocks();
    }

    internal int UpdateBlocks()
    {
        return this.UpdateBlocksFrom((ColumnNode)null);
    }

    /// <summary>
    /// Raises Invalidated on every collected entity except those whose column comes before
    /// startRow, then empties the list and returns how many were invalidated. A null startRow
    /// invalidates every entity.
    /// </summary>
    internal int UpdateBlocksFrom(ColumnNode startRow)
    {
        int num = 0;

        for (int i = 0; i < collected.Count; i++)
        {
            LayoutEntity countedNode = collected[i];

            if (!PrecedesColumn(countedNode, startRow))
            {
                countedNode.RaiseEvent(NodeKind5.Invalidated);
                num++;
            }
        }

        this.ClearBlocks();

        return num;
    }

    /// <summary>
    /// Walks forward from the entity's column with NextEntity and returns true if startRow is
    /// reached. An entity inside startRow itself, or with no column ancestor, is not treated as
    /// preceding it.
    /// </summary>
    private static bool PrecedesColumn(LayoutEntity groupNode, ColumnNode startRow)
    {
        if (startRow == null)
            return false;

        ColumnNode row = (ColumnNode)groupNode.FindAncestor(DocumentPartKinds.Column);
        while (row != null)
        {
            row = (ColumnNode)row.NextEntity();
            if (row == startRow)
                break;
        }

        return row == startRow;
    }

    internal void ClearBlocks()
    {
        collected.Clear();
    }

    /// <summary>
    /// Builds a column layout over the search rectangle. Each child in the column adds an entry and
    /// guard lines, and its span is intersected with one of two bands: the second band for tight or
    /// through wrapping and the first band otherwise. Overlapping parts lower the layout bound and
    /// narrow the free intervals, and the layout is marked empty when no free interval is left.
    /// </summary>
    internal ColumnLayout LayoutColumns(System.Drawing.Rectangle searchRect, int bt1, int rt1, int bt2, int rt2, int rowGuard, LayoutItem4 layoutCollection)
    {
        System.Drawing.Rectangle finalSearchRect = searchRect;

        ColumnLayout nodeArray = new ColumnLayout(finalSearchRect, finalSearchRect.Height);

        BlockCollection nl = this.GetChildren();

        IList<Interval> ctl = nodeArray.GetItems();
        Interval ctli = ctl[0];
        // fcl starts as a copy of the first interval and is narrowed only by children without
        // tight or through wrapping; UpdateBound's return value for it is not used, because only
        // the list changes matter.
        List<Interval> fcl = new List<Interval>();
        fcl.Add(ctli);
        int sx = finalSearchRect.X;
        int sw = finalSearchRect.Width;
        ShapeLocation rc_t1 = new ShapeLocation(sx, bt1, sw, rt1);
        ShapeLocation rc_t2 = new ShapeLocation(sx, bt2, sw, rt2);
        for (int fromst = FindStartIndex(); fromst < nl.GetCount(); fromst++)
        {
            EditContext item = nl.GetAt(fromst);
            if (!this.IsInColumn(item, ctli, layoutCollection))
                continue;

            ShapeLocation rn = item.GetSpan(finalSearchRect.X, finalSearchRect.Width);
            ShapeLocation rt1t2 = (item.GetShapeLayout().IsTightOrThrough() ? rc_t2 : rc_t1);
            nodeArray.AddEntry(item, rn, rc_t2);
            this.AddGuardIfUnanchored(nodeArray, item);

            ShapeLocation[] nearRect = GeometryUtils.Intersect(rn, rt1t2);
            if ((nearRect != null) && (nearRect.Length != 0))
            {
                nodeArray.AddEntry(item, rn, nearRect);
                nodeArray.AddParts(nearRect, item.GetShapeLayout().IsTightOrThrough());
                this.AddGuardIfAnchored(nodeArray, item);
                nodeArray.SetBound(UpdateBound(ctl, finalSearchRect.Y, nodeArray.GetBound(), nearRect, item.GetMinWidth(), rowGuard));

                if (!item.GetShapeLayout().IsTightOrThrough())
                    UpdateBound(fcl, finalSearchRect.Y, nodeArray.GetBound(), nearRect, item.GetMinWidth(), rowGuard);
            }
        }

        nodeArray.SetEmpty(fcl.Count == 0);

        return nodeArray;
    }

    /// <summary>
    /// Rejects empty or unbounded children, children below the page bottom when laying out a
    /// column, children from another header or footer, and children outside the interval
    /// horizontally. For the interval [100, 200), a child with left edge 200 or right edge 99 is
    /// rejected, while one with right edge 100 is kept.
    /// </summary>
    private bool IsInColumn(EditContext item, Interval ctli, LayoutItem4 layoutCollection)
    {
        if (item.IsEmpty())
            return false;

        if (!item.HasBounds())
            return false;

        System.Drawing.Rectangle nodeRect = item.GetBounds();

        if (layoutCollection.Kind() == DocumentPartKinds.Column && (nodeRect.Top > this.GetPageBottom()))
            return false;

        if (IsForeignHeaderFooter(layoutCollection, item))
            return false;

        if ((nodeRect.Right < ctli.GetLow()) || (ctli.GetEnd() <= nodeRect.Left))
            return false;

        return true;
    }

    /// <summary>
    /// Only applies when the layout target is a header or footer; the child is foreign if its own
    /// header or footer ancestor is a different one.
    /// </summary>
    private static bool IsForeignHeaderFooter(LayoutItem4 contextObj, EditContext otherNode)
    {
        return (contextObj.Kind() == DocumentPartKinds.HeaderFooter && (otherNode.GetEntity().FindAncestor(DocumentPartKinds.HeaderFooter) != contextObj));
    }

    /// <summary>
    /// Returns the free horizontal intervals left in the field after cutting out overlapping
    /// children, together with the smallest end seen among the children that were counted. If no
    /// child is counted, that value stays at 1073741823.
    /// </summary>
    internal PositionedList ComputeBounds(System.Drawing.Rectangle fieldRect, int cellBottomGuard, LayoutItem4 sdnd, bool includeAllRows)
    {
        int cellTopGuardMin = 1073741823;
        System.Drawing.Rectangle headerFooterRect = System.Drawing.Rectangle.Empty;

        List<Interval> fcl = new List<Interval>();
        Interval ctli = new Interval(fieldRect.X, fieldRect.Right);
        fcl.Add(ctli);

        int maxFoundBottom = fieldRect.Height;
        int rowGuardRowsCount = maxFoundBottom - 1;
        ShapeLocation searchRect = new ShapeLocation(fieldRect);

        // On a page, children must also intersect the body area between the header height and the
        // smaller of the body bottom and the guard. A header or footer target uses a top of 0 and
        // the guard as the bottom.
        bool isBody = IsPageLevel();
        if (isBody)
        {
            BoxInfo row = (BoxInfo)this.GetNode();
            int headerHeight;
            int ft;
            if (sdnd.Kind() == DocumentPartKinds.HeaderFooter)
            {
                headerHeight = 0;
                ft = cellBottomGuard;
            }
            else
            {
                headerHeight = row.GetHeaderHeight();
                ft = Math.Min(row.GetBodyBottom(), cellBottomGuard);
            }

            headerFooterRect = new System.Drawing.Rectangle(row.Gap, headerHeight, row.GetLeftEdge() - row.Gap,
                ft - headerHeight);
        }

        BlockCollection nl = this.GetChildren();

        for (int i = FindStartIndex(); i < nl.GetCount(); i++)
        {
            EditContext fieldNode = nl.GetAt(i);
            if (fieldNode.IsEmpty())
                continue;
            if (!fieldNode.HasBounds())
                continue;

            if (IsForeignHeaderFooter(sdnd, fieldNode))
                continue;

            ShapeLocation fieldNodeRect = fieldNode.GetSpan(searchRect.GetLeft(), searchRect.GetWidth());

            ShapeLocation[] ints = GeometryUtils.Intersect(fieldNodeRect, searchRect);
            if (ints == null)
                continue;

            if (ints.Length == 0)
                continue;

            if (isBody && !headerFooterRect.IntersectsWith(fieldNode.GetLocation().ToRectangle()))
                continue;

            bool isAbove = fieldNodeRect.GetBottom() < fieldRect.Y;
            // Tight or through children still count when they lie wholly above the field, when the
            // document is frozen, or when includeAllRows is set.
            if (!fieldNode.GetShapeLayout().IsTightOrThrough() || isAbove || this.GetNode().GetDocumentNode().IsFrozen() || includeAllRows)
            {
                cellTopGuardMin = Math.Min(cellTopGuardMin,
                    fieldNodeRect.GetEnd());

                maxFoundBottom = UpdateBound(fcl, fieldRect.Y, maxFoundBottom, ints,
                    fieldNode.GetMinWidth(), rowGuardRowsCount);
            }
        }

        return new PositionedList(fcl, cellTopGuardMin);
    }

    /// <summary>
    /// Collects the start and end of every non-empty, bounded child that lie strictly between start
    /// and maxLength, sorted and without duplicates. With start 0, maxLength 100 and children
    /// [10,50] and [50,120], the result is 10, 50.
    /// </summary>
    internal IndexList GetBreakPoints(int start, int maxLength)
    {
        IndexList quIntList2 = new IndexList(GetChildren().GetCount() * 2);
        foreach (EditContext item in GetChildren())
        {
            if ((item.IsEmpty())
                || (!item.HasBounds()))
                continue;
            AddIfInside(quIntList2, item.GetLocation().GetStart(), start, maxLength);
            AddIfInside(quIntList2, item.GetLocation().GetEnd(), start, maxLength);
        }

        SortUnique(quIntList2);
        return quIntList2;
    }

    private static void AddIfInside(IndexList guardList, int position, int start, int maxLength)
    {
        if ((start < position) && (position < maxLength))
            guardList.Add(position);
    }

    /// <summary>
    /// Walks backward after sorting so that removing a duplicate never shifts an index that has not
    /// been checked yet.
    /// </summary>
    private static void SortUnique(IndexList guardList)
    {
        guardList.Sort();

        for (int i = guardList.Count() - 1; i > 0; i--)
            if (guardList[i] == guardList[i - 1])
                guardList.RemoveAt(i);
    }

    /// <summary>
    /// Only runs for a column on a page that has a header. Blocks owned by another page are
    /// recorded, and their textbox lines are marked dirty. Movable blocks on this page are moved
    /// into the row and detached. Returns true if any foreign block was found or any detach removed
    /// a block.
    /// </summary>
    internal bool ProcessRowCells(LayoutItem4 layoutCollection)
    {
        if (layoutCollection.Kind() == DocumentPartKinds.Cell)
        {
            return false;
        }

        EditContext item, first;
        ColumnNode row = (ColumnNode)layoutCollection;

        BoxInfo page = row.AsPage();
        if (page.GetHeader(false) == null)
        {
            return false;
        }

        first = null;
        EditContext last = null;
        bool preRes = false;
        foreach (EditContext block in page.GetBlocks())
        {
            item = block;
            if (item.IsFieldChar())
                continue;

            if (item.IsEmpty())
                continue;

            if (page != item.GetEntity().AsPage())
            {
                last = item;
                if (first == null)
                    first = item;

                if (item.GetTarget() is TextboxNode)
                    ((TextboxNode)item.GetTarget()).GetLine().SetDirty(true);
            }
            else if (item.IsMovable())
            {
                MoveCellTo(row, item);

                item.Detach();
                if (item.WasRemoved())
                    preRes = true;
            }
        }

        // Only the last foreign block is moved, and invalidation is triggered from the first one's
        // target.
        bool res = first != null;
        if (first != null)
        {
            MoveCellTo(row, last);
            this.RefreshNode(first.GetTarget());
        }

        return res || preRes;
    }

    /// <summary>
    /// Targets the block's owner when it shares the row's parent, the row's host column when it has
    /// a different owner, and the row itself when it has no owner. A block outside any cell is
    /// applied as a range, otherwise its cell's parent is applied as an edit.
    /// </summary>
    internal static void MoveCellTo(ColumnNode fieldStartRow, EditContext lastClearNode)
    {
        CompositeNode5 cr = fieldStartRow;

        if (lastClearNode.GetOwner() != null)
        {
            if (lastClearNode.GetOwner().Parent() == fieldStartRow.Parent())
                cr = lastClearNode.GetOwner();
            else
                cr = fieldStartRow.GetHostColumn();
        }

        if (lastClearNode.GetEntity().FindAncestor(DocumentPartKinds.Cell) == null)
        {
            cr.ApplyRange(lastClearNode);
        }
        else
        {
            LayoutCell cp = lastClearNode.GetCell();
            cr.ApplyEdit(cp.GetParent());
        }
    }

    /// <summary>
    /// The cast assumes a cell-level layout. Applies the first child that belongs to another cell
    /// to this cell, stops at the next iteration, and refreshes from that child's target.
    /// </summary>
    internal bool TryCollapseCell()
    {
        CellNode hostingCell = (CellNode)this.GetNode();

        EditContext fn = null;
        foreach (EditContext item in this.GetChildren())
        {
            if (fn != null)
                break;

            if (item.GetEntity().FindAncestor(DocumentPartKinds.Cell) != hostingCell)
            {
                fn = item;
                hostingCell.ApplyRange(fn);
            }
        }

        bool pr = fn != null;
        if (fn != null)
        {
            this.RefreshNode(fn.GetTarget());
        }

        return pr;
    }

    /// <summary>
    /// Only acts on cells whose grandparent is a header column. Non-empty children inside the cell
    /// are laid out with padding and marked keep. If none is non-empty, the first empty child is
    /// used instead: it is cast to AnchorContext and refreshed from.
    /// </summary>
    internal void UpdateColumnSpan(CellNode cell)
    {
        if (cell.Parent().Parent().Kind() != DocumentPartKinds.Column)
            return;
        AnchorContext ut = null;
        ColumnNode row = (ColumnNode)cell.Parent().Parent();
        if (!row.IsHeader())
            return;

        bool lc_isNodeFounded = false;
        foreach (EditContext item in this.GetChildren())
        {
            if (cell.IsAncestorOf(item.GetEntity()))
            {
                if (item.IsEmpty())
                {
                    if (ut == null)
                        ut = (AnchorContext)item;
                }
                else
                {
                    this.LayoutCell(item, true);
                    item.SetKeep(true);
                    lc_isNodeFounded = true;
                }
            }
        }

        if (lc_isNodeFounded)
        {
            LayoutCell cp = cell.GetRow().GetFirstCell();
            if (cp != null)
            {
                row.ApplyEdit(cp.GetParent());
            }
        }
        else if (ut != null)
        {
            this.RefreshNode(ut.GetTarget());
        }
    }

    /// <summary>
    /// Cell layouts redraw children outside their range. Page layouts redraw children inside it
    /// when the layout is blocked or the child is anchored.
    /// </summary>
    internal bool NeedsRedraw(EditContext item)
    {
        if (!this.IsPageLevel())
        {
            return item.GetRangeKind()
                   == RangeKind.Outside;
        }
        else
        {
            return item.GetRangeKind()
                       == RangeKind.Inside
                   && ((this.IsLayoutBlocked() || item.IsAnchored()));
        }
    }

    internal int GetBlockCount()
    {
        return collected.Count;
    }

    internal void LayoutCell(EditContext item, bool DelUnknown)
    {
        this.LayoutCellWithPadding(item, DelUnknown, true);
    }

    /// <summary>
    /// Skips empty or unbounded children. With DelUnknown the hit area is widened by 10000 on every
    /// side. A header or footer ancestor is searched only for frozen page-level documents when
    /// ModifyNodeContext is set.
    /// </summary>
    internal void LayoutCellWithPadding(EditContext item, bool DelUnknown, bool ModifyNodeContext)
    {
        if (item.IsEmpty())
            return;

        if (!item.HasBounds())
            return;

        ShapeLocation nodeRect = item.GetLocation();

        if (DelUnknown)
        {
            nodeRect = nodeRect.Inflate(10000, 10000, 10000, 10000);
        }

        bool isBody = this.IsPageLevel() && this.GetNode().GetDocumentNode().IsFrozen();
        LayoutRow hf = (ModifyNodeContext && isBody) ? (LayoutRow)item.GetEntity().FindAncestor(DocumentPartKinds.HeaderFooter) : null;
        this.CollectHits(nodeRect, null, hf);
    }

    /// <summary>
    /// On a page, checks each positioned, non-empty column whose rectangle meets rect, and then the
    /// header or footer if one is given; on a cell, checks the node itself. The result flags show
    /// which of these added entities.
    /// </summary>
    internal HitArea CollectHits(ShapeLocation rect, LayoutEntity startTable, LayoutRow hf)
    {
        HitArea p_res = 0;
        if (this.IsPageLevel())
        {
            BoxInfo page = (BoxInfo)this.GetNode();
            ColumnNode afterRow = (ColumnNode)(startTable == null ? null : startTable.FindAncestor(DocumentPartKinds.Column));
            // The walk stops after the column holding startTable; with no startTable every column
            // is visited.
            for (ColumnNode r = page.FirstColumn(); r != null; r = (r == afterRow ? null : (ColumnNode)r.NextEntity()))
            {
                if (!r.HasNoChildren())
                {
                    // A coordinate of Int32.MinValue marks a column that has no position yet, so
                    // it is skipped.
                    if ((r.X() != Int32.MinValue)
                        && (r.Y() != Int32.MinValue))
                    {
                        System.Drawing.Rectangle rowRect = new System.Drawing.Rectangle(r.GetPagePosition(), r.SizeOf());
                        if (rect.IntersectsWith(rowRect))
                        {
                            if (this.CollectRowHits(r, rect, startTable))
                                p_res |= HitArea.Rows;
                        }
                    }
                }
            }

            if ((hf != null) && (this.CollectRowHits(hf, rect, startTable)))
                p_res |= HitArea.HeaderFooter;
        }
        else
        {
            if (this.CollectRowHits(this.GetNode(), rect, startTable))
                p_res |= HitArea.Cell;
        }

        return p_res;
    }

    /// <summary>
    /// Text outside cells uses its page's layout and text inside a cell uses the cell's, with false
    /// passed to each lookup.
    /// </summary>
    internal static TableLayout GetRowLayout(ParagraphContext flend)
    {
        TableLayout ret;

        if (flend.IsInCell() == false)
        {
            ret = ((BoxInfo)flend.FindAncestor(DocumentPartKinds.Page)).GetLayout(false);
        }
        else
        {
            ret = ((CellNode)flend.Parent()).EnsureBorders(false);
        }

        return ret;
    }

    private bool IsPageLevel()
    {
        return this.GetNode().Kind() == DocumentPartKinds.Page;
    }

    /// <summary>
    /// Cell layouts return 1073741823, so the page-bottom test in IsInColumn does not reject their
    /// children for any smaller top.
    /// </summary>
    internal int GetPageBottom()
    {
        if (!this.IsPageLevel())
            return 1073741823;

        return ((BoxInfo)this.GetNode()).GetBodyBottom();
    }

    /// <summary>
    /// Adds every visible child that overlaps rect to the collected list. wasModNodes is 0 before
    /// any hit, 1 after a hit, and -1 once startTable is reached with no hit yet. Hits after -1 are
    /// still collected but leave it at -1. A -1 turns into true only when startTable's rectangle
    /// reaches below rect.
    /// </summary>
    private bool CollectRowHits(CompositeNode5 _row, ShapeLocation rect, LayoutEntity startTable)
    {
        LayoutEntity first;
        int wasModNodes;
        // The row area has the maximum height used by this class so that only rect limits it
        // vertically.
        System.Drawing.Rectangle rowRect = new System.Drawing.Rectangle(_row.Gap, _row.Spacing, _row.GetOuterLeft(), 1073741823);
        rowRect = this.ToPageCoordinates(_row, rowRect);

        ShapeLocation[] alllInt = GeometryUtils.Intersect(rect, new ShapeLocation(rowRect));
        wasModNodes = 0;
        for (first = _row.FirstChild(); first != null; first = first.NextEntity())
        {
            if (!ContextLookup.IsHidden(first)
                && first.GetVisible()
                && !IsEmptyLine(first))
            {
                System.Drawing.Rectangle cellRect = this.GetEntityRect(first, _row);

                if (alllInt != null)
                {
                    foreach (ShapeLocation alli in alllInt)
                    {
                        if (alli.IntersectsWith(cellRect))
                        {
                            collected.Add(first);
                            if (wasModNodes < 0)
                                break;

                            wasModNodes = 1;
                            break;
                        }
                    }
                }

                if ((first == startTable) && (wasModNodes <= 0))
                    wasModNodes = -1;
            }
        }

        if (wasModNodes < 0)
        {
            if (this.GetEntityRect(startTable, _row).Bottom > rect.GetBottom())
                wasModNodes = 1;
        }

        return wasModNodes > 0;
    }

    /// <summary>
    /// Empty lines always count as empty; non-empty lines count as empty only through
    /// IsEmptyRowLine.
    /// </summary>
    internal static bool IsEmptyLine(LayoutEntity entity)
    {
        if (entity.Kind() != DocumentPartKinds.Line)
            return false;
        ParagraphContext tl = (ParagraphContext)entity;
        if (tl.IsEmpty() == false)
            return IsEmptyRowLine(tl);
        else
            return true;
    }

    /// <summary>
    /// A line counts as empty only when it sits directly in a laid-out column whose grid has more
    /// than one column, belongs to story type 21858, and the column has no visible content.
    /// </summary>
    private static bool IsEmptyRowLine(ParagraphContext tlEnd)
    {
        if (tlEnd.Parent().Kind() != DocumentPartKinds.Column)
            return false;
        ColumnNode tr = (ColumnNode)tlEnd.Parent();
        if (tr.GetFormat().GetGrid().GetColumnCount() == 1)
            return false;
        if (!tr.HasLayout())
            return false;
        if (tlEnd.GetStory().StoryTypeCode != 21858)
            return false;
        return !HasVisibleContent(tr);
    }

    /// <summary>
    /// Scans from the first cell up to, but not including, the last one. A cell counts as visible
    /// if it is not hidden or if its shape is anchored to the paragraph with a negative top. The
    /// scan stops early at a null next cell or one with another parent, and returns false when the
    /// first and last cells are the same.
    /// </summary>
    private static bool HasVisibleContent(ColumnNode tlr)
    {
        bool ret = false;

        LayoutCell obj = tlr.FirstCell();
        while (obj != tlr.LastCell())
        {
            if (!ContextLookup.IsHidden(obj))
            {
                ret = true;
                break;
            }

            ShapeLayout3 alj = obj.GetEditContext().GetShapeLayout();
            if (alj.VerticalAnchor() == ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph
                && alj.Top() < 0)
            {
                ret = true;
                break;
            }

            obj = (LayoutCell)obj.GetEditContext().GetCellEntity().NextEntity();
            if (obj == null
                || obj.Parent() != tlr
                )
                break;
        }

        return ret;
    }

    /// <summary>
    /// The top edge depends on the kind: a visible row starts above its Y by the paragraph's space
    /// before, a line starts at its baseline, and anything else starts at Y. The height is adjusted
    /// so the bottom stays at Y + Height. For Y 100, height 20 and space before 12, the rectangle
    /// spans 88 to 120.
    /// </summary>
    private System.Drawing.Rectangle GetEntityRect(LayoutEntity _cell, CompositeNode5 _row)
    {
        int heightDisplacement;

        switch (_cell.Kind())
        {
            case DocumentPartKinds.Row:
            {
                RowNode row = (RowNode)_cell;
                if (row.IsVisible())
                {
                    heightDisplacement = _cell.Y()
                                         - row.GetTableStyle().GetParagraphStyle().GetSpaceBefore();
                }
                else
                {
                    heightDisplacement = _cell.Y();
                }
            }
                break;
            case DocumentPartKinds.Line:
                heightDisplacement = ContextLookup.GetBaseline((ParagraphContext)_cell);
                break;
            default:
                heightDisplacement = _cell.Y();
                break;
        }

        int wpHeight = _cell.Y() - heightDisplacement;
        System.Drawing.Rectangle rowRect = new System.Drawing.Rectangle(_row.Gap, heightDisplacement, _row.GetOuterLeft(),
            _cell.Height() + wpHeight);

        return this.ToPageCoordinates(_row, rowRect);
    }

    /// <summary>
    /// Only page layouts shift by the row's page position; cell coordinates are returned unchanged.
    /// </summary>
    private System.Drawing.Rectangle ToPageCoordinates(CompositeNode5 row, System.Drawing.Rectangle rect)
    {
        if (!this.IsPageLevel())
            return rect;
        System.Drawing.Point headerFooterLoc = row.GetPagePosition();
        return new System.Drawing.Rectangle(rect.X + headerFooterLoc.X, rect.Y + headerFooterLoc.Y, rect.Width,
            rect.Height);
    }

    private void AddGuardIfUnanchored(ColumnLayout nodeArray, EditContext item)
    {
        if (item.IsAnchored())
            return;

        this.AddGuard(nodeArray, item);
    }

    private void AddGuardIfAnchored(ColumnLayout nodeArray, EditContext item)
    {
        if (!item.IsAnchored())
            return;

        this.AddGuard(nodeArray, item);
    }

    /// <summary>
    /// Page-level only. The guard goes at the child's extent end, or at its start when the end
    /// reaches the page bottom; with a page bottom of 1000, an extent of 900–1050 gives 900.
    /// </summary>
    private void AddGuard(ColumnLayout nodeArray, EditContext item)
    {
        if (!this.IsPageLevel())
            return;
        ShapeLocation r = item.GetExtent(false);
        int bi = r.GetEnd() >= this.GetPageBottom() ? r.GetStart() : r.GetEnd();
        nodeArray.AddGuard(bi);
    }

    /// <summary>
    /// For each overlapping part and each interval, measures the part's bottom from originalTop and
    /// ignores it unless it is below the current bound and overlaps horizontally. Parts within bt
    /// split the interval around them, and deeper parts lower the bound.
    /// </summary>
    private static int UpdateBound(IList<Interval> currentSkipWP, int originalTop, int bound,
        ShapeLocation[] intersectedPartsOfNodeOnRect, int wpid, int bt)
    {
        int curBound = bound;

        foreach (ShapeLocation wpr in intersectedPartsOfNodeOnRect)
        {
            for (int i = 0; i < currentSkipWP.Count; i++)
            {
                Interval wp = currentSkipWP[i];
                int curBottomOffset = wpr.GetBottom() - originalTop;
                if (curBottomOffset < curBound)
                {
                    if ((wpr.GetRight() <= wp.GetStart()) || (wp.GetEnd() <= wpr.GetLeft()))
                    {
                        continue;
                    }

                    if (curBottomOffset <= bt)
                    {
                        // Adding SplitInterval's result keeps i on the next unchecked interval: it
                        // steps past an inserted right piece, and steps back after a removal.
                        i += SplitInterval(currentSkipWP, i,
                            wpr.GetLeft(), wpr.GetRight(), wpid);

                        continue;
                    }

                    if (curBottomOffset < curBound)
                    {
                        curBound = curBottomOffset;
                    }
                }
            }
        }

        return curBound;
    }

    /// <summary>
    /// Cuts [rectBound, rectEnd] out of the interval and keeps each leftover piece only if it is
    /// wider than minWPWidth. Returns -1 if the interval was removed, +1 if it split in two, and 0
    /// otherwise. For [0,100] cut by [40,60] with a minimum of 10, it becomes [0,40] and [60,100]
    /// and returns 1.
    /// </summary>
    private static int SplitInterval(IList<Interval> currentSkipWP,
        int wpIndex, int rectBound, int rectEnd, int minWPWidth)
    {
        Interval lwp = currentSkipWP[wpIndex];
        if (lwp.GetEnd() <= rectBound || rectEnd <= lwp.GetStart())
            return 0;
        Interval l = Interval.Empty;
        if (rectBound - lwp.GetStart() > minWPWidth)
        {
            l = new Interval(lwp.GetStart(), rectBound);
        }

        Interval r = Interval.Empty;
        if (lwp.GetEnd() - rectEnd > minWPWidth)
        {
            r = new Interval(rectEnd, lwp.GetEnd());
        }

        int res;
        if (l.IsEmpty() && r.IsEmpty())
        {
            currentSkipWP.RemoveAt(wpIndex);
            res = -1;
        }
        else if (!l.IsEmpty() && !r.IsEmpty())
        {
            currentSkipWP[wpIndex] = l;
            currentSkipWP.Insert(wpIndex + 1, r);
            res = +1;
        }
        else
        {
            currentSkipWP[wpIndex] = (l.IsEmpty() ? r : l);
            res = 0;
        }

        return res;
    }
}

/// <summary>
/// Boolean flag whose field is hidden from the debugger's variable views.
/// </summary>
internal struct DebugFlag
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool hidden;

    public bool IsHidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }
}
