/*
 * Holds the data for a font-program-like catalog and a report context. ResourceCatalog keeps one
 * root NamedEntry, which supplies the primary name. It also keeps two Hashtables of RecordBase
 * records: one keyed by id, and one keyed by key for IndexedRecord instances only. RegisterRecord
 * fills both tables. The nested classes carry plain geometry, payload and index values.
 * ReportContext is a bag of typed parts; most of its setters also append a label string to
 * assignedParts, so callers can see which parts were filled. CloneContext builds a second context
 * that shares most parts with the first.
 */
using System;
using System.Collections;

internal sealed class ResourceCatalog : FontProgram
{
    /// <summary>
    /// Source of the primary name. It stays null until SetRoot is called, so any name lookup before
    /// then throws.
    /// </summary>
    private ResourceCatalog.NamedEntry root;

    /// <summary>
    /// Maps IndexedRecord.GetKey() values to records. It only holds records that RegisterRecord saw
    /// as IndexedRecord.
    /// </summary>
    private Hashtable indexMap = new Hashtable();

    /// <summary>
    /// Maps every registered record's GetId() value to the record, whatever its concrete type.
    /// </summary>
    private Hashtable recordMap = new Hashtable();

    /// <summary>
    /// Fixes the base file type to FontFileType.TTF and passes null for the base's second argument.
    /// The maps start empty and root starts null.
    /// </summary>
    public ResourceCatalog() : base(FontFileType.TTF, null)
    {
    }

    /// <summary>
    /// Reads the name straight from the root entry on each call. It throws a NullReferenceException
    /// if SetRoot has not yet set a root, and it returns null if the root's name is null.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPrimaryName()
    {
        string name = GetRoot().GetName();
        return name;
    }

    /// <summary>
    /// Builds a new SpellingDictionary on each call from the current primary name. It has the same
    /// null-root behaviour as GetPrimaryName.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override SpellingDictionary GetPrimaryNameObject()
    {
        ResourceCatalog self = this;
        SpellingDictionary result = new SpellingDictionary(self.GetPrimaryName());
        return result;
    }

    /// <summary>
    /// Replaces the root with no check. Passing null makes later GetPrimaryName calls throw.
    /// </summary>
    public void SetRoot(ResourceCatalog.NamedEntry entry)
    {
        root = entry;
    }

    /// <summary>
    /// Registers a record in recordMap by id and, if it is an IndexedRecord, also in indexMap by
    /// key. Both tables then hold the same object instance.
    /// </summary>
    public void RegisterRecord(ResourceCatalog.RecordBase record)
    {
        ResourceCatalog.IndexedRecord indexed = default(ResourceCatalog.IndexedRecord);
        // The Hashtable indexer overwrites silently, so a second record with the same id replaces
        // the first. A null record throws here, before either table changes.
        recordMap[record.GetId()] = record;
        // The 'as' cast yields null for GridRecord or any other non-indexed record, so only
        // IndexedRecord instances reach indexMap. A duplicate key there also overwrites the
        // earlier entry.
        ResourceCatalog.IndexedRecord candidate = record as ResourceCatalog.IndexedRecord;
        indexed = candidate;
        if (indexed != null)
        {
            indexMap[indexed.GetKey()] = record;
        }
    }

    /// <summary>
    /// Returns the catalog's own Hashtable instance, not a snapshot, so callers that change it
    /// change the catalog's index.
    /// </summary>
    internal Hashtable GetIndexMap()
    {
        ResourceCatalog self = this;
        Hashtable result = self.indexMap;
        return result;
    }

    /// <summary>
    /// Returns the live id table, the same instance RegisterRecord writes to.
    /// </summary>
    internal Hashtable GetRecordMap()
    {
        ResourceCatalog self = this;
        Hashtable result = self.recordMap;
        return result;
    }

