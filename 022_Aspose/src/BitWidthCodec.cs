using System;

/// <summary>
/// Base for bit-width codecs; holds layout fields that subclasses use in encoding, decoding and
/// packing.
/// </summary>
internal abstract class BitWidthCodec
{
    private Int32 precision;
    private Int32 offset;
    private Int32 stride;
    private Int32 length;
    private Int32 shift;
    private Int32 mask;
    private Int32 limit;

    protected BitWidthCodec()
    {
    }

    public Int32 GetPrecision()
    {
        return precision;
    }

    public void SetPrecision(Int32 a)
    {
        precision = a;
    }

    public Int32 GetOffset()
    {
        return offset;
    }

    public void SetOffset(Int32 a)
    {
        offset = a;
    }

    public abstract Int32 Encode(Int32 p0);
    public Int32 GetStride()
    {
        return stride;
    }

    public void SetStride(Int32 a)
    {
        stride = a;
    }

    public abstract Int32 Decode(Int32 p0);
    public Int32 GetLength()
    {
        return length;
    }

    public void SetLength(Int32 a)
    {
        length = a;
    }

    public abstract Int32 Pack(Int32 p0);
    public Int32 GetShift()
    {
        return shift;
    }

    public void SetShift(Int32 a)
    {
        shift = a;
    }

    public Int32 GetMask()
    {
        return mask;
    }

    public void SetMask(Int32 a)
    {
        mask = a;
    }

    public Int32 GetLimit()
    {
        return limit;
    }

    public void SetLimit(Int32 a)
    {
        limit = a;
    }

    /// <summary>
    /// Determines the smallest exponent whose power of two is not less than the value.
    /// </summary>
    /// <param name="a">The value</param>
    /// <returns>Returns the smallest b with 2 to the power b not less than <paramref name="a"/>.</returns>
    protected static Int32 CeilLog2(Int32 a)
    {
        // For example 5 gives 3, since 8 is the first power not below 5; values of 1 or less give
        // 0.
        Int32 b = 0;
        // Values above 2 to the 30th never end the loop, since the shift wraps around.
        while ((1 << b) < a)
            ++b;

        return b;
    }
}
