/*
 * Parses a palette chunk into packed colour values and, when the flag bit is set, a list of 16-bit
 * transparency indices, keeping the raw first byte as the flags.
 */
using System;
using System.Collections.Generic;
using SelneNo.CoreExceptions.ImageFormats;

[Configuration(FormatKind.OptIn)]
internal sealed class DjvuPalette
{
    [Serialized]
    private int flags;
    [Serialized]
    private int[] colors;
    [Serialized]
    private int[] indices;

    #region Constructor

    [DefaultConstructor]
    private protected DjvuPalette()
    {
    }

    internal DjvuPalette(ChunkReader stream)
    {
        var version = stream.ReadByte();
        this.flags = version;
        // The low seven bits of the first byte must be zero; only bit 0x80 may be set, and it says
        // transparency indices follow.
        if ((this.flags & 0x7F) != 0)
        {
            throw new DjvuImageException("Version must equals 0");
        }

        int entriesCount = stream.ReadInt16();

        var paletteEntries = new List<int>();
        for (var i = 0; i < entriesCount; i++)
        {
            // Each entry is stored blue, green, red.
            var blue = stream.ReadSByte();
            var green = stream.ReadSByte();
            var red = stream.ReadSByte();
            // Packs an ARGB value with alpha forced to 0xFF, e.g. blue 0x10, green 0x20 and red
            // 0x30 give 0xFF302010.
            var pe = unchecked((int)0xFF000000) | (red << 16) | ((green << 8) & 0xFFFF) | (blue & 0xFF);
            paletteEntries.Add(pe);
        }

        this.colors = paletteEntries.ToArray();

        // Without bit 0x80, indices stays null and GetIndices returns null.
        if ((this.flags & 0x80) > 0)
        {
            int trEntriesCount = stream.ReadInt32();
            // The index count comes from the chunk reader, the indices themselves from the stream
            // that ToMemoryStream returns.
            var trEntriesStream = stream.ToMemoryStream();
            var transparentColors = new List<int>();
            for (var i = 0; i < trEntriesCount; i++)
            {
                int id = trEntriesStream.ReadInt16();
                transparentColors.Add(id);
            }

            this.indices = transparentColors.ToArray();
        }
    }
    #endregion Constructor

    public int GetFlags()
    {
        return this.flags;
    }

    public int[] GetColors()
    {
        return this.colors;
    }

    public int[] GetIndices()
    {
        return this.indices;
    }

    public int GetColor(int index)
    {
        return this.GetColors()[index];
    }
}
