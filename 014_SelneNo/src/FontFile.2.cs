/// <summary>
/// Holds the parsed tables of one font, each in a typed field, and mirrors most of them in tableMap
/// under the tag string that each table class supplies. Each setter assigns its field and registers
/// the table in the map, replacing any earlier entry under that tag. SetHorizontalMetrics is the
/// exception and only sets the field. Instances come from Create or CopyContext, because the
/// constructor is private. CopyContext builds a shallow copy in which the cmap and loca tables are
/// wrapped and everything else is shared with the source.
/// </summary>
internal sealed class FontFile
{
    private HeaderBlock headerTable;

    private ImageFrameSet fontHeader;

    private FillStyle horizontalHeader;

    private PackedHeader horizontalMetrics;

    private ImageHeaderRecord2 postTable;

    private FontNameTable nameTable;

    private CadRenderSettings maxProfile;

    private GlyphTable cmapTable;

    private LocaTable glyphOffsets;

    private BlockDirectory os2Table;

    private GlyphMetrics kerningTable;

    private PaletteRecord cffTable;

    private PostTable verticalMetrics;

    private GlyphMapRecord verticalHeader;

    private SectionElement colorTable;

    private WordBlock baseTable;

    private LazyDataBlock gdefTable;

    private ObjectWithPixels gposTable;

    private Os2Table gsubTable;

    private ShortFieldRecord svgTable;

    private LookupTable2 mathTable;

    private ColorTableRecord colrTable;

    private CpalBlock cpalTable;

    private string label;

    /// <summary>
    /// Sorted by tag string, with at most one table per tag. Registering null stores a null entry
    /// under the tag.
    /// </summary>
    internal System.Collections.Generic.SortedDictionary<string, DataBlock4> tableMap = new System.Collections.Generic.SortedDictionary<string, DataBlock4>();

    /// <summary>
    /// Extra resources appended by AddAttachment. CopyContext does not carry them over.
    /// </summary>
    private System.Collections.Generic.List<NamedResource2> attachments = new System.Collections.Generic.List<NamedResource2>();

    private FontFile()
    {
    }

    internal HeaderBlock GetHeaderTable()
    {
        return this.headerTable;
    }

    internal void SetHeaderTable(HeaderBlock table)
    {
        this.headerTable = table;
        this.tableMap[HeaderBlock.cnhz()] = (DataBlock4)table;
    }

    internal ImageFrameSet GetFontHeader()
    {
        return this.fontHeader;
    }

    internal void SetFontHeader(ImageFrameSet table)
    {
        this.fontHeader = table;
        this.tableMap[ImageFrameSet.GetDisplayName()] = (DataBlock4)table;
    }

    internal FillStyle GetHorizontalHeader()
    {
        return this.horizontalHeader;
    }

    internal void SetHorizontalHeader(FillStyle table)
    {
        this.horizontalHeader = table;
        this.tableMap[FillStyle.GetDefaultName()] = (DataBlock4)table;
    }

    /// <summary>
    /// Together with CopyContext, the only way to get an instance. All tables start null and
    /// tableMap starts empty.
    /// </summary>
    internal static FontFile Create()
    {
        return new FontFile();
    }

    internal PackedHeader GetHorizontalMetrics()
    {
        return this.horizontalMetrics;
    }

    /// <summary>
    /// Unlike the other setters, this one makes no tableMap entry, so the table is reachable only
    /// through the field.
    /// </summary>
    internal void SetHorizontalMetrics(PackedHeader table)
    {
        this.horizontalMetrics = table;
    }

    public ImageHeaderRecord2 GetPostTable()
    {
        return this.postTable;
    }

    internal void SetPostTable(ImageHeaderRecord2 table)
    {
        this.postTable = table;
        this.tableMap[ImageHeaderRecord2.GetRecordName()] = (DataBlock4)table;
    }

    public FontNameTable GetNameTable()
    {
        return this.nameTable;
    }

    internal void SetNameTable(FontNameTable table)
    {
        this.nameTable = table;
        this.tableMap[FontNameTable.GetDefaultName()] = (DataBlock4)table;
    }

    public CadRenderSettings GetMaxProfile()
    {
        return this.maxProfile;
    }

    internal void SetMaxProfile(CadRenderSettings table)
    {
        this.maxProfile = table;
        this.tableMap[CadRenderSettings.GetKindName()] = (DataBlock4)table;
    }

    public LocaTable GetGlyphOffsets()
    {
        return this.glyphOffsets;
    }

    internal void SetGlyphOffsets(LocaTable table)
    {
        this.glyphOffsets = table;
        this.tableMap[LocaTable.GetTableTag()] = (DataBlock4)table;
    }

    public GlyphTable GetCmapTable()
    {
        return this.cmapTable;
    }

    internal void SetCmapTable(GlyphTable table)
    {
        this.cmapTable = table;
        this.tableMap[GlyphTable.TableTag()] = (DataBlock4)table;
    }

    public BlockDirectory GetOs2Table()
    {
        return this.os2Table;
    }

    internal void SetOs2Table(BlockDirectory table)
    {
        this.os2Table = table;
        this.tableMap[BlockDirectory.GetTypeTag()] = (DataBlock4)table;
    }

    public GlyphMetrics GetKerningTable()
    {
        return this.kerningTable;
    }

    internal void SetKerningTable(GlyphMetrics table)
    {
        this.kerningTable = table;
        this.tableMap[GlyphMetrics.TypeTag()] = (DataBlock4)table;
    }

    public PaletteRecord GetCffTable()
    {
        return this.cffTable;
    }

    internal void SetCffTable(PaletteRecord table)
    {
        this.cffTable = table;
        this.tableMap[PaletteRecord.GetFormatName()] = (DataBlock4)table;
    }