    internal ResourceCatalog.NamedEntry GetRoot()
    {
        ResourceCatalog self = this;
        ResourceCatalog.NamedEntry result = self.root;
        return result;
    }

    /// <summary>
    /// Record with seven short values beside the base id and data. Its setters do no checks, so for
    /// example minX may end up greater than maxX.
    /// </summary>
    public sealed class GridRecord : ResourceCatalog.RecordBase
    {
        private short minX;

        private short minY;

        private short maxX;

        private short maxY;

        private short stepX;

        private short stepY;

        private short flags;

        /// <summary>
        /// Stores the values exactly as passed. The id and data go to RecordBase, so GetId works
        /// for registration in recordMap.
        /// </summary>
        public GridRecord(int id, short minX, short minY, short maxX, short maxY, short stepX, short stepY, short flags,
            byte[] data) : base(id, data)
        {
            this.minX = minX;
            this.minY = minY;
            this.maxX = maxX;
            this.maxY = maxY;
            this.stepX = stepX;
            this.stepY = stepY;
            this.flags = flags;
        }

        public short GetMinX()
        {
            ResourceCatalog.GridRecord self = this;
            short result = self.minX;
            return result;
        }

        public void SetMinX(short value)
        {
            minX = value;
        }

        public short GetMinY()
        {
            ResourceCatalog.GridRecord self = this;
            short result = self.minY;
            return result;
        }

        public void SetMinY(short value)
        {
            minY = value;
        }

        public short GetMaxX()
        {
            ResourceCatalog.GridRecord self = this;
            short result = self.maxX;
            return result;
        }

        public void SetMaxX(short value)
        {
            maxX = value;
        }

        public short GetMaxY()
        {
            ResourceCatalog.GridRecord self = this;
            short result = self.maxY;
            return result;
        }

        public void SetMaxY(short value)
        {
            maxY = value;
        }

        public short GetStepX()
        {
            ResourceCatalog.GridRecord self = this;
            short result = self.stepX;
            return result;
        }

        public void SetStepX(short value)
        {
            stepX = value;
        }

        public short GetStepY()
        {
            ResourceCatalog.GridRecord self = this;
            short result = self.stepY;
            return result;
        }

        public void SetStepY(short value)
        {
            stepY = value;
        }

        public short GetFlags()
        {
            ResourceCatalog.GridRecord self = this;
            short result = self.flags;
            return result;
        }

        public void SetFlags(short value)
        {
            flags = value;
        }
    }

            /// <summary>
            /// Shared base for catalog records: an int id used as the recordMap key, plus a byte
            /// array held by reference.
            /// </summary>
            public abstract class RecordBase
            {
                private byte[] data;

                private int id;

                public RecordBase(int id, byte[] data)
                {
                    // The array reference is stored as given, so later changes the caller makes to
                    // that array show through GetData.
                    this.data = data;
                    this.id = id;
                }

                public byte[] GetData()
                {
                    ResourceCatalog.RecordBase self = this;
                    byte[] result = self.data;
                    return result;
                }

                public void SetData(byte[] value)
                {
                    data = value;
                }

                public int GetId()
                {
                    ResourceCatalog.RecordBase self = this;
                    int result = self.id;
                    return result;
                }

                /// <summary>
                /// Changing the id after RegisterRecord does not move the entry: recordMap still
                /// lists the record under its old id.
                /// </summary>
                public void SetId(int value)
                {
                    id = value;
                }
            }

            /// <summary>
            /// Named entry with two int values. The constructor accepts only short values, but
            /// SetSlot and SetRank accept the full int range.
            /// </summary>
            public sealed class CounterEntry : ResourceCatalog.NamedEntry
            {
                private int slot;

                private int rank;

                /// <summary>
                /// The short slot and rank are widened to int on assignment. For example, a short
                /// -1 is stored as int -1.
                /// </summary>
                public CounterEntry(string name, float originX, float originY, float sizeX, float sizeY, short slot,
                    short rank) : base(name, originX, originY, sizeX, sizeY)
                {
                    this.slot = slot;
                    this.rank = rank;
                }

