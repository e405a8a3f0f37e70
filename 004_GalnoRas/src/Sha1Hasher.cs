/*
 * Computes SHA-1 digests on top of DigestBase. ProcessBlock reads one big-endian 32-bit word per
 * call into a 16-slot block area. When that area fills, Transform expands it to 80 words, runs 80
 * rounds and adds the result into the five state words h1 to h5. WriteHashTo calls Finish, writes
 * the 20-byte digest big-endian and resets the state so the instance can be reused.
 */
using System;

internal sealed class Sha1Hasher : DigestBase
{
    private uint h1;
    private uint h2;
    private uint h3;
    private uint h4;
    private uint h5;

    private int wordOffset;
    /// <summary>
    /// Slots 0 to 15 buffer the current 64-byte block, and slots 16 to 79 hold the message schedule
    /// that Transform derives from them.
    /// </summary>
    private readonly uint[] words = new uint[80];

    public Sha1Hasher()
    {
        Reset();
    }

    /// <summary>
    /// Copies the state words, the buffered block and the offset, so the copy can continue hashing
    /// independently of a.
    /// </summary>
    public Sha1Hasher(Sha1Hasher a)
        : base(a)
    {
        h1 = a.h1;
        h2 = a.h2;
        h3 = a.h3;
        h4 = a.h4;
        h5 = a.h5;

        Array.Copy(a.words, 0, words, 0, a.words.Length);
        wordOffset = a.wordOffset;
    }

    public override string AlgorithmName()
    {
        return "SHA-1";
    }

    public override int GetHashSize()
    {
        return 20;
    }

    internal override void ProcessBlock(byte[] a, int b)
    {
        words[wordOffset] = ByteOrderConverter.ReadUInt32BigEndian(a, b);

        if (++wordOffset == 16)
        {
            Transform();
        }
    }

    internal override void ProcessLength(long a)
    {
        // Words 14 and 15 are reserved for the length. If the block already holds 15 words there
        // is no room, so it is transformed first and the length goes into the cleared next block.
        if (wordOffset > 14)
        {
            Transform();
        }

        // Casting to ulong makes the shift logical. For example, a length of 0x100000008 puts 1 in
        // word 14 and 8 in word 15.
        words[14] = (uint)((ulong)a >> 32);
        words[15] = (uint)a;
    }

    public override int WriteHashTo(byte[] a, int b)
    {
        // The destination must have 20 bytes available starting at b.
        Finish();

        ByteOrderConverter.WriteUInt32BigEndian(h1, a, b);
        ByteOrderConverter.WriteUInt32BigEndian(h2, a, b + 4);
        ByteOrderConverter.WriteUInt32BigEndian(h3, a, b + 8);
        ByteOrderConverter.WriteUInt32BigEndian(h4, a, b + 12);
        ByteOrderConverter.WriteUInt32BigEndian(h5, a, b + 16);

        Reset();

        return 20;
    }

    public override void Reset()
    {
        base.Reset();

        // These are the standard SHA-1 initial hash values, written in decimal.
        h1 = 1732584193;
        h2 = 4023233417U;
        h3 = 2562383102U;
        h4 = 271733878;
        h5 = 3285377520U;

        wordOffset = 0;
        Array.Clear(words, 0, words.Length);
    }

    /// <summary>
    /// Takes each bit from b where a is 1 and from c where a is 0.
    /// </summary>
    private static uint Choose(uint a, uint b, uint c)
    {
        return ((a & (b ^ c)) ^ c);
    }

    private static uint Parity(uint a, uint b, uint c)
    {
        return (a ^ b ^ c);
    }

    private static uint Majority(uint a, uint b, uint c)
    {
        // Yields 1 in each bit position where at least two of the three inputs are 1.
        return ((a & (b | c)) | (b & c));
    }

