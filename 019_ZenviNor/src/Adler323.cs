/// <summary>
/// Updates an Adler-32 checksum from a byte range. The caller passes the previous checksum (1 to
/// start fresh) and gets back the new one. The two running sums are unpacked from the low and high
/// 16 bits and packed back the same way.
/// </summary>
internal static class Adler323
{
    /// <summary>
    /// 5552 is the longest run of bytes whose sums cannot overflow a uint before they are reduced
    /// modulo BASE.
    /// </summary>
    private const int ADLER32_NMAX = 5552;
    private const uint BASE = 65521;

    public static uint UpdateAdler32(uint checksum, byte[] buf, int off, int len)
    {
        // A null buffer yields 1, the initial Adler-32 value, and discards the incoming checksum.
        if (buf == null)
        {
            return 1;
        }
        uint s1 = checksum & 0xFFFF;
        uint s2 = (checksum >> 16) & 0xFFFF;
        while (len > 0)
        {
            int n = len < ADLER32_NMAX ? len : ADLER32_NMAX;
            len -= n;
            // The loop is unrolled by 16 bytes; the do-while below handles the remaining n mod 16
            // bytes.
            for (; n >= 16; n -= 16)
            {
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
                s1 += buf[off++]; s2 += s1;
            }
            if (n != 0)
            {
                do
                {
                    s1 += buf[off++]; s2 += s1;
                } while (--n != 0);
            }
            s1 %= BASE;
            s2 %= BASE;
        }
        return (s2 << 16) + s1;
    }
}
