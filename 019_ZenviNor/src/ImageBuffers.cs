/// <summary>
/// Holds the state of an image decode as plain counters, flags and arrays, with get and set pairs
/// that store and return references without copying. The constructor preallocates two 100-element
/// float tables and 32 segment entries, each filled with a new StatusRegisters, so these lookups
/// are usable at once. Every other array stays null until its setter assigns it. Because setters
/// keep the caller's array, the caller and this holder share it, and changes made through either
/// are visible to both.
/// </summary>
internal sealed class ImageBuffers
{
    private uint _HeaderOffset;

    private ProgressionOrder _HeaderInfo;

    private uint _Flags;

    private uint _Stride;

    private uint _Height;

    private float[] _SampleTable;

    private uint _ChannelCount;

    private StatusRegisters[] _Segments;

    private float[] _Weights;

    private RangeCoder2[] _Layers;

    private uint _PageCount;

    private byte[] _RawBytes;

    private uint _OffsetCount;

    private double[] _Samples;

    private float[] _ScaleTable;

    private TiffBlockState[] _Chunks;

    private uint _ByteCount;

    private uint _RowCount;

    private PairedBufferState[] _Tiles;

    private uint _BitDepth;

    private uint _PixelCount;

    private bool _Compressed;

    private bool _Interlaced;

    public ImageBuffers()
    {
        this.SetSampleTable(new float[100]);
        this.SetWeights(new float[100]);
        this.SetSegments(new StatusRegisters[32]);
        for (int i = 0; i < this.GetSegments().Length; i++)
        {
            this.GetSegments()[i] = new StatusRegisters();
        }
    }

    public uint GetHeaderOffset()
    {
        return this._HeaderOffset;
    }

    public void SetHeaderOffset(uint value)
    {
        this._HeaderOffset = value;
    }

    public ProgressionOrder GetHeaderInfo()
    {
        return this._HeaderInfo;
    }

    public void SetHeaderInfo(ProgressionOrder value)
    {
        this._HeaderInfo = value;
    }

    public uint GetFlags()
    {
        return this._Flags;
    }

    public void SetFlags(uint value)
    {
        this._Flags = value;
    }

    public uint GetStride()
    {
        return this._Stride;
    }

    public void SetStride(uint value)
    {
        this._Stride = value;
    }

    public uint GetHeight()
    {
        return this._Height;
    }

    public void SetHeight(uint value)
    {
        this._Height = value;
    }

    public float[] GetSampleTable()
    {
        return this._SampleTable;
    }

    public void SetSampleTable(float[] value)
    {
        this._SampleTable = value;
    }

    public uint GetChannelCount()
    {
        return this._ChannelCount;
    }

    public void SetChannelCount(uint value)
    {
        this._ChannelCount = value;
    }

    public StatusRegisters[] GetSegments()
    {
        return this._Segments;
    }

    public void SetSegments(StatusRegisters[] value)
    {
        this._Segments = value;
    }

    public float[] GetWeights()
    {
        return this._Weights;
    }

    public void SetWeights(float[] value)
    {
        this._Weights = value;
    }

    public RangeCoder2[] GetLayers()
    {
        return this._Layers;
    }

    public void SetLayers(RangeCoder2[] value)
    {
        this._Layers = value;
    }

    public uint GetPageCount()
    {
        return this._PageCount;
    }

    public void SetPageCount(uint value)
    {
        this._PageCount = value;
    }

    public byte[] GetRawBytes()
    {
        return this._RawBytes;
    }

    public void SetRawBytes(byte[] value)
    {
        this._RawBytes = value;
    }

    public uint GetOffsetCount()
    {
        return this._OffsetCount;
    }

    public void SetOffsetCount(uint value)
    {
        this._OffsetCount = value;
    }

    public double[] GetSamples()
    {
        return this._Samples;
    }

    public void SetSamples(double[] value)
    {
        this._Samples = value;
    }

    public float[] GetScaleTable()
    {
        return this._ScaleTable;
    }

    public void SetScaleTable(float[] value)
    {
        this._ScaleTable = value;
    }

    public TiffBlockState[] GetChunks()
    {
        return this._Chunks;
    }

    public void SetChunks(TiffBlockState[] value)
    {
        this._Chunks = value;
    }

    public uint GetByteCount()
    {
        return this._ByteCount;
    }

    public void SetByteCount(uint value)
    {
        this._ByteCount = value;
    }

    public uint GetRowCount()
    {
        return this._RowCount;
    }

    public void SetRowCount(uint value)
    {
        this._RowCount = value;
    }

    public PairedBufferState[] GetTiles()
    {
        return this._Tiles;
    }

    public void SetTiles(PairedBufferState[] value)
    {
        this._Tiles = value;
    }

    public uint GetBitDepth()
    {
        return this._BitDepth;
    }

    public void SetBitDepth(uint value)
    {
        this._BitDepth = value;
    }

    public uint GetPixelCount()
    {
        return this._PixelCount;
    }

    public void SetPixelCount(uint value)
    {
        this._PixelCount = value;
    }

    public bool IsCompressed()
    {
        return this._Compressed;
    }

    public void SetCompressed(bool value)
    {
        this._Compressed = value;
    }

    public bool IsInterlaced()
    {
        return this._Interlaced;
    }

    public void SetInterlaced(bool value)
    {
        this._Interlaced = value;
    }
}
