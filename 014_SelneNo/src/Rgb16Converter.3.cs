/// <summary>
/// Turns two-byte gray pixels into 16-bit 5-5-5 pixels, using only the first byte of each source
/// pair. That byte is divided by 255/31 and rounded to 0–31, placed in all three fields (bits 0–4,
/// 5–9 and 10–14) and written low byte first, so 255 gives 0x7FFF.
/// </summary>
internal sealed class Rgb16Converter : RowConverterBase
{
    protected override void ConvertRows(byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight,
        byte[] dstBytes, int dstOffset, int dstStride)
    {
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int srcPos, dstPos;
            int rstRow = srcOffset + this._srcStrideInBytes * rowIndex;
            dstPos = rowIndex * dstStride + dstOffset;
            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                srcPos = colIndex * 2 + rstRow;
                byte srcByte = srcBytes[srcPos];
                int k = (31 & (int)((double)srcByte / 8.225806451612904 + 0.5)) |
                    ((31 & (int)((double)srcByte / 8.225806451612904 + 0.5)) << 5) |
                    ((31 & (int)((double)srcByte / 8.225806451612904 + 0.5)) << 10);
                dstBytes[dstPos++] = (byte)k;
                dstBytes[dstPos++] = (byte)((k & 0xFF00) >> 8);
            }
        }
    }
}
