/// <summary>
/// Converts three-byte R, G, B pixels to Y, Cb, Cr through fixed-point table lookups, so Initialize
/// must run before ConvertRows. The table holds eight 256-entry blocks of coefficient times value,
/// scaled by 65536, and each output is three lookups summed and shifted right by 16. The Y blue
/// block adds 32768 for rounding. Block 1280 adds 128 × 65536 + 32767 and serves both Cb (blue) and
/// Cr (red). For white, Y is (19595 + 38470 + 7471) × 255 + 32768, which shifts to 255.
/// </summary>
internal sealed class RgbToYCbCrConverter : RowConverterBase
{
    private int[] _componentTable;

    protected override void Initialize()
    {
        this._componentTable = new int[2048];
        for (int i = 0; i <= 255; i++)
        {
            this._componentTable[i] = ToFixedPoint(0.299) * i;
            this._componentTable[i + 256] = ToFixedPoint(0.587) * i;
            this._componentTable[i + 512] = ToFixedPoint(0.114) * i + 32768;
            this._componentTable[i + 768] = -ToFixedPoint(0.16874) * i;
            this._componentTable[i + 1024] = -ToFixedPoint(0.33126) * i;
            this._componentTable[i + 1280] = ToFixedPoint(0.5) * i + 8388608 + 32768 - 1;
            this._componentTable[i + 1536] = -ToFixedPoint(0.41869) * i;
            this._componentTable[i + 1792] = -ToFixedPoint(0.08131) * i;
        }
    }

    protected override void ConvertRows(
        byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset,
        int dstStride)
    {
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int rstRow = srcOffset + this._srcStrideInBytes * rowIndex;
            int dstRow = rowIndex * dstStride + dstOffset;
            int localSrcChannel = rstRow;
            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                byte r = srcBytes[localSrcChannel++];
                byte g = srcBytes[localSrcChannel++];
                byte b = srcBytes[localSrcChannel++];

                dstBytes[dstRow++] = (byte)((this._componentTable[r] + this._componentTable[g + 256] + this._componentTable[b + 512]) >> 16);
                dstBytes[dstRow++] = (byte)((this._componentTable[r + 768] + this._componentTable[g + 1024] + this._componentTable[b + 1280]) >> 16);
                dstBytes[dstRow++] = (byte)((this._componentTable[r + 1280] + this._componentTable[g + 1536] + this._componentTable[b + 1792]) >> 16);
            }
        }
    }

    private static int ToFixedPoint(double value)
    {
        return (int)(value * 65536d + 0.5);
    }
}
