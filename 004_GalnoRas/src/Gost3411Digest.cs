/*
 * Computes a 32-byte hash built on an 8-byte block cipher keyed with 32 bytes. Input bytes are
 * collected into 32-byte blocks. Each full block is added into a 256-bit checksum and then
 * compressed into the chaining hash by ProcessBlock, which derives four keys, encrypts the four
 * 8-byte parts of the hash and mixes the result. ReadBytes pads the last partial block with zeros,
 * compresses the bit length and then the checksum, writes the hash and resets through Flush so the
 * object can be reused.
 */
using System;

internal sealed class Gost3411Digest : IByteStream
{
    /// <summary>
    /// Count of bytes waiting in buffer, from 0 to 31; it returns to 0 whenever a block is
    /// compressed.
    /// </summary>
    private int bufferOffset;
    /// <summary>
    /// Total message bytes, turned into a bit count in Finish.
    /// </summary>
    private ulong byteCount;
    /// <summary>
    /// The copy constructor shares this array with its source instead of cloning it.
    /// </summary>
    private readonly byte[] sBox;
    private static readonly byte[] constantC2;
    private byte[] hash = new byte[32];
    private byte[] lengthBlock = new byte[32];
    private byte[] messageBlock = new byte[32];
    /// <summary>
    /// Running little-endian sum of all message blocks, modulo 2^256.
    /// </summary>
    private byte[] sum = new byte[32];
    /// <summary>
    /// Four 32-byte round constants. ProcessBlock uses only indices 1 to 3, and Flush zeroes 1 and
    /// 3 and reloads 2.
    /// </summary>
    private byte[][] constants = CreateConstants();
    private byte[] buffer = new byte[32];
    private readonly ICipher cipher = new Gost28147Cipher();
    /// <summary>
    /// Reused by every Permute call, so each key must be consumed before the next permutation
    /// overwrites it.
    /// </summary>
    private byte[] keyBuffer = new byte[32];
    private byte[] mixBuffer = new byte[8];
    /// <summary>
    /// Views of a 32-byte state as sixteen 16-bit words, used by MixState.
    /// </summary>
    internal short[] shortBlock = new short[16];
    internal short[] shortTemp = new short[16];
    internal byte[] state = new byte[32];
    /// <summary>
    /// Working key material that ProcessBlock rebuilds from the hash and the message for each
    /// block.
    /// </summary>
    internal byte[] leftBlock = new byte[32];
    internal byte[] rightBlock = new byte[32];
    internal byte[] xorState = new byte[32];

    public Gost3411Digest()
    {
        sBox = Gost28147Cipher.GetSBox("D-A");
        // The cipher is first initialised with the substitution table; Encrypt later supplies a
        // key for each block.
        cipher.Initialize(true, new DataSourceWrapper(null, sBox));
        Flush();
    }

    public Gost3411Digest(byte[] substitutionBox)
    {
        // The caller's table is cloned, so later changes to it do not affect this digest.
        sBox = ArrayUtilities.CloneBytes(substitutionBox);
        cipher.Initialize(true, new DataSourceWrapper(null, sBox));
        Flush();
    }

    public Gost3411Digest(Gost3411Digest other)
    {
        sBox = other.sBox;
        cipher.Initialize(true, new DataSourceWrapper(null, sBox));
        Flush();
        Array.Copy(other.hash, 0, hash, 0, other.hash.Length);
        Array.Copy(other.lengthBlock, 0, lengthBlock, 0, other.lengthBlock.Length);
        Array.Copy(other.messageBlock, 0, messageBlock, 0, other.messageBlock.Length);
        Array.Copy(other.sum, 0, sum, 0, other.sum.Length);
        // Index 0 is not copied because no method reads it.
        Array.Copy(other.constants[1], 0, constants[1], 0, other.constants[1].Length);
        Array.Copy(other.constants[2], 0, constants[2], 0, other.constants[2].Length);
        Array.Copy(other.constants[3], 0, constants[3], 0, other.constants[3].Length);
        Array.Copy(other.buffer, 0, buffer, 0, other.buffer.Length);
        bufferOffset = other.bufferOffset;
        byteCount = other.byteCount;
    }

