/*
 * Serializes a palette into a chunk body: a fixed 4-byte big-endian tag followed by one red, green
 * and blue byte triple per entry.
 */
using ZenviNor;

internal sealed class PaletteChunk : Chunk
{
    private IColorPalette palette;

    public PaletteChunk(IColorPalette a)
    {
        palette = a;
    }

    public IColorPalette GetPalette()
    {
        return palette;
    }

    public void SetPalette(IColorPalette a)
    {
        palette = a;
    }

    protected override byte[] GetBytes()
    {
        // Alpha is dropped, leaving three bytes per entry: 256 entries give 4 + 768 = 772 bytes.
        byte[] array = new byte[4 + palette.EntriesCount * 3];
        BigEndianConverter.WriteUInt32BigEndian(1347179589u, array, 0);
        int offset = 4;
        for (int index = 0; index < palette.EntriesCount; index++)
        {
            int argb = palette.Argb32Entries[index];
            byte b = (byte)(argb >> 16);
            byte b2 = (byte)(argb >> 8);
            byte b3 = (byte)argb;
            array[offset++] = b;
            array[offset++] = b2;
            array[offset++] = b3;
        }
        return array;
    }
}
