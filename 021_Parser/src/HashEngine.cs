/*
 * Computes a SHA-1 digest incrementally. Bytes are gathered four at a time into big-endian words,
 * and every sixteenth word triggers ProcessBlock, which folds the 64-byte block into the five
 * chaining values h0 to h4. ComputeHash pads the message, appends its bit length, writes the
 * 20-byte digest and resets, so one instance can hash messages one after another. Clone and
 * CopyFrom copy the full state, so the copy continues independently from the same point.
 */
using System;

internal sealed class HashEngine
{
    /// <summary>
    /// Holds the 0 to 3 bytes of a word not yet complete; wordBufferOffset is their count.
    /// </summary>
    private byte[] wordBuffer;
    private int wordBufferOffset;
    private long byteCount;
    private uint h0;
    private uint h1;
    private uint h2;
    private uint h3;
    private uint h4;
    private int wordOffset;
    /// <summary>
    /// Entries 0 to 15 are the current block, of which wordOffset are filled; entries 16 to 79 are
    /// the expanded schedule that each ProcessBlock rebuilds.
    /// </summary>
    private uint[] words = new uint[80];

    public HashEngine()
    {
        wordBuffer = new byte[4];
        Reset();
    }

    public HashEngine(HashEngine other)
    {
        // The field initializer has already allocated words, so CopyState can copy into it.
        CopyState(other);
    }

    public void Update(byte input)
    {
        wordBuffer[wordBufferOffset++] = input;
        if (wordBufferOffset == wordBuffer.Length)
        {
            AppendWord(wordBuffer, 0);
            wordBufferOffset = 0;
        }
        byteCount++;
    }

    /// <summary>
    /// Completes a partly filled word first, then reads whole words straight from input, then
    /// buffers the remainder. A negative length is treated as 0.
    /// </summary>
    public void Update(byte[] input, int offset, int length)
    {
        length = Math.Max(0, length);
        int i = 0;
        if (wordBufferOffset != 0)
        {
            while (i < length)
            {
                wordBuffer[wordBufferOffset++] = input[offset + i++];
                if (wordBufferOffset == 4)
                {
                    AppendWord(wordBuffer, 0);
                    wordBufferOffset = 0;
                    break;
                }
            }
        }
        // Rounds the remaining count down to a multiple of 4. Example: with an empty word buffer
        // and length 10, limit is 8, words are read at offset and offset + 4, and 2 bytes stay
        // buffered.
        for (int limit = (length - i & -4) + i; i < limit; i += 4)
        {
            AppendWord(input, offset + i);
        }
        while (i < length)
        {
            wordBuffer[wordBufferOffset++] = input[offset + i++];
        }
        byteCount += length;
    }

    public void Finish()
    {
        // The bit length is captured before padding, because the 0x80 byte and the zero bytes also
        // pass through Update and raise byteCount. Example: a 3-byte message gives 24, 0x80
        // completes word 0, and the length goes into words 14 and 15 of the same block.
        long bitLength = byteCount << 3;
        Update((byte)0x80);
        while (wordBufferOffset != 0)
        {
            Update((byte)0);
        }
        WriteLength(bitLength);
        ProcessBlock();
    }

    public int GetBlockSize()
    {
        return 64;
    }

    private void CopyState(HashEngine other)
    {
        wordBuffer = new byte[other.wordBuffer.Length];
        Buffer.BlockCopy(other.wordBuffer, 0, wordBuffer, 0, other.wordBuffer.Length);
        wordBufferOffset = other.wordBufferOffset;
        byteCount = other.byteCount;
        h0 = other.h0;
        h1 = other.h1;
        h2 = other.h2;
        h3 = other.h3;
        h4 = other.h4;
        Array.Copy(other.words, 0, words, 0, other.words.Length);
        wordOffset = other.wordOffset;
    }

    public int GetHashSize()
    {
        return 20;
    }

    public void AppendWord(byte[] input, int offset)
    {
        words[wordOffset] = ReadUInt32BigEndian(input, offset);
        wordOffset++;
        if (wordOffset == 16)
        {
            ProcessBlock();
        }
    }

    /// <summary>
    /// Words 14 and 15 hold the length. If 15 words are already filled, that block is processed
    /// first and the length goes into a fresh, zeroed block.
    /// </summary>
    public void WriteLength(long bitLength)
    {
        if (wordOffset > 14)
        {
            ProcessBlock();
        }
        words[14] = (uint)(bitLength >> 32);
        words[15] = (uint)bitLength;
    }

    /// <summary>
    /// output needs 20 bytes from offset. The engine is reset afterward, so a second call without
    /// new input hashes an empty message.
    /// </summary>
    public int ComputeHash(byte[] output, int offset)
    {
        Finish();
        WriteUInt32BigEndian(h0, output, offset);
        WriteUInt32BigEndian(h1, output, offset + 4);
        WriteUInt32BigEndian(h2, output, offset + 8);
        WriteUInt32BigEndian(h3, output, offset + 12);
        WriteUInt32BigEndian(h4, output, offset + 16);
        Reset();
        return 20;
    }

    public void Reset()
    {
        byteCount = 0L;
        wordBufferOffset = 0;
        Array.Clear(wordBuffer, 0, wordBuffer.Length);
        h0 = 0x67452301;
        h1 = 0xefcdab89;
        h2 = 0x98badcfe;
        h3 = 0x10325476;
        h4 = 0xc3d2e1f0;
        wordOffset = 0;
        Array.Clear(words, 0, words.Length);
    }

    private static uint Choose(uint u, uint v, uint w)
    {
        return (u & v) | (~u & w);
    }

