/// <summary>
/// Mutable holder for the working tables and buffers of one decoder, shared by every caller that
/// holds the instance. Each field has a plain get/set pair. Apart from flags, every field is null
/// until it is set. Getters return the stored array or object itself, not a copy, so writes made
/// through a returned reference are seen by all other holders. Setters replace the reference
/// without copying it or checking its size.
/// </summary>
internal sealed class DecoderState4
{
    /// <summary>
    /// Starts as eight false entries, but SetFlags can replace it with an array of any length or
    /// with null, so eight is not guaranteed later.
    /// </summary>
    private bool[] flags = new bool[8];

    private uint[] colorTable;

    private OffsetBuffer<int> indexSetA;

    private OffsetBuffer<int> indexSetB;

    private OffsetBuffer<int> indexSetC;

    private OffsetBuffer<int> indexSetD;

    private OffsetBuffer<int> indexSetE;

    private int[] codeLengths;

    private int[] symbolOrder;

    private byte[] rawBuffer;

    private byte[] scratchBuffer;

    private byte[] outputBuffer;

    private uint[] weights;

    /// <summary>
    /// Two-dimensional grid whose sizes are whatever the caller of the setter allocated.
    /// </summary>
    private byte[,] pixelGrid;

    private VolumeTileCache<int> tree;

    private int[,,] volumeA;

    /// <summary>
    /// The only four-dimensional table here; nothing in this class links its sizes to volumeA,
    /// volumeC or volumeD.
    /// </summary>
    private int[,,,] volumeB;

    private uint[,,] volumeC;

    private int[,,] volumeD;

    private byte[] tailBuffer;

    /// <summary>
    /// Returns the live array, so changing an element changes the state seen by every holder.
    /// </summary>
    public bool[] GetFlags()
    {
        return flags;
    }

    /// <summary>
    /// Replaces the whole array; the previous one is neither cleared nor reused.
    /// </summary>
    public void SetFlags(bool[] value)
    {
        flags = value;
    }

    public uint[] GetColorTable()
    {
        return colorTable;
    }

    public void SetColorTable(uint[] value)
    {
        colorTable = value;
    }

    public OffsetBuffer<int> GetIndexSetA()
    {
        return indexSetA;
    }

    public void SetIndexSetA(OffsetBuffer<int> value)
    {
        indexSetA = value;
    }

    public OffsetBuffer<int> GetIndexSetB()
    {
        return indexSetB;
    }

    public void SetIndexSetB(OffsetBuffer<int> value)
    {
        indexSetB = value;
    }

    public OffsetBuffer<int> GetIndexSetC()
    {
        return indexSetC;
    }

    public void SetIndexSetC(OffsetBuffer<int> value)
    {
        indexSetC = value;
    }

    public OffsetBuffer<int> GetIndexSetD()
    {
        return indexSetD;
    }

    public void SetIndexSetD(OffsetBuffer<int> value)
    {
        indexSetD = value;
    }

    public OffsetBuffer<int> GetIndexSetE()
    {
        return indexSetE;
    }

    public void SetIndexSetE(OffsetBuffer<int> value)
    {
        indexSetE = value;
    }

    public int[] GetCodeLengths()
    {
        return codeLengths;
    }

    public void SetCodeLengths(int[] value)
    {
        codeLengths = value;
    }

    public int[] GetSymbolOrder()
    {
        return symbolOrder;
    }

    public void SetSymbolOrder(int[] value)
    {
        symbolOrder = value;
    }

    public byte[] GetRawBuffer()
    {
        return rawBuffer;
    }

    public void SetRawBuffer(byte[] value)
    {
        rawBuffer = value;
    }

    public byte[] GetScratchBuffer()
    {
        return scratchBuffer;
    }

    public void SetScratchBuffer(byte[] value)
    {
        scratchBuffer = value;
    }

    public byte[] GetOutputBuffer()
    {
        return outputBuffer;
    }

    public void SetOutputBuffer(byte[] value)
    {
        outputBuffer = value;
    }

    public uint[] GetWeights()
    {
        return weights;
    }

    public void SetWeights(uint[] value)
    {
        weights = value;
    }

    public byte[,] GetPixelGrid()
    {
        return pixelGrid;
    }

    public void SetPixelGrid(byte[,] value)
    {
        pixelGrid = value;
    }

    /// <summary>
    /// Returns the tile cache stored under the name tree by reference; it stays null until SetTree
    /// is called.
    /// </summary>
    public VolumeTileCache<int> GetTree()
    {
        return tree;
    }

    public void SetTree(VolumeTileCache<int> value)
    {
        tree = value;
    }

    public int[,,] GetVolumeA()
    {
        return volumeA;
    }

    public void SetVolumeA(int[,,] value)
    {
        volumeA = value;
    }

    public int[,,,] GetVolumeB()
    {
        return volumeB;
    }

    public void SetVolumeB(int[,,,] value)
    {
        volumeB = value;
    }

    public uint[,,] GetVolumeC()
    {
        return volumeC;
    }

    public void SetVolumeC(uint[,,] value)
    {
        volumeC = value;
    }

    public int[,,] GetVolumeD()
    {
        return volumeD;
    }

    public void SetVolumeD(int[,,] value)
    {
        volumeD = value;
    }

    public byte[] GetTailBuffer()
    {
        return tailBuffer;
    }

    public void SetTailBuffer(byte[] value)
    {
        tailBuffer = value;
    }
}