    private static byte[][] CreateConstants()
    {
        byte[][] result = new byte[4][];
        for (int i = 0; i < 4; i++)
        {
            result[i] = new byte[32];
        }
        return result;
    }

    public string ReadString()
    {
        return "Gost3411";
    }

    /// <summary>
    /// Constant 32, equal to the hash and block length.
    /// </summary>
    public int GetPosition()
    {
        return 32;
    }

    public void WriteByte(byte input)
    {
        buffer[bufferOffset++] = input;
        // A full 32-byte block is summed before it is compressed, and the offset restarts at 0.
        if (bufferOffset == buffer.Length)
        {
            AddToSum(buffer);
            ProcessBlock(buffer, 0);
            bufferOffset = 0;
        }
        byteCount++;
    }

    public void WriteBytes(byte[] input, int offset, int length)
    {
        // Phase one completes any partial block byte by byte. Phase two feeds whole blocks
        // directly. Phase three buffers the tail. For example, with bufferOffset 30 and length 70:
        // 2 bytes fill the block, two direct blocks take 64, and 4 bytes remain buffered, so
        // byteCount grows by 70.
        while (bufferOffset != 0 && length > 0)
        {
            WriteByte(input[offset]);
            offset++;
            length--;
        }

        // The test is strictly greater, so an exact last block goes through WriteByte, which still
        // compresses it.
        while (length > buffer.Length)
        {
            Array.Copy(input, offset, buffer, 0, buffer.Length);
            AddToSum(buffer);
            ProcessBlock(buffer, 0);
            offset += buffer.Length;
            length -= buffer.Length;
            byteCount += (uint)buffer.Length;
        }

        for (; length > 0; length--)
        {
            WriteByte(input[offset]);
            offset++;
        }
    }

    /// <summary>
    /// Transposes the state as four 8-byte rows: output byte 4k+j is input byte 8j+k, so output
    /// bytes 0 to 3 are input bytes 0, 8, 16 and 24.
    /// </summary>
    private byte[] Permute(byte[] input)
    {
        int position = 0;
        for (int k = 0; k < 8; k++)
        {
            keyBuffer[position++] = input[k];
            keyBuffer[position++] = input[8 + k];
            keyBuffer[position++] = input[16 + k];
            keyBuffer[position++] = input[24 + k];
        }
        return keyBuffer;
    }

    /// <summary>
    /// Works in place and returns the same array. Bytes move down by 8, and the new last 8 bytes
    /// are the XOR of the first two 8-byte quarters.
    /// </summary>
    private byte[] Shift(byte[] input)
    {
        for (int j = 0; j < 8; j++)
        {
            mixBuffer[j] = (byte)(input[j] ^ input[j + 8]);
        }
        Array.Copy(input, 8, input, 0, 24);
        Array.Copy(mixBuffer, 0, input, 24, 8);
        return input;
    }

    private void Encrypt(byte[] key, byte[] output, int outputOffset, byte[] input, int inputOffset)
    {
        // The cipher is re-keyed on every call, and Process encrypts one 8-byte block.
        cipher.Initialize(true, new KeyParameter(key));
        cipher.Process(input, inputOffset, output, outputOffset);
    }

    /// <summary>
    /// In place: the 16 words move down by one, and the new last word is the XOR of words 0, 1, 2,
    /// 3, 12 and 15.
    /// </summary>
    private void MixState(byte[] input)
    {
        BytesToShorts(input, shortBlock);
        shortTemp[15] = (short)(shortBlock[0] ^ shortBlock[1] ^ shortBlock[2] ^ shortBlock[3] ^ shortBlock[12] ^ shortBlock[15]);
        Array.Copy(shortBlock, 1, shortTemp, 0, 15);
        ShortsToBytes(shortTemp, input);
    }

