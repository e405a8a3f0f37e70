/// <summary>
/// Writes a block-control object to a bit buffer. Close emits the xdata of the stored block table,
/// the reactor hook, a zero integer, the symbol-handle and owner hooks, the number of collected
/// entries whose code is 2, and then every collected entry through OnInitialize. BlockFilterHelpers
/// caches delegates in static fields and turns a block header into a key made of a suffix flag, a
/// start position and a code.
/// </summary>
internal class BlockControlWriter : CadObjectRecord3 {
    private readonly ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject blockTable;
    private System.Collections.Generic.List<HandleEntry> blockRecords;
    public BlockControlWriter(BitWriter5 buffer, ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject table, DimensionData document) : base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.BLOCK_CONTROL, document)
    {
        this.SetBuffer(buffer);
        // The list starts empty, so if no records are added, Close writes a count of 0 and no
        // entries.
        this.SetBlockRecords(new System.Collections.Generic.List<HandleEntry>());
        this.blockTable = table;
    }

    public ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject GetBlockTable()
    {
        return this.blockTable;
    }

    public override void Close()
    {
        this.WriteXData(this.blockTable.XdataContainer);
        this.WriteReactors();
        this.WriteInteger(0);
        this.WriteSymbolHandles();
        this.WriteOwnerHandle();
        // The count covers only code-2 entries, while OnInitialize writes all of them; with codes
        // 2, 3 and 2 the count is 2 and three entries follow.
        int headerCount = this.CountBlockHeaders();
        this.WriteInteger(headerCount);
        this.OnInitialize();
    }

    protected System.Collections.Generic.List<HandleEntry> GetBlockRecords()
    {
        return this.blockRecords;
    }

    protected void SetBlockRecords(System.Collections.Generic.List<HandleEntry> records)
    {
        this.blockRecords = records;
    }

    /// <summary>
    /// The reactor, symbol-handle and owner hooks write nothing here; a subclass override adds its
    /// data at that point in Close.
    /// </summary>
    protected virtual void WriteReactors()
    {
    }

    protected virtual void WriteSymbolHandles()
    {
    }

    protected virtual void WriteOwnerHandle()
    {
    }

    protected virtual int CountBlockHeaders()
    {
        System.Collections.Generic.List<HandleEntry> records = this.GetBlockRecords();
        System.Predicate<HandleEntry> predicate = BlockControlWriter.BlockFilterHelpers.BlockHeaderPredicate;
        if (predicate == null)
        {
            // The predicate is built on first use and kept in a static field, so later calls reuse
            // the same delegate.
            predicate = new System.Predicate<HandleEntry>(BlockControlWriter.BlockFilterHelpers.Instance.IsBlockHeader);
            BlockControlWriter.BlockFilterHelpers.BlockHeaderPredicate = predicate;
        }

        return records.FindAll(predicate).Count;
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in this.GetBlockRecords())
        {
            this.WriteHandleEntry(entry);
        }
    }

    /// <summary>
    /// Turns a key into a handle entry: the code comes from the third value, the handle from the
    /// second, and the index from the number of significant bytes in that handle.
    /// </summary>
    private HandleEntry CreateHandleEntry(Triple2<bool, long, int> key)
    {
        HandleEntry entry = new HandleEntry();
        entry.SetCode(key.GetThird());
        entry.SetIndex(this.CountSignificantBytes(key.GetSecond()));
        entry.SetHandle(key.GetSecond());
        return entry;
    }

    [System.Serializable]
    private sealed class BlockFilterHelpers {
        public static Converter2<BlockHeaderWriter, Triple2<bool, long, int>> KeySelector;
        public static Converter2<Triple2<bool, long, int>, int> CountSelector;
        public static Converter2<Triple2<bool, long, int>, bool> FlagSelector;
        public static System.Predicate<HandleEntry> BlockHeaderPredicate;
        public static readonly BlockControlWriter.BlockFilterHelpers Instance = new BlockControlWriter.BlockFilterHelpers();
        internal Triple2<bool, long, int> SelectBlockKey(BlockHeaderWriter header)
        {
            // The flag tests only the first suffix, while code 3 accepts either suffix, so a name
            // ending in the second one gets code 3 with the flag false.
            bool isSpecialBlock = header.GetBlockTable().BlockName.ToUpper().EndsWith(ResourceStrings2.GetString(-923300338));
            long startPosition = header.GetStartPosition();
            int code = 2;
            if (header.GetBlockTable().BlockName.ToUpper().EndsWith(ResourceStrings2.GetString(-923300338)) || header.GetBlockTable().BlockName.ToUpper().EndsWith(ResourceStrings2.GetString(-923300324)))
            {
                code = 3;
            }

            return new Triple2<bool, long, int>(isSpecialBlock, startPosition, code);
        }

        internal int GetKeyCount(Triple2<bool, long, int> key)
        {
            return key.GetThird();
        }

        internal bool GetKeyFlag(Triple2<bool, long, int> key)
        {
            return key.GetFirst();
        }

        internal bool IsBlockHeader(HandleEntry entry)
        {
            return entry.GetCode() == 2;
        }
    }
}
