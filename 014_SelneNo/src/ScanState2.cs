/// <summary>
/// Holds one scan's settings as plain get/set pairs: stream start and end offsets, data length,
/// precision, component records and their count, restart interval and Huffman tables. Setters store
/// values unchecked and keep arrays by reference, so later changes to a passed array show through
/// the getters.
/// </summary>
internal sealed class ScanState2
{ private long startOffset; 
    private long endOffset; 
    private long dataLength; 
    private int precision; 
    private MetadataRecord[] components; 
    /// <summary>
    /// Kept apart from components, so nothing here keeps it equal to that array's length.
    /// </summary>
    private int componentCount; 
    private int restartInterval; 
    private TableInfo[] huffmanTables; 
    public ScanState2()
    {
    }
    public long GetStartOffset()
    {
        return this.startOffset;
    }
    public void SetStartOffset(long value)
    {
        this.startOffset = value;
    }
    public long GetEndOffset()
    {
        return this.endOffset;
    }
    public void SetEndOffset(long value)
    {
        this.endOffset = value;
    }
    public long GetDataLength()
    {
        return this.dataLength;
    }
    public void SetDataLength(long value)
    {
        this.dataLength = value;
    }
    public int GetPrecision()
    {
        return this.precision;
    }
    public void SetPrecision(int value)
    {
        this.precision = value;
    }
    public MetadataRecord[] GetComponents()
    {
        return this.components;
    }
    public void SetComponents(MetadataRecord[] value)
    {
        this.components = value;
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
    /// <summary>
    /// Any int is accepted, including zero and negatives.
    /// </summary>
    public void SetRestartInterval(int value)
    {
        this.restartInterval = value;
    }
    public TableInfo[] GetHuffmanTables()
    {
        return this.huffmanTables;
    }
    public void SetHuffmanTables(TableInfo[] value)
    {
        this.huffmanTables = value;
    } }
