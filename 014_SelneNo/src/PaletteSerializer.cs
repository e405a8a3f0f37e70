using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
/// <summary>
/// Reads and writes a palette as a 32-bit style flags value, a 32-bit entry count, then that many
/// 32-bit ARGB entries.
/// </summary>
internal sealed class PaletteSerializer
{
    /// <summary>
    /// Reads the specified reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>The palette reload from the <paramref name="reader"/>.</returns>
    public static EmfPlusPalette ReadPalette(BinaryReader reader)
    {
        EmfPlusPalette palette = new EmfPlusPalette();
        palette.PaletteStyleFlags = (EmfPlusPaletteStyleFlags)reader.ReadInt32();
        int paletteEntriesCount = reader.ReadInt32();
        Stream baseStream = reader.BaseStream;
        // A negative count is rejected. On a seekable stream, so is a count larger than the
        // remaining bytes can hold at four bytes per entry, before anything is allocated; e.g. 40
        // bytes left allows at most 10 entries. A non-seekable stream gets no size check.
        if (paletteEntriesCount < 0
            || (baseStream.CanSeek && paletteEntriesCount > (baseStream.Length - baseStream.Position) / sizeof(int)))
        {
            throw new InvalidDataException("The palette entries count exceeds the available data.");
        }

        palette.Argb32Entries = BinaryIntIO.ReadIntArray(paletteEntriesCount, reader);

        return palette;
    }

    /// <summary>
    /// Writes the specified writer.
    /// </summary>
    /// <param name="palette">The palette.</param>
    /// <param name="writer">The writer.</param>
    public static void WritePalette(EmfPlusPalette palette, BinaryWriter writer)
    {
        // Writes the same layout ReadPalette expects: flags, count, entries.
        writer.Write((int)palette.PaletteStyleFlags);
        writer.Write(palette.Argb32Entries.Length);
        BinaryIntIO.WriteIntArray(palette.Argb32Entries, writer);
    }
}
