internal sealed partial class TileCache
{
    /// <summary>
    /// Storage is allocated only when the settings say IsCached; otherwise nothing is allocated and
    /// blockSize stays 0. There is one slot per cell, ColumnCount times RowCount. With the flag set
    /// they form a jagged buffer, each entry sized from Stride and BlockSize and observed by the
    /// settings; otherwise they are BlockSize-byte arrays.
    /// </summary>
    public TileCache(ChunkSettings d, bool e)
    {
        settings = d;
        if (d.IsCached)
        {
            blockSize = d.BlockSize;
            if (e)
            {
                buffer = ContextBase5.CreateBuffer(d.ColumnCount * d.RowCount, ArrayHelper2.ComputeLength(d.Stride, blockSize));
                buffer.SetObserver(d);
                return;
            }
            blocks = ContextBase5.CreateBlocks(d.ColumnCount * d.RowCount, blockSize);
        }
        return;
    }


    ReadCache readCache;


    ChunkSettings settings;


    int blockSize;


    JaggedBuffer<byte> buffer;


    byte[][] blocks;


    int currentRow;


    int currentColumn;
}
