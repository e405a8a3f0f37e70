/*
 * Computes the 512-bit Whirlpool hash of a byte stream. Bytes collect in a 64-byte buffer; each
 * full buffer is loaded as eight big-endian longs and mixed into the hash by ProcessBlock, while
 * bitCount keeps a 256-bit count of the bits seen. ReadBytes pads and processes the last block,
 * writes 64 digest bytes and then calls Flush, which resets the running state so the instance can
 * hash again. The round constants are built once in the constructor from the C0 to C7 tables and
 * are never cleared.
 */
using System;

internal sealed class WhirlpoolDigest : IByteStream
{
    private const int Rounds = 10;

    private static readonly int[] SBox;
    private static readonly long[] C0;
    private static readonly long[] C1;
    private static readonly long[] C2;
    private static readonly long[] C3;
    private static readonly long[] C4;
    private static readonly long[] C5;
    private static readonly long[] C6;
    private static readonly long[] C7;
    private static readonly short[] BitIncrement;
    private int bufferPosition;
    /// <summary>
    /// Index 0 is never read by ProcessBlock; rounds use indexes 1 to 10.
    /// </summary>
    private readonly long[] roundConstants = new long[11];
    private byte[] buffer = new byte[64];
    /// <summary>
    /// Holds one byte per short, most significant first: 32 entries for a 256-bit length.
    /// </summary>
    private short[] bitCount = new short[32];
    private long[] hash = new long[8];
    private long[] roundKey = new long[8];
    private long[] temp = new long[8];
    private long[] block = new long[8];
    private long[] state = new long[8];

    public WhirlpoolDigest()
    {
        roundConstants[0] = 0L;
        for (int r = 1; r <= Rounds; r++)
        {
            // Constant r takes byte k, counted from the top, of table Ck at index 8(r - 1) + k;
            // for r = 2 that means entries 8 to 15.
            int i = 8 * (r - 1);
            roundConstants[r] = (C0[i] & unchecked((long)0xff00000000000000UL)) ^ (C1[i + 1] & 0x00ff000000000000L) ^ (C2[i + 2] & 0x0000ff0000000000L) ^ (C3[i + 3] & 0x000000ff00000000L) ^ (C4[i + 4] & 0x00000000ff000000L) ^ (C5[i + 5] & 0x0000000000ff0000L) ^ (C6[i + 6] & 0x000000000000ff00L) ^ (C7[i + 7] & 0x00000000000000ffL);
        }
    }

    public WhirlpoolDigest(WhirlpoolDigest original)
    {
        // Every array is copied element by element into this instance's own arrays, so the copy
        // and the original can take further bytes independently.
        Array.Copy(original.roundConstants, 0, roundConstants, 0, roundConstants.Length);
        Array.Copy(original.buffer, 0, buffer, 0, buffer.Length);
        bufferPosition = original.bufferPosition;
        Array.Copy(original.bitCount, 0, bitCount, 0, bitCount.Length);
        Array.Copy(original.hash, 0, hash, 0, hash.Length);
        Array.Copy(original.roundKey, 0, roundKey, 0, roundKey.Length);
        Array.Copy(original.temp, 0, temp, 0, temp.Length);
        Array.Copy(original.block, 0, block, 0, block.Length);
        Array.Copy(original.state, 0, state, 0, state.Length);
    }

    private static long PackBytes(int b0, int b1, int b2, int b3, int b4, int b5, int b6, int b7)
    {
        return (long)b0 << 56 ^ (long)b1 << 48 ^ (long)b2 << 40 ^ (long)b3 << 32 ^ (long)b4 << 24 ^ (long)b5 << 16 ^ (long)b6 << 8 ^ b7;
    }

    private static int ReduceByPolynomial(int value)
    {
        int result = value;
        if (result >= 256L)
        {
            result ^= 0x11d;
        }
        return result;
    }

    public string ReadString
    {
        get
        {
            return "Whirlpool";
        }
    }

    public int GetPosition()
    {
        return 64;
    }

    public int ReadBytes(byte[] output, int offset)
    {
        Finish();
        for (int i = 0; i < 8; i++)
        {
            // Eight longs of eight bytes each, big-endian, fill output from offset to offset + 63.
            WriteLong(hash[i], output, offset + i * 8);
        }
        // Flush resets hash to zero, Whirlpool's initial value, so the next input starts a fresh
        // digest.
        Flush();
        return GetPosition();
    }

    public void Flush()
    {
        bufferPosition = 0;
        Array.Clear(bitCount, 0, bitCount.Length);
        Array.Clear(buffer, 0, buffer.Length);
        Array.Clear(hash, 0, hash.Length);
        Array.Clear(roundKey, 0, roundKey.Length);
        Array.Clear(temp, 0, temp.Length);
        Array.Clear(block, 0, block.Length);
        Array.Clear(state, 0, state.Length);
    }

    private void ProcessBuffer()
    {
        for (int i = 0; i < state.Length; i++)
        {
            block[i] = ReadLong(buffer, i * 8);
        }
        ProcessBlock();
        // Clearing matters because Finish ORs the 0x80 marker into the next byte and relies on all
        // the other padding bytes being zero.
        bufferPosition = 0;
        Array.Clear(buffer, 0, buffer.Length);
    }

