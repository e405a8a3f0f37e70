/// <summary>
/// Does modular arithmetic on multiword integers held in uint arrays: seven words for single width
/// and fourteen for double width. Each operation runs the raw word operation through the helper
/// classes. When that produces a carry, or the top word is all ones and the compare against modulus
/// passes, a correction is applied: the constant 6803 for seven words, or extendedComplement for
/// fourteen. Multiplications and squarings form a double-width product and pass it to Square, which
/// brings it back to seven words.
/// </summary>
internal sealed class FieldArithmetic
{
    internal static readonly uint[] modulus;
    internal static readonly uint[] reducedModulus;
    private static readonly uint[] extendedComplement;
    public static void AddModulo(uint[] x, uint[] y, uint[] z)
    {
        if (BigIntHelper.bekb(x, y, z) != 0u || (z[6] == uint.MaxValue && BigIntHelper.beke(z, FieldArithmetic.modulus)))
        {
            ShiftOps.ypr(7, 6803u, z);
        }
    }
    public static void SumReduced(uint[] xx, uint[] yy, uint[] zz)
    {
        if (ShiftOps.ypr(14, xx, yy, zz) != 0u || (zz[13] == uint.MaxValue && ShiftOps.ypx(14, zz, FieldArithmetic.reducedModulus)))
        {
            if (ShiftOps.ypr(FieldArithmetic.extendedComplement.Length, FieldArithmetic.extendedComplement, zz) != 0u)
            {
                ShiftOps.yps(14, zz, FieldArithmetic.extendedComplement.Length);
            }
        }
    }
    public static void SubtractAssign(uint[] x, uint[] z)
    {
        if (ShiftOps.yps(7, x, z) != 0u || (z[6] == uint.MaxValue && BigIntHelper.beke(z, FieldArithmetic.modulus)))
        {
            ShiftOps.ypr(7, 6803u, z);
        }
    }
    public static uint[] FromEncoded(BigNumber2 value)
    {
        uint[] result = BigIntHelper.bekb(value);
        // Only one subtraction of modulus is applied, when the top word is all ones and the
        // compare passes.
        if (result[6] == uint.MaxValue && BigIntHelper.beke(result, FieldArithmetic.modulus))
        {
            BigIntHelper.bekg(FieldArithmetic.modulus, result);
        }
        return result;
    }
    /// <summary>
    /// For an odd x, modulus is added first, and the carry out of that addition is passed on with z
    /// to the next step.
    /// </summary>
    public static void Halve(uint[] x, uint[] z)
    {
        if ((x[0] & 1u) == 0u)
        {
            ShiftOps.ypr(7, x, 0u, z);
            return;
        }
        uint carry = BigIntHelper.bekb(x, FieldArithmetic.modulus, z);
        ShiftOps.ypr(7, z, carry);
    }
    public static void MultiplyModulo(uint[] x, uint[] y, uint[] z)
    {
        // The fourteen-word buffer from bekc holds the full product until Square reduces it into
        // z.
        uint[] product = BigIntHelper.bekc();
        BigIntHelper.bekd(x, y, product);
        FieldArithmetic.Square(product, z);
    }
    public static void MultiplyReduced(uint[] x, uint[] y, uint[] zz)
    {
        if (BigIntHelper.bekf(x, y, zz) != 0u || (zz[13] == uint.MaxValue && ShiftOps.ypx(14, zz, FieldArithmetic.reducedModulus)))
        {
            if (ShiftOps.ypr(FieldArithmetic.extendedComplement.Length, FieldArithmetic.extendedComplement, zz) != 0u)
            {
                ShiftOps.yps(14, zz, FieldArithmetic.extendedComplement.Length);
            }
        }
    }
    public static void Negate(uint[] x, uint[] z)
    {
        if (BigIntHelper.bekc(x))
        {
            BigIntHelper.bekd(z);
            return;
        }
        BigIntHelper.beke(FieldArithmetic.modulus, x, z);
    }
    public static void Square(uint[] xx, uint[] z)
    {
        ulong carry = BigIntHelper.bekb(6803u, xx, 7, xx, 0, z, 0);
        if (BigIntHelper.bekb(6803u, carry, z, 0) != 0u || (z[6] == uint.MaxValue && BigIntHelper.beke(z, FieldArithmetic.modulus)))
        {
            ShiftOps.ypr(7, 6803u, z);
        }
    }
    public static void MultiplyByScalar(uint x, uint[] z)
    {
        // When x is 0 the helper call is skipped, and only the top-word check can trigger the
        // correction.
        if ((x != 0u && BigIntHelper.bekb(6803u, x, z, 0) != 0u) || (z[6] == uint.MaxValue && BigIntHelper.beke(z, FieldArithmetic.modulus)))
        {
            ShiftOps.ypr(7, 6803u, z);
        }
    }
    public static void SquareReduced(uint[] x, uint[] z)
    {
        uint[] product = BigIntHelper.bekc();
        BigIntHelper.bekf(x, product);
        FieldArithmetic.Square(product, z);
    }
    public static void SquareRepeated(uint[] x, int count, uint[] z)
    {
        uint[] product = BigIntHelper.bekc();
        BigIntHelper.bekf(x, product);
        FieldArithmetic.Square(product, z);
        // The first round runs before the loop, so a count of 3 gives three rounds, and any count
        // of 1 or less still gives one.
        while ((count = count - 1) > 0)
        {
            BigIntHelper.bekf(z, product);
            FieldArithmetic.Square(product, z);
        }
    }
    public static void ConditionalSubtract(uint[] x, uint[] y, uint[] z)
    {
        if (BigIntHelper.beke(x, y, z) != 0)
        {
            ShiftOps.ypt(7, 6803u, z);
        }
    }
    public static void ConditionalAdd(uint[] xx, uint[] yy, uint[] zz)
    {
        if (ShiftOps.ypv(14, xx, yy, zz) != 0)
        {
            if (ShiftOps.ypy(FieldArithmetic.extendedComplement.Length, FieldArithmetic.extendedComplement, zz) != 0)
            {
                ShiftOps.ypr(14, zz, FieldArithmetic.extendedComplement.Length);
            }
        }
    }
    public static void SubtractSmall(uint[] x, uint[] z)
    {
        if (ShiftOps.yps(7, x, 0u, z) != 0u || (z[6] == uint.MaxValue && BigIntHelper.beke(z, FieldArithmetic.modulus)))
        {
            ShiftOps.ypr(7, 6803u, z);
        }
    }
}
