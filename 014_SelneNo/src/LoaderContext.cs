/// <summary>
/// Holds five serialized parts of the loading state: section, info, options, block and cursor. The
/// default constructor creates each one empty. Each is exposed through a plain get/set pair with no
/// checks, so a setter accepts null and the matching getter then returns it.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class LoaderContext
{
    [Serialized]
    private MetadataEntry section;

    [Serialized]
    private FileHeader info;

    [Serialized]
    private FrameInfo2 options;

    [Serialized]
    private CadHeaderRecord block;

    [Serialized]
    private ChannelTables cursor;

    /// <summary>
    /// Initializes a new instance of the <see cref="LoaderContext" /> class.
    /// </summary>
    [DefaultConstructor]
    public LoaderContext()
    {
        options = new FrameInfo2();
        section = new MetadataEntry();
        // SetBlock only stores the value, so this has the same effect as the direct assignments
        // used for the other four fields.
        SetBlock(new CadHeaderRecord());
        cursor = new ChannelTables();
        info = new FileHeader();
    }

    public MetadataEntry GetSection()
    {
        return section;
    }

    public void SetSection(MetadataEntry value)
    {
        section = value;
    }

    public FrameInfo2 GetOptions()
    {
        return options;
    }

    public void SetOptions(FrameInfo2 value)
    {
        options = value;
    }

    public FileHeader GetInfo()
    {
        return info;
    }

    public void SetInfo(FileHeader value)
    {
        info = value;
    }

    public CadHeaderRecord GetBlock()
    {
        return block;
    }

    public void SetBlock(CadHeaderRecord value)
    {
        block = value;
    }

    public ChannelTables GetCursor()
    {
        return cursor;
    }

    public void SetCursor(ChannelTables value)
    {
        cursor = value;
    }
}
