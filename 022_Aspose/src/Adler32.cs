/*
 * Computes the Adler-32 checksum used by zlib, updating a running value with a range of bytes
 * taken from either a byte array or any IList<byte>. Both overloads run the same arithmetic and
 * differ only in how bytes are indexed. Callers chain calls by passing each result back in as
 * adler, starting from 1, so data can be checksummed in pieces.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal static class Adler32
{
    /// <summary>
    /// Splits adler into the byte sum (low 16 bits) and the sum of those sums (high 16 bits), adds
    /// count bytes from offset, and repacks them. A null buffer returns 1, the Adler-32 starting
    /// value, and a count of zero or less returns adler unchanged. Example: Update(1, {0x61}, 0, 1)
    /// gives low 1+97=98 and high 0+98=98, so the result is 0x00620062.
    /// </summary>
    public static uint Update(uint adler, byte[] buffer, int offset, int count)
    {
        if (buffer == null)
        {
            return 1;
        }

        uint low = adler & 65535;
        uint high = (adler >> 16) & 65535;
        while (count > 0)
        {
            // 5552 is the largest run of bytes for which high cannot overflow a uint before
            // reduction, so the modulo runs once per block instead of once per byte.
            int block = count < 5552 ? count : 5552;
            count -= block;
            // Handles sixteen bytes per pass, unrolled; the do-while below takes the 0 to 15 bytes
            // left in the block.
            for (; block >= 16; block -= 16)
            {
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
            }

            if (block != 0)
            {
                do
                {
                    low += buffer[offset++];
                    high += low;
                }
                while (--block != 0);
            }

            // 65521 is the largest prime below 65536; reducing here keeps both sums below it for
            // the next block.
            low %= 65521;
            high %= 65521;
        }

        return (high << 16) | low;
    }


    public static uint Update(uint adler, IList<byte> buffer, int offset, int count)
    {
        if (buffer == null)
        {
            return 1;
        }

        uint low = adler & 65535;
        uint high = (adler >> 16) & 65535;
        while (count > 0)
        {
            int block = count < 5552 ? count : 5552;
            count -= block;
            for (; block >= 16; block -= 16)
            {
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
                low += buffer[offset++];
                high += low;
            }

            if (block != 0)
            {
                do
                {
                    low += buffer[offset++];
                    high += low;
                }
                while (--block != 0);
            }

            low %= 65521;
            high %= 65521;
        }

        return (high << 16) | low;
    }
}
