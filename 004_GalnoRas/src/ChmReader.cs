internal sealed partial class ChmReader : System.IDisposable, IStreamSource3
{
    #region Instance Fields
    /// <summary>
    /// Reader over the stream given to the constructor. Every read advances the shared
    /// BaseStream.Position, so each method that seeks sets Position absolutely first. Release sets
    /// this field to null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.IO.BinaryReader reader;
    /// <summary>
    /// Entries whose path has the special prefix, keyed by the path exactly as read (not
    /// upper-cased). ReadNameList, ReadResetTable and ReadBlock index it with fixed keys, so a file
    /// lacking one of them throws KeyNotFoundException.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Dictionary<string, SourceReference> specialEntries;
    /// <summary>
    /// Every directory entry, special ones included, keyed by its upper-cased path with one leading
    /// slash removed; a later entry with an equal key replaces the earlier one.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Dictionary<string, SourceReference> entries;
    /// <summary>
    /// Absolute position where entry data begins; every entry offset, including that of the Content
    /// entry, is added to it before seeking.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long contentOffset;
    /// <summary>
    /// Built once by ReadResetTable; ReadCompressed and ReadBlock take block size, grouping and raw
    /// block offsets from it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BlockIndex blockIndex;
    /// <summary>
    /// Decompressors kept per block number across calls, so reading the same region again reuses
    /// earlier work.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Dictionary<int, BlockDecompressor> decompressors = new System.Collections.Generic.Dictionary<int, BlockDecompressor>();
    /// <summary>
    /// Upper-cased key of the last .HHC entry met in directory order; null when the directory has
    /// none.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string tocPath;
    /// <summary>
    /// Stays null until LoadToc finishes; being non-null is what stops LoadToc from running again.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.ObjectModel.ReadOnlyCollection<string> fileNames;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.ObjectModel.ReadOnlyCollection<GalnoRas.Parser.Data.TocItem> tocItems;
    #endregion
    #region Constructors and Destructors
    /// <summary>
    /// Rewinds the stream and parses every header and the whole directory up front, so a malformed
    /// file fails here and later opens need no header reads.
    /// </summary>
    public ChmReader(System.IO.Stream stream)
    {
        stream.Position = 0L;
        this.reader = CreateReader(stream);
        this.ReadHeaders();
    }
    #endregion
    #region Public Methods and Operators
    /// <summary>
    /// Checks only that the first four bytes are the ASCII letters ITSF. Position is set to 0 and
    /// left just past the bytes read, so a caller must rewind before reusing the stream; the
    /// constructor does this itself.
    /// </summary>
    public static bool IsChmStream(System.IO.Stream stream)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException("stream");
        }

        stream.Position = 0L;
        if (stream.Length < 4)
        {
            return false;
        }

        for (int i = 0; i < 4; i++)
        {
            if (stream.ReadByte() != "ITSF"[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Release only drops the reader reference; the stream passed to the constructor is not closed
    /// here.
    /// </summary>
    public void Dispose()
    {
        this.Release();
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Parses the table of contents on first use; later calls return the same read-only collection.
    /// </summary>
    public System.Collections.Generic.IList<GalnoRas.Parser.Data.TocItem> GetToc()
    {
        this.LoadToc();
        return this.tocItems;
    }

    public System.Collections.Generic.IList<string> GetFileNames()
    {
        this.LoadToc();
        return this.fileNames;
    }

    public System.IO.Stream OpenFile(string path)
    {
        return this.OpenPath(path);
    }

    /// <summary>
    /// Keys are upper-cased to match how ReadDirectory stored them, but no leading slash is removed
    /// here, so callers pass paths without one. An unknown path gives a new empty MemoryStream,
    /// while a known zero-length uncompressed entry gives null from ReadUncompressed.
    /// </summary>
    public System.IO.Stream OpenPath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            throw new System.ArgumentException("Path can't be null or empty string");
        }

        string key = path.ToUpperInvariant();
        return this.entries.ContainsKey(key) ? this.OpenEntry(this.entries[key]) : new System.IO.MemoryStream();
    }

    /// <summary>
    /// ReadNameList marks an entry resolved exactly when its section name is MSCompressed; those go
    /// through block decompression, and the rest are copied straight from the content area.
    /// </summary>
    public System.IO.Stream OpenEntry(SourceReference entry)
    {
        return entry.IsResolved() ? this.ReadCompressed(entry) : this.ReadUncompressed(entry);
    }
    #endregion

    #region Static Methods
    private static System.IO.BinaryReader CreateReader(System.IO.Stream stream)
    {
        return new System.IO.BinaryReader(stream);
    }

    /// <summary>
    /// Big-endian base-128: each byte adds its low 7 bits, and a set high bit means another byte
    /// follows. E.g. bytes 0x81 0x05 give (1 &lt;&lt; 7) + 5 = 133, and a single 0x7F gives 127. At
    /// end of stream it reads nothing and returns 0.
    /// </summary>
    private static long ReadEncodedInt(System.IO.Stream stream)
    {
        long result = 0L;
        if (stream.Position < stream.Length)
        {
            int value;
            do
            {
                value = stream.ReadByte();
                byte b = (byte)(value & 127);
                result = (result << 7) + b;
            }
            while (value >= 128);
        }

        return result;
    }

    private static string ReadSignature(System.IO.BinaryReader binaryReader)
    {
        return ToSignature(binaryReader.ReadUInt32());
    }

    /// <summary>
    /// BitConverter uses machine byte order, so on little-endian hardware the four file bytes come
    /// back in file order; e.g. the bytes P M G L give "PMGL".
    /// </summary>
    private static string ToSignature(uint value)
    {
        return System.Text.Encoding.UTF8.GetString(System.BitConverter.GetBytes(value));
    }

    /// <summary>
    /// Reads 16 bytes as one int, two shorts and eight single bytes, the field order of this Guid
    /// constructor; BinaryReader reads the first three little-endian.
    /// </summary>
    private static System.Guid ReadGuid(System.IO.BinaryReader binaryReader)
    {
        return new System.Guid(
                                binaryReader.ReadInt32(), 
                                binaryReader.ReadInt16(), 
                                binaryReader.ReadInt16(), 
                                binaryReader.ReadByte(), 
                                binaryReader.ReadByte(), 
                                binaryReader.ReadByte(), 
                                binaryReader.ReadByte(), 
                                binaryReader.ReadByte(), 
                                binaryReader.ReadByte(), 
                                binaryReader.ReadByte(), 
                                binaryReader.ReadByte());
    }
    #endregion
    #region Methods
    /// <summary>
    /// Without an .HHC entry, the file names are the entries for which IsHtmlFile holds, in
    /// dictionary enumeration order, and the TOC is empty. Otherwise the .HHC text is parsed, its
    /// local names become the file list, and each TOC item is rewrapped as a DocumentTocItem that
    /// carries this reader.
    /// </summary>
    private void LoadToc()
    {
        TocParser contents;
        if (this.fileNames != null)
        {
            return;
        }

        if (string.IsNullOrEmpty(this.tocPath))
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            foreach (SourceReference current in this.entries.Values)
            {
                if (current.IsHtmlFile())
                {
                    list.Add(current.GetFilePath());
                }
            }

            this.fileNames = new System.Collections.ObjectModel.ReadOnlyCollection<string>(list);
            this.tocItems = new System.Collections.ObjectModel.ReadOnlyCollection<GalnoRas.Parser.Data.TocItem>(new GalnoRas.Parser.Data.TocItem[0]);
            return;
        }

        // OpenPath returns null for a zero-length entry, so an empty stream stands in for it.
        // Rewinding makes the StreamReader start at the first byte, wherever Position was left.
        System.IO.Stream stream = this.OpenPath(this.tocPath) ?? new System.IO.MemoryStream();
        stream.Position = 0L;
        // Disposing the StreamReader also disposes the entry stream, which OpenPath created new
        // for this call.
        using (System.IO.StreamReader streamReader = new System.IO.StreamReader(stream))
        {
            contents = new TocParser(streamReader.ReadToEnd());
            this.fileNames = new System.Collections.ObjectModel.ReadOnlyCollection<string>(contents.GetLocalNames());
            var items = new DocumentTocItem[contents.GetTocItems().Count];
            for (int i = 0; i < items.Length; i++)
            {
                GalnoRas.Parser.Data.TocItem item = contents.GetTocItems()[i];
                // Depth, text and page index are kept; only the wrapper type changes and the
                // reader link is added.
                items[i] = new DocumentTocItem(this, item.Depth, item.Text, item.PageIndex);
            }

            this.tocItems = new System.Collections.ObjectModel.ReadOnlyCollection<GalnoRas.Parser.Data.TocItem>(items);
        }
    }

    private void Release()
    {
        this.reader = null;
    }

    /// <summary>
    /// The order is required. The ITSF header gives the header-section offset, and the data-space
    /// section is read only to move past it. After the ITSP header, Position is at the first
    /// directory chunk, which both contentOffset and ReadDirectory depend on. The reset table and
    /// the name list both need the directory and contentOffset.
    /// </summary>
    private void ReadHeaders()
    {
        ItsfHeader fileHeader = ItsfHeader.Read(this.reader);
        this.reader.BaseStream.Position = (long)fileHeader.GetHeaderSectionOffset();
        DataSpaceSection.Read(this.reader);
        ItspHeader itsp = ItspHeader.Read(this.reader);
        // Casting to long before multiplying keeps the 32-bit product from overflowing. E.g. an
        // ITSP header ending at 120, with two 4096-byte chunks, gives 120 + 8192 = 8312.
        this.contentOffset = this.reader.BaseStream.Position + ((long)itsp.GetChunkSize()) * ((long)itsp.GetChunkCount());
        ReadDirectory(itsp);
        this.ReadResetTable();
        this.ReadNameList();
    }

    /// <summary>
    /// Each name is a UInt16 character count followed by that many UTF-16LE characters, and two
    /// more bytes are skipped after it.
    /// </summary>
    private void ReadNameList()
    {
        SourceReference entry = this.specialEntries["::DataSpace/NameList"];
        this.reader.BaseStream.Position = this.contentOffset + entry.GetOffset();
        ChmReader.NameListHeader header = ChmReader.NameListHeader.Read(this.reader);
        string[] data = new string[header.GetEntryCount()];
        for (int i = 0; i < data.Length; i++)
        {
            ushort length = this.reader.ReadUInt16();
            byte[] bytes = this.reader.ReadBytes(length * 2);
            data[i] = System.Text.Encoding.Unicode.GetString(bytes);
            this.reader.BaseStream.Position += 2L;
        }

        foreach (SourceReference current in this.entries.Values)
        {
            // The value from GetPosition indexes the name table. An entry stays unresolved when
            // that value is negative or out of range, or when the name is anything other than
            // exactly MSCompressed.
            long position = current.GetPosition();
            current.SetResolved(position >= 0L && position < data.Length && data[position] == "MSCompressed");
        }
    }

    /// <summary>
    /// Reads the block offset table, one UInt64 per block right after the reset-table header, then
    /// the control data, and combines both into blockIndex.
    /// </summary>
    private void ReadResetTable()
    {
        SourceReference entry = this.specialEntries["::DataSpace/Storage/MSCompressed/Transform/{7FC28940-9D31-11D0-9B27-00A0C91E9C7C}/InstanceData/ResetTable"];
        this.reader.BaseStream.Position = this.contentOffset + entry.GetOffset();
        ChmReader.ResetTableHeader resetTable = ChmReader.ResetTableHeader.Read(this.reader);
        // The check runs before allocating, so a corrupt block count throws InvalidDataException
        // instead of creating a huge array or reading past the end.
        this.EnsureAvailable((long)resetTable.GetBlockCount() * 8L);
        long[] table = new long[resetTable.GetBlockCount()];
        for (int i = 0; i < table.Length; i++)
        {
            table[i] = (long)this.reader.ReadUInt64();
        }

        SourceReference controlData = this.specialEntries["::DataSpace/Storage/MSCompressed/ControlData"];
        this.reader.BaseStream.Position = this.contentOffset + controlData.GetOffset();
        ChmReader.LzxControlHeader control = ChmReader.LzxControlHeader.Read(this.reader);
        this.blockIndex = new BlockIndex((int)control.GetResetInterval(), (int)control.GetWindowSize(), (int)control.GetCacheSize(), (long)resetTable.GetUncompressedLength(), (long)resetTable.GetCompressedLength(), (long)resetTable.GetBlockSize(), table);
    }

    /// <summary>
    /// Walks listing chunks that lie one after another from the current Position, filling both
    /// dictionaries and tocPath.
    /// </summary>
    private void ReadDirectory(ChmReader.ItspHeader header)
    {
        specialEntries = new System.Collections.Generic.Dictionary<string, SourceReference>();
        entries = new System.Collections.Generic.Dictionary<string, SourceReference>();
        bool flag;
        do
        {
            long position = this.reader.BaseStream.Position;
            // A chunk's entry count is in its last two bytes, so it is read first and Position is
            // restored before the header is parsed; e.g. with 4096-byte chunks it sits at bytes
            // 4094 and 4095.
            this.reader.BaseStream.Position += header.GetChunkSize() - 2u;
            int entryCount = this.reader.ReadUInt16();
            this.reader.BaseStream.Position = position;
            ChmReader.ListingChunkHeader chunkHeader = ChmReader.ListingChunkHeader.Read(this.reader);
            for (int i = 0; i < entryCount; i++)
            {
                // Each entry is an encoded name length, the UTF-8 name bytes, then an encoded
                // section index, offset and size. The length check rejects a name that would run
                // past the end of the stream.
                long nameLength = ReadEncodedInt(this.reader.BaseStream);
                this.EnsureAvailable(nameLength);
                int count = (int)nameLength;
                byte[] bytes = this.reader.ReadBytes(count);
                long sectionIndex = ReadEncodedInt(this.reader.BaseStream);
                long offset = ReadEncodedInt(this.reader.BaseStream);
                long size = ReadEncodedInt(this.reader.BaseStream);
                SourceReference item = new SourceReference(System.Text.Encoding.UTF8.GetString(bytes), sectionIndex, offset, size);
                // Special entries go into both dictionaries, and specialEntries keeps the path as
                // read.
                if (item.HasSpecialPrefix())
                {
                    this.specialEntries[item.GetFilePath()] = item;
                }

                string value = item.GetFilePath().ToUpperInvariant();
                // Only one leading slash is removed, so "/A.HTM" is stored as "A.HTM".
                if (value.StartsWith("/", true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    value = value.Substring(1);
                }

                // The extension is compared after upper-casing, so .hhc matches too; when there
                // are several, the last one wins.
                if (System.IO.Path.GetExtension(value) == ".HHC")
                {
                    this.tocPath = value;
                }
                this.entries[value] = item;
            }

            // Moves on by a whole chunk, however many entry bytes were consumed.
            this.reader.BaseStream.Position = position + header.GetChunkSize();
            // The walk ends when nextChunk is 0xFFFFFFFF or when the following chunk does not
            // start with PMGL. It goes to the physically next chunk instead of seeking to the
            // number held in nextChunk. The 4-byte peek is undone so the next pass starts at the
            // chunk start.
            flag = (chunkHeader.GetNextChunk() != 4294967295u);
            if (flag)
            {
                flag = (ReadSignature(this.reader) == "PMGL");
                this.reader.BaseStream.Seek(-4L, System.IO.SeekOrigin.Current);
            }
        }
        while (flag);
    }

    /// <summary>
    /// Throws InvalidDataException for a negative count or one larger than the bytes left after
    /// Position; e.g. at Position 100 in a 150-byte stream, up to 50 is allowed.
    /// </summary>
    private void EnsureAvailable(long byteCount)
    {
        System.IO.Stream stream = this.reader.BaseStream;
        if (byteCount < 0L || byteCount > stream.Length - stream.Position)
        {
            throw new System.IO.InvalidDataException("Invalid CHM file structure");
        }
    }

    /// <summary>
    /// Zero-length entries give null rather than an empty stream. Otherwise it seeks to
    /// contentOffset plus the entry offset and passes the reader's stream, a new MemoryStream and
    /// the length to AreaFilter.bmuq.
    /// </summary>
    private System.IO.Stream ReadUncompressed(SourceReference entry)
    {
        if (entry.GetLength() == 0L)
        {
            return null;
        }

        this.reader.BaseStream.Position = this.contentOffset + entry.GetOffset();
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        AreaFilter.bmuq(this.reader.BaseStream, memoryStream, entry.GetLength());
        return memoryStream;
    }

    private System.IO.Stream ReadCompressed(SourceReference entry)
    {
        int blockNumber;
        System.IO.Stream stream = new System.IO.MemoryStream();
        // Offset and length are split by blockIndex.Limit(). E.g. with Limit 32768, offset 40000
        // and length 30000: firstBlock is 1, startOffset 7232, lastBlock 70000 / 32768 = 2 and
        // endOffset 4464.
        int firstBlock = (int)(entry.GetOffset() / this.blockIndex.Limit());
        int lastBlock = (int)((entry.GetOffset() + entry.GetLength()) / this.blockIndex.Limit());
        int startOffset = (int)(entry.GetOffset() % this.blockIndex.Limit());
        int endOffset = (int)((entry.GetOffset() + entry.GetLength()) % this.blockIndex.Limit());
        BlockDecompressor decompressor = null;
        // Decoding starts at the nearest multiple of Rows() at or below firstBlock, because every
        // other block is built from the previous block's decompressor. E.g. Rows 2 with firstBlock
        // 3 starts at block 2; blocks before firstBlock match no write branch and add no output.
        for (blockNumber = firstBlock - firstBlock % this.blockIndex.Rows(); blockNumber <= lastBlock; blockNumber++)
        {
            decompressor = this.GetDecompressor(blockNumber, (blockNumber % this.blockIndex.Rows() != 0) ? decompressor : null);
            // A range within one block writes only startOffset to endOffset of that block.
            if (blockNumber == firstBlock && blockNumber == lastBlock)
            {
                decompressor.WriteWindow(stream, startOffset, endOffset);
                return stream;
            }

            if (blockNumber == firstBlock)
            {
                // The first of several blocks is written from startOffset onward.
                decompressor.WriteWindow(stream, startOffset);
            }

            if (blockNumber > firstBlock && blockNumber < lastBlock)
            {
                // Blocks strictly between the first and last are written whole.
                decompressor.WriteWindow(stream);
            }

            if (blockNumber == lastBlock)
            {
                // The last block is written from 0 to endOffset, which finishes the stream.
                decompressor.WriteWindow(stream, 0, endOffset);
                return stream;
            }
        }

        return stream;
    }

    /// <summary>
    /// A cached decompressor is returned as it is, and the previous argument is ignored. Once more
    /// than 32767 blocks are cached, the whole cache is cleared before the new one is added.
    /// </summary>
    private BlockDecompressor GetDecompressor(int blockNumber, BlockDecompressor previous)
    {
        if (this.decompressors.ContainsKey(blockNumber))
        {
            return this.decompressors[blockNumber];
        }

        if (this.decompressors.Count > 32767)
        {
            this.decompressors.Clear();
        }

        BlockDecompressor result = new BlockDecompressor(blockNumber, this.ReadBlock(blockNumber), this.blockIndex, previous);
        this.decompressors[blockNumber] = result;
        return result;
    }

    private System.IO.Stream ReadBlock(int blockNumber)
    {
        // A block's raw length is the gap between its offset and the next one, and the last block
        // runs to the end of the Content entry. E.g. offsets 0, 5000 and 9200 with Content length
        // 12000 give 5000, 4200 and 2800 bytes. A number beyond the table gets count 0 and is
        // positioned at block 0.
        int count = 0;
        if (blockNumber < this.blockIndex.Length() - 1)
        {
            count = (int)(this.blockIndex[blockNumber + 1] - this.blockIndex[blockNumber]);
        }
        else if (blockNumber == this.blockIndex.Length() - 1)
        {
            count = (int)(this.specialEntries["::DataSpace/Storage/MSCompressed/Content"].GetLength() - this.blockIndex[blockNumber]);
        }
        else
        {
            blockNumber = 0;
        }
        // Block offsets are relative to the Content entry, whose own offset is relative to
        // contentOffset.
        this.reader.BaseStream.Position = this.contentOffset + this.specialEntries["::DataSpace/Storage/MSCompressed/Content"].GetOffset() + this.blockIndex[blockNumber];
        System.IO.Stream outputStream = new System.IO.MemoryStream();
        AreaFilter.bmuq(this.reader.BaseStream, outputStream, count);
        return outputStream;
    }
    #endregion

    private partial struct NameListHeader
    {
        #region Instance Fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ushort length;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ushort entryCount;
        #endregion
    }

    private partial struct ListingChunkHeader
    {
        #region Instance Fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint signature;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint freeSpace;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint unknown;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint previousChunk;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint nextChunk;
        #endregion
    }

    private partial struct ItspHeader
    {
        #region Instance Fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint signature;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint version;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint headerLength;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint unknown1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint chunkSize;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint density;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint indexDepth;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint rootIndexChunk;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint firstListingChunk;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint lastListingChunk;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint unknown2;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint chunkCount;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint languageId;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Guid guid;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint secondHeaderLength;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint unknown3;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint unknown4;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint unknown5;
        #endregion
    }

    private partial struct ItsfHeader
    {
        #region Instance Fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint signature;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint version;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint headerLength;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint unknown;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint timestamp;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint languageId;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Guid firstGuid;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Guid secondGuid;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ulong sectionOffset;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ulong sectionLength;
        #endregion
    }

    private partial struct LzxControlHeader
    {
        #region Instance Fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint size;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint signature;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint version;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint resetInterval;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint windowSize;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint cacheSize;
        #endregion
    }

    private partial struct ResetTableHeader
    {
        #region Instance Fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint version;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint blockCount;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint entrySize;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint tableOffset;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ulong uncompressedLength;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ulong compressedLength;
        
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ulong blockSize;
        #endregion
    }

    private partial struct DataSpaceSection
    {
        #region Instance Fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint signature;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint unknown1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ulong fileSize;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint unknown2;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private uint unknown3;
        #endregion
    }
}
