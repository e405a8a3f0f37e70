/// <summary>
/// Updates an Adler-32 checksum with count bytes of a list, starting at offset. The previous value
/// is split into its two 16-bit sums, and bytes are added in blocks. Each sum is reduced modulo
/// 65521 after every block, and the two are packed back together.
/// </summary>
internal static class Adler32
{
    public static uint UpdateChecksum(uint adler, System.Collections.Generic.IList<byte> buffer, int offset, int count)
    {
        if (buffer == null)
        {
            // A null buffer yields 1, the Adler-32 starting value, whatever adler was passed in.
            return 1u;
        }
        uint low = adler & 65535u;
        uint high = adler >> 16 & 65535u;
        while (count > 0)
        {
            // 5552 is the largest block for which high cannot overflow a uint before the modulo
            // below, so the sums are reduced once per block rather than once per byte.
            int blockLength = count < 5552 ? count : 5552;
            count -= blockLength;
            for (; blockLength >= 16; blockLength -= 16)
            {
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
                low += (uint)buffer[offset++];
                high += low;
            }
            // The loop above takes sixteen bytes per pass, so zero to fifteen bytes of the block
            // are left for this loop.
            if (blockLength != 0)
            {
                int remaining;
                do
                {
                    low += (uint)buffer[offset++];
                    high += low;
                    remaining = --blockLength;
                }
                while (remaining != 0);
            }
            low %= 65521u;
            high %= 65521u;
        }
        // With adler 1 and the single byte 97, low and high both become 98, giving 0x00620062. A
        // count of zero or less returns adler unchanged.
        return high << 16 | low;
    }
}
