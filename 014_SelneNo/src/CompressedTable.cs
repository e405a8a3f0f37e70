/*
 * Reads a counted table from a big-endian reader in a fixed order. It reads a 16-bit entry count,
 * an offset width and count+1 packed offsets. It then reads a data block whose length is the last
 * offset minus one, and GetData returns that block whole.
 */
#pragma warning disable 1591

internal sealed class CompressedTable
{
    private readonly int[] offsets;

    private readonly byte[] data;

    private readonly int count;

    private readonly BigEndianReader2 reader;

    private readonly short offsetSize;

    /// <summary>
    /// Initializes a new instance of the <see cref="CompressedTable" /> class.
    /// </summary>
    /// <param name="reader">The reader.</param>
    internal CompressedTable( BigEndianReader2 reader)
    {
        this.reader = reader;
        this.count = this.reader.ReadUInt16();
        this.offsetSize = this.reader.ReadSmallByte();
        this.offsets = this.reader.ReadPackedValues( this.offsetSize, this.count + 1);
        // With count 2 and offsets 1, 4, 9 the block is 8 bytes. A last offset of zero gives -1
        // and is rejected.
        var dataLength = ( long)this.offsets[ this.count] - 1;
        if ( dataLength < 0 || dataLength > int.MaxValue)
        {
            throw new System.IO.InvalidDataException( "Invalid compressed table data length.");
        }

        this.data = this.reader.GetStream().ReadBytes( ( int)dataLength);
    }

    internal byte[] GetData()
    {
        return this.data;
    }
}

#pragma warning restore 1591
