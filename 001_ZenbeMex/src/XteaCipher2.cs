/// <summary>
/// Implements the XXTEA (corrected block TEA) cipher algorithm.
/// </summary>
internal static class XteaCipher2
{
    /// <summary>
    /// Encrypts len bytes of v from off in place: the bytes are packed little-endian into 32-bit
    /// words, enciphered together as one block, then written back over the same range.
    /// </summary>
    public static void Encrypt(byte[] v, int off, int len, byte[] key)
    {
        if (v.Length == 0
            || v.Length == 0)
            return;

        // The range must hold whole words and at least two of them; for example, len 12 gives
        // three words.
        if (off + len > v.Length || len % 4 != 0 || len < 8)
            throw new System.ArgumentException(StringTable.cgza(1247083293));

        if (key == null || key.Length > 16)
            throw new System.ArgumentNullException(StringTable.cgza(1247083274));


        uint[] data = new uint[len / 4];
        ToUInt32Array(v, off, len, data, 0);

        // Key words begin as zero and only key.Length / 4 of them are filled, so an 8-byte key
        // sets k[0] and k[1] and leaves the rest zero.
        uint[] k = new uint[4];
        ToUInt32Array(key, 0, key.Length, k, 0);

        EncryptBlock(data, k);

        ToByteArray(data, 0, data.Length, v, off);
    }

    private static void EncryptBlock(uint[] v, uint[] key)
    {
        // n is the index of the last word; a block with fewer than two words is left unchanged.
        int n = v.Length - 1;
        if (n < 1)
        {
            return;
        }

        const uint delta = 0x9e3779b9;
        uint z = v[n], y, sum;

        // Integer division sets the round count: two words give 6 + 26 = 32 rounds, three words
        // give 6 + 17 = 23.
        int q = 6 + 52 / (n + 1);
        sum = 0;

        while (0 < q--)
        {
            sum += delta;
            // Bits 2 and 3 of the running sum combine with the low two bits of p in Mix to choose
            // the key word.
            uint e = (sum >> 2) & 3;
            int p = 0;
            // Each word is mixed with its right neighbour y and the just-updated word before it,
            // z; after the loop the last word wraps around to use v[0] as its neighbour.
            for (; p < n; p++)
            {
                y = v[p + 1];
                z = v[p] += Mix(sum, y, z, p, e, key);
            }
            y = v[0];
            z = v[n] += Mix(sum, y, z, p, e, key);
        }
    }

    private static uint Mix(uint sum, uint y, uint z, int p, uint e, uint[] key)
    {
        // (p & 3) ^ e always falls in 0 to 3, and all uint arithmetic wraps modulo 2^32.
        return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (key[(p & 3) ^ e] ^ z));
    }

    private static uint[] ToUInt32Array(byte[] buffer, int offset, int lenght, uint[] data, int doff)
    {
        if (offset + lenght > buffer.Length)
            throw new System.ArgumentException();

        int wLength = lenght / 4;
        if (doff + wLength > data.Length)
            throw new System.ArgumentException();

        // buffer[i] is the low byte, so bytes 01 02 03 04 become 0x04030201; trailing bytes beyond
        // a multiple of four are not read.
        for (int pos = offset + wLength * 4, i = offset; i < pos; i += 4)
        {
            data[doff + (i - offset) / 4] = (uint)(buffer[i] | ((uint)buffer[i + 1] << 8) | ((uint)buffer[i + 2] << 16) | ((uint)buffer[i + 3] << 24));
        }
        return data;
    }

    private static void ToByteArray(uint[] data, int doff, int length, byte[] buffer, int offset)
    {
        if (doff + length > data.Length)
            throw new System.ArgumentException();

        int bLength = length * 4;
        if (offset + bLength > buffer.Length)
            throw new System.ArgumentException();

        // Reverses ToUInt32Array by writing each word's low byte first.
        for (int pos = offset + bLength, i = offset; i < pos; i += 4)
        {
            uint value = data[(i - offset) / 4 + doff];
            buffer[i] = (byte)(value);
            buffer[i + 1] = (byte)(value >> 8);
            buffer[i + 2] = (byte)(value >> 16);
            buffer[i + 3] = (byte)(value >> 24);
        }
    }
}
