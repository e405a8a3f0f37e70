/*
 * Holds the settings and tables shared across JPEG encoding steps behind plain get/set pairs. It
 * also provides a few derived values: a stride from block size and row count, the scan at
 * CurrentIndex, and a readiness check.
 */
using System.Collections.Generic;

internal sealed class EncoderState
{
    public int CurrentIndex;
    private int quality;
    private FileHeader header;
    private Dictionary<byte, HuffmanTable> lookupTable;
    private int rowCount;
    private JpegFrameHeader colorMap;
    private JpegChannelOptions filter;
    private int mode;
    private int level;
    private Dictionary<byte, JpegQuantTable> codeTable;
    private BitStreamWriter context;
    private int channelCount;
    private List<JpegScan> items;
    private int blockSize;

    /// <summary>
    /// Starts with an empty scan list so GetItems and GetCurrentItem never see null until SetItems
    /// replaces it.
    /// </summary>
    public EncoderState()
    {
        SetItems(new List<JpegScan>());
    }

    public int GetQuality()
    {
        return quality;
    }

    public void SetQuality(int val)
    {
        quality = val;
    }

    /// <summary>
    /// Indexes the list directly, so a CurrentIndex outside the list throws from the List indexer.
    /// </summary>
    public JpegScan GetCurrentItem()
    {
        return GetItems()[CurrentIndex];
    }

    public FileHeader GetHeader()
    {
        return header;
    }

    public void SetHeader(FileHeader val)
    {
        header = val;
    }

    public Dictionary<byte, HuffmanTable> GetLookupTable()
    {
        return lookupTable;
    }

    public void SetLookupTable(Dictionary<byte, HuffmanTable> val)
    {
        lookupTable = val;
    }

    public int GetRowCount()
    {
        return rowCount;
    }

    public void SetRowCount(int val)
    {
        rowCount = val;
    }

    /// <summary>
    /// Multiplies block size by row count by the 64 samples of an 8×8 block: block size 2 and 3
    /// rows give 384.
    /// </summary>
    public int ComputeStride()
    {
        return GetBlockSize() * GetRowCount() * 64;
    }

    public JpegFrameHeader GetColorMap()
    {
        return colorMap;
    }

    public void SetColorMap(JpegFrameHeader val)
    {
        colorMap = val;
    }

    public JpegChannelOptions GetFilter()
    {
        return filter;
    }

    public void SetFilter(JpegChannelOptions val)
    {
        filter = val;
    }

    public int GetMode()
    {
        return mode;
    }

    public void SetMode(int val)
    {
        mode = val;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int val)
    {
        level = val;
    }

    public Dictionary<byte, JpegQuantTable> GetCodeTable()
    {
        return codeTable;
    }

    public void SetCodeTable(Dictionary<byte, JpegQuantTable> val)
    {
        codeTable = val;
    }

    public BitStreamWriter GetContext()
    {
        return context;
    }

    public void SetContext(BitStreamWriter val)
    {
        context = val;
    }

    public int GetChannelCount()
    {
        return channelCount;
    }

    public void SetChannelCount(int val)
    {
        channelCount = val;
    }

    public List<JpegScan> GetItems()
    {
        return items;
    }

    public void SetItems(List<JpegScan> val)
    {
        items = val;
    }

    /// <summary>
    /// True only when a frame header is set and the channel count is non-zero.
    /// </summary>
    public bool HasColorMapAndChannels()
    {
        if (GetColorMap() == null)
        {
            return false;
        }

        return GetChannelCount() != 0;
    }

    public int GetBlockSize()
    {
        return blockSize;
    }

    public void SetBlockSize(int val)
    {
        blockSize = val;
    }
}
