/// <summary>
/// Repacks 4-byte source pixels into 3-byte destination pixels. The first three bytes are reversed,
/// so B,G,R becomes R,G,B, and the fourth byte is dropped.
/// </summary>
internal sealed class BgrToRgbRowConverter : PixelConverterBase
{
    protected override void ConvertRow(byte[] srcBuffer, int srcStrideOffset, int srcStride, int width, int height, byte[] dstUpdateData, int dstStrideOffset, int dstStride)
    {
        for (int y = 0; y < height; y++)
        {
            // Source rows advance by rowStride and destination rows by dstStride. With width 2,
            // each row reads 8 bytes and writes 6.
            int srcOffset = srcStrideOffset + rowStride * y;
            int dstOffset = y * dstStride + dstStrideOffset;
            for (int x = 0; x < width; x++)
            {
                byte blue_p = srcBuffer[srcOffset++];
                byte green_p = srcBuffer[srcOffset++];
                byte red_p = srcBuffer[srcOffset++];

                // Skip the fourth byte
                srcOffset++;

                dstUpdateData[dstOffset++] = red_p;
                dstUpdateData[dstOffset++] = green_p;
                dstUpdateData[dstOffset++] = blue_p;
            }
        }
    }
}
