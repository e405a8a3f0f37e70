/// <summary>
/// Converts three source bytes per pixel (y, cb and cr) into four output bytes. Red, green and blue
/// come from the base class tables added to y and clamped through the PaletteLookup table, with
/// green using the summed tables shifted right by 16, followed by a constant 255. Source rows start
/// TargetStride bytes apart from srcOff.
/// </summary>
internal sealed class YuvToRgba32Converter : YCbCrConverterBase
{
    protected override void ConvertPixels(byte[] src, int srcOff, int srcRowStride, int w, int h, byte[] dst, int dstOff, int dstRowStride)
    {
        int dp; // destination pos
        int sp; // source pos
        int row;

        int clampOffset = PaletteLookup.GetClampOffset();
        byte[] clampTable = PaletteLookup.GetClampTable();

        for (row = 0; row < h; row++)
        {
            sp = srcOff + TargetStride * row;
            dp = dstOff + dstRowStride * row;

            for (int x = 0; x < w; x++)
            {
                byte y = src[sp++];
                byte cb = src[sp++];
                byte cr = src[sp++];

                dst[dp++] = clampTable[clampOffset + y + YCbCrConverterBase.crToRed[cr]];
                dst[dp++] = clampTable[clampOffset + y + IntMath2.ShiftRight(YCbCrConverterBase.cbToGreen[cb] + YCbCrConverterBase.crToGreen[cr], 16)];
                dst[dp++] = clampTable[clampOffset + y + YCbCrConverterBase.cbToBlue[cb]];
                dst[dp++] = 255;
            }
        }
    }
}
