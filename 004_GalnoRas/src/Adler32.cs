/// <summary>
/// Adler-32 over a byte range. The result carries s2 in the high 16 bits and s1 in the low 16 bits.
/// </summary>
internal sealed class Adler32
{
    /// <summary>
    /// The largest block length after which the sums can be reduced modulo 65521 without exceeding
    /// 32 bits.
    /// </summary>
    private const int nmax = 5552;
    private const long mod = 65521L;

    /// <summary>
    /// Calculate checksum of input buffer.
    /// </summary>
    /// <param name="seed">Initial checksum value.</param>
    /// <param name="bytes">Input buffer.</param>
    /// <param name="index">Index in input buffer where caltulation should be started.</param>
    /// <param name="count">Number of bytes to calculate checksum of.</param>
    /// <returns></returns>
    internal long Update(long seed, byte[] bytes, int index, int count)
    {
        if (bytes == null)
        {
            // A null buffer returns 1, the Adler-32 start value, and ignores the seed.
            return 1;
        }
        
        // Pass 1 to start fresh: s1 = 1, s2 = 0. A count of zero returns just the low 32 bits of
        // the seed.
        long s1 = seed & 65535, s2 = (seed >> 16) & 65535;

        // process each byte of data
        while (count > 0)
        {
            // for diminished effects of "delayed modulo" operation
            var ceil = count < nmax ? count : nmax;
            count -= ceil;

            for (; ceil >= 16; ceil = ceil - 16)
            {
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
                s1 += (bytes[index++] & 255); s2 += s1;
            }
            
            if (ceil != 0)
            {
                do
                {
                    s1 += (bytes[index++] & 255); s2 += s1;
                }
                while (--ceil != 0);
            }
            
            s1 %= mod;
            s2 %= mod;
        }

        // Example: the single byte 97 from seed 1 gives s1 = 98, s2 = 98, result 0x00620062.
        return ((s2 << 16) | s1);
    }
}
