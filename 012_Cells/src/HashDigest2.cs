/*
 * Computes a 16-byte digest from a message split into 64-byte blocks of little-endian 32-bit
 * words, passing each block through two parallel lines of four 16-step rounds. ProcessBlock takes
 * four bytes at a time into the words buffer and calls Complete once 16 words are held.
 * ProcessLength writes the 64-bit bit count into words 14 and 15. CopyTo calls the base
 * PadMessage, writes h0–h3 and then calls Flush, so an instance yields one digest per message
 * before it is reused. GetNext and SetNext copy the whole state, including a partly filled block,
 * so a copy carries on from the same point.
 */
using System;

internal sealed class HashDigest2 : BlockDigestBase
{
    /// <summary>
    /// Chaining values carried from block to block; Complete replaces all four, and CopyTo outputs
    /// them in this order.
    /// </summary>
    private int h0;
    private int h1;
    private int h2;
    private int h3;
    /// <summary>
    /// Count of words filled in the current block, from 0 up to 16; it returns to 0 after each
    /// Complete.
    /// </summary>
    private int wordOffset;
    private int[] words = new int[16];

    public HashDigest2()
    {
        Flush();
    }

    public HashDigest2(HashDigest2 source) : base(source)
    {
        // Copies the base-class state through CopyFrom before the fields here, so the copy resumes
        // mid-message exactly where the source stopped.
        CopyState(source);
    }

    private void CopyState(HashDigest2 source)
    {
        CopyFrom(source);
        h0 = source.h0;
        h1 = source.h1;
        h2 = source.h2;
        h3 = source.h3;
        // Copies the contents into this instance's own array, so later input to either object
        // leaves the other unchanged.
        Array.Copy(source.words, 0, words, 0, source.words.Length);
        wordOffset = source.wordOffset;
    }

    public override string Description
    {
        get { return StringPool.Lookup(-188288819); }
    }

    public override int Length()
    {
        // Digest size in bytes: four 32-bit chaining values.
        return 16;
    }

    internal override void ProcessBlock(byte[] input, int offset)
    {
        // The first byte is the least significant, so the bytes 01 02 03 04 give the word
        // 0x04030201.
        words[wordOffset++] = input[offset] & 255
            | (input[offset + 1] & 255) << 8
            | (input[offset + 2] & 255) << 16
            | (input[offset + 3] & 255) << 24;
        if (wordOffset == 16)
            Complete();
    }

    internal override void ProcessLength(long bitLength)
    {
        // Words 14 and 15 must be free for the length. With 15 words already held, the block is
        // compressed first, and the length goes into the freshly zeroed block.
        if (wordOffset > 14)
            Complete();
        // The low 32 bits go to word 14 and the high 32 bits to word 15, and the unsigned shift
        // avoids sign fill. For a bit count of 4294967304, word 14 gets 8 and word 15 gets 1.
        words[14] = (int)(bitLength & 4294967295L);
        words[15] = (int)((ulong)bitLength >> 32);
    }

    private void UnpackWord(int word, byte[] output, int offset)
    {
        // Bytes are written least significant first, matching the order in which ProcessBlock
        // reads them.
        output[offset] = (byte)word;
        output[offset + 1] = (byte)((uint)word >> 8);
        output[offset + 2] = (byte)((uint)word >> 16);
        output[offset + 3] = (byte)((uint)word >> 24);
    }

    public override int CopyTo(byte[] output, int offset)
    {
        // h0–h3 are written only after PadMessage returns, filling 16 bytes from offset, so the
        // caller's array needs that much room.
        PadMessage();
        UnpackWord(h0, output, offset);
        UnpackWord(h1, output, offset + 4);
        UnpackWord(h2, output, offset + 8);
        UnpackWord(h3, output, offset + 12);
        // Resets the state after output, so the same instance can start a new message right away.
        Flush();
        return 16;
    }

    public override void Flush()
    {
        base.Flush();
        // Fixed starting chaining values; every new message and every Flush starts from them.
        h0 = 1732584193;
        h1 = -271733879;
        h2 = -1732584194;
        h3 = 271733878;
        wordOffset = 0;
        // Clearing matters because any unwritten word of a block is compressed as whatever the
        // buffer holds.
        for (int i = 0; i != words.Length; i++)
            words[i] = 0;
    }

    /// <summary>
    /// Rotates left by count bits, which must be between 1 and 31; the shifts used here run from 5
    /// to 15. For example, 0x80000001 rotated by 1 gives 0x00000003.
    /// </summary>
    private int RotateLeft(int value, int count)
    {
        return value << count | (int)((uint)value >> (32 - count));
    }

