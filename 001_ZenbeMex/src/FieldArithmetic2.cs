/// <summary>
/// Computes a product or square of numbers held as arrays of 32-bit words. Each input is split into
/// two six-word halves, at offsets 0 and 6, and the half products are combined in result with
/// carries. The product of the half differences is then added or subtracted at offset 6. Multiply
/// and Square follow the same order of steps, but Square has only one difference and always adds.
/// </summary>
internal static class FieldArithmetic2
{
    /// <summary>
    /// Multiplies two numbers by splitting them into halves.
    /// </summary>
    public static void Multiply(uint[] left, uint[] right, uint[] result)
    {
        ArrayUtil2.eios(left, right, result);
        ArrayUtil2.eioq(left, 6, right, 6, result, 12);
        // The carry from this step feeds both later sums, so these three calls must run in this
        // order.
        uint carry = ArrayUtil2.eiop(result, 6, result, 12);
        uint lowCarry = carry + ArrayUtil2.eiop(result, 0, result, 6, 0);
        carry += ArrayUtil2.eiop(result, 18, result, 12, lowCarry);

        uint[] leftDiff = ArrayUtil2.eiop();
        uint[] rightDiff = ArrayUtil2.eiop();
        uint[] diffProduct = ArrayUtil2.eioq();

        // The middle term is subtracted only when the two difference calls return different
        // values.
        bool negate = (ArrayUtil2.eiop(left, 6, left, 0, leftDiff, 0) != ArrayUtil2.eiop(right, 6, right, 0, rightDiff, 0));

        ArrayUtil2.eios(leftDiff, rightDiff, diffProduct);

        if (negate)
            carry += BitOps.cefj(12, diffProduct, 0, result, 6);
        else
            carry += (uint)BitOps.cefs(12, diffProduct, 0, result, 6);

        // The carry gathered so far is pushed into result from offset 18 up to word 24.
        BitOps.cefl(24, carry, result, 18);
    }

    /// <summary>
    /// Squares a number by splitting it into halves.
    /// </summary>
    public static void Square(uint[] input, uint[] result)
    {
        ArrayUtil2.eior(input, result);
        ArrayUtil2.eior(input, 6, result, 12);
        uint carry = ArrayUtil2.eiop(result, 6, result, 12);
        uint lowCarry = carry + ArrayUtil2.eiop(result, 0, result, 6, 0);
        carry += ArrayUtil2.eiop(result, 18, result, 12, lowCarry);

        uint[] diff = ArrayUtil2.eiop();
        ArrayUtil2.eiop(input, 6, input, 0, diff, 0);

        uint[] diffSquare = ArrayUtil2.eioq();
        ArrayUtil2.eior(diff, diffSquare);

        // Only the cefs path is used here, since a single difference leaves no signs to compare.
        carry += (uint)BitOps.cefs(12, diffSquare, 0, result, 6);
        BitOps.cefl(24, carry, result, 18);
    }
}
