using SelneNo;

/// <summary>
/// Holds the state of a code stream decoding.
/// </summary>
internal class CodestreamDecodingContext
{
    /// <summary>
    /// The decoder
    /// </summary>
    private TilePartState decoder;

    /// <summary>
    /// The private image
    /// </summary>
    private Jpeg2000Tile privateImage;

    /// <summary>
    /// The output image
    /// </summary>
    private Jpeg2000Tile outputImage;

    /// <summary>
    /// The coding parameters
    /// </summary>
    private Jpeg2000Header codingParameters;

    /// <summary>
    /// The code stream index
    /// </summary>
    private CodestreamHeader codeStreamIndex;

    /// <summary>
    /// The current tile
    /// </summary>
    private int currentTile;

    /// <summary>
    /// The tile coder/decoder
    /// </summary>
    private DecoderContext tileCoderDecoder;

    /// <summary>
    /// Gets or sets the decoder.
    /// </summary>
    public TilePartState Decoder
    {
        get { return decoder; }
        // Plain holder: values, including null, are stored without checks.
        set { decoder = value; }
    }

    /// <summary>
    /// Gets or sets the private image.
    /// </summary>
    public Jpeg2000Tile PrivateImage
    {
        get { return privateImage; }
        set { privateImage = value; }
    }

    /// <summary>
    /// Gets or sets the output image.
    /// </summary>
    public Jpeg2000Tile OutputImage
    {
        get { return outputImage; }
        set { outputImage = value; }
    }

    /// <summary>
    /// Gets or sets the coding parameters.
    /// </summary>
    public Jpeg2000Header CodingParameters
    {
        get { return codingParameters; }
        set { codingParameters = value; }
    }

    /// <summary>
    /// Gets or sets the code stream index.
    /// </summary>
    public CodestreamHeader CodeStreamIndex
    {
        get { return codeStreamIndex; }
        set { codeStreamIndex = value; }
    }

    /// <summary>
    /// Gets or sets the current tile.
    /// </summary>
    public int CurrentTile
    {
        get { return currentTile; }
        // Stored as given; it is not checked against the number of tiles here.
        set { currentTile = value; }
    }

    /// <summary>
    /// Gets or sets the tile coder/decoder.
    /// </summary>
    public DecoderContext TileCoderDecoder
    {
        get { return tileCoderDecoder; }
        set { tileCoderDecoder = value; }
    }

    /// <summary>
    /// Gets the comments of the default tile component, or null when there are none.
    /// </summary>
    public string[] Comments
    {
        get
        {
            // Each link is checked so a missing decoder, component or comment list yields null
            // instead of an exception.
            if (decoder != null && decoder.DefaultTileComponent != null && decoder.DefaultTileComponent.Comments != null)
            {
                return decoder.DefaultTileComponent.Comments;
            }

            return null;
        }
    }

    /// <summary>
    /// Gets the resolution settings.
    /// </summary>
    public virtual ResolutionSetting ResolutionSettings
    {
        get
        {
            // This class holds no resolution settings and returns null; derived classes may
            // override.
            return null;
        }
    }
}
