/// <summary>
/// Holds a flat set of mutable frame settings, each behind a getter and setter that returns or
/// stores the field with no checks. Many int and long fields start at a sentinel such as -1,
/// long.MinValue or int.MinValue, a few start at fixed values, and three take their defaults from
/// TableConstants. GetHeader is the only accessor with logic: it substitutes a table default when
/// no header was set, while GetRawHeader exposes the unset state. Accessors marked internal are
/// reachable only inside this assembly.
/// </summary>
internal sealed class FrameOptions
{
    /// <summary>
    /// Fields from here down to padding have no initialiser, so they start at false, zero, or null
    /// for header; a zero read from them cannot be told apart from an explicitly set zero.
    /// </summary>
    private bool active;
    private bool compressed;
    private long timestamp;
    private int byteOrder;
    /// <summary>
    /// Left null until SetHeader is called; GetHeader hides the null, GetRawHeader does not.
    /// </summary>
    private AffineTransform header;
    private int sampleFormat;
    private long firstOffset;
    private long nextOffset;
    private int scale;
    private int margin;
    private int padding;
    /// <summary>
    /// These ints start at -1, which is distinct from any non-negative setting; the setters accept
    /// any int, so -1 can also be written back explicitly.
    /// </summary>
    private int pageIndex = -1;
    private int stripCount = -1;
    private int rowsPerStrip = -1;
    private int tileWidth = -1;
    private int tileHeight = -1;
    private int planes = -1;
    /// <summary>
    /// Offset and length start at fixed values rather than a sentinel, so a fresh instance already
    /// reports offset -100 and length 50.
    /// </summary>
    private long offset = -100L;
    private long length = 50L;
    private int depth = 2;
    private int predictor = -1;
    /// <summary>
    /// Codec, weights and indices start with values read from TableConstants when the instance is
    /// created.
    /// </summary>
    private Quad codec = TableConstants.chef;
    private double[] weights = TableConstants.cheg;
    /// <summary>
    /// These four long fields start at long.MinValue; the setters do not check that min is at most
    /// max or that start is at most end.
    /// </summary>
    private long minValue = long.MinValue;
    private long maxValue = long.MinValue;
    private long startPosition = long.MinValue;
    private long endPosition = long.MinValue;
    private int flags = -1;
    private int[] indices = TableConstants.cheh;
    private int level = -1;
    private int tier = -1;
    private int stride = -1;
    private int bias = -1;
    /// <summary>
    /// Capacity starts at 8720 instead of the -1 used by the neighbouring int fields.
    /// </summary>
    private int capacity = 8720;
    private int threshold = -1;
    /// <summary>
    /// Both index bounds start at int.MinValue, and nothing keeps minIndex at or below maxIndex.
    /// </summary>
    private int minIndex = int.MinValue;
    private int maxIndex = int.MinValue;
    private int limit = -1;

    internal FrameOptions()
    {
    }

    internal bool GetActive()
    {
        return active;
    }

    internal void SetActive(bool value)
    {
        active = value;
    }

    public int GetPageIndex()
    {
        return pageIndex;
    }

    public void SetPageIndex(int value)
    {
        pageIndex = value;
    }

    public int GetStripCount()
    {
        return stripCount;
    }

    public void SetStripCount(int value)
    {
        stripCount = value;
    }

    public int GetRowsPerStrip()
    {
        return rowsPerStrip;
    }

    public void SetRowsPerStrip(int value)
    {
        rowsPerStrip = value;
    }

    public int GetTileWidth()
    {
        return tileWidth;
    }

    public void SetTileWidth(int value)
    {
        tileWidth = value;
    }

    public int GetTileHeight()
    {
        return tileHeight;
    }

    public void SetTileHeight(int value)
    {
        tileHeight = value;
    }

    public int GetPlanes()
    {
        return planes;
    }

    public void SetPlanes(int value)
    {
        planes = value;
    }

    public bool GetCompressed()
    {
        return compressed;
    }

    public void SetCompressed(bool value)
    {
        compressed = value;
    }

    public long GetTimestamp()
    {
        return timestamp;
    }

    public void SetTimestamp(long value)
    {
        timestamp = value;
    }

    public long GetOffset()
    {
        return offset;
    }

