/// <summary>
/// Builds one row per possible source byte. Each row holds bdti indices of amww bits, taken from
/// the high end, with every index looked up in colors and stored as a little-endian 16-bit RGB
/// 5-5-5 value.
/// </summary>
internal sealed class Rgb555PaletteBuilder : PaletteBuilderBase
{
    protected override byte[][] ComputePalettes(int[] colors)
    {
        byte[][] conversionTable = new byte[1 << 8][];
        int i;
        for (i = 0; i < (1 << 8); i++)
        {
            conversionTable[i] = new byte[bdtg * bdti];
            int tableOffset = 0;
            int j = 0;
            while (j < bdti)
            {
                int k = (i >> (8 - (j + 1) * amww)) & bdtj;
                int color = colors[k];
                var r = ((color >> 0x10) & 0xFF);
                var g = ((color >> 8) & 0xFF);
                var b = ((color >> 0) & 0xFF);
                // Dividing by 255/31 and rounding scales each channel to 0..31. For example, 255
                // becomes 31 and 128 becomes 16. Blue fills bits 0-4, green 5-9 and red 10-14.
                ushort m = (ushort)(31 & (int)((double)b / 8.225806451612904 + 0.5) | ((31 & (int)((double)g / 8.225806451612904 + 0.5)) << 5) | ((31 & (int)((double)r / 8.225806451612904 + 0.5)) << 10));
                conversionTable[i][tableOffset++] = (byte)(m);
                conversionTable[i][tableOffset++] = (byte)((m & 0xFF00) >> 8);
                j++;
            }
        }

        return conversionTable;
    }
}