                public int GetSlot()
                {
                    ResourceCatalog.CounterEntry self = this;
                    int result = self.slot;
                    return result;
                }

                public void SetSlot(int value)
                {
                    slot = value;
                }

                public int GetRank()
                {
                    ResourceCatalog.CounterEntry self = this;
                    int result = self.rank;
                    return result;
                }

                public void SetRank(int value)
                {
                    rank = value;
                }
            }

            /// <summary>
            /// Base for named rectangular entries: a name plus float origin and size. The catalog's
            /// root must be one of these, and GetPrimaryName reads its name.
            /// </summary>
            public abstract class NamedEntry
            {
                private string name;

                private float originX;

                private float originY;

                private float sizeX;

                private float sizeY;

                /// <summary>
                /// The fields are assigned in a different order from the parameters, but each value
                /// reaches its own field. No size or origin checks are made, so negative sizes are
                /// kept.
                /// </summary>
                public NamedEntry(string name, float originX, float originY, float sizeX, float sizeY)
                {
                    this.name = name;
                    this.originX = originX;
                    this.sizeX = sizeX;
                    this.sizeY = sizeY;
                    this.originY = originY;
                }

                public string GetName()
                {
                    ResourceCatalog.NamedEntry self = this;
                    string result = self.name;
                    return result;
                }

                public void SetName(string value)
                {
                    name = value;
                }

                public float GetOriginX()
                {
                    ResourceCatalog.NamedEntry self = this;
                    float result = self.originX;
                    return result;
                }

                public void SetOriginX(float value)
                {
                    originX = value;
                }

                public float GetOriginY()
                {
                    ResourceCatalog.NamedEntry self = this;
                    float result = self.originY;
                    return result;
                }

                public void SetOriginY(float value)
                {
                    originY = value;
                }

                public float GetSizeX()
                {
                    ResourceCatalog.NamedEntry self = this;
                    float result = self.sizeX;
                    return result;
                }

                public void SetSizeX(float value)
                {
                    sizeX = value;
                }

                public float GetSizeY()
                {
                    ResourceCatalog.NamedEntry self = this;
                    float result = self.sizeY;
                    return result;
                }

                public void SetSizeY(float value)
                {
                    sizeY = value;
                }
            }

            /// <summary>
            /// Named entry with a bool switch and a byte payload. The payload accessors are
            /// internal, while the flag is public.
            /// </summary>
            public sealed class FlaggedEntry : ResourceCatalog.NamedEntry
            {
                /// <summary>
                /// Held by reference, so whoever passed the array can still change its contents.
                /// </summary>
                private byte[] payload;

                private bool enabled;

                public FlaggedEntry(bool enabled, string name, float originX, float originY, float sizeX, float sizeY,
                    byte[] payload) : base(name, originX, originY, sizeX, sizeY)
                {
                    this.enabled = enabled;
                    this.payload = payload;
                }

                internal byte[] GetPayload()
                {
                    ResourceCatalog.FlaggedEntry self = this;
                    byte[] result = self.payload;
                    return result;
                }

                internal void SetPayload(byte[] value)
                {
                    payload = value;
                }

                public bool IsEnabled()
                {
                    ResourceCatalog.FlaggedEntry self = this;
                    bool result = self.enabled;
                    return result;
                }

                public void SetEnabled(bool value)
                {
                    enabled = value;
                }
            }

            /// <summary>
            /// Record with a lookup key and a short code. Its key is what RegisterRecord uses for
            /// indexMap.
            /// </summary>
            public sealed class IndexedRecord : ResourceCatalog.RecordBase
            {
                private int key;

                private short code;

                public IndexedRecord(int id, int key, byte[] data, short code) : base(id, data)
                {
                    this.key = key;
                    this.code = code;
                }

