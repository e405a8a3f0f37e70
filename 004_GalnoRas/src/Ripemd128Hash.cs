/*
 * Computes a RIPEMD-128 digest over 32-bit little-endian words. HashCore packs each four input
 * bytes into a word and runs ProcessBlock once sixteen words, one 64-byte block, are collected.
 * AppendLength places the 64-bit message length in words 14 and 15, flushing the block first if
 * those slots are taken. FinalizeHash calls bvws, writes the four chaining words h0 to h3 out
 * little-endian and resets, so the instance can be reused. ProcessBlock mixes the block through
 * two parallel lines of four 16-step rounds and folds both lines into the chaining words.
 */
using System;

/// <summary>
///     implementation of RipeMD128.
/// </summary>
internal sealed class Ripemd128Hash : DigestBase
{
    /// <summary>
    /// The four chaining words carry the digest state from block to block; Reset loads their
    /// starting values.
    /// </summary>
    private int h0;
    private int h1;
    private int h2;
    private int h3;
    /// <summary>
    /// Index of the next free slot in words, from 0 to 15; reaching 16 triggers ProcessBlock, which
    /// sets it back to 0.
    /// </summary>
    private int wordOffset;
    private int[] words = new int[16];


    /**
     * Standard constructor
     */
    public Ripemd128Hash()
    {
        Reset();
    }

    /**
     * Copy constructor.  This will copy the state of the provided
     * message digest.
     */
    public Ripemd128Hash(Ripemd128Hash t)
        : base(t)
    {
        // The chaining words, the partly filled block and its offset are all copied into this
        // object's own array, so the copy can carry on hashing from the same point as t.
        h0 = t.h0;
        h1 = t.h1;
        h2 = t.h2;
        h3 = t.h3;

        Array.Copy(t.words, 0, words, 0, t.words.Length);

        wordOffset = t.wordOffset;
    }

    public override string AlgorithmName()
    {
        return "RIPEMD128";
    }

    /**
     * return the size, in bytes, of the digest produced by this message digest.
     *
     * @return the size, in bytes, of the digest produced by this message digest.
     */
    public override int HashSize()
    {
        // Four 32-bit chaining words give 16 bytes.
        return 16;
    }

    internal override void HashCore(byte[] input, int inOff)
    {
        // The byte at inOff is the least significant, so bytes 01 02 03 04 give 0x04030201; four
        // bytes from inOff must exist.
        words[wordOffset++] = input[inOff] & 0xff
            | (input[inOff + 1] & 0xff) << 8
            | (input[inOff + 2] & 0xff) << 16
            | (input[inOff + 3] & 0xff) << 24;

        if (wordOffset == 16)
        {
            ProcessBlock();
        }
    }

    internal override void AppendLength(long bitLength)
    {
        // With wordOffset at 15, word 14 already holds data, so the block is processed first and
        // the length goes into a fresh, zeroed block.
        if (wordOffset > 14)
        {
            this.ProcessBlock();
        }

        // Low 32 bits go to word 14 and high 32 bits to word 15; a length of 0x100000008 bits
        // gives 8 and 1.
        this.words[14] = (int)((bitLength) & 0xffffffff);
        this.words[15] = (int)(bitLength >> 32);
    }

    private void UnpackWord(int word, byte[] output, int offset)
    {
        // Least significant byte first, the reverse of the packing in HashCore.
        output[offset] = (byte)word;
        output[offset + 1] = (byte)(word >> 8);
        output[offset + 2] = (byte)(word >> 16);
        output[offset + 3] = (byte)(word >> 24);
    }

    public override int FinalizeHash(byte[] output, int outOff)
    {
        bvws();

        // The output needs 16 bytes from outOff, with h0 first.
        UnpackWord(h0, output, outOff);
        UnpackWord(h1, output, outOff + 4);
        UnpackWord(h2, output, outOff + 8);
        UnpackWord(h3, output, outOff + 12);

        // Resetting after output leaves the object ready for a new message.
        Reset();

        return 16;
    }

