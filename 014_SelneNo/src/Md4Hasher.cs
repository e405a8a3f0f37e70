/// <summary>
/// Computes an MD4 digest. Input is cut into 64-byte blocks, Transform mixes each block into four
/// 32-bit chaining words, and a partly filled block waits in buffer for more input. count holds the
/// message length in bits as a low word and a high word. Finish pads the data, appends that bit
/// count, writes the four words out little-endian as the 16-byte result and resets, so one instance
/// can hash one input after another. Data given to Update before ComputeHash is included in the
/// same digest.
/// </summary>
internal sealed class Md4Hasher
{
    private uint[] state;
    private byte[] buffer;
    private uint[] count;
    private uint[] block;
    private byte[] digest;

    public Md4Hasher()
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

    public byte[] ComputeHash(System.IO.Stream stream, int offset, int length)
    {
        Update(stream, offset, length);
        return Finish();
    }

    private void Reset()
    {
        count[0] = 0u;
        count[1] = 0u;
        // These are the standard MD4 starting chaining values; Reset also clears the partial block
        // and the scratch words, so nothing from an earlier hash remains.
        state[0] = 1732584193u;
        state[1] = 4023233417u;
        state[2] = 2562383102u;
        state[3] = 271733878u;
        System.Array.Clear((System.Array)buffer, 0, 64);
        System.Array.Clear((System.Array)block, 0, 16);
    }

    internal void Update(byte[] data, int offset, int length)
    {
        // bufferIndex is the number of bytes already waiting in buffer: the bit count divided by
        // 8, modulo 64.
        int bufferIndex = (int)(count[0] >> 3) & 63;
        count[0] += (uint)(length << 3);
        // If adding length * 8 wrapped the low word, the new value is smaller than the amount
        // added, so a carry goes into the high word; the next line adds the bits of length * 8
        // that don't fit in 32 bits.
        if ((long)(ulong)count[0] < length << 3)
            count[1]++;

        count[1] += (uint)(length >> 29);
        int partLength = 64 - bufferIndex;
        int i = 0;
        // This branch runs only when the new data completes the waiting block. Example: with 20
        // bytes waiting and 150 new ones, partLength 44 finishes the first block, one block is
        // hashed straight from data at offset 44, and the last 42 bytes go to buffer at index 0.
        if (length >= partLength)
        {
            System.Array.Copy((System.Array)data, offset, (System.Array)buffer, bufferIndex, partLength);
            Transform(state, buffer, 0);
            i = partLength;
            for (; i + 63 < length; i += 64)
                Transform(state, data, offset + i);

            bufferIndex = 0;
        }

        System.Array.Copy((System.Array)data, offset + i, (System.Array)buffer, bufferIndex, length - i);
    }

    /// <summary>
    /// Mirrors the array version but pulls the bytes from the stream, and at the end sets
    /// stream.Position back to its starting value, so the caller's position is unchanged.
    /// </summary>
    internal void Update(System.IO.Stream stream, int offset, int length)
    {
        int i;
        byte[] chunk;
        int bufferIndex, partLength;
        long startPosition = stream.Position;
        if (stream.Length - startPosition < 1024L)
            stream.Position = stream.Length - System.Math.Min(stream.Length, 1024L);

        bufferIndex = (int)(count[0] >> 3) & 63;
        count[0] += (uint)(length << 3);
        if ((long)(ulong)count[0] < length << 3)
            count[1]++;

        count[1] += (uint)(length >> 29);
        partLength = 64 - bufferIndex;
        i = 0;
        chunk = new byte[64];
        if (length >= partLength)
        {
            ReadFully(stream, buffer, bufferIndex, partLength);
            Transform(state, buffer, 0);
            i = partLength;
            for (; i + 63 < length; i += 64)
            {
                ReadFully(stream, chunk, 0, 64);
                Transform(state, chunk, 0);
            }

            bufferIndex = 0;
        }

        chunk = new byte[length - i];
        ReadFully(stream, chunk, 0, chunk.Length);
        System.Array.Copy((System.Array)chunk, 0, (System.Array)buffer, bufferIndex, length - i);
        stream.Position = startPosition;
    }