                public int GetKey()
                {
                    ResourceCatalog.IndexedRecord self = this;
                    int result = self.key;
                    return result;
                }

                /// <summary>
                /// Changing the key after registration leaves indexMap holding the record under the
                /// old key, and the new key is not indexed.
                /// </summary>
                public void SetKey(int value)
                {
                    key = value;
                }

                public short GetCode()
                {
                    ResourceCatalog.IndexedRecord self = this;
                    short result = self.code;
                    return result;
                }

                public void SetCode(short value)
                {
                    code = value;
                }
            }
}

/// <summary>
/// Serializable pair of strings. The first string is fixed at construction, while the second can be
/// replaced through SetSecond.
/// </summary>
[Serializable] public sealed class LabelPair
{
    /// <summary>
    /// Hidden from debugger variable views. Read it through GetFirst instead.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string first;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string second;
    /// <summary>
    /// Internal, so only code in this assembly can build pairs. Both values may be null.
    /// </summary>
    internal LabelPair(string first, string second)
    {
        this.first = first;
        this.second = second;
    }

    public string GetFirst()
    {
        LabelPair self = this;
        string result = self.first;
        return result;
    }

    public string GetSecond()
    {
        LabelPair self = this;
        string result = self.second;
        return result;
    }

    public void SetSecond(string value)
    {
        second = value;
    }
}

/// <summary>
/// Mutable box for one ApiException. Error is null until it is set, and it can be reset to null.
/// </summary>
internal sealed class ErrorHolder
{
    private ApiException error;

    public ApiException Error
    {
        get
        {
            ErrorHolder self = this;
            ApiException result = self.error;
            return result;
        }
        set { error = value; }
    }
}

/// <summary>
/// Carries one of each typed part plus a label. Instances come only from CreateEmpty or
/// CloneContext, because the constructor is private.
/// </summary>
internal sealed class ReportContext
{
    private ItemSource document;
    private ObjectSetHolder styleSheet;
    private ObjectGeometry layoutNode;
    private ChannelMaskSet renderState;
    private DrawingHeader imageSource;
    private ResourceTable2 mediaTrack;
    private RasterHeaderRecord fontFace;
    private GlyphRasterizer audioClip;
    private ArrayDataRecord paragraphStyle;
    private RecordTable2 colorPalette;
    private GlyphBounds shapeList;
    private CadAuxiliaryTable textFrame;
    private StringTableBlock2 linkTable;
    private MaterialLoader timelineEvent;
    private BindingElement pageMargins;
    private ShortDataRecord formControl;
    private CompressedDataObject reportSection;
    private CompressedPayload tableGrid;
    private StateBlock styleBook;
    private string label;
    /// <summary>
    /// Each labelled setter appends one resource string here. Calling a setter twice appends two
    /// entries, and setting a part to null still appends. SetRenderState and SetLabel append
    /// nothing.
    /// </summary>
    internal ArrayList assignedParts = new ArrayList();

    /// <summary>
    /// Leaves every part null and assignedParts empty, so any getter returns null until its setter
    /// is called.
    /// </summary>
    private ReportContext()
    {
    }

    public ItemSource GetDocument()
    {
        ReportContext self = this;
        ItemSource result = self.document;
        return result;
    }

    /// <summary>
    /// Stores the value and records the assignment. The label comes from ResourceStrings2 by a
    /// fixed id, like the other labelled setters.
    /// </summary>
    internal void SetDocument(ItemSource value)
    {
        document = value;
        assignedParts.Add(ResourceStrings2.GetString(-923528305));
    }

    public ObjectSetHolder GetStyleSheet()
    {
        ReportContext self = this;
        ObjectSetHolder result = self.styleSheet;
        return result;
    }

    internal void SetStyleSheet(ObjectSetHolder value)
    {
        styleSheet = value;
        assignedParts.Add(ResourceStrings2.GetString(-923714941));
    }

