/// <summary>
/// Reads a table: an element count, an entry size, count + 1 packed offsets of that size, and then
/// one data block sized from the last offset.
/// </summary>
internal sealed class TableReader2
{
    // Fields
    private readonly int[] offsets;
    private readonly byte[] data;
    private readonly int count;
    private readonly ValueReader2 reader;
    private readonly short entrySize;

    // Constructors
    internal TableReader2(ValueReader2 valueReader)
    {
        this.reader = valueReader;
        this.count = this.reader.ReadUShort();
        this.entrySize = this.reader.ReadSmallValue();
        // One offset more than the count, so the last one marks where the data ends.
        this.offsets = this.reader.ReadPackedInts(this.entrySize, this.count + 1);
        // The block length is the final offset minus 1; a final offset of 9 reads 8 bytes.
        this.data = this.reader.GetSource().ReadBytes(this.offsets[this.count] - 1);
    }

    // Methods
    internal byte[] GetData()
    {
        return data;
    }
}
