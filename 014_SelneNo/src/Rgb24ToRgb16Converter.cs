/// <summary>
/// Packs three-byte pixels into little-endian 16-bit pixels. The first, second and third source
/// bytes go to bits 0–4, 5–9 and 10–14, each divided by 255/31 and rounded. So 128 becomes 16 and
/// 255 becomes 31, and bit 15 stays zero.
/// </summary>
internal sealed class Rgb24ToRgb16Converter : RowConverterBase
{
    protected override void ConvertRows(byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset, int dstStride)
    {
        int srcRow, dstRow;
        int colIndex;
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            srcRow = srcOffset + rowIndex * this._srcStrideInBytes;
            dstRow = rowIndex * dstStride + dstOffset;

            for (colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                int srcPos = colIndex * 3 + srcRow;
                byte first = srcBytes[srcPos];
                byte second = srcBytes[srcPos + 1];
                byte third = srcBytes[srcPos + 2];
                int dstValue = (31 & (int)(first / 8.225806451612904 + 0.5)) |
                    ((31 & (int)(second / 8.225806451612904 + 0.5)) << 5) |
                    ((31 & (int)(third / 8.225806451612904 + 0.5)) << 10);
                dstBytes[dstRow++] = (byte)dstValue;
                dstBytes[dstRow++] = (byte)((dstValue & 0xFF00) >> 8);
            }
        }
    }
}