    public ObjectGeometry GetLayoutNode()
    {
        ReportContext self = this;
        ObjectGeometry result = self.layoutNode;
        return result;
    }

    internal void SetLayoutNode(ObjectGeometry value)
    {
        layoutNode = value;
        assignedParts.Add(ResourceStrings2.GetString(-923714882));
    }

    /// <summary>
    /// Entry point for a fresh context with no parts assigned.
    /// </summary>
    internal static ReportContext CreateEmpty()
    {
        return new ReportContext();
    }

    /// <summary>
    /// Builds a new context from source. Most fields are copied by reference, so the copy and
    /// source share those part objects. Audio clip and paragraph style are instead rebuilt through
    /// GlyphRasterizerCopy and SegmentCache from source's values.
    /// </summary>
    internal static ReportContext CloneContext(ReportContext source)
    {
        ReportContext copy = new ReportContext();
        ReportContext imageTarget = copy;
        // Direct field writes are used for these three parts, so no labels are appended for them.
        DrawingHeader header = source.imageSource;
        imageTarget.imageSource = header;
        ReportContext trackTarget = copy;
        ResourceTable2 track = source.mediaTrack;
        trackTarget.mediaTrack = track;
        ReportContext faceTarget = copy;
        RasterHeaderRecord face = source.fontFace;
        faceTarget.fontFace = face;
        // This setter and the next add two labels to the copy's own new list. That list is dropped
        // when assignedParts is replaced below.
        copy.SetAudioClip(new GlyphRasterizerCopy(source.GetAudioClip()));
        copy.SetParagraphStyle(new SegmentCache(source.GetParagraphStyle()));
        // The fields copied from here on are written directly, so no labels are appended for them.
        copy.colorPalette = source.colorPalette;
        copy.shapeList = source.shapeList;
        copy.textFrame = source.textFrame;
        copy.linkTable = source.linkTable;
        copy.timelineEvent = source.timelineEvent;
        copy.pageMargins = source.pageMargins;
        copy.formControl = source.formControl;
        copy.reportSection = source.reportSection;
        copy.tableGrid = source.tableGrid;
        copy.styleBook = source.styleBook;
        copy.renderState = source.renderState;
        copy.label = source.label;
        copy.layoutNode = source.layoutNode;
        copy.styleSheet = source.styleSheet;
        copy.document = source.document;
        // The copy ends up using the same ArrayList instance as source. Labels added later by
        // setters on either context show up in both.
        copy.assignedParts = source.assignedParts;
        return copy;
    }

    internal ChannelMaskSet GetRenderState()
    {
        ReportContext self = this;
        ChannelMaskSet result = self.renderState;
        return result;
    }

    /// <summary>
    /// Unlike most setters, it does not append to assignedParts, so this part's assignment is not
    /// recorded.
    /// </summary>
    internal void SetRenderState(ChannelMaskSet value)
    {
        renderState = value;
    }

    public DrawingHeader GetImageSource()
    {
        ReportContext self = this;
        DrawingHeader result = self.imageSource;
        return result;
    }

