using System;

/// <summary>
/// Holds the mutable state for decoding one tile-part. Every member is a plain field with no
/// validation, so consistency between the fields is up to the callers.
/// </summary>
internal sealed class TilePartState
{
    #region Fields

    /// <summary>
    /// Bit 0 - main header was read, Bit 1 - tile header was read, Bit 2 - header error, Bit 3 - SOD marker was read, Bit 4 - tile image data were decompressed.
    /// </summary>
    private uint _state;

    /// <summary>
    /// Represents the current tile component.
    /// </summary>
    private CodingParameters _defaultTileComponent;

    /// <summary>
    /// Buffer for data that is necessary for decoding and which has to be stored persistent for one tile.
    /// </summary>
    private byte[] _headerData;

    /// <summary>
    /// Position in JPEG2000 stream where the parsed data unit started.
    /// </summary>
    private uint _headerPosition;

    /// <summary>
    /// Size of the header data.
    /// </summary>
    private uint _headerDataSize;

    /// <summary>
    /// Length including the header and data of the current tile-part.
    /// </summary>
    private uint _sotLength;

    /// <summary>
    /// Horizontal coordinate of the boundary of the first tile horizontally.
    /// </summary>
    private uint _startTileX;

    /// <summary>
    /// Horizontal coordinate of the boundary of the last tile plus one, this is equal to the image width for the last tile horizontally.
    /// </summary>
    private uint _endTileX;

    /// <summary>
    /// Vertical Horizontal coordinate of the boundary of the first tile vertically.
    /// </summary>
    private uint _startTileY;

    /// <summary>
    /// Vertical Horizontal coordinate of the boundary of the last tile plus one, this is equal to the image width for the last tile vertically.
    /// </summary>
    private uint _endTileY;

    /// <summary>
    /// Horizontal coordinate of the left border of the decode area for the current subsampling factor including the current tile.
    /// </summary>
    private uint _decodeAreaX0;

    /// <summary>
    /// Vertical coordinate of the top border of the decode area for the current subsampling factor including the current tile.
    /// </summary>
    private uint _decodeAreaY0;

    /// <summary>
    /// Horizontal coordinate of the right border of the decode area for the current subsampling factor including the current tile.
    /// </summary>
    private uint _decodeAreaX1;

    /// <summary>
    /// Vertical coordinate of the bottom border of the decode area for the current subsampling factor including the current tile.
    /// </summary>
    private uint _decodeAreaY1;

    /// <summary>
    /// Tile index.
    /// </summary>
    private int _indexTileToDecode;

    /// <summary>
    /// Position of the last SOT marker read.
    /// </summary>
    private long _lastSotReadPosition;

    /// <summary>
    /// Starts false like every other flag here except _skipData, which starts true.
    /// </summary>
    private bool _lastTilePart = false;

    /// <summary>
    /// Boolean which indicates if the file can be decoded.
    /// </summary>
    private bool _canDecode;

    /// <summary>
    /// Boolean which indicates if discardlevels where used.
    /// </summary>
    private bool _discardTiles;

    /// <summary>
    /// Boolean which indicates if tiles contains data.
    /// </summary>
    private bool _skipData = true;

    #endregion

    #region Constructor

    /// <summary>
    /// Leaves every field at its default: numbers zero, references null, flags false except
    /// SkipData. HeaderData and DefaultTileComponent stay null until assigned.
    /// </summary>
    public TilePartState()
    {
    }

    #endregion

    #region Propertys

    /// <summary>
    /// Gets or sets bit 0 - main header was read, bit 1 - tile header was read, bit 2 - header error, bit 3 - SOD marker was read, bit 4 - tile image data were decompressed.
    /// </summary>
    public uint State
    {
        get { return _state; }
        // Replaces all flag bits at once. To change one flag, read the value, combine and write it
        // back. For example, setting bit 3 on a state of 0x3 gives 0xB.
        set { _state = value; }
    }

    public CodingParameters DefaultTileComponent
    {
        get { return _defaultTileComponent; }
        set { _defaultTileComponent = value; }
    }

    public byte[] HeaderData
    {
        // Returns the stored array itself, so writes through the result change this state's
        // buffer.
        get { return _headerData; }
        set { _headerData = value; }
    }

    public uint SotLength
    {
        get { return _sotLength; }
        set { _sotLength = value; }
    }

    public uint StartTileX
    {
        get { return _startTileX; }
        set { _startTileX = value; }
    }

    /// <summary>
    /// End coordinates are one past the last one, so the span is EndTileX - StartTileX. For
    /// example, 0 and 256 give 256. With uint, an end below the start wraps to a large value.
    /// </summary>
    public uint EndTileX
    {
        get { return _endTileX; }
        set { _endTileX = value; }
    }

    public uint StartTileY
    {
        get { return _startTileY; }
        set { _startTileY = value; }
    }

    public uint EndTileY
    {
        get { return _endTileY; }
        set { _endTileY = value; }
    }

    public uint DecodeAreaX0
    {
        get { return _decodeAreaX0; }
        set { _decodeAreaX0 = value; }
    }

    public uint DecodeAreaY0
    {
        get { return _decodeAreaY0; }
        set { _decodeAreaY0 = value; }
    }

    public uint DecodeAreaX1
    {
        get { return _decodeAreaX1; }
        set { _decodeAreaX1 = value; }
    }

    public uint DecodeAreaY1
    {
        get { return _decodeAreaY1; }
        set { _decodeAreaY1 = value; }
    }

    public int IndexTileToDecode
    {
        get { return _indexTileToDecode; }
        set { _indexTileToDecode = value; }
    }

    public long LastSotReadPosition
    {
        get { return _lastSotReadPosition; }
        set { _lastSotReadPosition = value; }
    }

    public bool LastTilePart
    {
        get { return _lastTilePart; }
        set { _lastTilePart = value; }
    }

    public bool CanDecode
    {
        get { return _canDecode; }
        set { _canDecode = value; }
    }

    public bool DiscardTiles
    {
        get { return _discardTiles; }
        set { _discardTiles = value; }
    }

    /// <summary>
    /// Defaults to true, unlike the other flags.
    /// </summary>
    public bool SkipData
    {
        get { return _skipData; }
        set { _skipData = value; }
    }

    public uint HeaderPosition
    {
        get { return _headerPosition; }
        set { _headerPosition = value; }
    }

    public uint HeaderDataSize
    {
        get { return _headerDataSize; }
        set { _headerDataSize = value; }
    }

    #endregion
}
