/*
 * Computes a 16-byte digest with the MD4 layout, three rounds of sixteen steps over 64-byte blocks
 * read as little-endian words. Update keeps partial input in the buffer and passes each full block
 * to Transform, which folds it into the four-word state. Finish pads, appends the 64-bit bit
 * count, encodes the state and resets. ComputeHash is Update followed by Finish, so it also
 * includes any Update calls made before it.
 */
using System;

internal sealed class DigestComputer
{
    /// <summary>
    /// Chaining values, added to after every block and written out as the digest.
    /// </summary>
    private uint[] state;

    private byte[] buffer;

    /// <summary>
    /// Total input length in bits, low word first, kept across Update calls so Finish can encode
    /// it.
    /// </summary>
    private uint[] count;

    private uint[] block;

    private byte[] digest;

    public DigestComputer()
    {
        state = new uint[4];
        count = new uint[2];
        buffer = new byte[64];
        digest = new byte[16];
        block = new uint[16];
        Reset();
    }

    public byte[] ComputeHash(byte[] data)
    {
        return ComputeHash(data, 0, data.Length);
    }

    public byte[] ComputeHash(byte[] data, int offset, int length)
    {
        Update(data, offset, length);
        return Finish();
    }

    private void Reset()
    {
        count[0] = 0u;
        count[1] = 0u;
        state[0] = 1732584193u;
        state[1] = 4023233417u;
        state[2] = 2562383102u;
        state[3] = 271733878u;
        Array.Clear(buffer, 0, 64);
        Array.Clear(block, 0, 16);
    }

    /// <summary>
    /// Example: with 10 bytes already buffered and 100 new ones, 54 bytes complete the buffer,
    /// which is transformed; 54 + 63 is not below 100, so the other 46 go to the start of the
    /// buffer.
    /// </summary>
    internal void Update(byte[] input, int pos, int length)
    {
        // Bytes already waiting in the buffer, taken from the bit count before it grows.
        int index = (int)(count[0] >> 3) & 0x3F;
        count[0] += (uint)(length << 3);
        // A low word that wrapped ends up smaller than the amount added, so the high word takes
        // the carry.
        if (count[0] < length << 3)
        {
            count[1]++;
        }

        // Length bits that shift past the low word go straight into the high word.
        count[1] += (uint)(length >> 29);
        int partLength = 64 - index;
        int processed = 0;
        if (length >= partLength)
        {
            Array.Copy(input, pos, buffer, index, partLength);
            Transform(state, buffer, 0);
            processed = partLength;
            // Whole blocks are transformed straight from the input without copying.
            while (processed + 63 < length)
            {
                Transform(state, input, pos + processed);
                processed += 64;
            }

            index = 0;
        }

        Array.Copy(input, pos + processed, buffer, index, length - processed);
    }

    internal byte[] Finish()
    {
        byte[] array = new byte[8];
        // The count is encoded before padding because the padding Updates raise it.
        Encode(array, count);
        uint index = count[0] >> 3 & 0x3F;
        // Padding is 1 to 64 bytes, so the 8 length bytes end a block: index 50 gives 6 bytes,
        // index 60 gives 60.
        int padLength = (int)((index < 56) ? (56 - index) : (120 - index));
        Update(CreatePadding(padLength), 0, padLength);
        Update(array, 0, 8);
        Encode(digest, state);
        Reset();
        return digest;
    }

    /// <summary>
    /// The first byte is 0x80 and the rest are zero; Finish always asks for at least one byte.
    /// </summary>
    private static byte[] CreatePadding(int length)
    {
        if (length <= 0)
        {
            return null;
        }

        byte[] padding = new byte[length];
        padding[0] = 128;
        return padding;
    }

    private static uint F(uint x, uint y, uint z)
    {
        return (x & y) | (~x & z);
    }

    private static uint G(uint x, uint y, uint z)
    {
        return (x & y) | (x & z) | (y & z);
    }

    private static uint H(uint x, uint y, uint z)
    {
        return x ^ y ^ z;
    }

    private static uint RotateLeft(uint a, byte s)
    {
        return a << s | a >> 32 - s;
    }

    private static void Round1(ref uint a, uint b, uint c, uint d, uint input, byte s)
    {
        a += F(b, c, d) + input;
        a = RotateLeft(a, s);
    }

    private static void Round2(ref uint a, uint b, uint c, uint d, uint input, byte s)
    {
        a += G(b, c, d) + input + 1518500249u;
        a = RotateLeft(a, s);
    }

