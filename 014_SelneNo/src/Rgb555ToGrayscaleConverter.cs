/// <summary>
/// Turns rows of little-endian 16-bit RGB 5-5-5 pixels into one grey byte per pixel. Source rows
/// are amwt bytes apart, and output rows step by the last argument.
/// </summary>
internal sealed class Rgb555ToGrayscaleConverter : PixelConverterBase
{
    protected override void ToGrayscaleRows(
        byte[] data,
        int rowIdx,
        int imageLeft,
        int imageWidth,
        int imageHeight,
        byte[] output,
        int outputRowIdx,
        int packedValuesPerByte)
    {
        int y = 0;
        while (y < imageHeight)
        {
            int dataRowIdx = rowIdx + amwt * y;
            int outXIdx = y*packedValuesPerByte + outputRowIdx;
            int x = 0;
            int x2 = 0; //pixel counter
            while (x2 < imageWidth)
            {
                ushort ff = (ushort)((data[dataRowIdx + x]) | (((data[dataRowIdx + x + 1]) << 8)));
                // Each 5-bit channel is scaled back by 255/31 and rounded. For example, 31 becomes
                // 255 and 16 becomes 132.
                byte r = (byte)(8.225806451612904 * ((ff & 0x7C00) >> 10) + 0.5);
                byte g = (byte)(8.225806451612904 * ((ff & 0x03E0) >> 5) + 0.5);
                byte b = (byte)(8.225806451612904 * (ff & 0x001F) + 0.5);
                // These are Rec. 709 luma weights. They sum to 1, so the truncated result stays
                // within 0..255.
                output[outXIdx++] = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b);
                x += 2;
                x2++;
            }
            y++;
        }
    }
}
