/// <summary>
/// Base for converters that precompute 16.16 fixed-point products for RGB to YCbCr conversion. The
/// table holds eight blocks of 256 entries, each entry a coefficient times a component value, so
/// per-pixel work becomes lookups, additions and a 16-bit shift.
/// </summary>
internal abstract class YCbCrTables : PixelConverter4
{
    protected int[] lookupTable;

    protected YCbCrTables()
    {
    }

    protected override void InitializeTables()
    {
        this.lookupTable = new int[2048];
        for (int i = 0; i <= 255; i++)
        {
            this.lookupTable[i] = ToFixed(0.299) * i;
            this.lookupTable[i + 256] = ToFixed(0.587) * i;
            // The 32768 here is 0.5 in 16.16, added once so that the sum of the three Y terms
            // rounds when shifted right by 16.
            this.lookupTable[i + 512] = ToFixed(0.114) * i + 32768;
            this.lookupTable[i + 768] = -ToFixed(0.16874) * i;
            this.lookupTable[i + 1024] = -ToFixed(0.33126) * i;
            // 8388608 is 128 << 16, the chroma offset, and the extra 32767 rounds just below half.
            // For 255, the sum is 16744448 + 32767 = 16777215, which shifts to 255 rather than
            // 256.
            this.lookupTable[i + 1280] = ToFixed(0.5) * i + 8388608 + 32768 - 1;
            this.lookupTable[i + 1536] = -ToFixed(0.41869) * i;
            this.lookupTable[i + 1792] = -ToFixed(0.08131) * i;
        }
    }

    private static int ToFixed(double value)
    {
        // Rounds to the nearest 16.16 value; for example, 0.299 * 65536 = 19595.264, which becomes
        // 19595.
        return (int)(value * 65536d + 0.5);
    }
}
