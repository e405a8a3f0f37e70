/*
 * Reads a PNG PLTE chunk into a palette of opaque ARGB colours, three bytes per entry.
 */
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;

/// <internal/>
internal sealed class PaletteChunkReader : PngChunkReader
{
    public override PngChunkType ReadChunkType()
    {
        return PngChunkType.PLTE;
    }
    protected override Chunk ReadChunkData(BigEndianStream stream, int length)
    {
        // A length that is not a multiple of 3 cannot hold whole entries.
        if (length % 3 != 0)
        {
            throw new ImageLoadException(ResourceStrings2.GetString(-923676240));
        }

        var numEntries = length / 3;
        var palette = new int[numEntries];
        var temp = new byte[length];

        // A single Read that returns fewer bytes than the chunk length is treated as an error.
        if (stream.Read(temp, 0, temp.Length) < length)
        {
            throw new PngImageException(ResourceStrings2.GetString(-923676257));
        }

        int c = 0;
        for (int i = 0; i < length; i += 3)
        {
            // Bytes 10, 20, 30 give 0xFF0A141E, and alpha is always forced to 255.
            var clrValue = unchecked((int)0xff000000 | (temp[i] << 16) | (temp[i + 1] << 8) | temp[i + 2]);

            palette[c] = clrValue;
            c++;
        }

        return new PaletteChunk(new ZenviNor.ColorPalette(palette));
    }
}
