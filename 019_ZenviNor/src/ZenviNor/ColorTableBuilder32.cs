/*
 * Builds a 256-row table that maps every possible packed source byte to four output bytes for each
 * pixel it holds, looked up in a 32-bit palette.
 */
#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// RGBA32 4bit palette color
    /// </summary>
    internal sealed class ColorTableBuilder32 : IndexedBitmapDecoder
    {
        protected override byte[][] BuildPalette(int[] palette)
        {
            int paletteIndex;
            int channel;
            byte[][] result = new byte[256][];

            int rowLength = BytesPerRow * PixelsPerByte;

            for (paletteIndex = 0; paletteIndex < 256; paletteIndex++)
            {
                result[paletteIndex] = new byte[rowLength];

                int index = 0;
                for (channel = 0; channel < PixelsPerByte; channel++)
                {
                    // Extracts pixel fields from the high bits first. For example, at 4 bits per
                    // pixel, byte 0xA5 yields index 10 and then index 5, each masked with
                    // PixelMask.
                    int data = palette[(paletteIndex >> (8 - ((channel + 1) * DestBitsPerPixel))) & PixelMask];

                    // The written order is bits 16-23, 8-15, 0-7, then 24-31, so the palette value
                    // 0x80112233 produces bytes 11, 22, 33, 80 (hex).
                    byte a = (byte)(data >> 24);
                    byte b = (byte)(data >> 16);
                    byte g = (byte)(data >> 8);
                    byte r = (byte)data;

                    // convert from ARGB to RGBA
                    result[paletteIndex][index++] = b; // R
                    result[paletteIndex][index++] = g; // G
                    result[paletteIndex][index++] = r; // B
                    result[paletteIndex][index++] = a; // A
                }
            }

            return result;
        }
    }
}
