internal partial class ImageFilterEncoder : CommandHandlerBase
{
    #region Static fields

    /// <summary>
    /// Holds a single format entry, for the PREDICTOR tag of type SHORT. The other arguments are
    /// passed as written.
    /// </summary>
    private static readonly SortKey[] Formats = new SortKey[]
    {
        new SortKey(TagId.PREDICTOR, 1, 1, TagType.SHORT, 66, false, false, StringTable2.Lookup(-2077086646))
    };
    #endregion

    #region Constructor

    /// <summary>
    /// The base takes core, output and hints. Only secondaryBuffer is set here, so primaryBuffer,
    /// tertiaryBuffer and the flags keep their default values until assigned.
    /// </summary>
    public ImageFilterEncoder(ByteSink2 core, ImageOptions output, string encodingHints) : base(core, output, encodingHints)
    {
        this.secondaryBuffer = new PredictorCodec();
    }
    #endregion

    #region Fields

    private PredictorMode predictorMode;
    private int reserved;
    private int scale;
    private BitBuffer primaryBuffer;
    private BitBuffer secondaryBuffer;
    private BitBuffer tertiaryBuffer;
    private bool firstFlag;
    private bool secondFlag;
    private FilterState filterState;
    #endregion
}