    /// <summary>
    /// Stream.Read may return fewer bytes than asked for, so this loops until count bytes arrive or
    /// Read returns 0 at end of stream; in that case the rest of target keeps its earlier contents.
    /// </summary>
    private static void ReadFully(System.IO.Stream stream, byte[] target, int offset, int count)
    {
        while (count > 0)
        {
            int read = stream.Read(target, offset, count);
            if (read <= 0)
                break;
            offset += read;
            count -= read;
        }
    }

    internal byte[] Finish()
    {
        byte[] lengthBytes = new byte[8];
        Encode(lengthBytes, count);
        // Padding brings the byte count to 56 modulo 64, so the 8 length bytes end a block.
        // bufferIndex below 56 pads 56 - bufferIndex bytes, otherwise 120 - bufferIndex, so
        // padLength is 1 to 64 and never 0. Example: 10 bytes hashed gives 46 padding bytes.
        uint bufferIndex = (count[0] >> 3) & 63u;
        int padLength = (int)(bufferIndex < 56u ? 56u - bufferIndex : 120u - bufferIndex);
        Update(CreatePadding(padLength), 0, padLength);
        Update(lengthBytes, 0, 8);
        // The result is the instance's own digest array, so the next Finish writes into the same
        // array that was returned here.
        Encode(digest, state);
        Reset();
        return digest;
    }

    private static byte[] CreatePadding(int length)
    {
        if (length > 0)
        {
            byte[] padding = new byte[length];
            padding[0] = 128;
            return padding;
        }

        return null;
    }

    /// <summary>
    /// F takes bits from y where x has a bit set and from z elsewhere; G sets a bit where at least
    /// two of x, y and z have it; H is their parity. Rounds 1, 2 and 3 use them in that order.
    /// </summary>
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

    private static uint RotateLeft(uint value, byte shift)
    {
        return (value << shift) | (value >> (32 - shift));
    }

    private static void Round1(ref uint target, uint x, uint y, uint z, uint word, byte shift)
    {
        target = target + (F(x, y, z) + word);
        target = RotateLeft(target, shift);
    }

    private static void Round2(ref uint target, uint x, uint y, uint z, uint word, byte shift)
    {
        target = target + (G(x, y, z) + word + 1518500249u);
        target = RotateLeft(target, shift);
    }

    private static void Round3(ref uint target, uint x, uint y, uint z, uint word, byte shift)
    {
        target = target + (H(x, y, z) + word + 1859775393u);
        target = RotateLeft(target, shift);
    }

    /// <summary>
    /// Writes the words little-endian, lowest byte first, taking output.Length / 4 words: 16 bytes
    /// take all four state words, and the 8-byte length takes count[0] then count[1].
    /// </summary>
    private static void Encode(byte[] output, uint[] input)
    {
        int wordIndex = 0;
        for (int i = 0; i < output.Length; i += 4)
        {
            output[i] = (byte)input[wordIndex];
            output[i + 1] = (byte)(input[wordIndex] >> 8);
            output[i + 2] = (byte)(input[wordIndex] >> 16);
            output[i + 3] = (byte)(input[wordIndex] >> 24);
            wordIndex++;
        }
    }

    private static void Decode(uint[] output, byte[] input, int offset)
    {
        int i = 0;
        int position = offset;
        while (i < output.Length)
        {
            output[i] = input[position] | (uint)input[position + 1] << 8 | (uint)input[position + 2] << 16 | (uint)input[position + 3] << 24;
            i++;
            position += 4;
        }
    }