    private int Xor3(int x, int y, int z)
    {
        return x ^ y ^ z;
    }

    private int Choose(int x, int y, int z)
    {
        // Bitwise select: each result bit comes from y where x is 1 and from z where x is 0.
        return x & y | ~x & z;
    }

    private int OrNot(int x, int y, int z)
    {
        return (x | ~y) ^ z;
    }

    private int Mix(int x, int y, int z)
    {
        // Bitwise select keyed on z: x where z is 1, y where z is 0.
        return x & z | y & ~z;
    }

    /// <summary>
    /// Each step adds a boolean function of the other three variables, a message word and a round
    /// constant to one variable, then rotates it. The left line uses Xor3, Choose, OrNot and Mix in
    /// rounds one to four, with no constant in round one.
    /// </summary>
    private int RoundOne(int a, int b, int c, int d, int word, int shift)
    {
        return RotateLeft(a + Xor3(b, c, d) + word, shift);
    }

    private int RoundTwo(int a, int b, int c, int d, int word, int shift)
    {
        return RotateLeft(a + Choose(b, c, d) + word + 1518500249, shift);
    }

    private int RoundThree(int a, int b, int c, int d, int word, int shift)
    {
        return RotateLeft(a + OrNot(b, c, d) + word + 1859775393, shift);
    }

    private int RoundFour(int a, int b, int c, int d, int word, int shift)
    {
        return RotateLeft(a + Mix(b, c, d) + word + -1894007588, shift);
    }

    /// <summary>
    /// The parallel line uses the same functions in reverse order, Mix first and Xor3 last, with
    /// its own constants and no constant in its final round.
    /// </summary>
    private int ParallelRoundFour(int a, int b, int c, int d, int word, int shift)
    {
        return RotateLeft(a + Xor3(b, c, d) + word, shift);
    }

    private int ParallelRoundThree(int a, int b, int c, int d, int word, int shift)
    {
        return RotateLeft(a + Choose(b, c, d) + word + 1836072691, shift);
    }

    private int ParallelRoundTwo(int a, int b, int c, int d, int word, int shift)
    {
        return RotateLeft(a + OrNot(b, c, d) + word + 1548603684, shift);
    }

    private int ParallelRoundOne(int a, int b, int c, int d, int word, int shift)
    {
        return RotateLeft(a + Mix(b, c, d) + word + 1352829926, shift);
    }

