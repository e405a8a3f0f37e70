using SelneNo.ImageOptions;

/// <summary>
/// Represents TIFF directory
/// </summary>
[ConfigurationAttribute(FormatKind.Directory)]
internal sealed class TiffDecoder : TiffLoaderBase
{
    private int bitDepth = 8;

    /// <summary>
    /// Constructor for use in TIFF reader.
    /// </summary>
    /// <param name="tiffOptions">TIFF options for new directory.</param>
    /// <param name="fileStartOffset">Absolute file position to directory start offset.</param>
    /// <param name="rawDataOffset">Offset of start of raw data.</param>
    /// <param name="loadOptions">Load options</param>
    public TiffDecoder(TiffOptions tiffOptions, int fileStartOffset, int rawDataOffset, SelneNo.LoadOptions loadOptions)
        : base(tiffOptions, fileStartOffset, rawDataOffset, loadOptions)
    {
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="TiffDecoder" /> class from being created.
    /// </summary>
    [DefaultConstructorAttribute]
    private protected TiffDecoder()
    {
    }

    /// <summary>
    /// Gets the length of the value data element.
    /// </summary>
    /// <returns>
    /// The length of the value data element.
    /// </returns>
    [SerializedAttribute]
    public int BitDepth
    {
        get { return bitDepth; }
        set { bitDepth = value; }
    }

    /// <summary>
    /// Reads raw data.
    /// </summary>
    /// <param name="loader">The loader to read tile data from.</param>
    public override void WritePixels(TiffStripReader loader)
    {
        this.pum = new BitStreamReader2(loader, this.BitDepth);
        this.pum.beid();
    }

    /// <summary>
    /// Reads tile from tiled bitmap.
    /// </summary>
    /// <param name="bytesPerTileRow">Bytes per tile row.</param>
    /// <param name="tile">Bytes per tile.</param>
    /// <returns>The tile array.</returns>
    public override Flags3 DecodeBlock(byte[] bytesPerTileRow, int tile)
    {
        return this.pum.beie(bytesPerTileRow, tile);
    }
}
