using System.Collections.Generic;

/// <summary>
///     Holds values collected while parsing
/// </summary>
internal sealed class ParseContext
{
    /// <summary>
    ///     Width
    /// </summary>
    private int width;

    /// <summary>
    ///     Height
    /// </summary>
    private int height;

    /// <summary>
    ///     Horizontal offset
    /// </summary>
    private int offsetX;

    /// <summary>
    ///     Vertical offset
    /// </summary>
    private int offsetY;

    /// <summary>
    ///     Sample data
    /// </summary>
    private IList<byte> samples;

    /// <summary>
    ///     Number of points
    /// </summary>
    private uint pointCount;

    /// <summary>
    ///     Number of segments
    /// </summary>
    private uint segmentCount;

    /// <summary>
    ///     Number of contours
    /// </summary>
    private uint contourCount;

    /// <summary>
    ///     Number of nodes
    /// </summary>
    private uint nodeCount;

    /// <summary>
    ///     Number of edges
    /// </summary>
    private uint edgeCount;

    /// <summary>
    ///     Number of flags
    /// </summary>
    private uint flagCount;

    /// <summary>
    ///     Number of levels
    /// </summary>
    private uint levelCount;

    /// <summary>
    ///     Number of blocks
    /// </summary>
    private uint blockCount;

    /// <summary>
    ///     Blocks
    /// </summary>
    private BlockInfo[] blocks;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ParseContext" /> class.
    /// </summary>
    public ParseContext()
    {
    }

    /// <summary>
    ///     Gets width
    /// </summary>
    /// <returns>
    ///     Width
    /// </returns>
    public int GetWidth()
    {
        // Holds parsed values only; nothing here checks them for range or consistency.
        return this.width;
    }

    /// <summary>
    ///     Sets width
    /// </summary>
    /// <param name="value">
    ///     Width
    /// </param>
    public void SetWidth(int value)
    {
        this.width = value;
    }

    /// <summary>
    ///     Gets height
    /// </summary>
    /// <returns>
    ///     Height
    /// </returns>
    public int GetHeight()
    {
        return this.height;
    }

    /// <summary>
    ///     Sets height
    /// </summary>
    /// <param name="value">
    ///     Height
    /// </param>
    public void SetHeight(int value)
    {
        this.height = value;
    }

    /// <summary>
    ///     Gets horizontal offset
    /// </summary>
    /// <returns>
    ///     Horizontal offset
    /// </returns>
    public int GetOffsetX()
    {
        return this.offsetX;
    }

    /// <summary>
    ///     Sets horizontal offset
    /// </summary>
    /// <param name="value">
    ///     Horizontal offset
    /// </param>
    public void SetOffsetX(int value)
    {
        this.offsetX = value;
    }

    /// <summary>
    ///     Gets vertical offset
    /// </summary>
    /// <returns>
    ///     Vertical offset
    /// </returns>
    public int GetOffsetY()
    {
        return this.offsetY;
    }

    /// <summary>
    ///     Sets vertical offset
    /// </summary>
    /// <param name="value">
    ///     Vertical offset
    /// </param>
    public void SetOffsetY(int value)
    {
        this.offsetY = value;
    }

    /// <summary>
    ///     Gets sample data
    /// </summary>
    /// <returns>
    ///     Sample data
    /// </returns>
    public IList<byte> GetSamples()
    {
        // Returned by reference; changes by the caller are seen by every later reader.
        return this.samples;
    }

    /// <summary>
    ///     Sets sample data
    /// </summary>
    /// <param name="value">
    ///     Sample data
    /// </param>
    public void SetSamples(IList<byte> value)
    {
        this.samples = value;
    }

    /// <summary>
    ///     Gets number of points
    /// </summary>
    /// <returns>
    ///     Number of points
    /// </returns>
    public uint GetPointCount()
    {
        // Counts are unsigned, so values read from a file cannot be negative here.
        return this.pointCount;
    }

    /// <summary>
    ///     Sets number of points
    /// </summary>
    /// <param name="value">
    ///     Number of points
    /// </param>
    public void SetPointCount(uint value)
    {
        this.pointCount = value;
    }

    /// <summary>
    ///     Gets number of segments
    /// </summary>
    /// <returns>
    ///     Number of segments
    /// </returns>
    public uint GetSegmentCount()
    {
        return this.segmentCount;
    }

    /// <summary>
    ///     Sets number of segments
    /// </summary>
    /// <param name="value">
    ///     Number of segments
    /// </param>
    public void SetSegmentCount(uint value)
    {
        this.segmentCount = value;
    }

    /// <summary>
    ///     Gets number of contours
    /// </summary>
    /// <returns>
    ///     Number of contours
    /// </returns>
    public uint GetContourCount()
    {
        return this.contourCount;
    }

    /// <summary>
    ///     Sets number of contours
    /// </summary>
    /// <param name="value">
    ///     Number of contours
    /// </param>
    public void SetContourCount(uint value)
    {
        this.contourCount = value;
    }

    /// <summary>
    ///     Gets number of nodes
    /// </summary>
    /// <returns>
    ///     Number of nodes
    /// </returns>
    public uint GetNodeCount()
    {
        return this.nodeCount;
    }

    /// <summary>
    ///     Sets number of nodes
    /// </summary>
    /// <param name="value">
    ///     Number of nodes
    /// </param>
    public void SetNodeCount(uint value)
    {
        this.nodeCount = value;
    }

    /// <summary>
    ///     Gets number of edges
    /// </summary>
    /// <returns>
    ///     Number of edges
    /// </returns>
    public uint GetEdgeCount()
    {
        return this.edgeCount;
    }

    /// <summary>
    ///     Sets number of edges
    /// </summary>
    /// <param name="value">
    ///     Number of edges
    /// </param>
    public void SetEdgeCount(uint value)
    {
        this.edgeCount = value;
    }

    /// <summary>
    ///     Gets number of flags
    /// </summary>
    /// <returns>
    ///     Number of flags
    /// </returns>
    public uint GetFlagCount()
    {
        return this.flagCount;
    }

    /// <summary>
    ///     Sets number of flags
    /// </summary>
    /// <param name="value">
    ///     Number of flags
    /// </param>
    public void SetFlagCount(uint value)
    {
        this.flagCount = value;
    }

    /// <summary>
    ///     Gets number of levels
    /// </summary>
    /// <returns>
    ///     Number of levels
    /// </returns>
    public uint GetLevelCount()
    {
        return this.levelCount;
    }

    /// <summary>
    ///     Sets number of levels
    /// </summary>
    /// <param name="value">
    ///     Number of levels
    /// </param>
    public void SetLevelCount(uint value)
    {
        this.levelCount = value;
    }

    /// <summary>
    ///     Gets number of blocks
    /// </summary>
    /// <returns>
    ///     Number of blocks
    /// </returns>
    public uint GetBlockCount()
    {
        return this.blockCount;
    }

    /// <summary>
    ///     Sets number of blocks
    /// </summary>
    /// <param name="value">
    ///     Number of blocks
    /// </param>
    public void SetBlockCount(uint value)
    {
        this.blockCount = value;
    }

    /// <summary>
    ///     Gets blocks
    /// </summary>
    /// <returns>
    ///     Blocks
    /// </returns>
    public BlockInfo[] GetBlocks()
    {
        // The block array is returned by reference and may be null until set; its length is not
        // tied to the block count.
        return this.blocks;
    }

    /// <summary>
    ///     Sets blocks
    /// </summary>
    /// <param name="value">
    ///     Blocks
    /// </param>
    public void SetBlocks(BlockInfo[] value)
    {
        this.blocks = value;
    }
}