    /**
     * reset the message digest.
     */
    public override void Reset()
    {
        base.Reset();

        h0 = unchecked((int)0x67452301);
        h1 = unchecked((int)0xefcdab89);
        h2 = unchecked((int)0x98badcfe);
        h3 = unchecked((int)0x10325476);
        wordOffset = 0;

        // Clearing the words means a new message never sees data left from the previous one.
        for (int i = 0; i != words.Length; i++)
        {
            words[i] = 0;
        }
    }

    /*
     * rotate int x left n bits.
     */
    private int RotateLeft(int x, int n)
    {
        // The uint cast makes the right shift logical, so no sign bits fill in;
        // RotateLeft(0x80000001, 1) gives 0x00000003.
        return (x << n) | (int)((uint)x >> (32 - n));
    }

    /*
     * F function
     */
    private int F1(int x, int y, int z)
    {
        return x ^ y ^ z;
    }

    /*
     * G function
     */
    private int F2(int x, int y, int z)
    {
        // Takes bits of y where x is 1 and bits of z where x is 0.
        return (x & y) | (~x & z);
    }

    /*
     * H function
     */
    private int F3(int x, int y, int z)
    {
        return (x | ~y) ^ z;
    }

    /*
     * I function
     */
    private int F4(int x, int y, int z)
    {
        // Takes bits of x where z is 1 and bits of y where z is 0.
        return (x & z) | (y & ~z);
    }

    /*
     * FF
     */
    private int FF(int a, int b, int c, int d, int x, int s)
    {
        // Each step adds the round function, one message word and, except in FF and FFF, a round
        // constant, then rotates by s; all additions wrap modulo 2^32.
        return RotateLeft(a + F1(b, c, d) + x, s);
    }

    /*
     * GG
     */
    private int GG(int a, int b, int c, int d, int x, int s)
    {
        return RotateLeft(a + F2(b, c, d) + x + 0x5a827999, s);
    }

    /*
     * HH
     */
    private int HH(int a, int b, int c, int d, int x, int s)
    {
        return RotateLeft(a + F3(b, c, d) + x + 0x6ed9eba1, s);
    }

    /*
     * II
     */
    private int II(int a, int b, int c, int d, int x, int s)
    {
        // The constant is written negative because its unsigned form, 0x8f1bbcdc, does not fit in
        // an int.
        return RotateLeft(a + F4(b, c, d) + x + -0x70e44324, s);
    }

    /*
     * FFF
     */
    private int FFF(int a, int b, int c, int d, int x, int s)
    {
        return RotateLeft(a + F1(b, c, d) + x, s);
    }

    /*
     * GGG
     */
    private int GGG(int a, int b, int c, int d, int x, int s)
    {
        return RotateLeft(a + F2(b, c, d) + x + 0x6d703ef3, s);
    }

    /*
     * HHH
     */
    private int HHH(int a, int b, int c, int d, int x, int s)
    {
        return RotateLeft(a + F3(b, c, d) + x + 0x5c4dd124, s);
    }

    /*
     * III
     */
    private int III(int a, int b, int c, int d, int x, int s)
    {
        return RotateLeft(a + F4(b, c, d) + x + 0x50a28be6, s);
    }

