/// <summary>
/// Represents TIFF image GIF RGB-palette exporter and for files there pixels argb array passed as parameter exporter.
/// </summary>
internal sealed class GrayToRgb555Converter : PixelRowConverter3
{
    /// <summary>
    /// Takes the first byte of each 2-byte source pixel and scales it to 5 bits with rounding. That
    /// value is repeated in all three 5-bit fields of a 15-bit word, and the word is written low
    /// byte first.
    /// </summary>
    protected override void ConvertGrayToRgb555(byte[] sourceArgbs, int sourceIndex, int sourceStride, int pixelsPerLine, int linesPerBlock, byte[] destinationArgbs, int destinationIndex, int destinationStride)
    {
        int destinationOffset;
        for (int y = 0; y < linesPerBlock; y++)
        {
            int sourceOffset = sourceIndex + TargetStride * y;
            destinationOffset = y * destinationStride + destinationIndex;
            for (int x = 0; x < pixelsPerLine; x++)
            {
                int index = x * 2 + sourceOffset;
                var gray = sourceArgbs[index];
                // Gray 255 gives 31 and the word 0x7FFF, written 0xFF, 0x7F; gray 128 gives 16 and
                // 0x4210, written 0x10, 0x42. The top bit stays 0.
                var s = (ushort)(((((int)(gray / 8.225806451612904 + 0.5)) & 0x1F) |
                              ((((int)(gray / 8.225806451612904 + 0.5)) & 0x1F) << 5) |
                              ((((int)(gray / 8.225806451612904 + 0.5)) & 0x1F) << 10)));
                destinationArgbs[destinationOffset++] = (byte)s;
                destinationArgbs[destinationOffset++] = (byte)((s & 0xFF00) >> 8);
            }
        }
    }
}