    private void ProcessBlock(byte[] input, int offset)
    {
        Array.Copy(input, offset, messageBlock, 0, 32);
        hash.CopyTo(leftBlock, 0);
        messageBlock.CopyTo(rightBlock, 0);
        for (int i = 0; i < 32; i++)
        {
            xorState[i] = (byte)(leftBlock[i] ^ rightBlock[i]);
        }
        // The first key comes from hash XOR message, with no constant, and encrypts hash bytes 0
        // to 7 into state bytes 0 to 7.
        Encrypt(Permute(xorState), state, 0, hash, 0);

        // Each round shifts the left part once and XORs in that round's constant, shifts the right
        // part twice, and encrypts the next 8 bytes of the hash.
        for (int round = 1; round < 4; round++)
        {
            byte[] shifted = Shift(leftBlock);
            for (int i = 0; i < 32; i++)
            {
                leftBlock[i] = (byte)(shifted[i] ^ constants[round][i]);
            }
            rightBlock = Shift(Shift(rightBlock));
            for (int i = 0; i < 32; i++)
            {
                xorState[i] = (byte)(leftBlock[i] ^ rightBlock[i]);
            }
            Encrypt(Permute(xorState), state, round * 8, hash, round * 8);
        }

        // The output mixing runs in this order: 12 mixes, XOR with the message, 1 mix, XOR with
        // the old hash, then 61 mixes. The order is part of the result.
        for (int i = 0; i < 12; i++)
        {
            MixState(state);
        }
        for (int i = 0; i < 32; i++)
        {
            state[i] = (byte)(state[i] ^ messageBlock[i]);
        }
        MixState(state);
        for (int i = 0; i < 32; i++)
        {
            state[i] = (byte)(hash[i] ^ state[i]);
        }
        for (int i = 0; i < 61; i++)
        {
            MixState(state);
        }
        Array.Copy(state, 0, hash, 0, hash.Length);
    }

    private void Finish()
    {
        // The bit count is captured before padding, because the WriteByte padding below also
        // increments byteCount.
        ulong bitCount = byteCount * 8ul;
        ByteOrderConverter.WriteUInt64LittleEndian(bitCount, lengthBlock);
        // The zero padding passes through WriteByte, so the padded block is also added into the
        // checksum. An empty message or a full last block gets no padding.
        while (bufferOffset != 0)
        {
            WriteByte(0);
        }
        // The length block is compressed before the checksum; swapping them changes the hash.
        ProcessBlock(lengthBlock, 0);
        ProcessBlock(sum, 0);
    }

    public int ReadBytes(byte[] output, int offset)
    {
        Finish();
        hash.CopyTo(output, offset);
        // Resets the state, so the next input starts a new message.
        Flush();
        return 32;
    }

    public void Flush()
    {
        byteCount = 0ul;
        bufferOffset = 0;
        Array.Clear(hash, 0, hash.Length);
        Array.Clear(lengthBlock, 0, lengthBlock.Length);
        Array.Clear(messageBlock, 0, messageBlock.Length);
        Array.Clear(constants[1], 0, constants[1].Length);
        Array.Clear(constants[3], 0, constants[3].Length);
        Array.Clear(sum, 0, sum.Length);
        Array.Clear(buffer, 0, buffer.Length);
        // Flush restores the initial state: everything is zeroed except constants[2], which is
        // reloaded from constantC2.
        constantC2.CopyTo(constants[2], 0);
    }

    /// <summary>
    /// Byte-wise addition with carry, dropping the final carry. For example, sum[0]=0xFF plus
    /// input[0]=0x01 stores 0 and carries 1 into sum[1].
    /// </summary>
    private void AddToSum(byte[] input)
    {
        int carry = 0;
        for (int i = 0; i != sum.Length; i++)
        {
            int value = (sum[i] & 255) + (input[i] & 255) + carry;
            sum[i] = (byte)value;
            carry = value >> 8;
        }
    }

    /// <summary>
    /// Reads little-endian byte pairs: bytes 2i and 2i+1 form word i, with the second byte as the
    /// high byte.
    /// </summary>
    private static void BytesToShorts(byte[] input, short[] output)
    {
        for (int i = 0; i < input.Length / 2; i++)
        {
            output[i] = (short)(input[i * 2 + 1] << 8 & 65280 | input[i * 2] & 255);
        }
    }

    /// <summary>
    /// The inverse of BytesToShorts: each word is written back low byte first.
    /// </summary>
    private static void ShortsToBytes(short[] input, byte[] output)
    {
        for (int i = 0; i < output.Length / 2; i++)
        {
            output[i * 2 + 1] = (byte)(input[i] >> 8);
            output[i * 2] = (byte)input[i];
        }
    }

    /// <summary>
    /// Hash size in bytes.
    /// </summary>
    public int GetLength()
    {
        return 32;
    }
}
