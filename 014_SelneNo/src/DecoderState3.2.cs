/// <summary>
/// Holds mutable decoding state as plain fields behind paired Get and Set methods, with no logic
/// beyond storage. Nothing here checks ranges or consistency between fields. The constructor
/// preallocates 100-element weights and gains arrays and a 32-element tiles array, filling every
/// tile slot with a fresh ExtendedHeader, so those three can be indexed right away. The remaining
/// arrays (segments, scratch, offsets, levels, runs and entries) stay null until a setter assigns
/// them. Numeric fields start at zero and the two flags start false.
/// </summary>
sealed class DecoderState3
{
    uint headerSize;
    ProgressionOrder2 palette;
    uint widthHint;
    uint heightHint;
    uint strideBytes;
    float[] weights;
    uint channels;
    ExtendedHeader[] tiles;
    float[] gains;
    HashTable[] segments;
    uint frameIndex;
    byte[] scratch;
    uint sampleCount;
    double[] offsets;
    float[] levels;
    ScanState4[] runs;
    uint cursor;
    uint checksum;
    EntryData[] entries;
    uint revision;
    uint flags;
    bool isCompressed;
    bool isReady;

    /// <summary>
    /// These sizes hold only until a setter replaces an array with one of any length, or with null.
    /// Code that indexes the arrays must not assume 100 or 32 elements.
    /// </summary>
    public DecoderState3()
    {
        SetWeights(new float[100]);
        SetGains(new float[100]);
        SetTiles(new ExtendedHeader[32]);
        // Filling each slot means GetTiles()[i] is non-null for i from 0 to 31 right after
        // construction; without this loop every slot would be null.
        for (var index = 0; index < GetTiles().Length; index++)
        {
            GetTiles()[index] = new ExtendedHeader();
        }
    }

    public uint GetHeaderSize() => headerSize;
    public void SetHeaderSize(uint value) => headerSize = value;

    public ProgressionOrder2 GetPalette() => palette;
    public void SetPalette(ProgressionOrder2 value) => palette = value;

    public uint GetWidthHint() => widthHint;
    public void SetWidthHint(uint value) => widthHint = value;

    public uint GetHeightHint() => heightHint;
    public void SetHeightHint(uint value) => heightHint = value;

    public uint GetStrideBytes() => strideBytes;
    public void SetStrideBytes(uint value) => strideBytes = value;

    public float[] GetWeights() => weights;
    public void SetWeights(float[] value) => weights = value;

    public uint GetChannels() => channels;
    public void SetChannels(uint value) => channels = value;

    public ExtendedHeader[] GetTiles() => tiles;
    public void SetTiles(ExtendedHeader[] value) => tiles = value;

    public float[] GetGains() => gains;
    public void SetGains(float[] value) => gains = value;

    public HashTable[] GetSegments() => segments;
    public void SetSegments(HashTable[] value) => segments = value;

    public uint GetFrameIndex() => frameIndex;
    public void SetFrameIndex(uint value) => frameIndex = value;

    public byte[] GetScratch() => scratch;
    public void SetScratch(byte[] value) => scratch = value;

    public uint GetSampleCount() => sampleCount;
    public void SetSampleCount(uint value) => sampleCount = value;

    public double[] GetOffsets() => offsets;
    public void SetOffsets(double[] value) => offsets = value;

    public float[] GetLevels() => levels;
    public void SetLevels(float[] value) => levels = value;

    public ScanState4[] GetRuns() => runs;
    public void SetRuns(ScanState4[] value) => runs = value;

    public uint GetCursor() => cursor;
    public void SetCursor(uint value) => cursor = value;

    public uint GetChecksum() => checksum;
    public void SetChecksum(uint value) => checksum = value;

    public EntryData[] GetEntries() => entries;
    public void SetEntries(EntryData[] value) => entries = value;

    public uint GetRevision() => revision;
    public void SetRevision(uint value) => revision = value;

    public uint GetFlags() => flags;
    public void SetFlags(uint value) => flags = value;

    public bool GetIsCompressed() => isCompressed;
    public void SetIsCompressed(bool value) => isCompressed = value;

    public bool GetIsReady() => isReady;
    public void SetIsReady(bool value) => isReady = value;
}
