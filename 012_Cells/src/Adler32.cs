/// <summary>
/// Computes an Adler-32 checksum incrementally: the running value is split into two 16-bit sums,
/// each byte is added to the first sum and the first sum to the second, and both are reduced modulo
/// 65521 after each block before being packed back as high and low halves.
/// </summary>
internal sealed class Adler32
{
    private static readonly uint Modulus = 65521u;
    /// <summary>
    /// 5552 is the largest block whose sums cannot overflow 32 bits before the modulo, so reduction
    /// runs once per block instead of once per byte.
    /// </summary>
    private static readonly int MaxBlock = 5552;
    public static uint UpdateChecksum(uint adler, byte[] buffer, int offset, int length)
    {
        // A null buffer returns 1, the Adler-32 start value, whatever adler was passed.
        if (buffer == null)
        {
            return 1u;
        }
        uint s1 = adler & 65535u;
        uint s2 = adler >> 16 & 65535u;
        while (length > 0)
        {
            int count = (length < MaxBlock) ? length : MaxBlock;
            length -= count;
            for (; count >= 16; count -= 16)
            {
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
                s1 += buffer[offset++];
                s2 += s1;
            }
            if (count != 0)
            {
                do
                {
                    s1 += buffer[offset++];
                    s2 += s1;
                }
                while (--count != 0);
            }
            s1 %= Modulus;
            s2 %= Modulus;
        }
        // Example: starting from 1 with the single byte 0x61 gives s1 = 98 and s2 = 98, so the
        // result is 0x00620062.
        return s2 << 16 | s1;
    }
}
