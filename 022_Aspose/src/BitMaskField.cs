/*
 * Integer operations on a field of a fixed bit count. Decode sign-extends the low bits, Combine
 * adds modulo the field size, and Pack clamps values that do not fit.
 */
using System;

/// <summary>
/// Integer arithmetic on a field of a fixed bit width
/// </summary>
internal sealed class BitMaskField : BitWidthCodec
{
    public BitMaskField(int bits)
    {
        SetStride(0);
        SetShift(bits);
        SetLength(bits);
        SetOffset(1 << GetShift());
        SetPrecision(GetOffset() - 1);
        SetMask(2 * (bits + Math.Max(8, bits)));
        SetLimit(64);
    }

    public override int Encode(int value)
    {
        return Decode(value);
    }

    public override bool AreEqual(int first, int second)
    {
        return first == second;
    }

    public override int Decode(int value)
    {
        // When the shift is 8, 200 becomes -56.
        return (value << (32 - GetShift())) >> (32 - GetShift());
    }

    public override int Combine(int first, int second)
    {
        // When the shift is 8, precision is 255, so 250 plus 10 gives 4.
        return GetPrecision() & (first + second);
    }

    public override int Pack(int value)
    {
        if ((value & GetPrecision()) == value)
        {
            return value;
        }

        // A negative input gives 0, while a too-large positive input gives the precision value,
        // for example 255 for 8 bits.
        return ~(value >> 31) & GetPrecision();
    }
}
