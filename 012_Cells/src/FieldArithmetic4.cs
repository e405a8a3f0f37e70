/// <summary>
/// Performs arithmetic modulo 2^255 − 19 on numbers held as eight 32-bit words, least significant
/// first, along with some sixteen-word double-width values checked against ExtendedModulus. Raw
/// word arithmetic is delegated to ArrayHelper2 and ShiftOps. Each method then brings its result
/// back into range with one conditional subtraction or addition of the modulus. Sixteen-word
/// products are folded down to eight words by MultiplyBySmall. Callers supply the result arrays,
/// while AddModular, Square and SquareRepeated allocate their own scratch product.
/// </summary>
internal sealed class FieldArithmetic4
{
    /// <summary>
    /// Most eight-word reductions compare against this value, but SubtractModulusFrom and
    /// AddModulusTo hard-code its shape as 19 at word 0 and 2^31 at word 7.
    /// </summary>
    internal static readonly uint[] Modulus;
    /// <summary>
    /// This is the sixteen-word counterpart; only its words 0 and 15 are read directly, and 19 is
    /// applied at word 8.
    /// </summary>
    private static readonly uint[] ExtendedModulus;
    public static void MultiplyModular(uint[] x, uint[] y, uint[] result)
    {
        ArrayHelper2.alpr(x, y, result);
        if (ArrayHelper2.alpv(result, Modulus))
        {
            SubtractModulusFrom(result);
        }
    }
    public static void MultiplyWide(uint[] x, uint[] y, uint[] result)
    {
        ShiftOps.ypr(16, x, y, result);
        if (ShiftOps.ypx(16, result, ExtendedModulus))
        {
            SubtractExtendedModulusFrom(result);
        }
    }
    public static void MultiplyLow(uint[] x, uint[] result)
    {
        ShiftOps.yps(8, x, result);
        if (ArrayHelper2.alpv(result, Modulus))
        {
            SubtractModulusFrom(result);
        }
    }
    public static uint[] ReduceLarge(BigNumber2 value)
    {
        uint[] array = ArrayHelper2.alpr(value);
        while (ArrayHelper2.alpv(array, Modulus))
        {
            ArrayHelper2.alpw(Modulus, array);
        }
        return array;
    }
    /// <summary>
    /// The path depends only on the lowest bit of x: an even x is handled by one call, while an odd
    /// x is first combined with Modulus into result and then processed in place.
    /// </summary>
    public static void ConditionalSubtract(uint[] x, uint[] result)
    {
        if ((x[0] & 1u) == 0u)
        {
            ShiftOps.ypr(8, x, 0u, result);
            return;
        }
        ArrayHelper2.alpr(x, Modulus, result);
        ShiftOps.ypr(8, result, 0u);
    }
    public static void AddModular(uint[] x, uint[] y, uint[] result)
    {
        uint[] product = ArrayHelper2.alps();
        ArrayHelper2.alpu(x, y, product);
        MultiplyBySmall(product, result);
    }
    public static void MultiplyReduced(uint[] x, uint[] y, uint[] result)
    {
        ArrayHelper2.alpt(x, y, result);
        if (ShiftOps.ypx(16, result, ExtendedModulus))
        {
            SubtractExtendedModulusFrom(result);
        }
    }
    public static void Negate(uint[] x, uint[] result)
    {
        if (ArrayHelper2.alps(x))
        {
            ArrayHelper2.alpu(result);
            return;
        }
        ArrayHelper2.alpv(Modulus, x, result);
    }
    public static void MultiplyBySmall(uint[] x, uint[] result)
    {
        // The fold rests on 2^256 ≡ 38 and 2^255 ≡ 19 modulo 2^255 − 19, which is why the carry is
        // doubled here and later multiplied by 19.
        uint topWord = x[7];
        ShiftOps.yps(8, x, 8, topWord, result, 0);
        uint carry = ArrayHelper2.alpr(19u, x, result) << 1;
        uint last = result[7];
        carry += (last >> 31) - (topWord >> 31);
        // Bit 255 is cleared here, and its weight, already moved into carry, is added back as
        // carry × 19 at the low words.
        last &= 2147483647u;
        last += ShiftOps.yps(7, carry * 19u, result);
        result[7] = last;
        // A top word below 0x7FFFFFFF already puts the value under 2^255 − 19, so the full
        // comparison runs only otherwise.
        if (last >= 2147483647u && ArrayHelper2.alpv(result, Modulus))
        {
            SubtractModulusFrom(result);
        }
    }
    public static void ShiftAndReduce(uint value, uint[] result)
    {
        uint last = result[7];
        // Example: a value of 1 with bit 255 clear gives a carry of 2, so 38 is added at the low
        // words, which matches 2^256 ≡ 38.
        uint carry = value << 1 | last >> 31;
        last &= 2147483647u;
        last += ShiftOps.yps(7, carry * 19u, result);
        result[7] = last;
        if (last >= 2147483647u && ArrayHelper2.alpv(result, Modulus))
        {
            SubtractModulusFrom(result);
        }
    }
    public static void Square(uint[] x, uint[] result)
    {
        uint[] product = ArrayHelper2.alps();
        ArrayHelper2.alpt(x, product);
        MultiplyBySmall(product, result);
    }
    /// <summary>
    /// count is the number of squarings, so a count of 3 yields x^8, and a count of 0 or below
    /// still squares once; the same scratch product is reused on each pass.
    /// </summary>
    public static void SquareRepeated(uint[] x, int count, uint[] result)
    {
        uint[] product = ArrayHelper2.alps();
        ArrayHelper2.alpt(x, product);
        MultiplyBySmall(product, result);
        while (--count > 0)
        {
            ArrayHelper2.alpt(result, product);
            MultiplyBySmall(product, result);
        }
    }
    public static void MultiplyAndCheck(uint[] x, uint[] y, uint[] result)
    {
        if (ArrayHelper2.alpv(x, y, result) != 0)
        {
            AddModulusTo(result);
        }
    }
    public static void MultiplyWideCheck(uint[] x, uint[] y, uint[] result)
    {
        if (ShiftOps.ypv(16, x, y, result) != 0)
        {
            AddExtendedModulusTo(result);
        }
    }
    public static void ShiftWord(uint[] x, uint[] result)
    {
        ShiftOps.yps(8, x, 0u, result);
        if (ArrayHelper2.alpv(result, Modulus))
        {
            SubtractModulusFrom(result);
        }
    }
    private static uint AddModulusTo(uint[] value)
    {
        // Adding 2^255 − 19 is done as −19 at word 0 and +2^31 at word 7, and the middle words are
        // visited only when word 0 borrows.
        long carry = (long)value[0] - 19L;
        value[0] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry = ShiftOps.ypr(7, value, 1);
        }
        carry += (long)value[7] + 2147483648L;
        value[7] = (uint)carry;
        carry >>= 32;
        return (uint)carry;
    }
    private static uint AddExtendedModulusTo(uint[] value)
    {
        long carry = (long)value[0] + (long)ExtendedModulus[0];
        value[0] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry = ShiftOps.yps(8, value, 1);
        }
        carry += (long)value[8] - 19L;
        value[8] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry = ShiftOps.ypr(15, value, 9);
        }
        carry += (long)value[15] + (long)(ExtendedModulus[15] + 1u);
        value[15] = (uint)carry;
        carry >>= 32;
        return (uint)carry;
    }
    private static int SubtractModulusFrom(uint[] value)
    {
        // This mirrors AddModulusTo: +19 at word 0 and −2^31 at word 7 subtract 2^255 − 19, and
        // the final shifted carry is returned as a signed borrow.
        long carry = (long)value[0] + 19L;
        value[0] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry = ShiftOps.yps(7, value, 1);
        }
        carry += (long)value[7] - 2147483648L;
        value[7] = (uint)carry;
        carry >>= 32;
        return (int)carry;
    }
    private static int SubtractExtendedModulusFrom(uint[] value)
    {
        long carry = (long)value[0] - (long)ExtendedModulus[0];
        value[0] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry = ShiftOps.ypr(8, value, 1);
        }
        carry += (long)value[8] + 19L;
        value[8] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry = ShiftOps.yps(15, value, 9);
        }
        carry += (long)value[15] - (long)(ExtendedModulus[15] + 1u);
        value[15] = (uint)carry;
        carry >>= 32;
        return (int)carry;
    }
}
