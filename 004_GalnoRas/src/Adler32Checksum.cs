/// <summary>
/// Updates an Adler-32 checksum: the low 16 bits of adler hold the running byte sum and the high 16
/// bits hold the sum of those sums. Both sums are reduced modulo 65521 after each block of at most
/// 5552 bytes, then packed back as high &lt;&lt; 16 | low.
/// </summary>
[LabelAttribute2("Using java zip instead.")]
internal sealed class Adler32Checksum
{
    private static int modulus = 65521;

    private static int maxBlock = 5552;

    internal static long ComputeAdler32(long adler, byte[] buffer, int offset, int length)
    {
        if (buffer == null) {
            // A null buffer returns 1, the starting value, and ignores the incoming adler.
            return 1L;
        }

        long sum1 = adler & 0xFFFF;
        long sum2 = (adler >> 16) & 0xFFFF;
        int remaining = length;
        while (remaining > 0) {
            int count = remaining < maxBlock ? remaining : maxBlock;
            remaining -= count;
            for (; count >= 16; count -= 16) {
                for (int i = 0; i < 16; i++) {
                    sum1 += buffer[offset++] & 0xFF;
                    sum2 += sum1;
                }
            }

            while (count > 0) {
                sum1 += buffer[offset++] & 0xFF;
                sum2 += sum1;
                count--;
            }

            sum1 %= modulus;
            sum2 %= modulus;
        }

        return (sum2 << 16) | sum1;
    }
}
