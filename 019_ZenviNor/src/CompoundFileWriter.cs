internal sealed partial class CompoundFileWriter
{
    /// <summary>
    /// Describes a run of directory entries laid back to back from StartOffset, with EntrySizes
    /// giving each entry's byte length.
    /// </summary>
    private sealed class StreamLayout
    {
        public int StartOffset;

        public System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry> Entries;

        public System.Collections.Generic.Dictionary<CompoundFileWriter.DirectoryEntry, int> EntrySizes;

        public int FirstSector;

        /// <summary>
        /// Walks Entries in list order, adding each earlier entry's size to StartOffset until the
        /// same object is found. With StartOffset 0 and sizes 64 and 128, the third entry sits at
        /// 192. Returns -1 when the entry is absent, and every entry before the target needs a key
        /// in EntrySizes or the lookup throws.
        /// </summary>
        internal int GetEntryOffset(CompoundFileWriter.DirectoryEntry entry)
        {
            int offset = this.StartOffset;
            foreach (CompoundFileWriter.DirectoryEntry current in this.Entries)
            {
                // Compares references, so a different entry with equal fields does not match.
                if ((object)current == (object)entry)
                {
                    return offset;
                }
                offset += this.EntrySizes[current];
            }
            return -1;
        }

        /// <summary>
        /// Adds the index to FirstSector, so FirstSector 7 and index 2 give 9.
        /// </summary>
        internal uint GetSectorOffset(int index)
        {
            return (uint)(this.FirstSector + index);
        }
    }

    /// <summary>
    /// Mutable record for one directory entry. SerializeDirectoryEntry writes its name, kind,
    /// CLSID, size and start sector, and WriteFile copies data for large streams.
    /// </summary>
    private sealed class DirectoryEntry
    {
        private string name;

        private CompoundFileWriter.EntryKind kind;

        private System.Guid clsid;

        private ulong size;

        /// <summary>
        /// Starts as 4294967295 and is replaced by AssignStartSectors once sectors are laid out.
        /// </summary>
        private uint startSector;

        private byte[] data;

        internal string GetName()
        {
            return this.name;
        }

        internal void SetName(string value)
        {
            this.name = value;
        }

        internal CompoundFileWriter.EntryKind GetKind()
        {
            return this.kind;
        }

        internal void SetKind(CompoundFileWriter.EntryKind value)
        {
            this.kind = value;
        }

        internal System.Guid GetClsid()
        {
            return this.clsid;
        }

        internal void SetClsid(System.Guid value)
        {
            this.clsid = value;
        }

        internal ulong GetSize()
        {
            return this.size;
        }

        internal void SetSize(ulong value)
        {
            this.size = value;
        }

        internal uint GetStartSector()
        {
            return this.startSector;
        }

        internal void SetStartSector(uint value)
        {
            this.startSector = value;
        }

        internal byte[] GetData()
        {
            return this.data;
        }

        internal void SetData(byte[] value)
        {
            this.data = value;
        }
    }

    /// <summary>
    /// Holds an Instance whose methods are wrapped into the static delegate fields on first use;
    /// each field stays null until some caller fills it, as EnsureRootEntry does.
    /// </summary>
    [System.Serializable]
    private sealed class PredicateCache
    {
        public static readonly CompoundFileWriter.PredicateCache Instance = new CompoundFileWriter.PredicateCache();

        public static Converter2<CompoundFileWriter.DirectoryEntry, bool> RootStoragePredicate;

        public static Converter2<CompoundFileWriter.DirectoryEntry, bool> StreamPredicate;

        public static Converter2<CompoundFileWriter.DirectoryEntry, bool> SmallStreamPredicate;

        public static Converter2<CompoundFileWriter.DirectoryEntry, bool> RegularStreamPredicate;

        public static Converter2<CompoundFileWriter.DirectoryEntry, bool> StoragePredicate;

        public static Converter2<CompoundFileWriter.DirectoryEntry, CompoundFileWriter.DirectoryEntry> IdentityPredicate;

        public static Converter2<CompoundFileWriter.DirectoryEntry, int> SectorCountSelector;

        public static Converter2<CompoundFileWriter.DirectoryEntry, CompoundFileWriter.DirectoryEntry> IdentitySelectorAlt;

        internal bool IsRootStorage(CompoundFileWriter.DirectoryEntry entry)
        {
            return entry.GetKind() == CompoundFileWriter.EntryKind.RootStorage;
        }

        /// <summary>
        /// Streams under 4096 bytes, the cutoff also written into the header, count as small. A
        /// 4095-byte stream is small, a 4096-byte one is regular, and an empty stream is small.
        /// </summary>
        internal bool IsSmallStream(CompoundFileWriter.DirectoryEntry entry)
        {
            if (entry.GetKind() != CompoundFileWriter.EntryKind.Stream)
            {
                return false;
            }
            return entry.GetSize() < 4096uL;
        }

        /// <summary>
        /// Exact complement of IsSmallStream, so each stream falls into one group and non-streams
        /// into neither.
        /// </summary>
        internal bool IsRegularStream(CompoundFileWriter.DirectoryEntry entry)
        {
            if (entry.GetKind() != CompoundFileWriter.EntryKind.Stream)
            {
                return false;
            }
            return entry.GetSize() >= 4096uL;
        }

        internal bool IsStorage(CompoundFileWriter.DirectoryEntry entry)
        {
            return entry.GetKind() == CompoundFileWriter.EntryKind.RootStorage;
        }

        internal bool IsStream(CompoundFileWriter.DirectoryEntry entry)
        {
            return entry.GetKind() == CompoundFileWriter.EntryKind.Stream;
        }

        internal CompoundFileWriter.DirectoryEntry PassThrough(CompoundFileWriter.DirectoryEntry entry)
        {
            return entry;
        }

        /// <summary>
        /// Rounds the size up to whole 512-byte sectors: 1000 bytes give (1000 + 511) / 512 = 2,
        /// 512 give 1, and 0 give 0.
        /// </summary>
        internal int CountSectors(CompoundFileWriter.DirectoryEntry entry)
        {
            return (int)((entry.GetSize() + 512uL - 1uL) / 512uL);
        }

        internal CompoundFileWriter.DirectoryEntry PassThroughAlt(CompoundFileWriter.DirectoryEntry entry)
        {
            return entry;
        }
    }

    /// <summary>
    /// Builds the fixed 512-byte compound file header. The sector start fields begin at 4294967294,
    /// the format's end-of-chain marker, so an unset directory, mini FAT or DIFAT start reads as no
    /// chain.
    /// </summary>
    private sealed class CompoundFileHeader
    {
        internal readonly static byte[] Signature;

        internal readonly static byte[] HeaderClsid;

        internal readonly static byte[] Reserved;

        private uint fatSectorCount;

        private uint firstDirectorySector = 4294967294u;

        private uint firstMiniFatSector = 4294967294u;

        private uint miniFatSectorCount;

        private uint firstDifatSector = 4294967294u;

        private uint difatSectorCount;

        /// <summary>
        /// The 109 DIFAT slots that fit in the header. They start at 0, and GetDifatEntries returns
        /// this same array, so callers fill it in place.
        /// </summary>
        private readonly uint[] difatEntries = new uint[109];

        internal uint GetFatSectorCount()
        {
            return this.fatSectorCount;
        }

        internal void SetFatSectorCount(uint value)
        {
            this.fatSectorCount = value;
        }

        internal uint GetFirstDirectorySector()
        {
            return this.firstDirectorySector;
        }

        internal void SetFirstDirectorySector(uint value)
        {
            this.firstDirectorySector = value;
        }

        internal uint GetFirstMiniFatSector()
        {
            return this.firstMiniFatSector;
        }

        internal void SetFirstMiniFatSector(uint value)
        {
            this.firstMiniFatSector = value;
        }

        internal uint GetMiniFatSectorCount()
        {
            return this.miniFatSectorCount;
        }

        internal void SetMiniFatSectorCount(uint value)
        {
            this.miniFatSectorCount = value;
        }

        internal uint GetFirstDifatSector()
        {
            return this.firstDifatSector;
        }

        internal void SetFirstDifatSector(uint value)
        {
            this.firstDifatSector = value;
        }

        internal uint GetDifatSectorCount()
        {
            return this.difatSectorCount;
        }

        internal void SetDifatSectorCount(uint value)
        {
            this.difatSectorCount = value;
        }

        internal uint[] GetDifatEntries()
        {
            return this.difatEntries;
        }

        /// <summary>
        /// The fields after the three static arrays take 482 bytes (five ushorts, nine uints and
        /// 109 uints), leaving 30 bytes for Signature, HeaderClsid and Reserved. Any unused tail
        /// stays zero, and writing past 512 bytes makes the fixed-size MemoryStream throw.
        /// </summary>
        internal byte[] ToBytes()
        {
            byte[] array = new byte[512];
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(array);
            try
            {
                System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream);
                try
                {
                    binaryWriter.Write(CompoundFileWriter.CompoundFileHeader.Signature);
                    binaryWriter.Write(CompoundFileWriter.CompoundFileHeader.HeaderClsid);
                    // Writes minor version 62, major version 3 and byte-order mark 65534. Then
                    // comes sector shift 9 (2^9 = 512-byte sectors) and mini sector shift 6 (2^6 =
                    // 64-byte mini sectors).
                    binaryWriter.Write((ushort)62);
                    binaryWriter.Write((ushort)3);
                    binaryWriter.Write((ushort)65534);
                    binaryWriter.Write((ushort)9);
                    binaryWriter.Write((ushort)6);
                    binaryWriter.Write(CompoundFileWriter.CompoundFileHeader.Reserved);
                    // Directory sector count, which is 0 for version 3 files.
                    binaryWriter.Write(0u);
                    binaryWriter.Write(this.GetFatSectorCount());
                    binaryWriter.Write(this.GetFirstDirectorySector());
                    // Transaction signature 0, followed by the 4096-byte mini stream cutoff that
                    // IsSmallStream also uses.
                    binaryWriter.Write(0u);
                    binaryWriter.Write(4096u);
                    binaryWriter.Write(this.GetFirstMiniFatSector());
                    binaryWriter.Write(this.GetMiniFatSectorCount());
                    binaryWriter.Write(this.GetFirstDifatSector());
                    binaryWriter.Write(this.GetDifatSectorCount());
                    for (int i = 0; i < 109; i++)
                    {
                        binaryWriter.Write(this.GetDifatEntries()[i]);
                    }
                }
                finally
                {
                    if (binaryWriter != null)
                    {
                        ((System.IDisposable)binaryWriter).Dispose();
                    }
                }
            }
            finally
            {
                if (memoryStream != null)
                {
                    ((System.IDisposable)memoryStream).Dispose();
                }
            }
            // Disposing the MemoryStream leaves the wrapped array intact, so the filled header can
            // still be returned.
            return array;
        }
    }

    /// <summary>
    /// Becomes the CLSID of the root entry that EnsureRootEntry creates.
    /// </summary>
    private System.Guid rootId;

    /// <summary>
    /// Holds entries in the order added. AddStream appends streams, and EnsureRootEntry appends the
    /// root after them when it adds one.
    /// </summary>
    private System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry> entries = new System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry>();

    /// <summary>
    /// Guid.Empty is rejected, so the root created by EnsureRootEntry gets a non-empty CLSID.
    /// </summary>
    public CompoundFileWriter(System.Guid dirRootId)
    {
        if (dirRootId == System.Guid.Empty)
        {
            throw new System.ArgumentNullException("dirRootId");
        }
        this.rootId = dirRootId;
    }

    /// <summary>
    /// Appends one stream entry; a null name throws. Names are not checked for duplicates, and
    /// CompareEntryNames later orders equal names by list position. A null data array is stored as
    /// an empty, zero-size stream.
    /// </summary>
    internal void AddStream(string name, byte[] data)
    {
        if (name == null)
        {
            throw new System.ArgumentNullException("name");
        }
        if (data == null)
        {
            data = System.Array.Empty<byte>();
        }
        CompoundFileWriter.DirectoryEntry entry = new CompoundFileWriter.DirectoryEntry();
        entry.SetName(name);
        entry.SetKind(CompoundFileWriter.EntryKind.Stream);
        entry.SetClsid(System.Guid.Empty);
        entry.SetSize((ulong)((long)data.Length));
        // Placeholder until AssignStartSectors picks the mini or regular sector.
        entry.SetStartSector(4294967295u);
        entry.SetData(data);
        this.entries.Add(entry);
    }

    /// <summary>
    /// Writes the whole compound file in steps whose order matters. The root entry must exist
    /// before CollectEntries runs, and BuildTables receives what CollectEntries returned. WriteFile
    /// then emits header, tables and data, leaving the output stream open.
    /// </summary>
    internal void WriteTo(System.IO.Stream output)
    {
        // A read-only or forward-only stream is rejected before anything is written.
        if (!output.CanWrite || !output.CanSeek)
        {
            throw new System.ArgumentException("The stream must support writing and seeking.");
        }
        this.EnsureRootEntry();
        System.ValueTuple<System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry>, System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry>, CompoundFileWriter.DirectoryEntry, System.IO.MemoryStream, System.Collections.Generic.Dictionary<CompoundFileWriter.DirectoryEntry, uint>> valueTuple = this.CollectEntries();
        System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry> allEntries = valueTuple.Item1;
        System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry> largeStreams = valueTuple.Item2;
        CompoundFileWriter.DirectoryEntry rootEntry = valueTuple.Item3;
        System.IO.MemoryStream miniStream = valueTuple.Item4;
        System.Collections.Generic.Dictionary<CompoundFileWriter.DirectoryEntry, uint> miniSectors = valueTuple.Item5;
        System.ValueTuple<uint[], CompoundFileWriter.CompoundFileHeader, System.IO.MemoryStream, System.IO.MemoryStream, System.Collections.Generic.Dictionary<CompoundFileWriter.DirectoryEntry, int>, System.Collections.Generic.List<byte[]>> valueTuple2 = this.BuildTables(allEntries, largeStreams, rootEntry, miniStream, miniSectors);
        uint[] fat = valueTuple2.Item1;
        CompoundFileWriter.CompoundFileHeader header = valueTuple2.Item2;
        System.IO.MemoryStream directoryStream = valueTuple2.Item3;
        System.IO.MemoryStream miniFatStream = valueTuple2.Item4;
        System.Collections.Generic.Dictionary<CompoundFileWriter.DirectoryEntry, int> streamSectors = valueTuple2.Item5;
        System.Collections.Generic.List<byte[]> trailingSectors = valueTuple2.Item6;
        this.WriteFile(output, fat, header, directoryStream, miniFatStream, miniStream, largeStreams, streamSectors, trailingSectors);
    }

    /// <summary>
    /// Adds a root storage entry when ahtq, given the entries and the root-storage predicate,
    /// returns false.
    /// </summary>
    private void EnsureRootEntry()
    {
        System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry> list = this.entries;
        // The delegate is built once and kept in the static field, so later calls reuse it.
        Converter2<CompoundFileWriter.DirectoryEntry, bool> predicate = CompoundFileWriter.PredicateCache.RootStoragePredicate;
        if (predicate == null)
        {
            predicate = (CompoundFileWriter.PredicateCache.RootStoragePredicate = new Converter2<CompoundFileWriter.DirectoryEntry, bool>(CompoundFileWriter.PredicateCache.Instance.IsRootStorage));
        }
        if (!EnumerableIterators.ahtq<CompoundFileWriter.DirectoryEntry>((System.Collections.Generic.IEnumerable<CompoundFileWriter.DirectoryEntry>)list, predicate))
        {
            CompoundFileWriter.DirectoryEntry root = new CompoundFileWriter.DirectoryEntry();
            // Size 0 and start sector 4294967295 are placeholders that AssignStartSectors replaces
            // with the mini stream's start and length.
            root.SetName("Root Entry");
            root.SetKind(CompoundFileWriter.EntryKind.RootStorage);
            root.SetClsid(this.rootId);
            root.SetSize(0uL);
            root.SetStartSector(4294967295u);
            root.SetData(System.Array.Empty<byte>());
            this.entries.Add(root);
        }
    }

    /// <summary>
    /// Serializes one 128-byte directory record. Sibling and child fields hold positions in
    /// allEntries, so the directory has to be written in allEntries order for these IDs to point at
    /// the right records.
    /// </summary>
    private byte[] SerializeDirectoryEntry(CompoundFileWriter.DirectoryEntry entry, System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry> allEntries)
    {
        byte[] array = new byte[128];
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(array);
        byte[] result;
        try
        {
            System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream);
            try
            {
                string text = entry.GetName();
                // Cutting names to 31 characters lets the UTF-16 text plus its 2-byte terminator
                // fit the 64-byte name field. Thirty-one characters give 62 + 2 = 64 bytes and no
                // padding, while "Root Entry" gives 20 + 2 = 22 bytes, padding 42 and a length
                // field of 22.
                if (text.Length > 31)
                {
                    text = text.Substring(0, 31);
                }
                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(text);
                int padding = 64 - (bytes.Length + 2);
                uint leftSibling = 4294967295u;
                uint rightSibling = 4294967295u;
                uint child = 4294967295u;
                if (entry.GetKind() == CompoundFileWriter.EntryKind.RootStorage)
                {
                    // The root's child is the first stream in name order; the streams are then
                    // chained through right siblings below.
                    int childIndex = CompoundFileWriter.FindNextStream(allEntries, -1);
                    if (childIndex >= 0)
                    {
                        child = (uint)childIndex;
                    }
                }
                else if (entry.GetKind() == CompoundFileWriter.EntryKind.Stream)
                {
                    // Found by reference in allEntries. If the entry were absent, IndexOf would
                    // give -1 and FindNextStream would return the first stream in name order.
                    int index = allEntries.IndexOf(entry);
                    // Each stream points right to the next stream in name order and the last keeps
                    // 4294967295 as no sibling.
                    int nextIndex = CompoundFileWriter.FindNextStream(allEntries, index);
                    if (nextIndex >= 0)
                    {
                        rightSibling = (uint)nextIndex;
                    }
                }
                binaryWriter.Write(bytes);
                binaryWriter.Write((ushort)0);
                if (padding > 0)
                {
                    binaryWriter.Write(new byte[padding]);
                }
                binaryWriter.Write((ushort)(bytes.Length + 2));
                binaryWriter.Write((byte)entry.GetKind());
                // The root is written with color 0 and every other entry with 1. The left sibling
                // always stays 4294967295.
                binaryWriter.Write((byte)((entry.GetKind() == CompoundFileWriter.EntryKind.RootStorage) ? 0 : 1));
                binaryWriter.Write(leftSibling);
                binaryWriter.Write(rightSibling);
                binaryWriter.Write(child);
                binaryWriter.Write(entry.GetClsid().ToByteArray());
                // State bits 0, then creation and modification times.
                // FromFileTimeUtc(0).ToFileTimeUtc() is 0, so both times are written as zero.
                binaryWriter.Write(0u);
                binaryWriter.Write(System.DateTime.FromFileTimeUtc(0L).ToFileTimeUtc());
                binaryWriter.Write(System.DateTime.FromFileTimeUtc(0L).ToFileTimeUtc());
                // Start sector and size come from AssignStartSectors, which must run before this
                // record is built. The 8-byte size completes 64 + 2 + 1 + 1 + 12 + 16 + 4 + 16 + 4
                // + 8 = 128 bytes.
                binaryWriter.Write(entry.GetStartSector());
                binaryWriter.Write(entry.GetSize());
            }
            finally
            {
                if (binaryWriter != null)
                {
                    ((System.IDisposable)binaryWriter).Dispose();
                }
            }
            result = array;
        }
        finally
        {
            if (memoryStream != null)
            {
                ((System.IDisposable)memoryStream).Dispose();
            }
        }
        return result;
    }

    /// <summary>
    /// Orders by the truncated name's length first, then by an ordinal comparison of the
    /// upper-cased text, so "B" precedes "AA" and "abc" precedes "ABD". Equal names fall back to
    /// list position, so two distinct entries never compare equal and FindNextStream always
    /// advances.
    /// </summary>
    private static int CompareEntryNames(System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry> allEntries, int a, int b)
    {
        string x = allEntries[a].GetName();
        string y = allEntries[b].GetName();
        if (x.Length > 31)
        {
            x = x.Substring(0, 31);
        }
        if (y.Length > 31)
        {
            y = y.Substring(0, 31);
        }
        int c = (x.Length != y.Length) ? x.Length.CompareTo(y.Length) : string.CompareOrdinal(x.ToUpperInvariant(), y.ToUpperInvariant());
        return (c != 0) ? c : a.CompareTo(b);
    }

    /// <summary>
    /// Linear scan for the stream whose name comes next after the one at afterIndex, or the first
    /// stream when afterIndex is negative; -1 means none. For streams 0 "Data", 1 "A" and 2 "Info",
    /// -1 gives 1, then 1 gives 0 ("DATA" precedes "INFO" at equal length), 0 gives 2, and 2 gives
    /// -1. Building the whole chain takes O(n²) comparisons.
    /// </summary>
    private static int FindNextStream(System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry> allEntries, int afterIndex)
    {
        int best = -1;
        for (int i = 0; i < allEntries.Count; i++)
        {
            // Only streams join the chain, so the root is skipped.
            if (allEntries[i].GetKind() != CompoundFileWriter.EntryKind.Stream || i == afterIndex)
            {
                continue;
            }
            if (afterIndex >= 0 && CompoundFileWriter.CompareEntryNames(allEntries, i, afterIndex) <= 0)
            {
                continue;
            }
            if (best < 0 || CompoundFileWriter.CompareEntryNames(allEntries, i, best) < 0)
            {
                best = i;
            }
        }
        return best;
    }

    /// <summary>
    /// Writes count consecutive slots from start. A non-zero fillValue marks every slot with it,
    /// while zero links each slot to the next and ends with 4294967294, so start 3 and count 3 give
    /// [3]=4, [4]=5, [5]=4294967294. This means 0 itself cannot be used as a fill value. A negative
    /// start or non-positive count writes nothing, and start + count must stay within the table.
    /// </summary>
    private void FillChain(uint[] table, int start, int count, uint fillValue)
    {
        if (start < 0 || count <= 0)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            int index = start + i;
            if (fillValue != 0u)
            {
                table[index] = fillValue;
            }
            else
            {
                table[index] = ((i + 1 == count) ? 4294967294u : ((uint)(index + 1)));
            }
        }
    }

    /// <summary>
    /// Copies final locations into the entries, which SerializeDirectoryEntry then writes. Large
    /// streams must have a key in streamSectors or the lookup throws, and the root receives the
    /// mini stream's start and size.
    /// </summary>
    private void AssignStartSectors(System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry> allEntries, System.Collections.Generic.Dictionary<CompoundFileWriter.DirectoryEntry, uint> miniSectors, System.Collections.Generic.Dictionary<CompoundFileWriter.DirectoryEntry, int> streamSectors, int miniStreamStart, long miniStreamSize)
    {
        foreach (CompoundFileWriter.DirectoryEntry current in allEntries)
        {
            if (current.GetKind() == CompoundFileWriter.EntryKind.Stream)
            {
                if (current.GetSize() < 4096uL)
                {
                    uint value;
                    // A stream missing from miniSectors gets -1 cast to uint, which is 4294967295,
                    // the no-sector value.
                    current.SetStartSector((uint)(miniSectors.TryGetValue(current, out value) ? ((int)value) : -1));
                }
                else
                {
                    current.SetStartSector((uint)streamSectors[current]);
                }
            }
            else if (current.GetKind() == CompoundFileWriter.EntryKind.RootStorage)
            {
                // Without a mini stream, the root's start becomes 4294967294 (-2 as uint), the
                // end-of-chain marker; its size is still taken from miniStreamSize.
                current.SetStartSector((uint)((miniStreamStart >= 0) ? miniStreamStart : -2));
                current.SetSize((ulong)miniStreamSize);
            }
        }
    }

    /// <summary>
    /// Emits header, FAT sectors, directory, mini FAT, mini stream, large streams and
    /// trailingSectors in that order. The header fills the first 512 bytes, so sector n begins at
    /// byte 512 × (n + 1). This order must therefore match the sector numbers recorded in the FAT,
    /// header and directory.
    /// </summary>
    private void WriteFile(System.IO.Stream output, uint[] fat, CompoundFileWriter.CompoundFileHeader header, System.IO.MemoryStream directoryStream, System.IO.MemoryStream miniFatStream, System.IO.MemoryStream miniStream, System.Collections.Generic.List<CompoundFileWriter.DirectoryEntry> largeStreams, System.Collections.Generic.Dictionary<CompoundFileWriter.DirectoryEntry, int> streamSectors, System.Collections.Generic.List<byte[]> trailingSectors)
    {
        // leaveOpen is true, so disposing the writer does not close the caller's stream. Only
        // bytes and integers are written, so the UTF-8 encoding has no effect.
        System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(output, System.Text.Encoding.UTF8, true);
        try
        {
            binaryWriter.Write(header.ToBytes());
            // The FAT follows the header directly, so its first sector is sector 0.
            this.WriteTable(binaryWriter, fat, 512);
            // CopyTo copies from the current position, so each stream is rewound first.
            directoryStream.Position = 0L;
            directoryStream.CopyTo(output);
            if (miniFatStream.Length > 0L)
            {
                miniFatStream.Position = 0L;
                miniFatStream.CopyTo(output);
            }
            if (miniStream.Length > 0L)
            {
                this.PadStream(miniStream, 512, 0);
                miniStream.Position = 0L;
                miniStream.CopyTo(output);
            }
            if (largeStreams.Count > 0)
            {
                foreach (CompoundFileWriter.DirectoryEntry current in largeStreams)
                {
                    binaryWriter.Write(current.GetData());
                    // Pads each large stream to a whole sector. A 5000-byte stream leaves 5000 %
                    // 512 = 392, so 120 zero bytes follow, for 10 sectors in all. The outer % 512
                    // turns an exact multiple such as 4096 into 0 instead of adding a full extra
                    // sector.
                    int padding = (512 - current.GetData().Length % 512) % 512;
                    if (padding > 0)
                    {
                        binaryWriter.Write(new byte[padding]);
                    }
                }
            }
            // Written as-is, with no padding added.
            foreach (byte[] current2 in trailingSectors)
            {
                binaryWriter.Write(current2);
            }
            // Flushes explicitly, since the underlying stream stays open after the writer is
            // disposed.
            binaryWriter.Flush();
        }
        finally
        {
            if (binaryWriter != null)
            {
                ((System.IDisposable)binaryWriter).Dispose();
            }
        }
    }

    /// <summary>
    /// Writes a uint table as whole sectors of sectorSize / 4 entries, which is 128 for 512-byte
    /// sectors, padding the last sector with 4294967295. A 130-entry table gives two sectors, the
    /// second holding 2 entries and 126 padding values; an empty table writes nothing.
    /// </summary>
    private void WriteTable(System.IO.BinaryWriter writer, uint[] table, int sectorSize)
    {
        int perSector = sectorSize / 4;
        for (int i = 0; i < table.Length; i += perSector)
        {
            byte[] array = new byte[sectorSize];
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(array);
            try
            {
                System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream);
                try
                {
                    for (int j = 0; j < perSector; j++)
                    {
                        if (i + j < table.Length)
                        {
                            binaryWriter.Write(table[i + j]);
                        }
                        else
                        {
                            binaryWriter.Write(4294967295u);
                        }
                    }
                }
                finally
                {
                    if (binaryWriter != null)
                    {
                        ((System.IDisposable)binaryWriter).Dispose();
                    }
                }
            }
            finally
            {
                if (memoryStream != null)
                {
                    ((System.IDisposable)memoryStream).Dispose();
                }
            }
            writer.Write(array);
        }
    }
}
