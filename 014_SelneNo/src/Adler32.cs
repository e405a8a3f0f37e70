/// <summary>
/// Computes an Adler-32 checksum incrementally: the running value splits into a low byte sum and a
/// high sum of those sums, bytes come from a ByteBuffer2 read at explicit offsets, both sums are
/// reduced modulo 65521 after each chunk of at most 5552 bytes, and the result is packed as high
/// &lt;&lt; 16 | low. Callers chain calls by passing the previous return value as adler.
/// </summary>
internal sealed class Adler32
{
    /// <summary>
    /// Largest prime below 65536, the Adler-32 modulus.
    /// </summary>
    private static int Modulus = 65521;
    /// <summary>
    /// Bytes summed between reductions; the standard Adler-32 bound that keeps both sums within 32
    /// bits before the modulo.
    /// </summary>
    private static int MaxBlockSize = 5552;
    internal static long UpdateChecksum(long adler, byte[] data, int offset, int length)
    {
        return UpdateChecksum(adler, new ByteBuffer2(data), offset, length);
    }

    internal static long UpdateChecksum(long adler, ByteBuffer2 buffer, int offset, int length)
    {
        // A null buffer returns 1, the Adler-32 starting value, ignoring adler.
        if (buffer == null)
            return 1;
        long low = adler & 65535;
        long high = adler >> 16 & 65535;
        int index;
        byte[] block = new byte[16];
        while (length > 0)
        {
            // Example: length 6000 runs a 5552-byte chunk, then 448 bytes, reducing after each.
            int count = length < MaxBlockSize ? length : MaxBlockSize;
            length -= count;
            for (; count >= 16; count -= 16)
            {
                // Position is reset before every read because offset, not the buffer's own cursor,
                // tracks progress.
                buffer.Position = offset;
                buffer.Read(block, 0, 16);
                offset += 16;
                index = 0;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
                low = low + (block[index++] & 255);
                high = high + low;
            }

            if (count != 0)
            {
                buffer.Position = offset;
                buffer.Read(block, 0, count);
                offset += count;
                index = 0;
                while (index < count)
                {
                    low = low + (block[index] & 255);
                    high = high + low;
                    ++index;
                }
            }

            low %= Modulus;
            high %= Modulus;
        }

        // Example: adler 1 and the single byte 97 give low 98 and high 98, so 98 << 16 | 98 =
        // 6422626; zero length just repacks the input's two halves.
        return high << 16 | low;
    }
}
