/*
 * Computes a SHA-1 digest incrementally. Bytes enter through AddByte or AddBytes and are gathered
 * four at a time into big-endian words by ProcessBlock, and every sixteenth word triggers
 * Compress, which folds the block into the five chaining values h0–h4. WriteHash pads the message
 * through Finish, writes the 20-byte result and resets, so one instance can hash message after
 * message. Clone and AssignFrom copy the whole state, letting a caller fork a partly hashed
 * prefix.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class Sha1Digest
{
    /// <summary>
    /// Holds a partial word of up to four bytes; bufferOffset counts how many of them are filled.
    /// </summary>
    private byte[] buffer;
    private int bufferOffset;
    /// <summary>
    /// Total message bytes, counted for the length field that Finish writes.
    /// </summary>
    private long byteCount;
    private uint h0;
    private uint h1;
    private uint h2;
    private uint h3;
    private uint h4;
    /// <summary>
    /// Index of the next free slot among the first 16 schedule words; words 16–79 are filled only
    /// inside Compress.
    /// </summary>
    private int wordOffset;
    private uint[] words = new uint[80];

    public Sha1Digest()
    {
        buffer = new byte[4];
        Reset();
    }

    public Sha1Digest(Sha1Digest other)
    {
        CopyState(other);
    }

    public void AddByte(byte input)
    {
        var target = buffer;
        var index = bufferOffset;
        bufferOffset = index + 1;
        target[index] = input;
        // A full buffer is one word and is passed on at once, leaving bufferOffset at zero.
        if (bufferOffset == buffer.Length)
        {
            ProcessBlock(buffer, 0);
            bufferOffset = 0;
        }
        byteCount++;
    }

    public void AddBytes(byte[] input, int offset, int length)
    {
        length = Math.Max(0, length);
        int processed = 0;
        // First tops up a partial word: with bufferOffset 3, one byte completes it and the loop
        // breaks.
        if (bufferOffset != 0)
        {
            while (processed < length)
            {
                var target = buffer;
                var index = bufferOffset;
                bufferOffset = index + 1;
                target[index] = input[offset + processed++];
                if (bufferOffset != 4)
                    continue;
                ProcessBlock(buffer, 0);
                bufferOffset = 0;
                break;
            }
        }

        // Rounds the rest down to whole words: with length 10 and processed 1, (9 & -4) + 1 = 9,
        // so input bytes 1–8 go in as two words read straight from input.
        int wholeWordsEnd = (length - processed & -4) + processed;
        while (processed < wholeWordsEnd)
        {
            ProcessBlock(input, offset + processed);
            processed += 4;
        }

        // Leftover bytes, fewer than four, wait in the buffer for the next call.
        while (processed < length)
        {
            var target = buffer;
            var index = bufferOffset;
            bufferOffset = index + 1;
            target[index] = input[offset + processed++];
        }

        byteCount += length;
    }

    public void Finish()
    {
        // The bit length is taken before padding, because the AddByte calls below also increment
        // byteCount.
        long bitLength = byteCount << 3;
        AddByte(128);
        // After the 0x80 marker, zeros pad only to the next word boundary; the remaining block
        // words are already zero from Reset or the last Compress.
        while (bufferOffset != 0)
            AddByte(0);
        WriteLength(bitLength);
        Compress();
    }

    public int GetBlockSize()
    {
        return 64;
    }

    private void CopyState(Sha1Digest other)
    {
        // Allocates a fresh buffer and copies words into this instance's own array, so the two
        // digests share no arrays.
        buffer = new byte[other.buffer.Length];
        Buffer.BlockCopy(other.buffer, 0, buffer, 0, other.buffer.Length);
        bufferOffset = other.bufferOffset;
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

    public void ProcessBlock(byte[] input, int offset)
    {
        // Consumes one four-byte word, read big-endian, not a whole block; the sixteenth word
        // triggers compression.
        words[wordOffset] = ReadUInt32BigEndian(input, offset);
        int next = wordOffset + 1;
        wordOffset = next;
        if (next == 16)
            Compress();
    }

    public void WriteLength(long bitLength)
    {
        // Words 14 and 15 hold the length, so when padding has reached word 15 the block is
        // compressed first and the length goes into a fresh zeroed block; 56 message bytes, for
        // example, end padding at wordOffset 15.
        if (wordOffset > 14)
            Compress();
        words[14] = (uint)(bitLength >> 32);
        words[15] = (uint)bitLength;
    }

    public int WriteHash(byte[] output, int offset)
    {
        // Finish completes the last block, so output needs 20 bytes free from offset; the Reset
        // afterwards readies the instance for a new message.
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
        bufferOffset = 0;
        Array.Clear(buffer, 0, buffer.Length);
        h0 = 1732584193U;
        h1 = 4023233417U;
        h2 = 2562383102U;
        h3 = 271733878U;
        h4 = 3285377520U;
        wordOffset = 0;
        Array.Clear(words, 0, words.Length);
    }

    private static uint Choose(uint x, uint y, uint z)
    {
        return (x & y) | (~x & z);
    }

    private static uint Parity(uint x, uint y, uint z)
    {
        return x ^ y ^ z;
    }

    private static uint Majority(uint x, uint y, uint z)
    {
        // Majority: each result bit is set when at least two of the inputs have it set.
        return (x & y) | ((x & z) | (y & z));
    }

    private void Compress()
    {
        // Expands the 16 message words into 80 schedule words, each the XOR of four earlier words
        // rotated left by one.
        for (int i = 16; i < 80; i++) {
            uint mixed = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
            words[i] = (mixed << 1 | mixed >> 31);
        }

        uint stateA = h0;
        uint stateB = h1;
        uint stateC = h2;
        uint stateD = h3;
        uint stateE = h4;
        int index = 0;
        // Each pass runs five rounds while the state variables rotate roles between statements
        // instead of being shuffled, so four passes give the 20 rounds of a stage; uint additions
        // wrap modulo 2^32 in the default unchecked context.
        for (int i = 0; i < 4; i++) {
            stateE += (stateA << 5 | stateA >> 27) + Choose(stateB, stateC, stateD) + words[index++] + 1518500249U;
            stateB = (stateB << 30 | stateB >> 2);
            stateD += (stateE << 5 | stateE >> 27) + Choose(stateA, stateB, stateC) + words[index++] + 1518500249U;
            stateA = (stateA << 30 | stateA >> 2);
            stateC += (stateD << 5 | stateD >> 27) + Choose(stateE, stateA, stateB) + words[index++] + 1518500249U;
            stateE = (stateE << 30 | stateE >> 2);
            stateB += (stateC << 5 | stateC >> 27) + Choose(stateD, stateE, stateA) + words[index++] + 1518500249U;
            stateD = (stateD << 30 | stateD >> 2);
            stateA += (stateB << 5 | stateB >> 27) + Choose(stateC, stateD, stateE) + words[index++] + 1518500249U;
            stateC = (stateC << 30 | stateC >> 2);
        }

        // Rounds 20–39 use Parity, as do rounds 60–79 below, each stage with its own constant.
        for (int i = 0; i < 4; i++) {
            stateE += (stateA << 5 | stateA >> 27) + Parity(stateB, stateC, stateD) + words[index++] + 1859775393U;
            stateB = (stateB << 30 | stateB >> 2);
            stateD += (stateE << 5 | stateE >> 27) + Parity(stateA, stateB, stateC) + words[index++] + 1859775393U;
            stateA = (stateA << 30 | stateA >> 2);
            stateC += (stateD << 5 | stateD >> 27) + Parity(stateE, stateA, stateB) + words[index++] + 1859775393U;
            stateE = (stateE << 30 | stateE >> 2);
            stateB += (stateC << 5 | stateC >> 27) + Parity(stateD, stateE, stateA) + words[index++] + 1859775393U;
            stateD = (stateD << 30 | stateD >> 2);
            stateA += (stateB << 5 | stateB >> 27) + Parity(stateC, stateD, stateE) + words[index++] + 1859775393U;
            stateC = (stateC << 30 | stateC >> 2);
        }

        for (int i = 0; i < 4; i++) {
            stateE += (stateA << 5 | stateA >> 27) + Majority(stateB, stateC, stateD) + words[index++] + 2400959708U;
            stateB = (stateB << 30 | stateB >> 2);
            stateD += (stateE << 5 | stateE >> 27) + Majority(stateA, stateB, stateC) + words[index++] + 2400959708U;
            stateA = (stateA << 30 | stateA >> 2);
            stateC += (stateD << 5 | stateD >> 27) + Majority(stateE, stateA, stateB) + words[index++] + 2400959708U;
            stateE = (stateE << 30 | stateE >> 2);
            stateB += (stateC << 5 | stateC >> 27) + Majority(stateD, stateE, stateA) + words[index++] + 2400959708U;
            stateD = (stateD << 30 | stateD >> 2);
            stateA += (stateB << 5 | stateB >> 27) + Majority(stateC, stateD, stateE) + words[index++] + 2400959708U;
            stateC = (stateC << 30 | stateC >> 2);
        }

        for (int i = 0; i < 4; i++) {
            stateE += (stateA << 5 | stateA >> 27) + Parity(stateB, stateC, stateD) + words[index++] + 3395469782U;
            stateB = (stateB << 30 | stateB >> 2);
            stateD += (stateE << 5 | stateE >> 27) + Parity(stateA, stateB, stateC) + words[index++] + 3395469782U;
            stateA = (stateA << 30 | stateA >> 2);
            stateC += (stateD << 5 | stateD >> 27) + Parity(stateE, stateA, stateB) + words[index++] + 3395469782U;
            stateE = (stateE << 30 | stateE >> 2);
            stateB += (stateC << 5 | stateC >> 27) + Parity(stateD, stateE, stateA) + words[index++] + 3395469782U;
            stateD = (stateD << 30 | stateD >> 2);
            stateA += (stateB << 5 | stateB >> 27) + Parity(stateC, stateD, stateE) + words[index++] + 3395469782U;
            stateC = (stateC << 30 | stateC >> 2);
        }

        h0 += stateA;
        h1 += stateB;
        h2 += stateC;
        h3 += stateD;
        h4 += stateE;
        // Clearing words 0–15 leaves the zeros that Finish relies on for padding; words 16–79 are
        // rewritten on every call.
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

    public Sha1Digest Clone()
    {
        return new Sha1Digest(this);
    }

    public void AssignFrom(Sha1Digest other)
    {
        CopyState(other);
    }
}
