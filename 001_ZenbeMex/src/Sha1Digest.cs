/*
 * Computes SHA-1 from input given as 32-bit big-endian words and writes the 20-byte hash.
 * AbsorbWord collects sixteen words and then runs ProcessBlock. AbsorbBitLength puts the 64-bit
 * length into the last two word slots. WriteDigest emits the five chaining values and resets the
 * object for reuse. The copy constructor, Clone and CopyFrom duplicate the whole state, so a
 * partly fed hash can be forked.
 */
using System;

/// <summary>
/// SHA-1 digest.
/// </summary>
internal sealed class Sha1Digest : BlockDigestBase
{
    /// <summary>
    /// These are the five chaining values. Reset loads the SHA-1 initial constants, and each
    /// ProcessBlock adds its result to them modulo 2^32.
    /// </summary>
    private uint h1;
    private uint h2;
    private uint h3;
    private uint h4;
    private uint h5;

    private int wordOffset;
    /// <summary>
    /// This is the message schedule. Slots 0 to 15 receive the block, and ProcessBlock derives
    /// slots 16 to 79 from them. wordOffset counts how many of the first sixteen slots are filled.
    /// </summary>
    private readonly uint[] words = new uint[80];

    public Sha1Digest()
    {
        Reset();
    }

    public Sha1Digest(Sha1Digest d) : base(d)
    {
        CopyState(d);
    }

    private void CopyState(Sha1Digest d)
    {
        dmlm(d);

        h1 = d.h1;
        h2 = d.h2;
        h3 = d.h3;
        h4 = d.h4;
        h5 = d.h5;

        // The whole 80-word array is copied, so the copy continues exactly where the source
        // stopped.
        Array.Copy(d.words, 0, words, 0, d.words.Length);
        wordOffset = d.wordOffset;
    }

    public override string AlgorithmName()
    {
        return StringTable2.Lookup(-2076676756);
    }

    public override int DigestSize()
    {
        return 20; 
    }

    internal override void AbsorbWord(byte[] d, int e)
    {
        words[wordOffset++] = EndianBitConverter.ReadUInt32BigEndianAt(d, e);

        // Sixteen words make one 512-bit block; ProcessBlock compresses it and sets wordOffset
        // back to 0.
        if (wordOffset == 16)
        {
            ProcessBlock();
        }
    }

    internal override void AbsorbBitLength(long d)
    {
        // The length needs slots 14 and 15. With wordOffset at 15 those slots are not free, so the
        // current block is compressed first and the length goes into the fresh, zeroed block. With
        // wordOffset at 14 the length fits at once.
        if (wordOffset > 14)
        {
            ProcessBlock();
        }

        // The high 32 bits go into slot 14 and the low 32 bits into slot 15, which is big-endian
        // order.
        words[14] = (uint)(d >> 32);
        words[15] = (uint)(d);
    }

    public override int WriteDigest(byte[] d, int e)
    {
        dmlm();

        EndianBitConverter.WriteUInt32BigEndianAt(h1, d, e);
        EndianBitConverter.WriteUInt32BigEndianAt(h2, d, e + 4);
        EndianBitConverter.WriteUInt32BigEndianAt(h3, d, e + 8);
        EndianBitConverter.WriteUInt32BigEndianAt(h4, d, e + 12);
        EndianBitConverter.WriteUInt32BigEndianAt(h5, d, e + 16);

        // Resetting after output lets the same instance hash a new message.
        Reset();

        return 20;
    }

    public override void Reset()
    {
        base.Reset();

        h1 = 0x67452301;
        h2 = 0xefcdab89;
        h3 = 0x98badcfe;
        h4 = 0x10325476;
        h5 = 0xc3d2e1f0;

        wordOffset = 0;
        Array.Clear(words, 0, words.Length);
    }

    private static uint Choose(uint d, uint e, uint x)
    {
        return (d & e) | ((~d) & x);
    }

    private static uint Parity(uint d, uint e, uint x)
    {
        return d ^ e ^ x;
    }

    private static uint Majority(uint d, uint e, uint x) 
    {
        return (d & e) | (d & x) | (e & x);
    }

