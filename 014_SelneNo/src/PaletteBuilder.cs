/// <summary>
/// Builds a 256-entry lookup that maps each packed byte to the blue, green and red bytes of the
/// pixelsPerByte palette colors it encodes.
/// </summary>
internal sealed class PaletteBuilder : PaletteBuilderBase
{
    protected override byte[][] BuildPaletteTable(int[] palette)
    {
        byte[][] result = new byte[256][];
        int fillingFactor = bytesPerPixel * pixelsPerByte;
        for (int lineBit = 0; lineBit < 256; lineBit++)
        {
            result[lineBit] = new byte[fillingFactor];
            int pixelPosition = 0;
            for (int pixelBit = 0; pixelBit < pixelsPerByte; pixelBit++)
            {
                // Pixels are taken from the high bits first: with 2 bits per pixel, the first
                // pixel uses shift 6 and the fourth uses shift 0.
                int index = (lineBit >> (8 - ((pixelBit + 1) * bitsPerPixel))) & paletteMask;
                int value = palette[index];
                byte r = (byte)(value >> 16);
                byte g = (byte)(value >> 8);
                byte b = (byte)(value >> 0);
                result[lineBit][pixelPosition++] = b;
                result[lineBit][pixelPosition++] = g;
                result[lineBit][pixelPosition++] = r;
            }
        }

        return result;
    }
}
