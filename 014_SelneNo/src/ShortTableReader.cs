/// <summary>
/// Reads a byte chunk into a palette record of big-endian 16-bit entries.
/// </summary>
[Label]
internal sealed class ShortTableReader : IChunkReader2
{
    public ShortTableReader()
    {
    }

    public int GetCount()
    {
        return 1026;
    }

    public BinaryRecord ReadChunk(byte[] arrByte)
    {
        PaletteEntriesRecord paletteRecord = new PaletteEntriesRecord();

        // Two bytes go into each entry, so an odd trailing byte is ignored.
        paletteRecord.PaletteEntries = new short[(arrByte.Length / 2)];
        for (int i = 0; i < paletteRecord.PaletteEntries.Length; i++)
        {
            paletteRecord.PaletteEntries[i] = BigEndianConverter.ReadBigEndianInt16(arrByte, i * 2);
        }

        return paletteRecord;
    }
}