    private void Transform(uint[] digestState, byte[] data, int offset)
    {
        uint hashA = digestState[0];
        uint hashB = digestState[1];
        uint hashC = digestState[2];
        uint hashD = digestState[3];
        // Each round runs 16 steps that rotate the roles of the four words. Round 1 takes block
        // words in order, round 2 by column (0, 4, 8, 12, then 1, 5, ...), and round 3 as 0, 8, 4,
        // 12, 2, 10, 6, 14 and so on.
        Decode(block, data, offset);
        Round1(ref hashA, hashB, hashC, hashD, block[0], 3);
        Round1(ref hashD, hashA, hashB, hashC, block[1], 7);
        Round1(ref hashC, hashD, hashA, hashB, block[2], 11);
        Round1(ref hashB, hashC, hashD, hashA, block[3], 19);
        Round1(ref hashA, hashB, hashC, hashD, block[4], 3);
        Round1(ref hashD, hashA, hashB, hashC, block[5], 7);
        Round1(ref hashC, hashD, hashA, hashB, block[6], 11);
        Round1(ref hashB, hashC, hashD, hashA, block[7], 19);
        Round1(ref hashA, hashB, hashC, hashD, block[8], 3);
        Round1(ref hashD, hashA, hashB, hashC, block[9], 7);
        Round1(ref hashC, hashD, hashA, hashB, block[10], 11);
        Round1(ref hashB, hashC, hashD, hashA, block[11], 19);
        Round1(ref hashA, hashB, hashC, hashD, block[12], 3);
        Round1(ref hashD, hashA, hashB, hashC, block[13], 7);
        Round1(ref hashC, hashD, hashA, hashB, block[14], 11);
        Round1(ref hashB, hashC, hashD, hashA, block[15], 19);
        Round2(ref hashA, hashB, hashC, hashD, block[0], 3);
        Round2(ref hashD, hashA, hashB, hashC, block[4], 5);
        Round2(ref hashC, hashD, hashA, hashB, block[8], 9);
        Round2(ref hashB, hashC, hashD, hashA, block[12], 13);
        Round2(ref hashA, hashB, hashC, hashD, block[1], 3);
        Round2(ref hashD, hashA, hashB, hashC, block[5], 5);
        Round2(ref hashC, hashD, hashA, hashB, block[9], 9);
        Round2(ref hashB, hashC, hashD, hashA, block[13], 13);
        Round2(ref hashA, hashB, hashC, hashD, block[2], 3);
        Round2(ref hashD, hashA, hashB, hashC, block[6], 5);
        Round2(ref hashC, hashD, hashA, hashB, block[10], 9);
        Round2(ref hashB, hashC, hashD, hashA, block[14], 13);
        Round2(ref hashA, hashB, hashC, hashD, block[3], 3);
        Round2(ref hashD, hashA, hashB, hashC, block[7], 5);
        Round2(ref hashC, hashD, hashA, hashB, block[11], 9);
        Round2(ref hashB, hashC, hashD, hashA, block[15], 13);
        Round3(ref hashA, hashB, hashC, hashD, block[0], 3);
        Round3(ref hashD, hashA, hashB, hashC, block[8], 9);
        Round3(ref hashC, hashD, hashA, hashB, block[4], 11);
        Round3(ref hashB, hashC, hashD, hashA, block[12], 15);
        Round3(ref hashA, hashB, hashC, hashD, block[2], 3);
        Round3(ref hashD, hashA, hashB, hashC, block[10], 9);
        Round3(ref hashC, hashD, hashA, hashB, block[6], 11);
        Round3(ref hashB, hashC, hashD, hashA, block[14], 15);
        Round3(ref hashA, hashB, hashC, hashD, block[1], 3);
        Round3(ref hashD, hashA, hashB, hashC, block[9], 9);
        Round3(ref hashC, hashD, hashA, hashB, block[5], 11);
        Round3(ref hashB, hashC, hashD, hashA, block[13], 15);
        Round3(ref hashA, hashB, hashC, hashD, block[3], 3);
        Round3(ref hashD, hashA, hashB, hashC, block[11], 9);
        Round3(ref hashC, hashD, hashA, hashB, block[7], 11);
        Round3(ref hashB, hashC, hashD, hashA, block[15], 15);
        digestState[0] += hashA;
        digestState[1] += hashB;
        digestState[2] += hashC;
        digestState[3] += hashD;
    }
}
