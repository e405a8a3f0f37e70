/*
 * Computes an Adler-32 checksum. Starting from 1, s1 is 1 plus the sum of the bytes and s2 is the
 * sum of each successive s1, both modulo 65521. The result packs s2 into the high 16 bits and s1
 * into the low 16 bits. To continue over more data, pass the previous result back in.
 */
using System.Security.Cryptography;
internal sealed class Adler32Checksum {
    public Adler32Checksum() {
    }
    private static readonly uint Modulus = 65521u;
    /// <summary>
    /// 5552 is the longest run after which s2 still fits in a uint, so the modulo runs once per
    /// block instead of once per byte.
    /// </summary>
    private static readonly int MaxBlockLength = 5552;
    public static uint Update(uint adler, byte[] buffer, int offset, int count) {
        // A null buffer returns 1 and discards the incoming adler; otherwise offset + count must
        // stay within the buffer.
        if (buffer == null) {
            return 1u;
        }
        uint s1 = adler & 65535u;
        uint s2 = (adler >> 16) & 65535u;
        while (count > 0) {
            int block = (count < MaxBlockLength ? count : MaxBlockLength);
            count -= block;
            while (block >= 16) {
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
                block -= 16;
            }
            if (block != 0) {
                do {
                    s1 += buffer[offset++];
                    s2 += s1;
                } while (--block != 0);
            }
            s1 %= Modulus;
            s2 %= Modulus;
        }
        // Example: starting from 1, the single byte 97 gives s1 = 98 and s2 = 98, so the result is
        // 0x00620062. With count 0 the loop is skipped and the input comes back unchanged.
        return (s2 << 16) | s1;
    }
}