    internal override void Transform()
    {
        // In this message schedule, each new word is the XOR of four earlier words, rotated left
        // by one bit.
        for (int idx = 16; idx < 80; ++idx)
        {
            uint t = words[idx - 3] ^ words[idx - 8] ^ words[idx - 14] ^ words[idx - 16];
            words[idx] = ((t << 1) | (t >> 31));
        }

        uint A = h1;
        uint B = h2;
        uint C = h3;
        uint D = h4;
        uint E = h5;

        int idx2 = 0;
        // Each pass performs five rounds, rotating the variable roles in the code instead of
        // swapping values. Four passes therefore give twenty rounds per stage, and idx2 reaches 80
        // after the fourth stage.
        for (int j = 0; j < 4; j++)
        {
            E += (A << 5 | A >> 27) + Choose(B, C, D) + words[idx2++] + 0x5a827999;
            B = (B << 30 | B >> 2);
            D += (E << 5 | E >> 27) + Choose(A, B, C) + words[idx2++] + 0x5a827999;
            A = (A << 30 | A >> 2);
            C += (D << 5 | D >> 27) + Choose(E, A, B) + words[idx2++] + 0x5a827999;
            E = (E << 30 | E >> 2);
            B += (C << 5 | C >> 27) + Choose(D, E, A) + words[idx2++] + 0x5a827999;
            D = (D << 30 | D >> 2);
            A += (B << 5 | B >> 27) + Choose(C, D, E) + words[idx2++] + 0x5a827999;
            C = (C << 30 | C >> 2);
        }
        for (int j = 0; j < 4; j++)
        {
            E += (A << 5 | A >> 27) + Parity(B, C, D) + words[idx2++] + 0x6ed9eba1;
            B = (B << 30 | B >> 2);
            D += (E << 5 | E >> 27) + Parity(A, B, C) + words[idx2++] + 0x6ed9eba1;
            A = (A << 30 | A >> 2);
            C += (D << 5 | D >> 27) + Parity(E, A, B) + words[idx2++] + 0x6ed9eba1;
            E = (E << 30 | E >> 2);
            B += (C << 5 | C >> 27) + Parity(D, E, A) + words[idx2++] + 0x6ed9eba1;
            D = (D << 30 | D >> 2);
            A += (B << 5 | B >> 27) + Parity(C, D, E) + words[idx2++] + 0x6ed9eba1;
            C = (C << 30 | C >> 2);
        }
        for (int j = 0; j < 4; j++)
        {
            E += (A << 5 | A >> 27) + Majority(B, C, D) + words[idx2++] + 0x8f1bbcdc;
            B = (B << 30 | B >> 2);
            D += (E << 5 | E >> 27) + Majority(A, B, C) + words[idx2++] + 0x8f1bbcdc;
            A = (A << 30 | A >> 2);
            C += (D << 5 | D >> 27) + Majority(E, A, B) + words[idx2++] + 0x8f1bbcdc;
            E = (E << 30 | E >> 2);
            B += (C << 5 | C >> 27) + Majority(D, E, A) + words[idx2++] + 0x8f1bbcdc;
            D = (D << 30 | D >> 2);
            A += (B << 5 | B >> 27) + Majority(C, D, E) + words[idx2++] + 0x8f1bbcdc;
            C = (C << 30 | C >> 2);
        }
        for (int j = 0; j < 4; j++)
        {
            E += (A << 5 | A >> 27) + Parity(B, C, D) + words[idx2++] + 0xca62c1d6;
            B = (B << 30 | B >> 2);
            D += (E << 5 | E >> 27) + Parity(A, B, C) + words[idx2++] + 0xca62c1d6;
            A = (A << 30 | A >> 2);
            C += (D << 5 | D >> 27) + Parity(E, A, B) + words[idx2++] + 0xca62c1d6;
            E = (E << 30 | E >> 2);
            B += (C << 5 | C >> 27) + Parity(D, E, A) + words[idx2++] + 0xca62c1d6;
            D = (D << 30 | D >> 2);
            A += (B << 5 | B >> 27) + Parity(C, D, E) + words[idx2++] + 0xca62c1d6;
            C = (C << 30 | C >> 2);
        }

        // These uint additions wrap modulo 2^32 unless the code is compiled with overflow
        // checking.
        h1 += A;
        h2 += B;
        h3 += C;
        h4 += D;
        h5 += E;

        wordOffset = 0;
        // Only the block area is cleared, because slots 16 to 79 are fully rewritten by the next
        // Transform.
        Array.Clear (words, 0, 16);
    }
}
