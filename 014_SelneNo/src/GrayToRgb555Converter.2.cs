/// <summary>
/// Turns 8-bit gray into 15-bit pixels. The gray is scaled to 0–31 by dividing by 255/31 and
/// rounding, then copied into bits 0–4, 5–9 and 10–14 and written low byte first. The source is
/// read at every second byte, from row starts ackr bytes apart. Gray 255 gives 31, pixel 0x7FFF,
/// bytes FF 7F.
/// </summary>
internal sealed class GrayToRgb555Converter : PixelRowConverterBase
{
    protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceCount, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceRow = sourceOffset + this.ackr * row;
            int target = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                int index = x * 2 + sourceRow;
                byte gray = source[index];
                int pixel = (31 & (int)((double)gray / 8.225806451612904 + 0.5)) | (31 & (int)((double)gray / 8.225806451612904 + 0.5)) << 5 | (31 & (int)((double)gray / 8.225806451612904 + 0.5)) << 10;
                destination[target++] = (byte)pixel;
                destination[target++] = (byte)((pixel & 65280) >> 8);
            }
        }
    }
}
