internal sealed class JpegTableOptions : SelneNo.ImageOptions.JpegOptions
{
    /// <summary>
    /// Both tables stay null unless set; the copy constructor does not fill them from the source
    /// options.
    /// </summary>
    private NibbleRecord[] quantTables;
    private HuffmanTable2 huffTable;

    public JpegTableOptions()
    {
    }

    /// <summary>
    /// Initializes a new instance using other options as a source of values.
    /// </summary>
    /// <param name="options">Options, which is used as a values source.</param>
    public JpegTableOptions(SelneNo.ImageOptions.JpegOptions options)
        : base(options)
    {
    }

    public NibbleRecord[] GetQuantTables()
    {
        return quantTables;
    }

    public void SetQuantTables(NibbleRecord[] value)
    {
        quantTables = value;
    }

    public HuffmanTable2 GetHuffTable()
    {
        return huffTable;
    }

    public void SetHuffTable(HuffmanTable2 value)
    {
        huffTable = value;
    }
}
