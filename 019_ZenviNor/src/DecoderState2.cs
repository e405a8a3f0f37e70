/*
 * Mutable bag of decoding state built around a JpegSegmentReader. It holds image width and height,
 * bit depth, colour type, two dictionaries keyed by int, a jagged tile map, a MemoryStream buffer
 * and several parsed records, each behind a plain getter and setter with no validation. Getters
 * return the stored references, so a caller that changes a returned dictionary, array or stream
 * changes this state directly.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class DecoderState2
{
    /// <summary>
    /// Starts empty rather than null, so lookups work before any setter runs. SetChunkMap replaces
    /// the dictionary wholesale, and passing null makes later getters return null.
    /// </summary>
    private Dictionary<int, HuffmanTable2> chunkMap = new Dictionary<int, HuffmanTable2>();
    private bool finished;
    /// <summary>
    /// buffer and the record fields start null, and hasAlpha and finished start false.
    /// </summary>
    private MemoryStream buffer = null;
    private bool hasAlpha = false;
    private PaletteRecord header;
    private JpegExportOptions palette;
    private ScanDescriptor pixelData;
    private FrameInfo colorProfile;
    private int imageWidth;
    private int imageHeight;
    private int[][] tileMap;
    /// <summary>
    /// Like chunkMap, this starts as an empty dictionary and is replaced, not merged, by
    /// SetTileTable.
    /// </summary>
    private Dictionary<int, QuantTable> tileTable = new Dictionary<int, QuantTable>();
    private PixelBuffer4 colorModel;
    private JpegSegmentReader source;
    private int bitDepth;
    /// <summary>
    /// Explicitly 0 until SetColorType runs; imageWidth, imageHeight and bitDepth also default to
    /// 0.
    /// </summary>
    private int colorType = 0;
    #region Constructors

    /// <summary>
    /// Only the source is set here; every other field keeps its initial value until a setter runs.
    /// </summary>
    public DecoderState2(JpegSegmentReader segmentReader)
    {
        source = segmentReader;
    }
    #endregion Constructors
    #region Methods

    public Dictionary<int, HuffmanTable2> GetChunkMap()
    {
        return chunkMap;
    }
    public void SetChunkMap(Dictionary<int, HuffmanTable2> value)
    {
        chunkMap = value;
    }
    public bool IsFinished()
    {
        return finished;
    }
    public void SetFinished(bool value)
    {
        finished = value;
    }
    public MemoryStream GetBuffer()
    {
        return buffer;
    }
    public void SetBuffer(MemoryStream value)
    {
        buffer = value;
    }
    public bool HasAlpha()
    {
        return hasAlpha;
    }
    public void SetHasAlpha(bool value)
    {
        hasAlpha = value;
    }
    public PaletteRecord GetHeader()
    {
        return header;
    }
    public void SetHeader(PaletteRecord value)
    {
        header = value;
    }
    public JpegExportOptions GetPalette()
    {
        return palette;
    }
    public void SetPalette(JpegExportOptions value)
    {
        palette = value;
    }
    public ScanDescriptor GetPixelData()
    {
        return pixelData;
    }
    public void SetPixelData(ScanDescriptor value)
    {
        pixelData = value;
    }
    public FrameInfo GetColorProfile()
    {
        return colorProfile;
    }
    public void SetColorProfile(FrameInfo value)
    {
        colorProfile = value;
    }
    public int GetImageWidth()
    {
        return imageWidth;
    }
    public void SetImageWidth(int value)
    {
        imageWidth = value;
    }
    public int GetImageHeight()
    {
        return imageHeight;
    }
    public void SetImageHeight(int value)
    {
        imageHeight = value;
    }
    public int[][] GetTileMap()
    {
        return tileMap;
    }
    /// <summary>
    /// Stores the array reference as given, without copying, so later changes to the caller's array
    /// show through.
    /// </summary>
    public void SetTileMap(int[][] value)
    {
        tileMap = value;
    }
    public Dictionary<int, QuantTable> GetTileTable()
    {
        return tileTable;
    }
    public void SetTileTable(Dictionary<int, QuantTable> value)
    {
        tileTable = value;
    }
    public PixelBuffer4 GetColorModel()
    {
        return colorModel;
    }
    public void SetColorModel(PixelBuffer4 value)
    {
        colorModel = value;
    }
    public JpegSegmentReader GetSource()
    {
        return source;
    }
    public void SetSource(JpegSegmentReader value)
    {
        source = value;
    }
    public int GetBitDepth()
    {
        return bitDepth;
    }
    public void SetBitDepth(int value)
    {
        bitDepth = value;
    }
    public int GetColorType()
    {
        return colorType;
    }
    public void SetColorType(int value)
    {
        colorType = value;
    }
    #endregion Methods
}
