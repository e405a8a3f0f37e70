/// <summary>
/// Packs each three-byte source pixel into a 16-bit value with five bits per channel, written low
/// byte first. The first byte is added to table values indexed by the second and third bytes, and
/// each sum is clamped through the DitherTables table.
/// </summary>
internal sealed class YuvRgb555Converter : YuvToRgbConverter
{
    protected override void ConvertPixels(byte[] src, int srcOff, int srcRowStride, int w, int h, byte[] dst, int dstOff, int dstRowStride)
    {
        int ss; // source row start
        int sp; // row index
        int ds; // source pos
        int dp; // destination pos
        int dv; // destination pixel value

        int binDecode_ = DitherTables.GetClampOffset();
        byte[] lookup_ = DitherTables.GetClampTable();

        for (sp = 0; sp < h; sp++)
        {
            ss = srcOff + DestStride * sp;
            dp = sp * dstRowStride + dstOff;
            int r, g, b;

            for (int p = 0; p < w; p++)
            {
                ds = p * 3 + ss;
                r = src[ds++];
                g = src[ds++];
                b = src[ds++];

                int b0 = lookup_[binDecode_ + r + crToRed[b]];
                int gc = lookup_[binDecode_ + r + IntMath2.ShiftRight(cbToGreen[g] + crToGreen[b], 16)];
                int rp = lookup_[binDecode_ + r + cbToBlue[g]];

                // Each clamped value is divided by the constant, rounded by adding 0.5 and
                // truncating, and masked to five bits. The cbToBlue result fills bits 0-4, green
                // fills bits 5-9 and the crToRed result fills bits 10-14.
                dv = (int)(0x1f & (int)(0.5 + rp / 8.225806451612904))
                      | ((int)(0x1f & (int)(0.5 + gc / 8.225806451612904))) << 5
                      | ((int)(0x1f & (int)(0.5 + b0 / 8.225806451612904))) << 10;

                dst[dp++] = (byte)dv;
                dst[dp++] = (byte)((dv & 0xff00) >> 8);
            }
        }
    }
}
