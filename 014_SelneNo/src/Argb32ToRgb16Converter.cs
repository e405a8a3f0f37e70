/// <summary>
/// Turns one source byte per pixel into a 16-bit value with the same 5-bit level in all three
/// fields, stored low byte first. Source bytes are read two apart. For example, 255 scales to 31
/// (255 / 8.2258 + 0.5 = 31.5), giving 0x7FFF, written as FF 7F.
/// </summary>
internal sealed class Argb32ToRgb16Converter : RowConverterBase
{
    protected override void ConvertPixelRows(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        for (int y = 0; y < blockHeight; y++)
        {
            int l;
            int indexValue = y * stride + offset;
            int indexBytes = xStart + this.bjjh * y;

            for (int x = 0; x < width; x++)
            {
                byte index = bytes[indexBytes + x * 2];
                l = (31 & ((int)(index/ 8.225806451612904d + 0.5))) | ((31 & ((int)(index/ 8.225806451612904d + 0.5))) << 5) | ((31 & ((int)(index/ 8.225806451612904d + 0.5))) << 10);

                values[indexValue++] = (byte)(l);
                values[indexValue++] = (byte)((l & 0xFF00) >> 8);
            }
        }
    }
}