    /// <summary>
    /// Records the assignment, like the other labelled setters. CloneContext bypasses this setter
    /// and copies the field directly.
    /// </summary>
    internal void SetImageSource(DrawingHeader value)
    {
        imageSource = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530704));
    }

    public ResourceTable2 GetMediaTrack()
    {
        ReportContext self = this;
        ResourceTable2 result = self.mediaTrack;
        return result;
    }

    internal void SetMediaTrack(ResourceTable2 value)
    {
        mediaTrack = value;
        assignedParts.Add(ResourceStrings2.GetString(-923301175));
    }

    public RasterHeaderRecord GetFontFace()
    {
        ReportContext self = this;
        RasterHeaderRecord result = self.fontFace;
        return result;
    }

    internal void SetFontFace(RasterHeaderRecord value)
    {
        fontFace = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530721));
    }

    public ArrayDataRecord GetParagraphStyle()
    {
        ReportContext self = this;
        ArrayDataRecord result = self.paragraphStyle;
        return result;
    }

    /// <summary>
    /// CloneContext calls this setter with a new SegmentCache, which appends a label before the
    /// list is swapped.
    /// </summary>
    internal void SetParagraphStyle(ArrayDataRecord value)
    {
        paragraphStyle = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530440));
    }

    public GlyphRasterizer GetAudioClip()
    {
        ReportContext self = this;
        GlyphRasterizer result = self.audioClip;
        return result;
    }

    /// <summary>
    /// Also called by CloneContext, with a GlyphRasterizerCopy built from the source's audio clip.
    /// </summary>
    internal void SetAudioClip(GlyphRasterizer value)
    {
        audioClip = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530445));
    }

    public RecordTable2 GetColorPalette()
    {
        ReportContext self = this;
        RecordTable2 result = self.colorPalette;
        return result;
    }

    internal void SetColorPalette(RecordTable2 value)
    {
        colorPalette = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530709));
    }

    public GlyphBounds GetShapeList()
    {
        ReportContext self = this;
        GlyphBounds result = self.shapeList;
        return result;
    }

    internal void SetShapeList(GlyphBounds value)
    {
        shapeList = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530747));
    }

    public CadAuxiliaryTable GetTextFrame()
    {
        ReportContext self = this;
        CadAuxiliaryTable result = self.textFrame;
        return result;
    }

    internal void SetTextFrame(CadAuxiliaryTable value)
    {
        textFrame = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530742));
    }

    public StringTableBlock2 GetLinkTable()
    {
        ReportContext self = this;
        StringTableBlock2 result = self.linkTable;
        return result;
    }

    internal void SetLinkTable(StringTableBlock2 value)
    {
        linkTable = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530268));
    }

    public MaterialLoader GetTimelineEvent()
    {
        ReportContext self = this;
        MaterialLoader result = self.timelineEvent;
        return result;
    }

    internal void SetTimelineEvent(MaterialLoader value)
    {
        timelineEvent = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530354));
    }

    public BindingElement GetPageMargins()
    {
        ReportContext self = this;
        BindingElement result = self.pageMargins;
        return result;
    }

    internal void SetPageMargins(BindingElement value)
    {
        pageMargins = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530672));
    }

    public ShortDataRecord GetFormControl()
    {
        ReportContext self = this;
        ShortDataRecord result = self.formControl;
        return result;
    }

    internal void SetFormControl(ShortDataRecord value)
    {
        formControl = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530279));
    }

    public CompressedDataObject GetReportSection()
    {
        ReportContext self = this;
        CompressedDataObject result = self.reportSection;
        return result;
    }

    internal void SetReportSection(CompressedDataObject value)
    {
        reportSection = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530321));
    }

    public CompressedPayload GetTableGrid()
    {
        ReportContext self = this;
        CompressedPayload result = self.tableGrid;
        return result;
    }

    internal void SetTableGrid(CompressedPayload value)
    {
        tableGrid = value;
        assignedParts.Add(ResourceStrings2.GetString(-923530349));
    }

    public StateBlock GetStyleBook()
    {
        ReportContext self = this;
        StateBlock result = self.styleBook;
        return result;
    }

    /// <summary>
    /// The last labelled setter. It appends its own resource string, following the same rule as the
    /// others.
    /// </summary>
    internal void SetStyleBook(StateBlock value)
    {
        styleBook = value;
        assignedParts.Add(ResourceStrings2.GetString(-923525336));
    }

    internal string GetLabel()
    {
        ReportContext self = this;
        string result = self.label;
        return result;
    }

    /// <summary>
    /// Stores the label with no record in assignedParts. CloneContext passes the label to the copy
    /// directly.
    /// </summary>
    internal void SetLabel(string value)
    {
        label = value;
    }
}