    internal override void Complete()
    {
        // Both lines start from the same chaining values and run independently over the same 16
        // words until they are combined at the end.
        int a = h0, aa = h0;
        int b = h1, bb = h1;
        int c = h2, cc = h2;
        int d = h3, dd = h3;

        // Each step updates one variable, and the roles rotate a, d, c, b, so every variable
        // changes once per four steps. The word index and shift of each step are fixed, and
        // changing any one of them changes every digest.
        a = RoundOne(a, b, c, d, words[0], 11);
        d = RoundOne(d, a, b, c, words[1], 14);
        c = RoundOne(c, d, a, b, words[2], 15);
        b = RoundOne(b, c, d, a, words[3], 12);
        a = RoundOne(a, b, c, d, words[4], 5);
        d = RoundOne(d, a, b, c, words[5], 8);
        c = RoundOne(c, d, a, b, words[6], 7);
        b = RoundOne(b, c, d, a, words[7], 9);
        a = RoundOne(a, b, c, d, words[8], 11);
        d = RoundOne(d, a, b, c, words[9], 13);
        c = RoundOne(c, d, a, b, words[10], 14);
        b = RoundOne(b, c, d, a, words[11], 15);
        a = RoundOne(a, b, c, d, words[12], 6);
        d = RoundOne(d, a, b, c, words[13], 7);
        c = RoundOne(c, d, a, b, words[14], 9);
        b = RoundOne(b, c, d, a, words[15], 8);

        a = RoundTwo(a, b, c, d, words[7], 7);
        d = RoundTwo(d, a, b, c, words[4], 6);
        c = RoundTwo(c, d, a, b, words[13], 8);
        b = RoundTwo(b, c, d, a, words[1], 13);
        a = RoundTwo(a, b, c, d, words[10], 11);
        d = RoundTwo(d, a, b, c, words[6], 9);
        c = RoundTwo(c, d, a, b, words[15], 7);
        b = RoundTwo(b, c, d, a, words[3], 15);
        a = RoundTwo(a, b, c, d, words[12], 7);
        d = RoundTwo(d, a, b, c, words[0], 12);
        c = RoundTwo(c, d, a, b, words[9], 15);
        b = RoundTwo(b, c, d, a, words[5], 9);
        a = RoundTwo(a, b, c, d, words[2], 11);
        d = RoundTwo(d, a, b, c, words[14], 7);
        c = RoundTwo(c, d, a, b, words[11], 13);
        b = RoundTwo(b, c, d, a, words[8], 12);

        a = RoundThree(a, b, c, d, words[3], 11);
        d = RoundThree(d, a, b, c, words[10], 13);
        c = RoundThree(c, d, a, b, words[14], 6);
        b = RoundThree(b, c, d, a, words[4], 7);
        a = RoundThree(a, b, c, d, words[9], 14);
        d = RoundThree(d, a, b, c, words[15], 9);
        c = RoundThree(c, d, a, b, words[8], 13);
        b = RoundThree(b, c, d, a, words[1], 15);
        a = RoundThree(a, b, c, d, words[2], 14);
        d = RoundThree(d, a, b, c, words[7], 8);
        c = RoundThree(c, d, a, b, words[0], 13);
        b = RoundThree(b, c, d, a, words[6], 6);
        a = RoundThree(a, b, c, d, words[13], 5);
        d = RoundThree(d, a, b, c, words[11], 12);
        c = RoundThree(c, d, a, b, words[5], 7);
        b = RoundThree(b, c, d, a, words[12], 5);

        a = RoundFour(a, b, c, d, words[1], 11);
        d = RoundFour(d, a, b, c, words[9], 12);
        c = RoundFour(c, d, a, b, words[11], 14);
        b = RoundFour(b, c, d, a, words[10], 15);
        a = RoundFour(a, b, c, d, words[0], 14);
        d = RoundFour(d, a, b, c, words[8], 15);
        c = RoundFour(c, d, a, b, words[12], 9);
        b = RoundFour(b, c, d, a, words[4], 8);
        a = RoundFour(a, b, c, d, words[13], 9);
        d = RoundFour(d, a, b, c, words[3], 14);
        c = RoundFour(c, d, a, b, words[7], 5);
        b = RoundFour(b, c, d, a, words[15], 6);
        a = RoundFour(a, b, c, d, words[14], 8);
        d = RoundFour(d, a, b, c, words[5], 6);
        c = RoundFour(c, d, a, b, words[6], 5);
        b = RoundFour(b, c, d, a, words[2], 12);

        // The parallel line visits the words in its own order with its own shifts.
        aa = ParallelRoundOne(aa, bb, cc, dd, words[5], 8);
        dd = ParallelRoundOne(dd, aa, bb, cc, words[14], 9);
        cc = ParallelRoundOne(cc, dd, aa, bb, words[7], 9);
        bb = ParallelRoundOne(bb, cc, dd, aa, words[0], 11);
        aa = ParallelRoundOne(aa, bb, cc, dd, words[9], 13);
        dd = ParallelRoundOne(dd, aa, bb, cc, words[2], 15);
        cc = ParallelRoundOne(cc, dd, aa, bb, words[11], 15);
        bb = ParallelRoundOne(bb, cc, dd, aa, words[4], 5);
        aa = ParallelRoundOne(aa, bb, cc, dd, words[13], 7);
        dd = ParallelRoundOne(dd, aa, bb, cc, words[6], 7);
        cc = ParallelRoundOne(cc, dd, aa, bb, words[15], 8);
        bb = ParallelRoundOne(bb, cc, dd, aa, words[8], 11);
        aa = ParallelRoundOne(aa, bb, cc, dd, words[1], 14);
        dd = ParallelRoundOne(dd, aa, bb, cc, words[10], 14);
        cc = ParallelRoundOne(cc, dd, aa, bb, words[3], 12);
        bb = ParallelRoundOne(bb, cc, dd, aa, words[12], 6);

        aa = ParallelRoundTwo(aa, bb, cc, dd, words[6], 9);
        dd = ParallelRoundTwo(dd, aa, bb, cc, words[11], 13);
        cc = ParallelRoundTwo(cc, dd, aa, bb, words[3], 15);
        bb = ParallelRoundTwo(bb, cc, dd, aa, words[7], 7);
        aa = ParallelRoundTwo(aa, bb, cc, dd, words[0], 12);
        dd = ParallelRoundTwo(dd, aa, bb, cc, words[13], 8);
        cc = ParallelRoundTwo(cc, dd, aa, bb, words[5], 9);
        bb = ParallelRoundTwo(bb, cc, dd, aa, words[10], 11);
        aa = ParallelRoundTwo(aa, bb, cc, dd, words[14], 7);
        dd = ParallelRoundTwo(dd, aa, bb, cc, words[15], 7);
        cc = ParallelRoundTwo(cc, dd, aa, bb, words[8], 12);
        bb = ParallelRoundTwo(bb, cc, dd, aa, words[12], 7);
        aa = ParallelRoundTwo(aa, bb, cc, dd, words[4], 6);
        dd = ParallelRoundTwo(dd, aa, bb, cc, words[9], 15);
        cc = ParallelRoundTwo(cc, dd, aa, bb, words[1], 13);
        bb = ParallelRoundTwo(bb, cc, dd, aa, words[2], 11);

        aa = ParallelRoundThree(aa, bb, cc, dd, words[15], 9);
        dd = ParallelRoundThree(dd, aa, bb, cc, words[5], 7);
        cc = ParallelRoundThree(cc, dd, aa, bb, words[1], 15);
        bb = ParallelRoundThree(bb, cc, dd, aa, words[3], 11);
        aa = ParallelRoundThree(aa, bb, cc, dd, words[7], 8);
        dd = ParallelRoundThree(dd, aa, bb, cc, words[14], 6);
        cc = ParallelRoundThree(cc, dd, aa, bb, words[6], 6);
        bb = ParallelRoundThree(bb, cc, dd, aa, words[9], 14);
        aa = ParallelRoundThree(aa, bb, cc, dd, words[11], 12);
        dd = ParallelRoundThree(dd, aa, bb, cc, words[8], 13);
        cc = ParallelRoundThree(cc, dd, aa, bb, words[12], 5);
        bb = ParallelRoundThree(bb, cc, dd, aa, words[2], 14);
        aa = ParallelRoundThree(aa, bb, cc, dd, words[10], 13);
        dd = ParallelRoundThree(dd, aa, bb, cc, words[0], 13);
        cc = ParallelRoundThree(cc, dd, aa, bb, words[4], 7);
        bb = ParallelRoundThree(bb, cc, dd, aa, words[13], 5);

        aa = ParallelRoundFour(aa, bb, cc, dd, words[8], 15);
        dd = ParallelRoundFour(dd, aa, bb, cc, words[6], 5);
        cc = ParallelRoundFour(cc, dd, aa, bb, words[4], 8);
        bb = ParallelRoundFour(bb, cc, dd, aa, words[1], 11);
        aa = ParallelRoundFour(aa, bb, cc, dd, words[3], 14);
        dd = ParallelRoundFour(dd, aa, bb, cc, words[11], 14);
        cc = ParallelRoundFour(cc, dd, aa, bb, words[15], 6);
        bb = ParallelRoundFour(bb, cc, dd, aa, words[0], 14);
        aa = ParallelRoundFour(aa, bb, cc, dd, words[5], 6);
        dd = ParallelRoundFour(dd, aa, bb, cc, words[12], 9);
        cc = ParallelRoundFour(cc, dd, aa, bb, words[2], 12);
        bb = ParallelRoundFour(bb, cc, dd, aa, words[13], 9);
        aa = ParallelRoundFour(aa, bb, cc, dd, words[9], 12);
        dd = ParallelRoundFour(dd, aa, bb, cc, words[7], 5);
        cc = ParallelRoundFour(cc, dd, aa, bb, words[10], 15);
        bb = ParallelRoundFour(bb, cc, dd, aa, words[14], 8);

        // Combines both lines into new chaining values: h1 becomes h2 + d + aa, h2 becomes h3 + a
        // + bb, h3 becomes h0 + b + cc, and h0 becomes h1 + c + dd. dd holds the new h0 so that
        // the old h0 is still intact when h3 is computed, and each old value is read before it is
        // overwritten.
        dd += c + h1;
        h1 = h2 + d + aa;
        h2 = h3 + a + bb;
        h3 = h0 + b + cc;
        h0 = dd;

        // Clears the buffer so the next block starts from zeros in every word it does not fill.
        wordOffset = 0;
        for (int i = 0; i != words.Length; i++)
            words[i] = 0;
    }

    public override IChainable GetNext()
    {
        // Returns an independent copy holding the same partial state.
        return new HashDigest2(this);
    }

    public override void SetNext(IChainable other)
    {
        // Any other IChainable type throws InvalidCastException here; the copy then overwrites all
        // state of this instance.
        HashDigest2 source = (HashDigest2)other;
        CopyState(source);
    }
}
