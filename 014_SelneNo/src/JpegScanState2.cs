/*
 * Holds mutable state shared by JPEG scan processing as plain get/set pairs, with no checks on
 * set. The scan list starts empty and is read through the public CurrentScanIndex in
 * GetCurrentScan. The table dictionaries and headers stay null until they are set. CountDataUnits
 * and HasValidState derive their results from the stored fields.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Jpeg;

internal sealed class JpegScanState2
{
    /// <summary>
    /// Index into the scan list used by GetCurrentScan. It is not checked against the list's
    /// bounds.
    /// </summary>
    public int CurrentScanIndex;

    private int precision;
    private JpegFrameHeader frameHeader;
    private Dictionary<byte, EntropyTable> entropyTables;
    private int componentCount;
    private PixelInfo quantizationTable;
    private JpegTableOptions restartInterval;
    private int sampleWidth;
    private int sampleHeight;
    private Dictionary<byte, QuantizationTable> huffmanTables;
    private BitWriter3 scanHeader;
    private int mcuCount;
    private List<JpegScanHeader> scans;
    private int maxComponents;

    public JpegScanState2()
    {
        SetScans(new List<JpegScanHeader>());
    }

    public int GetPrecision()
    {
        return precision;
    }

    public void SetPrecision(int value)
    {
        precision = value;
    }

    public JpegScanHeader GetCurrentScan()
    {
        // Throws ArgumentOutOfRangeException while CurrentScanIndex is negative or not below the
        // scan count, including on the empty list built by the constructor.
        return GetScans()[CurrentScanIndex];
    }

    public JpegFrameHeader GetFrameHeader()
    {
        return frameHeader;
    }

    public void SetFrameHeader(JpegFrameHeader value)
    {
        frameHeader = value;
    }

    public Dictionary<byte, EntropyTable> GetEntropyTables()
    {
        return entropyTables;
    }

    public void SetEntropyTables(Dictionary<byte, EntropyTable> value)
    {
        entropyTables = value;
    }

    public int GetComponentCount()
    {
        return componentCount;
    }

    public void SetComponentCount(int value)
    {
        componentCount = value;
    }

    public int CountDataUnits()
    {
        // Multiplies the max component value by the component count and by 64, so 4 and 3 give
        // 768. If either value is left at zero, the result is zero.
        return GetMaxComponents() * GetComponentCount() * 64;
    }

    public PixelInfo GetQuantizationTable()
    {
        return quantizationTable;
    }

    public void SetQuantizationTable(PixelInfo value)
    {
        quantizationTable = value;
    }

    public JpegTableOptions GetRestartInterval()
    {
        return restartInterval;
    }

    public void SetRestartInterval(JpegTableOptions value)
    {
        restartInterval = value;
    }

    public int GetSampleWidth()
    {
        return sampleWidth;
    }

    public void SetSampleWidth(int value)
    {
        sampleWidth = value;
    }

    public int GetSampleHeight()
    {
        return sampleHeight;
    }

    public void SetSampleHeight(int value)
    {
        sampleHeight = value;
    }

    public Dictionary<byte, QuantizationTable> GetHuffmanTables()
    {
        return huffmanTables;
    }

    public void SetHuffmanTables(Dictionary<byte, QuantizationTable> value)
    {
        huffmanTables = value;
    }

    public BitWriter3 GetScanHeader()
    {
        return scanHeader;
    }

    public void SetScanHeader(BitWriter3 value)
    {
        scanHeader = value;
    }

    public int GetMcuCount()
    {
        return mcuCount;
    }

    public void SetMcuCount(int value)
    {
        mcuCount = value;
    }

    public List<JpegScanHeader> GetScans()
    {
        return scans;
    }

    public void SetScans(List<JpegScanHeader> value)
    {
        // Replaces the list reference without copying, so later changes made by the caller show
        // through GetScans and GetCurrentScan.
        scans = value;
    }

    public bool HasValidState()
    {
        // True only once a quantization table object has been set and the MCU count is non-zero,
        // whatever its sign.
        return GetQuantizationTable() != null && GetMcuCount() != 0;
    }

    public int GetMaxComponents()
    {
        return maxComponents;
    }

    public void SetMaxComponents(int value)
    {
        maxComponents = value;
    }
}