    internal override void ProcessBlock()
    {
        // Expands the 16 block words to 80. Each new word is the XOR of the words 3, 8, 14 and 16
        // places back, rotated left by one bit.
        for (int i = 16; i < 80; i++)
        {
            uint t = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
            words[i] = t << 1 | t >> 31;
        }

        uint a, b, c, d, e;
        int j;

        a = h1; b = h2; c = h3; d = h4; e = h5;

        j = 0;

        // Each pass runs five steps, so four passes make a round of twenty. Instead of shifting a
        // to e after every step, each line writes into a different variable, and the roles return
        // to their starting order after five steps. The shift pairs rotate left by 5 and by 30,
        // and uint addition wraps modulo 2^32 in the default unchecked context.
        for (int i = 0; i < 4; i++) // round 1
        {
            e += (a << 5 | a >> 27) + Choose(b, c, d) + words[j++] + 0x5a827999U; b = (b << 30) | (b >> 2);
            d += (e << 5 | e >> 27) + Choose(a, b, c) + words[j++] + 0x5a827999U; a = (a << 30) | (a >> 2);
            c += (d << 5 | d >> 27) + Choose(e, a, b) + words[j++] + 0x5a827999U; e = (e << 30) | (e >> 2);
            b += (c << 5 | c >> 27) + Choose(d, e, a) + words[j++] + 0x5a827999U; d = (d << 30) | (d >> 2);
            a += (b << 5 | b >> 27) + Choose(c, d, e) + words[j++] + 0x5a827999U; c = (c << 30) | (c >> 2);
        }

        for (int i = 0; i < 4; i++) // round 2
        {
            e += (a << 5 | a >> 27) + Parity(b, c, d) + words[j++] + 0x6ed9eba1U; b = (b << 30) | (b >> 2);
            d += (e << 5 | e >> 27) + Parity(a, b, c) + words[j++] + 0x6ed9eba1U; a = (a << 30) | (a >> 2);
            c += (d << 5 | d >> 27) + Parity(e, a, b) + words[j++] + 0x6ed9eba1U; e = (e << 30) | (e >> 2);
            b += (c << 5 | c >> 27) + Parity(d, e, a) + words[j++] + 0x6ed9eba1U; d = (d << 30) | (d >> 2);
            a += (b << 5 | b >> 27) + Parity(c, d, e) + words[j++] + 0x6ed9eba1U; c = (c << 30) | (c >> 2);
        }

        for (int i = 0; i < 4; i++) // round 3
        {
            e += (a << 5 | a >> 27) + Majority(b, c, d) + words[j++] + 0x8f1bbcdcU; b = (b << 30) | (b >> 2);
            d += (e << 5 | e >> 27) + Majority(a, b, c) + words[j++] + 0x8f1bbcdcU; a = (a << 30) | (a >> 2);
            c += (d << 5 | d >> 27) + Majority(e, a, b) + words[j++] + 0x8f1bbcdcU; e = (e << 30) | (e >> 2);
            b += (c << 5 | c >> 27) + Majority(d, e, a) + words[j++] + 0x8f1bbcdcU; d = (d << 30) | (d >> 2);
            a += (b << 5 | b >> 27) + Majority(c, d, e) + words[j++] + 0x8f1bbcdcU; c = (c << 30) | (c >> 2);
        }

        for (int i = 0; i < 4; i++) // round 4
        {
            e += (a << 5 | a >> 27) + Parity(b, c, d) + words[j++] + 0xca62c1d6U; b = (b << 30) | (b >> 2);
            d += (e << 5 | e >> 27) + Parity(a, b, c) + words[j++] + 0xca62c1d6U; a = (a << 30) | (a >> 2);
            c += (d << 5 | d >> 27) + Parity(e, a, b) + words[j++] + 0xca62c1d6U; e = (e << 30) | (e >> 2);
            b += (c << 5 | c >> 27) + Parity(d, e, a) + words[j++] + 0xca62c1d6U; d = (d << 30) | (d >> 2);
            a += (b << 5 | b >> 27) + Parity(c, d, e) + words[j++] + 0xca62c1d6U; c = (c << 30) | (c >> 2);
        }

        // Update the state with the newly computed values and clear the temporary buffer.
        h1 += a; h2 += b; h3 += c; h4 += d; h5 += e;
        wordOffset = 0;
        // Only slots 0 to 15 need clearing, because slots 16 to 79 are recomputed at the start of
        // every block. The zeros also fill whatever words a final partial block leaves unset.
        Array.Clear(words, 0, 16);
    }


    public override INodeCloner Clone()
    {
        return new Sha1Digest(this);
    }

    public override void CopyFrom(INodeCloner d)
    {
        Sha1Digest obj = (Sha1Digest)d;
        CopyState(obj);
    }
}
