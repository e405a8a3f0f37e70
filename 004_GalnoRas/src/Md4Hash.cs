/*
 * Computes MD4 digests over bytes fed through DigestBase. ProcessBlock packs each four bytes
 * little-endian into a 16-word buffer and compresses it when the buffer is full. ProcessLength
 * puts the 64-bit message bit length in words 14 and 15. FinalizeHash calls the base Finish,
 * writes the four state words as 16 little-endian bytes and then resets, and the copy constructor
 * lets a running hash be forked.
 */
using System;

internal sealed class Md4Hash : DigestBase
{
    /// <summary>
    /// Added in each step of round 2 and round 3 respectively.
    /// </summary>
    private const int Round2Constant = 1518500249;
    private const int Round3Constant = 1859775393;

    private int stateA;
    private int stateB;
    private int stateC;
    private int stateD;
    /// <summary>
    /// Number of words buffered in the current block, from 0 to 15; reaching 16 triggers
    /// TransformBlock.
    /// </summary>
    private int wordOffset;
    private int[] words = new int[16];

    public Md4Hash()
    {
        Reset();
    }

    public Md4Hash(Md4Hash other) : base(other)
    {
        stateA = other.stateA;
        stateB = other.stateB;
        stateC = other.stateC;
        stateD = other.stateD;
        Array.Copy(other.words, 0, words, 0, other.words.Length);
        wordOffset = other.wordOffset;
    }

    public override string AlgorithmName()
    {
        return "MD4";
    }

    public override int HashSize()
    {
        return 16;
    }

    internal override void ProcessBlock(byte[] input, int offset)
    {
        // Little-endian packing: bytes 01 02 03 04 become the word 0x04030201.
        words[wordOffset++] = input[offset] & 255
            | (input[offset + 1] & 255) << 8
            | (input[offset + 2] & 255) << 16
            | (input[offset + 3] & 255) << 24;
        if (wordOffset == 16)
        {
            TransformBlock();
        }
    }

    internal override void ProcessLength(long bitLength)
    {
        // With more than 14 words buffered the length cannot fit in words 14 and 15, so the block
        // is compressed first and the length goes into the freshly zeroed buffer.
        if (wordOffset > 14)
        {
            TransformBlock();
        }
        // The low 32 bits go to word 14 and the high 32 bits to word 15; a bit length of
        // 0x100000008 gives words[14] = 8 and words[15] = 1.
        words[14] = (int)(bitLength & 4294967295L);
        words[15] = (int)((ulong)bitLength >> 32);
    }

    private void WriteWord(int word, byte[] output, int offset)
    {
        output[offset] = (byte)word;
        output[offset + 1] = (byte)((uint)word >> 8);
        output[offset + 2] = (byte)((uint)word >> 16);
        output[offset + 3] = (byte)((uint)word >> 24);
    }

    public override int FinalizeHash(byte[] output, int offset)
    {
        Finish();
        WriteWord(stateA, output, offset);
        WriteWord(stateB, output, offset + 4);
        WriteWord(stateC, output, offset + 8);
        WriteWord(stateD, output, offset + 12);
        Reset();
        return 16;
    }

    public override void Reset()
    {
        base.Reset();
        // Standard MD4 initial chaining values, restored on every reset and after each
        // finalization.
        stateA = 1732584193;
        stateB = -271733879;
        stateC = -1732584194;
        stateD = 271733878;
        wordOffset = 0;
        for (int i = 0; i != words.Length; i++)
        {
            words[i] = 0;
        }
    }

    /// <summary>
    /// The unsigned shift stops sign bits from being copied in, so the bits wrap around as a true
    /// 32-bit rotation.
    /// </summary>
    private int RotateLeft(int value, int bits)
    {
        return value << bits | (int)((uint)value >> (32 - bits));
    }

    /// <summary>
    /// Takes bits of v where u is set and bits of w elsewhere; G below is the bitwise majority of
    /// its inputs and H is their parity.
    /// </summary>
    private int F(int u, int v, int w)
    {
        return u & v | ~u & w;
    }

    private int G(int u, int v, int w)
    {
        return u & v | u & w | v & w;
    }

    private int H(int u, int v, int w)
    {
        return u ^ v ^ w;
    }

    internal override void TransformBlock()
    {
        int a = stateA;
        int b = stateB;
        int c = stateC;
        int d = stateD;

        // Round 1: words taken in order
        for (int i = 0; i < 16; i += 4)
        {
            a = RotateLeft(a + F(b, c, d) + words[i], 3);
            d = RotateLeft(d + F(a, b, c) + words[i + 1], 7);
            c = RotateLeft(c + F(d, a, b) + words[i + 2], 11);
            b = RotateLeft(b + F(c, d, a) + words[i + 3], 19);
        }

        // Round 2: words taken by columns
        for (int i = 0; i < 4; i++)
        {
            a = RotateLeft(a + G(b, c, d) + words[i] + Round2Constant, 3);
            d = RotateLeft(d + G(a, b, c) + words[i + 4] + Round2Constant, 5);
            c = RotateLeft(c + G(d, a, b) + words[i + 8] + Round2Constant, 9);
            b = RotateLeft(b + G(c, d, a) + words[i + 12] + Round2Constant, 13);
        }

        // Round 3: columns in bit-reversed order
        int[] columnOrder = { 0, 2, 1, 3 };
        foreach (int i in columnOrder)
        {
            a = RotateLeft(a + H(b, c, d) + words[i] + Round3Constant, 3);
            d = RotateLeft(d + H(a, b, c) + words[i + 8] + Round3Constant, 9);
            c = RotateLeft(c + H(d, a, b) + words[i + 4] + Round3Constant, 11);
            b = RotateLeft(b + H(c, d, a) + words[i + 12] + Round3Constant, 15);
        }

        // Feeds the round output forward into the chaining state; int addition wraps modulo 2^32
        // because C# arithmetic is unchecked by default.
        stateA += a;
        stateB += b;
        stateC += c;
        stateD += d;

        // The buffer is zeroed so that words not written later, including the padding region
        // before the length, hold zero.
        wordOffset = 0;
        for (int i = 0; i != words.Length; i++)
        {
            words[i] = 0;
        }
    }
}
