/// <summary>
/// Computes an Adler-32 checksum update over a byte range, continuing from a previous checksum
/// value. UpdateChecksum splits that value into its two 16-bit sums and adds bytes in chunks of at
/// most NMAX, sixteen at a time in the inner loop. After each chunk it reduces both sums modulo
/// BASE, so the long accumulators stay bounded.
/// </summary>
internal sealed class Adler322
{
    // largest prime smaller than 65536
    private const uint BASE = 65521;

    // NMAX is the largest n such that 255n(n+1)/2 + (n+1)(BASE-1) <= 2^32-1
    private const int NMAX = 5552;

    public Adler322()
    {
    }

    internal long UpdateChecksum(long adler, byte[] buf, int off, int len)
    {
        if (buf == null)
        {
            // A null buffer yields 1, the Adler-32 starting value, whatever checksum was passed
            // in.
            return 1L;
        }

        long s1 = adler & 0xffff;
        long s2 = (adler >> 16) & 0xffff;

        while (len > 0)
        {
            int k = len < NMAX ? len : NMAX;
            len -= k;
            while (k >= 16)
            {
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                s1 += buf[off++] & 0xff; s2 += s1;
                k -= 16;
            }
            if (k != 0)
            {
                do
                {
                    s1 += buf[off++] & 0xff; s2 += s1;
                }
                while (--k != 0);
            }
            s1 %= BASE;
            s2 %= BASE;
        }
        // Example: starting from 1 and adding one byte of 97 gives s1 = 98 and s2 = 98, so the
        // result is (98 << 16) | 98.
        return (s2 << 16) | s1;
    }
}
