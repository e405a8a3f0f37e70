/// <summary>
/// Reads a palette entry: a length word, then a count word that is stored as the offset and also
/// used as the number of 32-bit colors that follow.
/// </summary>
internal sealed class PaletteReader : EntryReaderBase
{

    internal override RecordBase7 ReadEntry(System.IO.BinaryReader reader)
    {
        PaletteData palette = new PaletteData();
        palette.SetPaletteLength(reader.ReadUInt16());
        uint count;
        count = reader.ReadUInt16();
        uint colorCount;
        palette.SetPaletteOffset((ushort)count);
        colorCount = count;

        palette.SetIndices(ReadColors(reader, colorCount));
        return palette;
    }

    internal static int[] ReadColors(System.IO.BinaryReader reader, uint count)
    {
        int[] colors = new int[(int)count];
        int index = (int)0;
        while (index < count)
        {
            int raw;
            int value;
            value = reader.ReadInt32();
            raw = value;

            // Swaps the lowest and third bytes, ignores the top byte and forces alpha to 0xFF, so
            // raw 0x00112233 becomes 0xFF332211.
            colors[index] = -16777216 | (raw & 0xFF) << 16 | (raw & 0xFF00) | (raw >> 16) & 0xFF;
            index++;
        }

        return colors;
    }
}
