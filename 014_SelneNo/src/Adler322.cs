/// <summary>
/// Computes an Adler-32 checksum over a span of bytes, continuing from a previous checksum value,
/// so a long input can be fed in pieces. The byte-array overload passes its array to the stream
/// overload as a TempFileStream2. The stream overload reads the span in 16-byte chunks from
/// absolute positions. It folds each byte into two running sums and reduces both modulo 65521 after
/// every block of at most NMax bytes. Example: starting from 1 with the single byte 0x61, s1 = 1 +
/// 97 = 98 and s2 = 98, giving 0x00620062.
/// </summary>
internal sealed class Adler322
{
    #region Constants

    #region Fields

    /// <summary>
    /// Adler-32 modulus, the largest prime below 65536; both sums are kept below it between blocks.
    /// </summary>
    private const int Base = 65521;

    // NMAX is the largest n such that 255n(n+1)/2 + (n+1)(BASE-1) <= 2^32-1
    private const int NMax = 5552;

    #endregion

    #endregion Constants

    internal static long Compute(long adler, byte[] buffer, int offset, int length)
    {
        return Compute(adler, new TempFileStream2(buffer), offset, length);
    }

    internal static long Compute(long adler, TempFileStream2 buffer, int offset, int length)
    {
        // A null stream returns 1, the Adler-32 starting value, without reading anything.
        if (buffer == null)
        {
            return 1L;
        }

        // The low 16 bits of the incoming checksum carry the byte sum s1 and the high 16 bits
        // carry s2, the sum of the s1 values.
        long s1 = adler & 0xffff;
        long s2 = (adler >> 16) & 0xffff;

        byte[] temp = new byte[16];

        while (length > 0)
        {
            // Blocks are capped at NMax bytes so the sums can be reduced only once per block
            // instead of after every byte.
            int n = length < NMax ? length : NMax;
            length -= n;
            while (n >= 16)
            {
                // Position is set before every read, so offset is an absolute stream position that
                // advances by the bytes consumed.
                buffer.Position = offset;
                buffer.Read(temp, 0, 16);
                offset += 16;
                int index = 0;

                // Sixteen unrolled steps: each byte is masked to 0..255, added to s1, and s2 then
                // gains the new s1.
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;
                s1 += temp[index++] & 0xFF;
                s2 += s1;

                n -= 16;
            }

            // Handles the 1 to 15 bytes left over after the 16-byte chunks of this block.
            if (n != 0)
            {
                buffer.Position = offset;
                buffer.Read(temp, 0, n);
                offset += n;
                for (int index = 0; index < n; index++)
                {
                    s1 += temp[index] & 0xFF;
                    s2 += s1;
                }
            }

            // Reducing both sums here keeps them within the range that NMax guarantees for the
            // next block.
            s1 %= Base;
            s2 %= Base;
        }

        // Recombines the sums, s2 in the high half and s1 in the low half, into the format the
        // method accepts back as its adler argument.
        return (s2 << 16) | s1;
    }
}