    private static long ReadLong(byte[] bytes, int offset)
    {
        long value = (bytes[offset] & 255L) << 56 | (bytes[offset + 1] & 255L) << 48 | (bytes[offset + 2] & 255L) << 40 | (bytes[offset + 3] & 255L) << 32 | (bytes[offset + 4] & 255L) << 24 | (bytes[offset + 5] & 255L) << 16 | (bytes[offset + 6] & 255L) << 8 | bytes[offset + 7] & 255L;
        return value;
    }

    private static void WriteLong(long value, byte[] bytes, int offset)
    {
        for (int j = 0; j < 8; j++)
        {
            // Subtraction binds tighter than >>, so byte j uses a shift of 56 - 8j: j = 0 takes
            // the top byte and j = 7 the lowest.
            bytes[offset + j] = (byte)(value >> 56 - j * 8);
        }
    }

    private void ProcessBlock()
    {
        // The key starts as the current hash and the state as the block XORed with it.
        for (int i = 0; i < 8; i++)
        {
            roundKey[i] = hash[i];
            state[i] = block[i] ^ roundKey[i];
        }
        for (int r = 1; r <= Rounds; r++)
        {
            for (int j = 0; j < 8; j++)
            {
                temp[j] = 0L;
                // (j - k) & 7 wraps negative indexes (j = 0 with k = 1 gives 7), so each output
                // long reads one byte from each of the eight input longs in turn.
                temp[j] ^= C0[(int)(roundKey[j & 7] >> 56) & 255];
                temp[j] ^= C1[(int)(roundKey[(j - 1) & 7] >> 48) & 255];
                temp[j] ^= C2[(int)(roundKey[(j - 2) & 7] >> 40) & 255];
                temp[j] ^= C3[(int)(roundKey[(j - 3) & 7] >> 32) & 255];
                temp[j] ^= C4[(int)(roundKey[(j - 4) & 7] >> 24) & 255];
                temp[j] ^= C5[(int)(roundKey[(j - 5) & 7] >> 16) & 255];
                temp[j] ^= C6[(int)(roundKey[(j - 6) & 7] >> 8) & 255];
                temp[j] ^= C7[(int)roundKey[(j - 7) & 7] & 255];
            }
            // The key round finishes and takes its constant before the state round below uses that
            // new key.
            Array.Copy(temp, 0, roundKey, 0, roundKey.Length);
            roundKey[0] ^= roundConstants[r];
            for (int j = 0; j < 8; j++)
            {
                temp[j] = roundKey[j];
                temp[j] ^= C0[(int)(state[j & 7] >> 56) & 255];
                temp[j] ^= C1[(int)(state[(j - 1) & 7] >> 48) & 255];
                temp[j] ^= C2[(int)(state[(j - 2) & 7] >> 40) & 255];
                temp[j] ^= C3[(int)(state[(j - 3) & 7] >> 32) & 255];
                temp[j] ^= C4[(int)(state[(j - 4) & 7] >> 24) & 255];
                temp[j] ^= C5[(int)(state[(j - 5) & 7] >> 16) & 255];
                temp[j] ^= C6[(int)(state[(j - 6) & 7] >> 8) & 255];
                temp[j] ^= C7[(int)state[(j - 7) & 7] & 255];
            }
            Array.Copy(temp, 0, state, 0, state.Length);
        }
        for (int j = 0; j < 8; j++)
        {
            // Feeding both the final state and the original block back into hash is the
            // Miyaguchi–Preneel step of the standard.
            hash[j] ^= state[j] ^ block[j];
        }
    }

    public void WriteByte(byte value)
    {
        buffer[bufferPosition] = value;
        bufferPosition++;
        if (bufferPosition == buffer.Length)
        {
            ProcessBuffer();
        }
        IncrementBitCount();
    }

    private void IncrementBitCount()
    {
        int carry = 0;
        for (int j = bitCount.Length - 1; j >= 0; j--)
        {
            // Adds BitIncrement to the counter one byte position at a time from the least
            // significant end, carrying sum >> 8 into the next position.
            int sum = (bitCount[j] & 255) + BitIncrement[j] + carry;
            carry = sum >> 8;
            bitCount[j] = (short)(sum & 255);
        }
    }

    public void WriteBytes(byte[] input, int offset, int length)
    {
        for (; length > 0; length--)
        {
            WriteByte(input[offset]);
            offset++;
        }
    }

    private void Finish()
    {
        // The length is captured before padding, because the padding below goes through WriteByte
        // and would otherwise add its zero bytes to the count.
        byte[] bitLength = GetBitLength();
        // With 10 bytes pending, 0x80 lands in byte 10, zeros fill up to position 33 and one block
        // is processed; with 40 pending, the zeros first complete that block and a second,
        // padding-only block carries the length.
        buffer[bufferPosition++] |= 128;
        if (bufferPosition == buffer.Length)
        {
            ProcessBuffer();
        }
        if (bufferPosition > 32)
        {
            while (bufferPosition != 0)
            {
                WriteByte((byte)0);
            }
        }
        while (bufferPosition <= 32)
        {
            WriteByte((byte)0);
        }
        // The 32 length bytes overwrite buffer bytes 32 to 63, including the zero at byte 32
        // written by the last padding loop.
        Array.Copy(bitLength, 0, buffer, 32, bitLength.Length);
        ProcessBuffer();
    }

    private byte[] GetBitLength()
    {
        byte[] bytes = new byte[32];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (byte)bitCount[i];
        }
        return bytes;
    }

    public int GetLength()
    {
        return 64;
    }
}
