/*
 * Encrypts a byte range in place using 32-bit word arithmetic and the 0x9E3779B9 constant. The
 * public Encrypt packs the range and the key into little-endian words, the private Encrypt mixes
 * the words over several rounds, and the result is unpacked over the same bytes.
 */
using System;

internal static class XxteaCipher
{   
    /// <summary>
    /// Callers pass e in 0..3 and p &amp; 3 is in 0..3 too, so the XOR always picks one of the four
    /// key words.
    /// </summary>
    private static uint Mx(uint sum, uint y, uint z, int p, uint e, uint[] k)
    {
        return ((z >> 5 ^ y << 2) + (y >> 3 ^ z << 4)) ^ ((sum ^ y) + (k[p & 3 ^ (int)e] ^ z));
    }
    /// <summary>
    /// Requires textLen to be a multiple of 4 and at least 8, so two or more words, and the range
    /// must fit the array; an empty array returns untouched.
    /// </summary>
    public static void Encrypt(byte[] text, int textOffset, int textLen, byte[] key)
    {
        if (text.Length == 0 || text.Length == 0)
        {
            return;
        }
        if (textOffset + textLen > text.Length || textLen % 4 != 0 || textLen < 8)
        {
            throw new ArgumentException("textLen");
        }

        if (key == null || key.Length > 16)
        {
            throw new ArgumentNullException("key");
        }

        uint[] v = new uint[textLen / 4];
        UnsafeToUInt32Array(text, textOffset, textLen, v, 0);
        uint[] k = new uint[4];
        // Key bytes fill k from the start: a 10-byte key fills k[0] and k[1], its last two bytes
        // are dropped, and k[2] and k[3] stay zero.
        UnsafeToUInt32Array(key, 0, key.Length, k, 0);

        Encrypt(v, k);

        UnsafeToBytes(v, 0, v.Length, text, textOffset);
    }

    private static void Encrypt(uint[] v, uint[] k)
    {
        int n = v.Length - 1;
        if (n < 1)
            return;
        uint z = v[n], y, DELTA;

        // Fewer words get more rounds: 2 words (n = 1) give 6 + 26 = 32 rounds, and 4 words give
        // 19.
        int rounds = 6 + 52 / (n + 1);
        int p;
        for (DELTA = 0x9E3779B9; 0 < rounds--; DELTA += 0x9E3779B9)
        {
            uint sum = (DELTA >> 2) & 3;
            for (p = 0; p < n; p++)
            {
                y = v[p + 1];
                v[p] = z = v[p] + Mx(DELTA, y, z, p, sum, k);
            }
            y = v[0];
            v[n] = z = v[n] + Mx(DELTA, y, z, p, sum, k);
        }
    }

    private static uint[] UnsafeToUInt32Array(byte[] text, int offset, int len, uint[] ret, int retOffset)
    {
        if (offset + len > text.Length)
        {
            throw new ArgumentException();
        }
        int rlen = len / 4;
        int m = offset + rlen * 4;
        if (retOffset + rlen > ret.Length)
        {
            throw new ArgumentException();
        }
        // Bytes are read little-endian, so 01 02 03 04 becomes 0x04030201; a trailing partial word
        // is ignored.
        for (int i = offset, j = retOffset; i < m; i += 4, j++)
        {
            ret[j] = (uint)(text[i] | (text[i + 1] << 8) | (text[i + 2] << 16) | (text[i + 3] << 24));
        }
        return ret;
    }

    private static void UnsafeToBytes(uint[] text, int textOffset, int textLen, byte[] ret, int retOffset)
    {
        if (textOffset + textLen > text.Length)
        {
            throw new ArgumentException();
        }
        int rlen = textLen * 4;
        if (retOffset + rlen > ret.Length)
        {
            throw new ArgumentException();
        }
        int m = retOffset + rlen;
        for (int i = retOffset; i < m; i += 4)
        {
            uint t = text[(i - retOffset) / 4 + textOffset];
            ret[i] = (byte)t;
            ret[i + 1] = (byte)(t >> 8);
            ret[i + 2] = (byte)(t >> 16);
            ret[i + 3] = (byte)(t >> 24);
        }
    }
}
