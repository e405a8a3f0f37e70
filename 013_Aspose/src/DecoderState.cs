/*
 * Holds the mutable state of one decode pass driven by a JpegSegmentReader, exposed as plain
 * get/set pairs with no validation or side effects. The constructor sets only the block map, the
 * scale-table cache and the source. Every other field keeps its default of null, zero or false
 * until a caller assigns it, so code that reads the reader, buffer, header or tables must run
 * after whatever sets them.
 */
using System.Collections.Generic;

internal sealed class DecoderState
{
    private lB reader;

    /// <summary>
    /// Keyed by int. The map is created empty in the constructor, and GetBlocks hands out this same
    /// instance, so entries added by one caller are seen by every other holder.
    /// </summary>
    private Dictionary<int, WB> blocks;

    private bool isComplete;

    private System.IO.MemoryStream buffer;

    private bool isFinished;

    private Mz header;

    private wG frameInfo;

    private Wz table;

    private ImageRegion options;

    private int cursor;

    private int depth;

    private int[][] codeTables;

    /// <summary>
    /// Shared the same way as the block map: GetCache returns the live dictionary, not a copy.
    /// </summary>
    private Dictionary<int, ScaleTable> cache;

    private JpegSegmentReader source;

    private int position;

    private int length;

    public DecoderState(JpegSegmentReader segmentReader)
    {
        SetBlocks(new Dictionary<int, WB>());
        SetCache(new Dictionary<int, ScaleTable>());
        SetSource(segmentReader);
    }

    public Dictionary<int, WB> GetBlocks()
    {
        return blocks;
    }

    /// <summary>
    /// Replaces the map wholesale; passing null makes later GetBlocks calls return null.
    /// </summary>
    public void SetBlocks(Dictionary<int, WB> value)
    {
        blocks = value;
    }

    public bool GetIsComplete()
    {
        return isComplete;
    }

    public void SetIsComplete(bool value)
    {
        isComplete = value;
    }

    public System.IO.MemoryStream GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(System.IO.MemoryStream value)
    {
        buffer = value;
    }

    public bool GetIsFinished()
    {
        return isFinished;
    }

    public void SetIsFinished(bool value)
    {
        isFinished = value;
    }

    public Mz GetHeader()
    {
        return header;
    }

    public void SetHeader(Mz value)
    {
        header = value;
    }

    public wG GetFrameInfo()
    {
        return frameInfo;
    }

    public void SetFrameInfo(wG value)
    {
        frameInfo = value;
    }

    public Wz GetTable()
    {
        return table;
    }

    public void SetTable(Wz value)
    {
        table = value;
    }

    public ImageRegion GetOptions()
    {
        return options;
    }

    public void SetOptions(ImageRegion value)
    {
        options = value;
    }

    public int GetCursor()
    {
        return cursor;
    }

    public void SetCursor(int value)
    {
        cursor = value;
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
    /// The jagged array is returned by reference, so changing an inner array alters the state seen
    /// by every holder.
    /// </summary>
    public int[][] GetCodeTables()
    {
        return codeTables;
    }

    public void SetCodeTables(int[][] value)
    {
        codeTables = value;
    }

    public Dictionary<int, ScaleTable> GetCache()
    {
        return cache;
    }

    public void SetCache(Dictionary<int, ScaleTable> value)
    {
        cache = value;
    }

    public lB GetReader()
    {
        return reader;
    }

    public void SetReader(lB value)
    {
        reader = value;
    }

    public JpegSegmentReader GetSource()
    {
        return source;
    }

    public void SetSource(JpegSegmentReader value)
    {
        source = value;
    }

    public int GetPosition()
    {
        return position;
    }

    public void SetPosition(int value)
    {
        position = value;
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }
}
