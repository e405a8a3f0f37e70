/// <summary>
/// Holds decoder working data: flags, prefix codes, five offset tables, index and offset arrays,
/// byte blocks, checksums and several multi-dimensional arrays. Each field has a getter that
/// returns the stored reference itself and a setter that replaces it without any check, so callers
/// share, and can modify, the same arrays. Only channelFlags starts with a value; every other field
/// stays null until its setter is called. Nothing here links the fields, sizes them, or requires an
/// order of calls.
/// </summary>
internal sealed class DecoderState6
{
    /// <summary>
    /// Starts as eight false entries; a setter call can swap in an array of any length, or null.
    /// </summary>
    private bool[] channelFlags = new bool[8];
    private uint[] prefixCodes;
    /// <summary>
    /// The five OffsetBuffer&lt;int&gt; tables are separate slots; none is created or filled here,
    /// so each reads as null until set.
    /// </summary>
    private OffsetBuffer<int> primaryTable;
    private OffsetBuffer<int> secondaryTable;
    private OffsetBuffer<int> tertiaryTable;
    private OffsetBuffer<int> quaternaryTable;
    private OffsetBuffer<int> quinaryTable;
    private int[] indexBuffer;
    private int[] offsetBuffer;
    private byte[] headerBytes;
    private byte[] dataBytes;
    private byte[] trailerBytes;
    private uint[] checksums;
    /// <summary>
    /// Its bounds are whatever the array passed to SetPixelGrid has; no dimensions are fixed here.
    /// </summary>
    private byte[,] pixelGrid;
    private PaddedVolume<int> intSequence;
    private int[,,] coefficients3D;
    private int[,,,] coefficients4D;
    private uint[,,] unsignedVolume;
    private int[,,] deltaVolume;
    private byte[] auxBytes;

    // Constructors
    public DecoderState6() { }

    // Methods
    public bool[] GetChannelFlags()
    {
        // The live array is returned, so writing an element through it changes this state
        // directly.
        return channelFlags;
    }

    public void SetChannelFlags(bool[] value)
    {
        // Replaces the reference outright; the initial eight-entry array is no longer held once
        // this runs.
        channelFlags = value;
    }

    public uint[] GetPrefixCodes()
    {
        // Returns null unless SetPrefixCodes has been called, like every getter except
        // GetChannelFlags.
        return prefixCodes;
    }

    public void SetPrefixCodes(uint[] value)
    {
        prefixCodes = value;
    }

    public OffsetBuffer<int> GetPrimaryTable()
    {
        return primaryTable;
    }

    public void SetPrimaryTable(OffsetBuffer<int> value)
    {
        primaryTable = value;
    }

    public OffsetBuffer<int> GetSecondaryTable()
    {
        return secondaryTable;
    }

    public void SetSecondaryTable(OffsetBuffer<int> value)
    {
        secondaryTable = value;
    }

    public OffsetBuffer<int> GetTertiaryTable()
    {
        return tertiaryTable;
    }

    public void SetTertiaryTable(OffsetBuffer<int> value)
    {
        tertiaryTable = value;
    }

    public OffsetBuffer<int> GetQuaternaryTable()
    {
        return quaternaryTable;
    }

    public void SetQuaternaryTable(OffsetBuffer<int> value)
    {
        quaternaryTable = value;
    }

    public OffsetBuffer<int> GetQuinaryTable()
    {
        return quinaryTable;
    }

    public void SetQuinaryTable(OffsetBuffer<int> value)
    {
        quinaryTable = value;
    }

    public int[] GetIndexBuffer()
    {
        return indexBuffer;
    }

    public void SetIndexBuffer(int[] value)
    {
        indexBuffer = value;
    }

    public int[] GetOffsetBuffer()
    {
        return offsetBuffer;
    }

    public void SetOffsetBuffer(int[] value)
    {
        offsetBuffer = value;
    }

    public byte[] GetHeaderBytes()
    {
        return headerBytes;
    }

    public void SetHeaderBytes(byte[] value)
    {
        headerBytes = value;
    }

    public byte[] GetDataBytes()
    {
        return dataBytes;
    }

    public void SetDataBytes(byte[] value)
    {
        dataBytes = value;
    }

    public byte[] GetTrailerBytes()
    {
        return trailerBytes;
    }

    public void SetTrailerBytes(byte[] value)
    {
        trailerBytes = value;
    }

    public uint[] GetChecksums()
    {
        return checksums;
    }

    public void SetChecksums(uint[] value)
    {
        checksums = value;
    }

    public byte[,] GetPixelGrid()
    {
        return pixelGrid;
    }

    public void SetPixelGrid(byte[,] value)
    {
        pixelGrid = value;
    }

    public PaddedVolume<int> GetIntSequence()
    {
        return intSequence;
    }

    public void SetIntSequence(PaddedVolume<int> value)
    {
        // The PaddedVolume is stored as given; any padding or layout belongs to that type.
        intSequence = value;
    }

    public int[,,] GetCoefficients3D()
    {
        return coefficients3D;
    }

    public void SetCoefficients3D(int[,,] value)
    {
        coefficients3D = value;
    }

    public int[,,,] GetCoefficients4D()
    {
        return coefficients4D;
    }

    public void SetCoefficients4D(int[,,,] value)
    {
        coefficients4D = value;
    }

    public uint[,,] GetUnsignedVolume()
    {
        return unsignedVolume;
    }

    public void SetUnsignedVolume(uint[,,] value)
    {
        unsignedVolume = value;
    }

    public int[,,] GetDeltaVolume()
    {
        return deltaVolume;
    }

    public void SetDeltaVolume(int[,,] value)
    {
        deltaVolume = value;
    }

    public byte[] GetAuxBytes()
    {
        return auxBytes;
    }

    public void SetAuxBytes(byte[] value)
    {
        auxBytes = value;
    }
}