    private static void Round3(ref uint a, uint b, uint c, uint d, uint input, byte s)
    {
        a += H(b, c, d) + input + 1859775393u;
        a = RotateLeft(a, s);
    }

    /// <summary>
    /// Writes words little-endian; the output length sets how many words are read, four bytes each.
    /// </summary>
    private static void Encode(byte[] output, uint[] input)
    {
        int i = 0;
        int j = 0;
        while (j < output.Length)
        {
            output[j] = (byte)input[i];
            output[j + 1] = (byte)(input[i] >> 8);
            output[j + 2] = (byte)(input[i] >> 16);
            output[j + 3] = (byte)(input[i] >> 24);
            i++;
            j += 4;
        }
    }

    /// <summary>
    /// Reads sixteen words from pos, so 64 bytes must follow pos.
    /// </summary>
    private static void Decode(uint[] output, byte[] input, int pos)
    {
        int i = 0;
        int j = pos;
        while (i < output.Length)
        {
            output[i] = input[j] | ((uint)input[j + 1] << 8) | ((uint)input[j + 2] << 16) | ((uint)input[j + 3] << 24);
            i++;
            j += 4;
        }
    }

    /// <summary>
    /// Each step updates one of a to d while the others rotate roles; the block's result is added
    /// into state.
    /// </summary>
    private void Transform(uint[] state, byte[] data, int pos)
    {
        uint a = state[0];
        uint b = state[1];
        uint c = state[2];
        uint d = state[3];
        Decode(block, data, pos);
        Round1(ref a, b, c, d, block[0], 3);
        Round1(ref d, a, b, c, block[1], 7);
        Round1(ref c, d, a, b, block[2], 11);
        Round1(ref b, c, d, a, block[3], 19);
        Round1(ref a, b, c, d, block[4], 3);
        Round1(ref d, a, b, c, block[5], 7);
        Round1(ref c, d, a, b, block[6], 11);
        Round1(ref b, c, d, a, block[7], 19);
        Round1(ref a, b, c, d, block[8], 3);
        Round1(ref d, a, b, c, block[9], 7);
        Round1(ref c, d, a, b, block[10], 11);
        Round1(ref b, c, d, a, block[11], 19);
        Round1(ref a, b, c, d, block[12], 3);
        Round1(ref d, a, b, c, block[13], 7);
        Round1(ref c, d, a, b, block[14], 11);
        Round1(ref b, c, d, a, block[15], 19);
        Round2(ref a, b, c, d, block[0], 3);
        Round2(ref d, a, b, c, block[4], 5);
        Round2(ref c, d, a, b, block[8], 9);
        Round2(ref b, c, d, a, block[12], 13);
        Round2(ref a, b, c, d, block[1], 3);
        Round2(ref d, a, b, c, block[5], 5);
        Round2(ref c, d, a, b, block[9], 9);
        Round2(ref b, c, d, a, block[13], 13);
        Round2(ref a, b, c, d, block[2], 3);
        Round2(ref d, a, b, c, block[6], 5);
        Round2(ref c, d, a, b, block[10], 9);
        Round2(ref b, c, d, a, block[14], 13);
        Round2(ref a, b, c, d, block[3], 3);
        Round2(ref d, a, b, c, block[7], 5);
        Round2(ref c, d, a, b, block[11], 9);
        Round2(ref b, c, d, a, block[15], 13);
        // Round three reads the words in the order 0, 8, 4, 12, 2, 10, 6, 14, 1, 9, 5, 13, 3, 11,
        // 7, 15.
        Round3(ref a, b, c, d, block[0], 3);
        Round3(ref d, a, b, c, block[8], 9);
        Round3(ref c, d, a, b, block[4], 11);
        Round3(ref b, c, d, a, block[12], 15);
        Round3(ref a, b, c, d, block[2], 3);
        Round3(ref d, a, b, c, block[10], 9);
        Round3(ref c, d, a, b, block[6], 11);
        Round3(ref b, c, d, a, block[14], 15);
        Round3(ref a, b, c, d, block[1], 3);
        Round3(ref d, a, b, c, block[9], 9);
        Round3(ref c, d, a, b, block[5], 11);
        Round3(ref b, c, d, a, block[13], 15);
        Round3(ref a, b, c, d, block[3], 3);
        Round3(ref d, a, b, c, block[11], 9);
        Round3(ref c, d, a, b, block[7], 11);
        Round3(ref b, c, d, a, block[15], 15);
        state[0] += a;
        state[1] += b;
        state[2] += c;
        state[3] += d;
    }
}
