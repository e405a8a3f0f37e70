/*
 * Reads a PNG palette chunk body. It checks that the length is a multiple of three, reads that
 * many bytes, and packs each red, green, blue triple into an opaque ARGB integer for a colour
 * palette.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class PalettePngChunk : PngChunkReader
{
    [System.Runtime.CompilerServices.SpecialName]
    public override ChunkType GetChunkType()
    {
        return ChunkType.PLTE;
    }

    protected override SerializableBlock LoadImageBody(PngStream stream, int length)
    {
        // A zero length passes this check and yields an empty palette.
        if (length % 3 != 0)
        {
            throw new ImageLoadException(StringDecoder.DecodeString(312968980));
        }

        var colors = new int[length / 3];
        var buffer = new byte[length];
        // A short read throws rather than leaving the tail of the palette black.
        if (stream.Read(buffer, 0, buffer.Length) < length)
        {
            throw new PngImageException(StringDecoder.DecodeString(312969013));
        }

        var index = 0;
        for (var i = 0; i < length; i += 3)
        {
            // Example: bytes 10, 20, 30 give 0xFF0A141E.
            var color = -16777216 | (buffer[i] << 16) | buffer[i + 1] << 8 | buffer[i + 2];
            colors[index] = color;
            index++;
        }

        return new PaletteRecordWriter(new ColorPalette(colors));
    }
}
