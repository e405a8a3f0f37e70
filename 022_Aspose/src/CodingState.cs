/// <summary>
/// Holds working state for a block coding process: page tables, index and coefficient arrays, a bit
/// buffer and several counters. The nested CodingBlock groups per-block palette, factor and size
/// fields. The constructor allocates 19 table entries.
/// </summary>
internal sealed class CodingState
{
    private sealed class CodingBlock
    {
        private SourcePalette palette;

        private double[] factors;

        private CoefficientState state;

        private uint offset;

        private int position;

        private int count;

        private uint flags;

        private float scale;

        private uint length;
    }

    public PageTable Tables;

    public int[] Indices;

    public short[] Coefficients;

    public uint BitBuffer;

    public uint BitCount;

    public uint StreamPosition;

    public uint DataLength;

    public uint Marker;

    private static readonly int[] blockSizes = new int[]
    {
        64, 1088, 32, 544, 128, 2176, 16, 272
    };

    public CodingState()
    {
        Tables = new PageTable();
        this.Tables.hay(new PageEntry[19]);
        // A new array holds only nulls, so the loop puts a fresh PageEntry in each slot.
        for (int a = 0; a < this.Tables.hay().Length; a++)
        {
            this.Tables.hay()[a] = new PageEntry();
        }
    }
}