    public PostTable GetVerticalMetrics()
    {
        return this.verticalMetrics;
    }

    internal void SetVerticalMetrics(PostTable table)
    {
        this.verticalMetrics = table;
        this.tableMap[PostTable.GetTableName()] = (DataBlock4)table;
    }

    internal GlyphMapRecord GetVerticalHeader()
    {
        return this.verticalHeader;
    }

    internal void SetVerticalHeader(GlyphMapRecord table)
    {
        this.verticalHeader = table;
        this.tableMap[GlyphMapRecord.DescribeKind()] = (DataBlock4)table;
    }

    public SectionElement GetColorTable()
    {
        return this.colorTable;
    }

    internal void SetColorTable(SectionElement table)
    {
        this.colorTable = table;
        this.tableMap[SectionElement.GetElementKind()] = (DataBlock4)table;
    }

    public WordBlock GetBaseTable()
    {
        return this.baseTable;
    }

    internal void SetBaseTable(WordBlock table)
    {
        this.baseTable = table;
        this.tableMap[WordBlock.GetTag()] = (DataBlock4)table;
    }

    public LazyDataBlock GetGdefTable()
    {
        return this.gdefTable;
    }

    internal void SetGdefTable(LazyDataBlock table)
    {
        this.gdefTable = table;
        this.tableMap[LazyDataBlock.GetTypeTag()] = (DataBlock4)table;
    }

    public ObjectWithPixels GetGposTable()
    {
        return this.gposTable;
    }

    internal void SetGposTable(ObjectWithPixels table)
    {
        this.gposTable = table;
        this.tableMap[ObjectWithPixels.GetFormatName()] = (DataBlock4)table;
    }

    public Os2Table GetGsubTable()
    {
        return this.gsubTable;
    }

    internal void SetGsubTable(Os2Table table)
    {
        this.gsubTable = table;
        this.tableMap[Os2Table.csro()] = (DataBlock4)table;
    }

    public ShortFieldRecord GetSvgTable()
    {
        return this.svgTable;
    }

    internal void SetSvgTable(ShortFieldRecord table)
    {
        this.svgTable = table;
        this.tableMap[ShortFieldRecord.GetTypeName()] = (DataBlock4)table;
    }

    public LookupTable2 GetMathTable()
    {
        return this.mathTable;
    }

    internal void SetMathTable(LookupTable2 table)
    {
        this.mathTable = table;
        this.tableMap[LookupTable2.GetTableName()] = (DataBlock4)table;
    }

    public ColorTableRecord GetColrTable()
    {
        return this.colrTable;
    }

    internal void SetColrTable(ColorTableRecord table)
    {
        this.colrTable = table;
        this.tableMap[ColorTableRecord.GetRecordName()] = (DataBlock4)table;
    }

    public CpalBlock GetCpalTable()
    {
        return this.cpalTable;
    }

    internal void SetCpalTable(CpalBlock table)
    {
        this.cpalTable = table;
        this.tableMap[CpalBlock.bpsm()] = (DataBlock4)table;
    }

    /// <summary>
    /// Returns a new array each call, so changes to it do not reach the stored list.
    /// </summary>
    internal NamedResource2[] GetAttachments()
    {
        return this.attachments.ToArray();
    }

    internal void AddAttachment(NamedResource2 attachment)
    {
        this.attachments.Add(attachment);
    }

    internal string GetLabel()
    {
        return this.label;
    }

    internal void SetLabel(string value)
    {
        this.label = value;
    }

    /// <summary>
    /// Only the cmap and loca tables go through setters, wrapped in CompressedRecordStore and
    /// LazyOffsetTable, so the copy's map holds the wrappers under their tags. Every other field is
    /// assigned directly, which shares the source object without registering it.
    /// </summary>
    internal static FontFile CopyContext(FontFile source)
    {
        FontFile copy = new FontFile();
        // These are reference copies: the copy and the source share the same table objects, so a
        // change made through one is seen through the other.
        copy.postTable = source.postTable;
        copy.nameTable = source.nameTable;
        copy.maxProfile = source.maxProfile;
        copy.SetCmapTable(new CompressedRecordStore(source.GetCmapTable()));
        copy.SetGlyphOffsets(new LazyOffsetTable(source.GetGlyphOffsets()));
        copy.os2Table = source.os2Table;
        copy.kerningTable = source.kerningTable;
        copy.cffTable = source.cffTable;
        copy.verticalMetrics = source.verticalMetrics;
        copy.verticalHeader = source.verticalHeader;
        copy.colorTable = source.colorTable;
        copy.baseTable = source.baseTable;
        copy.gdefTable = source.gdefTable;
        copy.gposTable = source.gposTable;
        copy.gsubTable = source.gsubTable;
        copy.horizontalHeader = source.horizontalHeader;
        copy.fontHeader = source.fontHeader;
        copy.headerTable = source.headerTable;
        copy.svgTable = source.svgTable;
        copy.mathTable = source.mathTable;
        copy.colrTable = source.colrTable;
        copy.cpalTable = source.cpalTable;
        copy.horizontalMetrics = source.horizontalMetrics;
        copy.label = source.label;
        // Adds every source entry whose key the copy lacks, including entries with no typed field.
        // The source's own cmap and loca entries are skipped because the wrappers already hold
        // those keys.
        foreach (System.Collections.Generic.KeyValuePair<string, DataBlock4> entry in source.tableMap)
        {
            if (!copy.tableMap.ContainsKey(entry.Key))
            {
                copy.tableMap[entry.Key] = entry.Value;
            }
        }
        return copy;
    }
}
