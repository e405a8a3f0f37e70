/// <summary>
/// Mutable holder for an image block: dimensions, bit depth, color count, pixel and palette bytes,
/// raw data with its length, several numeric arrays and typed tables. Most members are plain getter
/// and setter pairs that store values as given. ClearRawData drops the raw bytes and zeroes their
/// length together. CopyValue serves IValueCopier with a shallow copy. Reset zeroes a fixed subset
/// of fields and leaves all others untouched.
/// </summary>
internal sealed class ImageBlockData : IValueCopier
{
    private uint identifier;
    private ValueKind7 header;
    private uint width;
    private uint height;
    private uint bitDepth;
    private uint colorCount;
    private byte[] pixels;
    private byte[] palette;
    private uint formatFlags;
    private uint stride;
    private GlyphTable2[] segments;
    private uint flags;
    /// <summary>
    /// SetRawData and SetRawLength are independent, and nothing in this class checks that rawLength
    /// matches the length of rawData.
    /// </summary>
    private byte[] rawData;
    private uint rawLength;
    private double[] weights;
    private float[] offsets;
    private float[] scales;
    private ImageHeaderInfo[] entries;
    private uint rank;
    private uint level;
    private uint cursor;
    private PageState[] markers;
    private uint revision;
    private string[] labels;
    private float[] gains;
    private HeaderInfo2[] items;
    private float[] thresholds;
    private uint checksum;
    /// <summary>
    /// Changed only by SetDirty and Reset. No other setter marks the block dirty.
    /// </summary>
    private bool dirty;

    public uint GetIdentifier()
    {
        return identifier;
    }

    public void SetIdentifier(uint value)
    {
        identifier = value;
    }

    public ValueKind7 GetHeader()
    {
        return header;
    }

    public void SetHeader(ValueKind7 value)
    {
        header = value;
    }

    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint value)
    {
        width = value;
    }

    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint value)
    {
        height = value;
    }

    public uint GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(uint value)
    {
        bitDepth = value;
    }

    public float[] GetGains()
    {
        return gains;
    }

    public void SetGains(float[] value)
    {
        gains = value;
    }

    public uint GetColorCount()
    {
        return colorCount;
    }

    public void SetColorCount(uint value)
    {
        colorCount = value;
    }

    public HeaderInfo2[] GetItems()
    {
        return items;
    }

    public void SetItems(HeaderInfo2[] value)
    {
        items = value;
    }

    public byte[] GetPixels()
    {
        return pixels;
    }

    /// <summary>
    /// Stores the reference, not a copy, so later edits the caller makes to the array show through
    /// GetPixels.
    /// </summary>
    public void SetPixels(byte[] value)
    {
        pixels = value;
    }

    public byte[] GetPalette()
    {
        return palette;
    }

    public void SetPalette(byte[] value)
    {
        palette = value;
    }

    public float[] GetThresholds()
    {
        return thresholds;
    }

    public void SetThresholds(float[] value)
    {
        thresholds = value;
    }

    public GlyphTable2[] GetSegments()
    {
        return segments;
    }

    public void SetSegments(GlyphTable2[] value)
    {
        segments = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public byte[] GetRawData()
    {
        return rawData;
    }

    public void SetRawData(byte[] value)
    {
        rawData = value;
    }

    public double[] GetWeights()
    {
        return weights;
    }

    public void SetWeights(double[] value)
    {
        weights = value;
    }

    public float[] GetOffsets()
    {
        return offsets;
    }

    public void SetOffsets(float[] value)
    {
        offsets = value;
    }

    public float[] GetScales()
    {
        return scales;
    }

    public void SetScales(float[] value)
    {
        scales = value;
    }

    public ImageHeaderInfo[] GetEntries()
    {
        return entries;
    }

    public void SetEntries(ImageHeaderInfo[] value)
    {
        entries = value;
    }

    public uint GetCursor()
    {
        return cursor;
    }

    public void SetCursor(uint value)
    {
        cursor = value;
    }

    public PageState[] GetMarkers()
    {
        return markers;
    }

    public void SetMarkers(PageState[] value)
    {
        markers = value;
    }

    public uint GetRevision()
    {
        return revision;
    }

    public void SetRevision(uint value)
    {
        revision = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public bool GetDirty()
    {
        return dirty;
    }

    public void SetDirty(bool value)
    {
        dirty = value;
    }

    public uint GetFormatFlags()
    {
        return formatFlags;
    }

    public void SetFormatFlags(uint value)
    {
        formatFlags = value;
    }

    public uint GetStride()
    {
        return stride;
    }

    public void SetStride(uint value)
    {
        stride = value;
    }

    public uint GetRank()
    {
        return rank;
    }

    public void SetRank(uint value)
    {
        rank = value;
    }

    public uint GetLevel()
    {
        return level;
    }

    public void SetLevel(uint value)
    {
        level = value;
    }

    public uint GetRawLength()
    {
        return rawLength;
    }

    public void SetRawLength(uint value)
    {
        rawLength = value;
    }

    public string[] GetLabels()
    {
        return labels;
    }

    public void SetLabels(string[] value)
    {
        labels = value;
    }

    /// <summary>
    /// Does nothing when rawData is already null, so a rawLength set without raw bytes survives the
    /// call. Otherwise both are cleared: 512 bytes with rawLength 512 become null and 0.
    /// </summary>
    public void ClearRawData()
    {
        if (rawData != null)
        {
            rawData = null;
            rawLength = 0u;
        }
    }

    /// <summary>
    /// MemberwiseClone copies value fields but shares every array. Changing an element of pixels,
    /// palette or weights in the copy changes the original. Replacing an array through a setter on
    /// the copy leaves the original alone.
    /// </summary>
    public object CopyValue()
    {
        return MemberwiseClone();
    }

    /// <summary>
    /// Clears thresholds and zeroes the named counters, but keeps rawData, so afterwards rawData
    /// may be non-null while rawLength is 0. Width, height, the other arrays and the remaining
    /// fields keep their values.
    /// </summary>
    public void Reset()
    {
        identifier = 0u;
        rawLength = 0u;
        thresholds = null;
        dirty = false;
        revision = 0u;
        cursor = 0u;
        rank = 0u;
        bitDepth = 0u;
    }
}
