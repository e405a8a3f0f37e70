/*
 * Base for a byte transform whose many Process overloads funnel into a few abstract steps: a
 * single-byte or range step that returns a new array, and Finish for the tail. The overloads that
 * write into a buffer copy that array into the caller's output at an offset and return its length,
 * throwing CipherException when it would not fit. Process2 over a range runs the range step and
 * then the finishing step, writing both results back to back. Two static helpers round a value
 * down to an alignment and test whether two ranges overlap.
 */
using System;
using System.Collections.Generic;

internal abstract class BlockTransform3 : IStreamCodec
{
    protected static readonly byte[] EmptyBuffer = new byte[0];
    [System.Runtime.CompilerServices.SpecialName]
    public abstract string Process();
    public virtual int Process(byte input, byte[] output, int outputOffset)
    {
        byte[] result = Process(input);
        // A null result means nothing was produced, so zero bytes are reported and the output is
        // left untouched.
        if (result == null) return 0;

        if (outputOffset + result.Length > output.Length)
            throw new CipherException(StringTable2.Lookup(-2076847580));

        result.CopyTo(output, outputOffset);
        return result.Length;
    }
    public virtual byte[] Process(byte[] input)
    {
        return Process(input, 0, input.Length);
    }
    public virtual int Process(byte[] input, byte[] output, int outputOffset)
    {
        return Process(input, 0, input.Length, output, outputOffset);
    }
    public virtual int Process(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
    {
        byte[] result = Process(input, inputOffset, length);
        if (result == null) return 0;

        if (outputOffset + result.Length > output.Length)
            throw new CipherException(StringTable2.Lookup(-2076847580));

        result.CopyTo(output, outputOffset);
        return result.Length;
    }

    public virtual byte[] Process2(byte[] input)
    {
        return Process2(input, 0, input.Length);
    }
    public abstract void Process(bool forEncryption, ICipherParameters parameters);
    public abstract int Process(int length);
    public abstract int Process2(int length);
    public abstract byte[] Process(byte input);
    public abstract byte[] Process(byte[] input, int inputOffset, int length);
    public abstract byte[] Process2(byte[] input, int inputOffset, int length);
    public virtual int Process(byte[] output, int outputOffset)
    {
        byte[] result = Finish();
        if (outputOffset + result.Length > output.Length)
            throw new CipherException(StringTable2.Lookup(-2076847580));

        result.CopyTo(output, outputOffset);
        return result.Length;
    }
    public abstract byte[] Finish();
    public virtual int Process2(byte[] input, byte[] output, int outputOffset)
    {
        return Process2(input, 0, input.Length, output, outputOffset);
    }
    public virtual int Process2(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
    {
        // The finishing output lands directly after the range output; e.g. 10 range bytes written
        // at offset 4 put the tail at offset 14, and the sum of both lengths is returned.
        int written = Process(input, inputOffset, length, output, outputOffset);
        written += Process(output, outputOffset + written);

        return written;
    }
    public abstract int Count();
    public abstract void Reset();

    /// <summary>
    /// Negative values give 0. A power-of-two alignment uses a mask, e.g. 13 with 8 gives 13 &amp;
    /// ~7 = 8; other alignments subtract the remainder, e.g. 13 with 6 gives 12.
    /// </summary>
    internal static int AlignDown(int value, int alignment)
    {
        if (value < 0)
            return 0;

        int mask = alignment - 1;
        if ((alignment & mask) == 0)
            return value & ~mask;

        return value - value % alignment;
    }

    /// <summary>
    /// Both are treated as half-open ranges, so (0,4) and (4,2) only touch and give false, while
    /// (0,4) and (3,2) overlap; a zero-length range never overlaps anything.
    /// </summary>
    internal static bool Overlaps(int start1, int length1, int start2, int length2)
    {
        return length1 > 0 && length2 > 0 && start1 < start2 + length2 && start2 < start1 + length1;
    }
}