    internal override void ProcessBlock()
    {
        int a, b, c, d;
        int aa, bb, cc, dd;

        // a to d run the left line and aa to dd run the right line, both starting from the same
        // chaining words.
        a = aa = h0;
        b = bb = h1;
        c = cc = h2;
        d = dd = h3;

        // Each step updates one register, cycling a, d, c, b, and uses a fixed word order and
        // shift amounts per round; changing any index or shift changes every digest.
        a = FF(a, b, c, d, words[0], 11);
        d = FF(d, a, b, c, words[1], 14);
        c = FF(c, d, a, b, words[2], 15);
        b = FF(b, c, d, a, words[3], 12);
        a = FF(a, b, c, d, words[4], 5);
        d = FF(d, a, b, c, words[5], 8);
        c = FF(c, d, a, b, words[6], 7);
        b = FF(b, c, d, a, words[7], 9);
        a = FF(a, b, c, d, words[8], 11);
        d = FF(d, a, b, c, words[9], 13);
        c = FF(c, d, a, b, words[10], 14);
        b = FF(b, c, d, a, words[11], 15);
        a = FF(a, b, c, d, words[12], 6);
        d = FF(d, a, b, c, words[13], 7);
        c = FF(c, d, a, b, words[14], 9);
        b = FF(b, c, d, a, words[15], 8);

        a = GG(a, b, c, d, words[7], 7);
        d = GG(d, a, b, c, words[4], 6);
        c = GG(c, d, a, b, words[13], 8);
        b = GG(b, c, d, a, words[1], 13);
        a = GG(a, b, c, d, words[10], 11);
        d = GG(d, a, b, c, words[6], 9);
        c = GG(c, d, a, b, words[15], 7);
        b = GG(b, c, d, a, words[3], 15);
        a = GG(a, b, c, d, words[12], 7);
        d = GG(d, a, b, c, words[0], 12);
        c = GG(c, d, a, b, words[9], 15);
        b = GG(b, c, d, a, words[5], 9);
        a = GG(a, b, c, d, words[2], 11);
        d = GG(d, a, b, c, words[14], 7);
        c = GG(c, d, a, b, words[11], 13);
        b = GG(b, c, d, a, words[8], 12);

        a = HH(a, b, c, d, words[3], 11);
        d = HH(d, a, b, c, words[10], 13);
        c = HH(c, d, a, b, words[14], 6);
        b = HH(b, c, d, a, words[4], 7);
        a = HH(a, b, c, d, words[9], 14);
        d = HH(d, a, b, c, words[15], 9);
        c = HH(c, d, a, b, words[8], 13);
        b = HH(b, c, d, a, words[1], 15);
        a = HH(a, b, c, d, words[2], 14);
        d = HH(d, a, b, c, words[7], 8);
        c = HH(c, d, a, b, words[0], 13);
        b = HH(b, c, d, a, words[6], 6);
        a = HH(a, b, c, d, words[13], 5);
        d = HH(d, a, b, c, words[11], 12);
        c = HH(c, d, a, b, words[5], 7);
        b = HH(b, c, d, a, words[12], 5);

        a = II(a, b, c, d, words[1], 11);
        d = II(d, a, b, c, words[9], 12);
        c = II(c, d, a, b, words[11], 14);
        b = II(b, c, d, a, words[10], 15);
        a = II(a, b, c, d, words[0], 14);
        d = II(d, a, b, c, words[8], 15);
        c = II(c, d, a, b, words[12], 9);
        b = II(b, c, d, a, words[4], 8);
        a = II(a, b, c, d, words[13], 9);
        d = II(d, a, b, c, words[3], 14);
        c = II(c, d, a, b, words[7], 5);
        b = II(b, c, d, a, words[15], 6);
        a = II(a, b, c, d, words[14], 8);
        d = II(d, a, b, c, words[5], 6);
        c = II(c, d, a, b, words[6], 5);
        b = II(b, c, d, a, words[2], 12);

        // The right line applies its round functions in reverse order, III first and FFF last,
        // with its own word order and shifts.
        aa = III(aa, bb, cc, dd, words[5], 8);
        dd = III(dd, aa, bb, cc, words[14], 9);
        cc = III(cc, dd, aa, bb, words[7], 9);
        bb = III(bb, cc, dd, aa, words[0], 11);
        aa = III(aa, bb, cc, dd, words[9], 13);
        dd = III(dd, aa, bb, cc, words[2], 15);
        cc = III(cc, dd, aa, bb, words[11], 15);
        bb = III(bb, cc, dd, aa, words[4], 5);
        aa = III(aa, bb, cc, dd, words[13], 7);
        dd = III(dd, aa, bb, cc, words[6], 7);
        cc = III(cc, dd, aa, bb, words[15], 8);
        bb = III(bb, cc, dd, aa, words[8], 11);
        aa = III(aa, bb, cc, dd, words[1], 14);
        dd = III(dd, aa, bb, cc, words[10], 14);
        cc = III(cc, dd, aa, bb, words[3], 12);
        bb = III(bb, cc, dd, aa, words[12], 6);

        aa = HHH(aa, bb, cc, dd, words[6], 9);
        dd = HHH(dd, aa, bb, cc, words[11], 13);
        cc = HHH(cc, dd, aa, bb, words[3], 15);
        bb = HHH(bb, cc, dd, aa, words[7], 7);
        aa = HHH(aa, bb, cc, dd, words[0], 12);
        dd = HHH(dd, aa, bb, cc, words[13], 8);
        cc = HHH(cc, dd, aa, bb, words[5], 9);
        bb = HHH(bb, cc, dd, aa, words[10], 11);
        aa = HHH(aa, bb, cc, dd, words[14], 7);
        dd = HHH(dd, aa, bb, cc, words[15], 7);
        cc = HHH(cc, dd, aa, bb, words[8], 12);
        bb = HHH(bb, cc, dd, aa, words[12], 7);
        aa = HHH(aa, bb, cc, dd, words[4], 6);
        dd = HHH(dd, aa, bb, cc, words[9], 15);
        cc = HHH(cc, dd, aa, bb, words[1], 13);
        bb = HHH(bb, cc, dd, aa, words[2], 11);

        aa = GGG(aa, bb, cc, dd, words[15], 9);
        dd = GGG(dd, aa, bb, cc, words[5], 7);
        cc = GGG(cc, dd, aa, bb, words[1], 15);
        bb = GGG(bb, cc, dd, aa, words[3], 11);
        aa = GGG(aa, bb, cc, dd, words[7], 8);
        dd = GGG(dd, aa, bb, cc, words[14], 6);
        cc = GGG(cc, dd, aa, bb, words[6], 6);
        bb = GGG(bb, cc, dd, aa, words[9], 14);
        aa = GGG(aa, bb, cc, dd, words[11], 12);
        dd = GGG(dd, aa, bb, cc, words[8], 13);
        cc = GGG(cc, dd, aa, bb, words[12], 5);
        bb = GGG(bb, cc, dd, aa, words[2], 14);
        aa = GGG(aa, bb, cc, dd, words[10], 13);
        dd = GGG(dd, aa, bb, cc, words[0], 13);
        cc = GGG(cc, dd, aa, bb, words[4], 7);
        bb = GGG(bb, cc, dd, aa, words[13], 5);

        aa = FFF(aa, bb, cc, dd, words[8], 15);
        dd = FFF(dd, aa, bb, cc, words[6], 5);
        cc = FFF(cc, dd, aa, bb, words[4], 8);
        bb = FFF(bb, cc, dd, aa, words[1], 11);
        aa = FFF(aa, bb, cc, dd, words[3], 14);
        dd = FFF(dd, aa, bb, cc, words[11], 14);
        cc = FFF(cc, dd, aa, bb, words[15], 6);
        bb = FFF(bb, cc, dd, aa, words[0], 14);
        aa = FFF(aa, bb, cc, dd, words[5], 6);
        dd = FFF(dd, aa, bb, cc, words[12], 9);
        cc = FFF(cc, dd, aa, bb, words[2], 12);
        bb = FFF(bb, cc, dd, aa, words[13], 9);
        aa = FFF(aa, bb, cc, dd, words[9], 12);
        dd = FFF(dd, aa, bb, cc, words[7], 5);
        cc = FFF(cc, dd, aa, bb, words[10], 15);
        bb = FFF(bb, cc, dd, aa, words[14], 8);

        // dd is combined first while it still uses the old h1, and h0 is written last because h3
        // still needs its old value; each new word adds one left-line and one right-line register
        // to a rotated old chaining word.
        dd += c + h1;
        h1 = h2 + d + aa;
        h2 = h3 + a + bb;
        h3 = h0 + b + cc;
        h0 = dd;

        // Clears the block so the next one starts at slot 0 with all zeros.
        wordOffset = 0;
        for (int i = 0; i != words.Length; i++)
        {
            words[i] = 0;
        }
    }
}
