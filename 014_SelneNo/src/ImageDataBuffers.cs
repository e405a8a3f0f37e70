/// <summary>
/// Groups counters, flags, a header object and several arrays behind plain get and set pairs, with
/// no logic beyond what the constructor sets up. Every setter stores the given value or array
/// reference as it is, and every getter returns it. Arrays are therefore shared with callers, not
/// copied, and any change a caller makes through a returned array is seen by every later getter. No
/// setter checks its value, so counts and array lengths are never kept in step and can disagree.
/// </summary>
internal sealed class ImageDataBuffers
{
    private uint headerSize;
    private BrushState2 header;
    private uint tableCount;
    private uint itemCount;
    private uint extraCount;
    private float[] weights;
    private uint stride;
    private ImageState[] entries;
    private float[] samples;
    private EntropyCoderState[] segments;
    private uint checksum;
    private byte[] payload;
    private uint marker;
    private double[] coefficients;
    private float[] gains;
    private RecordState[] records;
    private uint revision;
    private uint limit;
    private TileGroup[] nodes;
    private uint phase;
    private uint slot;
    /// <summary>
    /// Both flags start false, and only their own setters change them.
    /// </summary>
    private bool isReady;
    private bool isClosed;

    /// <summary>
    /// Starts with weights and samples each holding 100 zeros, and entries holding 32 separate
    /// ImageState objects. Every other array and the header stay null, and every number stays zero,
    /// until a setter runs.
    /// </summary>
    public ImageDataBuffers()
    {
        SetWeights(new float[100]);
        SetSamples(new float[100]);
        SetEntries(new ImageState[32]);
        // Fills each slot so entries can be read without a null check. Without this loop all 32
        // slots would be null. An array passed later to SetEntries is stored without any such
        // filling.
        for (int i = 0; i < GetEntries().Length; i++)
        {
            GetEntries()[i] = new ImageState();
        }
    }

    public uint GetHeaderSize()
    {
        return headerSize;
    }

    public void SetHeaderSize(uint value)
    {
        headerSize = value;
    }

    public BrushState2 GetHeader()
    {
        return header;
    }

    public void SetHeader(BrushState2 value)
    {
        header = value;
    }

    public uint GetTableCount()
    {
        return tableCount;
    }

    public void SetTableCount(uint value)
    {
        tableCount = value;
    }

    public uint GetItemCount()
    {
        return itemCount;
    }

    public void SetItemCount(uint value)
    {
        itemCount = value;
    }

    public uint GetExtraCount()
    {
        return extraCount;
    }

    public void SetExtraCount(uint value)
    {
        extraCount = value;
    }

    public float[] GetWeights()
    {
        return weights;
    }

    public void SetWeights(float[] value)
    {
        weights = value;
    }

    public uint GetStride()
    {
        return stride;
    }

    public void SetStride(uint value)
    {
        stride = value;
    }

    public ImageState[] GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Replaces the whole array. Any length is accepted, including null, and every later GetEntries
    /// call returns the new array.
    /// </summary>
    public void SetEntries(ImageState[] value)
    {
        entries = value;
    }

    public float[] GetSamples()
    {
        return samples;
    }

    public void SetSamples(float[] value)
    {
        samples = value;
    }

    public EntropyCoderState[] GetSegments()
    {
        return segments;
    }

    public void SetSegments(EntropyCoderState[] value)
    {
        segments = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    /// <summary>
    /// Stores the reference only. Later writes into the caller's array show up through GetPayload,
    /// and null is accepted.
    /// </summary>
    public void SetPayload(byte[] value)
    {
        payload = value;
    }

    public uint GetMarker()
    {
        return marker;
    }

    public void SetMarker(uint value)
    {
        marker = value;
    }

    public double[] GetCoefficients()
    {
        return coefficients;
    }

    public void SetCoefficients(double[] value)
    {
        coefficients = value;
    }

    public float[] GetGains()
    {
        return gains;
    }

    public void SetGains(float[] value)
    {
        gains = value;
    }

    public RecordState[] GetRecords()
    {
        return records;
    }

    public void SetRecords(RecordState[] value)
    {
        records = value;
    }

    public uint GetRevision()
    {
        return revision;
    }

    public void SetRevision(uint value)
    {
        revision = value;
    }

    public uint GetLimit()
    {
        return limit;
    }

    public void SetLimit(uint value)
    {
        limit = value;
    }

    public TileGroup[] GetNodes()
    {
        return nodes;
    }

    public void SetNodes(TileGroup[] value)
    {
        nodes = value;
    }

    public uint GetPhase()
    {
        return phase;
    }

    public void SetPhase(uint value)
    {
        phase = value;
    }

    public uint GetSlot()
    {
        return slot;
    }

    public void SetSlot(uint value)
    {
        slot = value;
    }

    public bool GetIsReady()
    {
        return isReady;
    }

    public void SetIsReady(bool value)
    {
        isReady = value;
    }

    public bool GetIsClosed()
    {
        return isClosed;
    }

    public void SetIsClosed(bool value)
    {
        isClosed = value;
    }
}
