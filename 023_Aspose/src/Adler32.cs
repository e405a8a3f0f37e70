/// <summary>
/// Continues an Adler-32 checksum over t bytes of v starting at index c, and returns the updated
/// value.
/// </summary>
internal static class Adler32
{
    private const uint Modulus = 65521u;
    private const int MaxBlock = 5552;

    public static uint Update(uint d, System.Collections.Generic.IList<byte> v, int c, int t)
    {
        if (v == null)
        {
            // A null list returns 1, the Adler-32 starting value, and ignores d.
            return 1u;
        }
        uint low = d & 0xFFFFu;
        uint high = d >> 16 & 0xFFFFu;
        while (t > 0)
        {
            // The modulo runs after at most 5552 bytes, which keeps high from overflowing a uint
            // before it is reduced.
            int block = t < MaxBlock ? t : MaxBlock;
            t -= block;
            for (; block > 0; block--)
            {
                low += v[c++];
                high += low;
            }
            low %= Modulus;
            high %= Modulus;
        }
        return high << 16 | low;
    }
}
