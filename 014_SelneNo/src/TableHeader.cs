/// <summary>
/// Holds a fixed set of serialized header fields: eight ushort values, a uint checksum, a double
/// ratio, an int offset and an 8 by 4 int table. Each has a plain getter and setter that store
/// values unchanged. The default constructor leaves every numeric field at zero, so range checks
/// fall to callers.
/// </summary>
[Configuration(FormatKind.b)]
internal sealed class TableHeader
{
    [Serialized]
    private ushort versionMajor;

    [Serialized]
    private ushort versionMinor;

    [Serialized]
    private ushort reserved;

    [Serialized]
    private ushort bitsPerSample;

    [Serialized]
    private ushort samplesPerPixel;

    [Serialized]
    private ushort planarConfig;

    [Serialized]
    private ushort compression;

    [Serialized]
    private ushort photometric;

    [Serialized]
    private uint checksum;

    [Serialized]
    private double ratio;

    [Serialized]
    private int offsetValue;

    /// <summary>
    /// The initializer allocates an 8 by 4 table of zeros. GetColorTable returns this same array,
    /// so callers' writes change the header. SetColorTable replaces it without checking its
    /// dimensions or null.
    /// </summary>
    [Serialized]
    private int[,] colorTable = new int[8, 4];

    [DefaultConstructor]
    public TableHeader()
    {
    }

    public ushort GetVersionMajor() => versionMajor;

    public void SetVersionMajor(ushort value) => versionMajor = value;

    public ushort GetVersionMinor() => versionMinor;

    public void SetVersionMinor(ushort value) => versionMinor = value;

    public ushort GetReserved() => reserved;

    public void SetReserved(ushort value) => reserved = value;

    public ushort GetBitsPerSample() => bitsPerSample;

    public void SetBitsPerSample(ushort value) => bitsPerSample = value;

    public ushort GetSamplesPerPixel() => samplesPerPixel;

    public void SetSamplesPerPixel(ushort value) => samplesPerPixel = value;

    public ushort GetPlanarConfig() => planarConfig;

    public void SetPlanarConfig(ushort value) => planarConfig = value;

    public ushort GetCompression() => compression;

    public void SetCompression(ushort value) => compression = value;

    public ushort GetPhotometric() => photometric;

    public void SetPhotometric(ushort value) => photometric = value;

    public int GetOffsetValue() => offsetValue;

    public void SetOffsetValue(int value) => offsetValue = value;

    public int[,] GetColorTable() => colorTable;

    public void SetColorTable(int[,] value) => colorTable = value;

    public double GetRatio() => ratio;

    public void SetRatio(double value) => ratio = value;

    public uint GetChecksum() => checksum;

    public void SetChecksum(uint value) => checksum = value;
}
