/*
 * Holds the mutable state shared while decoding a JPEG or JPEG-LS stream: the source reader,
 * tables in int-keyed dictionaries, frame and scan headers, restart settings, coefficient arrays,
 * a memory buffer and MCU counters. The constructor creates the two dictionaries and stores the
 * source. Every other field keeps its default of null, 0 or false until its setter runs. Getters
 * return the stored references, so a caller that adds to a dictionary taken from here changes what
 * every other holder of this context sees.
 */
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageLoadOptions;
using System.Collections.Generic;
using System.IO;

internal sealed class JpegDecodingContext
{
    private RasterData2 reader;
    /// <summary>
    /// Keyed by an int and filled by callers; it starts empty, not null.
    /// </summary>
    private Dictionary<int, EntropyTable> entropyTables;
    private bool restartEnabled;
    private MemoryStream buffer;
    private bool finished;
    private PixelInfo scanHeader;
    private JpegLoadOptions loadOptions;
    private JpegScanHeader frame;
    /// <summary>
    /// Stays null unless a preset parameter set is stored.
    /// </summary>
    private JpegLsPresetCodingParameters presetParameters;
    private int componentCount;
    private int restartInterval;
    /// <summary>
    /// Null until SetCoefficients; the jagged array is stored as given, not copied.
    /// </summary>
    private int[][] coefficients;
    /// <summary>
    /// Maps ints to QuantizationTable values; GetHuffmanTables and SetHuffmanTables expose it.
    /// </summary>
    private Dictionary<int, QuantizationTable> huffmanTables;
    private JpegStreamReader source;
    /// <summary>
    /// mcuCount and mcuIndex both start at 0 and change only through their setters.
    /// </summary>
    private int mcuCount;
    private int mcuIndex;

    public JpegDecodingContext(JpegStreamReader source)
    {
        // The dictionaries go through the setters, so a later Set call swaps in a whole new table
        // set instead of merging into the old one.
        this.SetEntropyTables(new Dictionary<int, EntropyTable>());
        this.SetHuffmanTables(new Dictionary<int, QuantizationTable>());
        this.SetSource(source);
    }

    public Dictionary<int, EntropyTable> GetEntropyTables()
    {
        return this.entropyTables;
    }

    public void SetEntropyTables(Dictionary<int, EntropyTable> value)
    {
        this.entropyTables = value;
    }

    public bool IsRestartEnabled()
    {
        return this.restartEnabled;
    }

    public void SetRestartEnabled(bool value)
    {
        this.restartEnabled = value;
    }

    public MemoryStream GetBuffer()
    {
        return this.buffer;
    }

    public void SetBuffer(MemoryStream value)
    {
        this.buffer = value;
    }

    public bool IsFinished()
    {
        return this.finished;
    }

    public void SetFinished(bool value)
    {
        this.finished = value;
    }

    public PixelInfo GetScanHeader()
    {
        return this.scanHeader;
    }

    public void SetScanHeader(PixelInfo value)
    {
        this.scanHeader = value;
    }

    public JpegLoadOptions GetLoadOptions()
    {
        return this.loadOptions;
    }

    public void SetLoadOptions(JpegLoadOptions value)
    {
        this.loadOptions = value;
    }

    public JpegScanHeader GetFrame()
    {
        return this.frame;
    }

    public void SetFrame(JpegScanHeader value)
    {
        this.frame = value;
    }

    public JpegLsPresetCodingParameters GetPresetParameters()
    {
        return this.presetParameters;
    }

    public void SetPresetParameters(JpegLsPresetCodingParameters value)
    {
        this.presetParameters = value;
    }

    public int GetComponentCount()
    {
        return this.componentCount;
    }

    public void SetComponentCount(int value)
    {
        this.componentCount = value;
    }

    public int GetRestartInterval()
    {
        return this.restartInterval;
    }

    public void SetRestartInterval(int value)
    {
        this.restartInterval = value;
    }

    public int[][] GetCoefficients()
    {
        return this.coefficients;
    }

    public void SetCoefficients(int[][] value)
    {
        this.coefficients = value;
    }

    public Dictionary<int, QuantizationTable> GetHuffmanTables()
    {
        return this.huffmanTables;
    }

    public void SetHuffmanTables(Dictionary<int, QuantizationTable> value)
    {
        this.huffmanTables = value;
    }

    public RasterData2 GetReader()
    {
        return this.reader;
    }

    public void SetReader(RasterData2 value)
    {
        this.reader = value;
    }

    public JpegStreamReader GetSource()
    {
        return this.source;
    }

    public void SetSource(JpegStreamReader value)
    {
        this.source = value;
    }

    public int GetMcuCount()
    {
        return this.mcuCount;
    }

    public void SetMcuCount(int value)
    {
        this.mcuCount = value;
    }

    public int GetMcuIndex()
    {
        return this.mcuIndex;
    }

    public void SetMcuIndex(int value)
    {
        this.mcuIndex = value;
    }
}
