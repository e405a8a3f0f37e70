/// <summary>
/// Converts little-endian 16-bit pixels into one gray byte each. Bits 10–14, 5–9 and 0–4 are read
/// as red, green and blue and scaled back to 0–255 by multiplying by 255/31 with rounding. They are
/// then weighted by Rec. 709 coefficients and truncated; bit 15 is ignored, and 0x7FFF gives 255.
/// </summary>
internal sealed class Rgb16ToGrayConverter : RowConverterBase
{
    protected override void ConvertRows(byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight,
        byte[] dstBytes, int dstOffset, int dstStride)
    {
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int localSrcChannel;
            int rstRow = srcOffset + this._srcStrideInBytes * rowIndex;
            int dstPos = rowIndex * dstStride + dstOffset;
            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                localSrcChannel = colIndex * 2 + rstRow;
                int k = srcBytes[localSrcChannel] | (srcBytes[localSrcChannel + 1] << 8);

                byte red = (byte)(8.225806451612904 * ((k & 0x7c00) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * ((k & 0x03e0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (k & 0x001f) + 0.5);

                dstBytes[dstPos++] = (byte)((0.2126d * red) + (0.7152d * green) + (0.0722d * blue));
            }
        }
    }
}
