/// <summary>
/// Converts three-byte pixels to little-endian 15-bit RGB. The first byte acts as luma and the
/// second and third as chroma offsets from 128, using 16.16 fixed-point tables built from the
/// 0.299/0.587/0.114 weights. Red is Y + 1.402·(third − 128). Green subtracts about 0.344·(second −
/// 128) and 0.714·(third − 128). Blue is Y + 1.772·(second − 128). Each result is clamped to
/// 0..255, rounded to 5 bits and packed with blue low, green at bit 5 and red at bit 10. Example:
/// 128,128,128 gives 16 per field, packed as 0x4210 and written as 0x10, 0x42.
/// </summary>
internal sealed class YCbCrRgb555Converter : ColorLookupBase
{
    private double kr;
    private double kg;
    private double kb;
    private int[] table;

    public YCbCrRgb555Converter()
    {
        kr = 0.299;
        kg = 0.587;
        kb = 0.114;

        BuildTable();
    }
    private void BuildTable()
    {
        double e = 2 - (2 * kr);
        double f = kb * (2 - 2 * kb) / kg;
        double g = kr * (2 - 2 * kr) / kg;
        double h = 2 - (2 * kb);

        table = new int[1792];
        for (int i = 0; i < 256; ++i)
        {
            table[i] = (65536 * i);
            table[i + 256] = (65536 * i);
            table[i + 512] = (65536 * i);
            table[i + 768] = ToFixed(e) * (i - 128);
            table[i + 1024] = -ToFixed(f) * (i - 128);
            table[i + 1280] = -ToFixed(g) * (i - 128);
            table[i + 1536] = ToFixed(h) * (i - 128);
        }
    }

    private static int ToFixed(double value)
    {
        int ret = (int)(value * 65536 + 0.5);

        return ret;
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int i = 0; i < height; i++)
        {
            int rowStart = (sourceOffset + i * RowStride);
            var target = i * destinationStride + destinationOffset;
            for (int j = 0; j < width; j++)
            {
                int index = j * 3 + rowStart;
                byte r = source[index++];
                byte g = source[index++];
                byte b1 = source[index];
                int ret0 = ((table[r]) + (table[b1 + 768])) >> 16;
                int ret1 = ((table[r + 256]) + (table[g + 1024]) + (table[b1 + 1280])) >> 16;
                int ret2 = ((table[r + 512]) + (table[g + 1536])) >> 16;
                if (ret0 < 0) ret0 = 0;
                else if (ret0 > 255) ret0 = 255;
                if (ret1 < 0) ret1 = 0;
                else if (ret1 > 255) ret1 = 255;
                if (ret2 < 0) ret2 = 0;
                else if (ret2 > 255) ret2 = 255;
                var packed = 31 & ((int)(ret2 / (255d / 31) + 0.5)) | ((31 & (int)(ret1 / (255d / 31) + 0.5))) << 5 | ((31 & (int)(ret0 / (255d / 31) + 0.5))) << 10;
                destination[target++] = (byte)packed;
                destination[target++] = (byte)((packed & 0xFF00) >> 8);
            }
        }
    }
}
