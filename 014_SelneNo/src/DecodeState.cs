/// <summary>
/// Holds the serialisable parameters of a decode: dimensions, flags, a version, fixed-size tables
/// and float matrices, scale and offset values, two TransformMatrices and a few option objects.
/// Every member is a plain get/set pair with no checks or derived values. Array getters return the
/// stored array itself, so callers that write into it change this state directly. Array setters
/// replace the reference with whatever array is passed, of any length.
/// </summary>
[Configuration(FormatKind.Serializable)]
internal sealed class DecodeState
{
    [Serialized]
    private uint width;
    [Serialized]
    private uint height;
    [Serialized]
    private uint depth;
    /// <summary>
    /// Starts with 65536 entries; this initial size, like those of the other arrays, holds only
    /// until a setter replaces the array.
    /// </summary>
    [Serialized]
    private ushort[] lookupTable = new ushort[65536];
    [Serialized]
    private uint[] curveTable = new uint[4102];
    [Serialized]
    private ushort[,] matrix8x8 = new ushort[8, 8];
    [Serialized]
    private float[] weights = new float[4];
    [Serialized]
    private float[] offsets = new float[4];
    [Serialized]
    private float[,] matrix3x4 = new float[3, 4];
    [Serialized]
    private float[,] matrix3x4Alt = new float[3, 4];
    [Serialized]
    private float[,] matrix4x3 = new float[4, 3];
    [Serialized]
    private RenderOptions palette;
    [Serialized]
    private float scaleX;
    [Serialized]
    private float scaleY;
    [Serialized]
    private char[] buffer = new char[64];
    /// <summary>
    /// Has no initializer, so GetRawData returns null until SetRawData is called; the palette field
    /// likewise starts null.
    /// </summary>
    [Serialized]
    private byte[] rawData;
    [Serialized]
    private uint flags;
    [Serialized]
    private uint[] counts = new uint[8];
    /// <summary>
    /// Sized for two entries, which the constructor fills so that neither starts null.
    /// </summary>
    [Serialized]
    private TransformMatrices[] channels = new TransformMatrices[2];
    [Serialized]
    private BoundsRecord tiles;
    [Serialized]
    private float offsetX;
    [Serialized]
    private int[] sizes = new int[2];
    [Serialized]
    private float offsetY;
    [Serialized]
    private int version;
    /// <summary>
    /// The field itself carries no Serialized attribute; the attribute sits on the Quality
    /// property, which reads and writes this field.
    /// </summary>
    private int quality;
    [DefaultConstructor]
    public DecodeState()
    {
        // Puts a fresh TransformMatrices in each slot of the two-element channels array; every
        // other array keeps its initializer.
        for (int i = 0; i < this.channels.Length; i++)
        {
            this.channels[i] = new TransformMatrices();
        }
    }
    /// <summary>
    /// Returns the live array, not a copy, so writes by the caller land in this state.
    /// </summary>
    public ushort[] GetLookupTable()
    {
        return this.lookupTable;
    }
    /// <summary>
    /// Stores the reference as given, with no null or length check, so later readers see the
    /// caller's array.
    /// </summary>
    public void SetLookupTable(ushort[] value)
    {
        this.lookupTable = value;
    }
    public uint[] GetCurveTable()
    {
        return this.curveTable;
    }
    public void SetCurveTable(uint[] value)
    {
        this.curveTable = value;
    }
    public uint GetWidth()
    {
        return this.width;
    }
    public void SetWidth(uint value)
    {
        this.width = value;
    }
    public uint GetHeight()
    {
        return this.height;
    }
    public void SetHeight(uint value)
    {
        this.height = value;
    }
    public uint GetDepth()
    {
        return this.depth;
    }
    public void SetDepth(uint value)
    {
        this.depth = value;
    }
    public ushort[,] GetMatrix8x8()
    {
        return this.matrix8x8;
    }
    public void SetMatrix8x8(ushort[,] value)
    {
        this.matrix8x8 = value;
    }
    public float[] GetWeights()
    {
        return this.weights;
    }
    public void SetWeights(float[] value)
    {
        this.weights = value;
    }
    public float[] GetOffsets()
    {
        return this.offsets;
    }
    public void SetOffsets(float[] value)
    {
        this.offsets = value;
    }
    public float[,] GetMatrix3x4()
    {
        return this.matrix3x4;
    }
    public void SetMatrix3x4(float[,] value)
    {
        this.matrix3x4 = value;
    }
    public float[,] GetMatrix3x4Alt()
    {
        return this.matrix3x4Alt;
    }
    public void SetMatrix3x4Alt(float[,] value)
    {
        this.matrix3x4Alt = value;
    }
    public float[,] GetMatrix4x3()
    {
        return this.matrix4x3;
    }
    public void SetMatrix4x3(float[,] value)
    {
        this.matrix4x3 = value;
    }
    public RenderOptions GetPalette()
    {
        return this.palette;
    }
    public void SetPalette(RenderOptions value)
    {
        this.palette = value;
    }
    public float GetScaleX()
    {
        return this.scaleX;
    }
    public void SetScaleX(float value)
    {
        this.scaleX = value;
    }
    public float GetScaleY()
    {
        return this.scaleY;
    }
    public void SetScaleY(float value)
    {
        this.scaleY = value;
    }
    public char[] GetBuffer()
    {
        return this.buffer;
    }
    public void SetBuffer(char[] value)
    {
        this.buffer = value;
    }
    public byte[] GetRawData()
    {
        return this.rawData;
    }
    public void SetRawData(byte[] value)
    {
        this.rawData = value;
    }
    public uint GetFlags()
    {
        return this.flags;
    }
    public void SetFlags(uint value)
    {
        this.flags = value;
    }
    public uint[] GetCounts()
    {
        return this.counts;
    }
    public void SetCounts(uint[] value)
    {
        this.counts = value;
    }
    /// <summary>
    /// Returns the array filled in the constructor unless SetChannels has replaced it.
    /// </summary>
    public TransformMatrices[] GetChannels()
    {
        return this.channels;
    }
    public void SetChannels(TransformMatrices[] value)
    {
        this.channels = value;
    }
    public BoundsRecord GetTiles()
    {
        return this.tiles;
    }
    public void SetTiles(BoundsRecord value)
    {
        this.tiles = value;
    }
    public float GetOffsetX()
    {
        return this.offsetX;
    }
    public void SetOffsetX(float value)
    {
        this.offsetX = value;
    }
    public int[] GetSizes()
    {
        return this.sizes;
    }
    public void SetSizes(int[] value)
    {
        this.sizes = value;
    }
    public float GetOffsetY()
    {
        return this.offsetY;
    }
    public void SetOffsetY(float value)
    {
        this.offsetY = value;
    }
    public int GetVersion()
    {
        return this.version;
    }
    public void SetVersion(int value)
    {
        this.version = value;
    }
    [Serialized]
    public int Quality
    {
        get
        {
            return this.quality;
        }
        set
        {
            this.quality = value;
        }
    }
}