    public void SetOffset(long value)
    {
        offset = value;
    }

    public long GetLength()
    {
        return length;
    }

    public void SetLength(long value)
    {
        length = value;
    }

    public int GetByteOrder()
    {
        return byteOrder;
    }

    public void SetByteOrder(int value)
    {
        byteOrder = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    /// <summary>
    /// Falls back to TableConstants.chee while header is null: a new instance returns chee here but
    /// null from GetRawHeader, and SetHeader(null) restores that fallback.
    /// </summary>
    public AffineTransform GetHeader()
    {
        if (header == null)
        {
            return TableConstants.chee;
        }

        return header;
    }

    public void SetHeader(AffineTransform value)
    {
        header = value;
    }

    /// <summary>
    /// Returns the stored field as is, so callers can tell whether a header was ever set.
    /// </summary>
    internal AffineTransform GetRawHeader()
    {
        return header;
    }

    public int GetPredictor()
    {
        return predictor;
    }

    public void SetPredictor(int value)
    {
        predictor = value;
    }

    public Quad GetCodec()
    {
        return codec;
    }

    public void SetCodec(Quad value)
    {
        codec = value;
    }

    public int GetSampleFormat()
    {
        return sampleFormat;
    }

    public void SetSampleFormat(int value)
    {
        sampleFormat = value;
    }

    /// <summary>
    /// Returns the stored array reference; writes into it change what later calls return.
    /// </summary>
    public double[] GetWeights()
    {
        return weights;
    }

    /// <summary>
    /// Stores the caller's array without copying it, so later edits to that array by the caller
    /// show through GetWeights.
    /// </summary>
    public void SetWeights(double[] value)
    {
        weights = value;
    }

    internal long GetFirstOffset()
    {
        return firstOffset;
    }

    internal void SetFirstOffset(long value)
    {
        firstOffset = value;
    }

    internal long GetNextOffset()
    {
        return nextOffset;
    }

    internal void SetNextOffset(long value)
    {
        nextOffset = value;
    }

    internal long GetMinValue()
    {
        return minValue;
    }

    internal void SetMinValue(long value)
    {
        minValue = value;
    }

    internal long GetMaxValue()
    {
        return maxValue;
    }

    internal void SetMaxValue(long value)
    {
        maxValue = value;
    }

    internal long GetStartPosition()
    {
        return startPosition;
    }

    internal void SetStartPosition(long value)
    {
        startPosition = value;
    }

    internal long GetEndPosition()
    {
        return endPosition;
    }

    internal void SetEndPosition(long value)
    {
        endPosition = value;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }

    /// <summary>
    /// Returns the stored array itself rather than a copy.
    /// </summary>
    public int[] GetIndices()
    {
        return indices;
    }

    /// <summary>
    /// Keeps the caller's array reference, so the caller and this object share one array.
    /// </summary>
    public void SetIndices(int[] value)
    {
        indices = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public int GetTier()
    {
        return tier;
    }

    public void SetTier(int value)
    {
        tier = value;
    }

    public int GetStride()
    {
        return stride;
    }

    public void SetStride(int value)
    {
        stride = value;
    }

    public int GetBias()
    {
        return bias;
    }

    public void SetBias(int value)
    {
        bias = value;
    }

    public int GetScale()
    {
        return scale;
    }

    public void SetScale(int value)
    {
        scale = value;
    }

    public int GetMargin()
    {
        return margin;
    }

    public void SetMargin(int value)
    {
        margin = value;
    }

    public int GetPadding()
    {
        return padding;
    }

    public void SetPadding(int value)
    {
        padding = value;
    }

    public int GetCapacity()
    {
        return capacity;
    }

    public void SetCapacity(int value)
    {
        capacity = value;
    }

    public int GetThreshold()
    {
        return threshold;
    }

    public void SetThreshold(int value)
    {
        threshold = value;
    }

    internal int GetMinIndex()
    {
        return minIndex;
    }

    internal void SetMinIndex(int value)
    {
        minIndex = value;
    }

    internal int GetMaxIndex()
    {
        return maxIndex;
    }

    internal void SetMaxIndex(int value)
    {
        maxIndex = value;
    }

    public int GetLimit()
    {
        return limit;
    }

    public void SetLimit(int value)
    {
        limit = value;
    }
}
