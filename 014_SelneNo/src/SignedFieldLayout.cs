/*
 * Field arithmetic on a signed bitCount-bit value: the mask is 2^bitCount - 1, ComputeSecond
 * sign-extends the low bits, ComputeThird adds and wraps to the mask, and ComputeFourth clamps.
 */
using System;

internal sealed class SignedFieldLayout : FieldLayout
{
    public SignedFieldLayout(int bitCount)
    {
        SetThirdValue(0);
        SetFifthValue(bitCount);
        SetFourthValue(bitCount);
        SetSecondValue(1 << GetFifthValue());
        SetFirstValue(GetSecondValue() - 1);
        SetSixthValue(2 * (bitCount + Math.Max(8, bitCount)));
        SetSeventhValue(64);
    }

    public override int ComputeFirst(int value)
    {
        return ComputeSecond(value);
    }

    public override bool IsCompatible(int first, int second)
    {
        return first == second;
    }

    public override int ComputeSecond(int value)
    {
        // Shifting left, then arithmetically right, copies bit bitCount-1 upward: with bitCount 4,
        // 14 (binary 1110) becomes -2.
        int shifted = value << (32 - GetFifthValue());
        return shifted >> (32 - GetFifthValue());
    }

    public override int ComputeThird(int first, int second)
    {
        return GetFirstValue() & (first + second);
    }

    public override int ComputeFourth(int value)
    {
        if ((value & GetFirstValue()) == value)
        {
            return value;
        }

        // Values outside the mask are clamped, negatives to 0 and large positives to the mask; for
        // example, 300 becomes 255 at 8 bits.
        return ~(value >> 31) & GetFirstValue();
    }
}
