/// <summary>
/// Computes the standard Adler-32 checksum over a byte range, continuing from a previous checksum
/// value. The low 16 bits of adler hold s1, the running byte sum, and the high 16 bits hold s2, the
/// sum of every intermediate s1. Both sums are reduced modulo 65521 after each block of at most
/// 5552 bytes, as the standard algorithm does.
/// </summary>
internal sealed class Adler32
{
    private static int Base = 65521;
    private static int MaxBlock = 5552;

    internal static long UpdateChecksum(long adler, byte[] buf, int index, int len)
    {
        // A null buffer yields 1, the Adler-32 starting value, and the incoming adler value is
        // ignored.
        if (buf == null)
            return 1L;
        long s1 = adler & 65535L;
        long s2 = (adler >> 16) & 65535L;
        while (len > 0)
        {
            // Takes at most MaxBlock bytes before the modulo reduction at the end of the loop
            // body.
            int count = len < MaxBlock ? len : MaxBlock;
            len -= count;
            // Unrolled loop for 16 bytes per pass; the do-while below handles the remaining 0 to
            // 15 bytes.
            for (; count >= 16; count -= 16)
            {
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
                s1 += buf[index++] & 255;
                s2 += s1;
            }
            if (count != 0)
            {
                do
                {
                    s1 += buf[index++] & 255;
                    s2 += s1;
                } while (--count != 0);
            }
            s1 %= Base;
            s2 %= Base;
        }
        // Packs s2 into the high half and s1 into the low half; for example, starting from 1 with
        // the single byte 97, s1 = 98 and s2 = 98, giving 98 << 16 | 98.
        return s2 << 16 | s1;
    }
}