    private static uint Parity(uint u, uint v, uint w)
    {
        return (u ^ v ^ w);
    }

    private static uint Majority(uint u, uint v, uint w)
    {
        return (u & v) | (u & w) | (v & w);
    }

    /// <summary>
    /// Expands 16 words to 80 with a one-bit left rotation, then runs four groups of 20 steps. Each
    /// loop pass does five steps and rotates which variable is updated instead of shifting values.
    /// Clearing words 0 to 15 keeps unwritten words zero for the next block, including the padding
    /// block.
    /// </summary>
    private void ProcessBlock()
    {
        uint a, b, c, d, e;
        int idx, t, round1, round2, round3, round4;

        for (t = 16; t < 80; t++)
        {
            uint temp = words[t - 3] ^ words[t - 8] ^ words[t - 14] ^ words[t - 16];
            words[t] = (temp << 1) | (temp >> 31);
        }

        a = h0;
        b = h1;
        c = h2;
        d = h3;
        e = h4;
        idx = 0;

        for (round1 = 0; round1 < 4; round1++)
        {
            e += ((a << 5) | (a >> 27)) + Choose(b, c, d) + words[idx++] + 0x5A827999;
            b = (b << 30) | (b >> 2);
            d += ((e << 5) | (e >> 27)) + Choose(a, b, c) + words[idx++] + 0x5A827999;
            a = (a << 30) | (a >> 2);
            c += ((d << 5) | (d >> 27)) + Choose(e, a, b) + words[idx++] + 0x5A827999;
            e = (e << 30) | (e >> 2);
            b += ((c << 5) | (c >> 27)) + Choose(d, e, a) + words[idx++] + 0x5A827999;
            d = (d << 30) | (d >> 2);
            a += ((b << 5) | (b >> 27)) + Choose(c, d, e) + words[idx++] + 0x5A827999;
            c = (c << 30) | (c >> 2);
        }

        for (round2 = 0; round2 < 4; round2++)
        {
            e += ((a << 5) | (a >> 27)) + Parity(b, c, d) + words[idx++] + 0x6ED9EBA1;
            b = (b << 30) | (b >> 2);
            d += ((e << 5) | (e >> 27)) + Parity(a, b, c) + words[idx++] + 0x6ED9EBA1;
            a = (a << 30) | (a >> 2);
            c += ((d << 5) | (d >> 27)) + Parity(e, a, b) + words[idx++] + 0x6ED9EBA1;
            e = (e << 30) | (e >> 2);
            b += ((c << 5) | (c >> 27)) + Parity(d, e, a) + words[idx++] + 0x6ED9EBA1;
            d = (d << 30) | (d >> 2);
            a += ((b << 5) | (b >> 27)) + Parity(c, d, e) + words[idx++] + 0x6ED9EBA1;
            c = (c << 30) | (c >> 2);
        }

        for (round3 = 0; round3 < 4; round3++)
        {
            e += ((a << 5) | (a >> 27)) + Majority(b, c, d) + words[idx++] + 0x8F1BBCDC;
            b = (b << 30) | (b >> 2);
            d += ((e << 5) | (e >> 27)) + Majority(a, b, c) + words[idx++] + 0x8F1BBCDC;
            a = (a << 30) | (a >> 2);
            c += ((d << 5) | (d >> 27)) + Majority(e, a, b) + words[idx++] + 0x8F1BBCDC;
            e = (e << 30) | (e >> 2);
            b += ((c << 5) | (c >> 27)) + Majority(d, e, a) + words[idx++] + 0x8F1BBCDC;
            d = (d << 30) | (d >> 2);
            a += ((b << 5) | (b >> 27)) + Majority(c, d, e) + words[idx++] + 0x8F1BBCDC;
            c = (c << 30) | (c >> 2);
        }

        for (round4 = 0; round4 < 4; round4++)
        {
            e += ((a << 5) | (a >> 27)) + Parity(b, c, d) + words[idx++] + 0xCA62C1D6;
            b = (b << 30) | (b >> 2);
            d += ((e << 5) | (e >> 27)) + Parity(a, b, c) + words[idx++] + 0xCA62C1D6;
            a = (a << 30) | (a >> 2);
            c += ((d << 5) | (d >> 27)) + Parity(e, a, b) + words[idx++] + 0xCA62C1D6;
            e = (e << 30) | (e >> 2);
            b += ((c << 5) | (c >> 27)) + Parity(d, e, a) + words[idx++] + 0xCA62C1D6;
            d = (d << 30) | (d >> 2);
            a += ((b << 5) | (b >> 27)) + Parity(c, d, e) + words[idx++] + 0xCA62C1D6;
            c = (c << 30) | (c >> 2);
        }

        h0 += a;
        h1 += b;
        h2 += c;
        h3 += d;
        h4 += e;
        wordOffset = 0;
        Array.Clear(words, 0, 16);
    }

    private static void WriteUInt32BigEndian(uint value, byte[] output, int offset)
    {
        output[offset] = (byte)(value >> 24);
        output[offset + 1] = (byte)(value >> 16);
        output[offset + 2] = (byte)(value >> 8);
        output[offset + 3] = (byte)value;
    }

    private static uint ReadUInt32BigEndian(byte[] input, int offset)
    {
        return (uint)((input[offset] << 24) | (input[offset + 1] << 16) | (input[offset + 2] << 8) | input[offset + 3]);
    }

    public HashEngine Clone()
    {
        return new HashEngine(this);
    }

    public void CopyFrom(HashEngine other)
    {
        CopyState(other);
    }
}
