/*
 * Gives row access over a jagged byte array, either directly or through an index map that
 * Configure sets.
 */
using System.Runtime.CompilerServices;

internal sealed class ByteRowTable
{
    private byte[][] rows;
    private int[] rowIndices;
    private int indexOffset;

    public ByteRowTable()
    {
    }

    [IndexerName("Row")]
    public byte[] this[int index]
    {
        get
        {
            if (rowIndices == null)
            {
                return rows[index];
            }

            // With a map, the index is shifted by indexOffset before the map is read. For example,
            // index 2 with offset 3 reads rows[rowIndices[5]].
            return rows[rowIndices[index + indexOffset]];
        }
    }

    public void Configure(byte[][] rows, int[] rowIndices, int indexOffset)
    {
        this.rows = rows;
        this.rowIndices = rowIndices;
        this.indexOffset = indexOffset;
    }
}
