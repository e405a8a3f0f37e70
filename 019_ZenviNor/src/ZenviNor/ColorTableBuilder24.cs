/*
 * Builds a 256-row table that maps every possible packed source byte to the 3-byte colours of all
 * the pixels it holds, looked up in an integer palette.
 */
#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// RGB24 4bit palette color
    /// </summary>
    internal sealed class ColorTableBuilder24 : IndexedBitmapDecoder
    {
        protected override byte[][] BuildPalette(int[] palette)
        {
            int paletteIndex;
            int channel;
            byte[][] result = new byte[256][];

            // Each row is BytesPerRow times PixelsPerByte long, and the loop fills three bytes per
            // pixel from the front.
            int rowLength = BytesPerRow * PixelsPerByte;

            for (paletteIndex = 0; paletteIndex < 256; paletteIndex++)
            {
                result[paletteIndex] = new byte[rowLength];

                int index = 0;
                for (channel = 0; channel < PixelsPerByte; channel++)
                {
                    // Pixel fields are taken from the high bits first. With 4 bits per pixel and
                    // PixelMask 15, byte 0xA5 gives palette index 10 for channel 0 (shift 4) and 5
                    // for channel 1 (shift 0).
                    int data = palette[paletteIndex >> (8 - ((channel + 1) * DestBitsPerPixel)) & PixelMask];
                    
                    // The bytes at bits 16-23, 8-15 and 0-7 are written in that order, and the top
                    // byte is dropped.
                    byte rValue = (byte)(data >> 16);
                    byte gValue = (byte)(data >> 8);
                    byte bValue = (byte)data;

                    // convert from ARGB to RGB
                    result[paletteIndex][index++] = rValue; // R
                    result[paletteIndex][index++] = gValue; // G
                    result[paletteIndex][index++] = bValue; // B
                }
             }

            return result;
        }
    }
}
