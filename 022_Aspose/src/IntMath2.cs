internal static class IntMath2
{
    /// <summary>
    /// Computes the logarithm based 2 of from x.
    /// </summary>
    /// <param name="x">
    /// The x.
    /// </param>
    /// <returns>
    /// floor(log2(x)).
    /// </returns>
    public static int Log2(int x)
    {
        int r = 0;
        // The loop counts how many halvings bring x down to 1, so for example x = 10 gives 3; any
        // x of 1 or less returns 0.
        while (x > 1)
        {
            x >>= 1;
            r++;
        }

        return r;
    }

    /// <summary>
    /// Number of sub-resolutions,where n is a given resolution.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="n">
    /// The n.
    /// </param>
    /// <returns>
    /// floor ( v / 2^n )
    /// </returns>
    public static int ShiftRight(int value, int n)
    {
        // An arithmetic shift floors toward negative infinity, so -5 >> 1 gives -3.
        return value >> n;
    }

    /// <summary>
    /// Divide by power of 2.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="powerOfTwo">
    /// The power Of Two.
    /// </param>
    /// <returns>
    /// ceil ( v / 2^n) = floor( (v + 2^n -1) / 2^n )
    /// </returns>
    public static int CeilDivide(int value, int powerOfTwo)
    {
        // This rounds up only for non-negative values; for example, 10 and 4 give 3. A value near
        // int.MaxValue overflows.
        return (value + powerOfTwo - 1) / powerOfTwo;
    }

    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="powerOfTwo">
    /// The power Of Two.
    /// </param>
    /// <returns>
    /// The <see cref="uint"/>.
    /// </returns>
    public static uint CeilDivideUnsigned(uint value, uint powerOfTwo)
    {
        // Unsigned addition wraps when value + powerOfTwo - 1 goes past uint.MaxValue.
        return (value + powerOfTwo - 1) / powerOfTwo;
    }

    /// <summary>
    /// Divide 2^n .
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="powerOfTwo">
    /// The power Of Two.
    /// </param>
    /// <returns>
    /// ceil ( v / 2^n) = floor( (v + 2^n -1) / 2^n )
    /// </returns>
    public static int CeilShift(int value, int powerOfTwo)
    {
        // The second argument is an exponent, not a divisor: 10 with 2 gives (10 + 3) >> 2 = 3.
        return (value + (1 << powerOfTwo) - 1) >> powerOfTwo;
    }

    /// <summary>
    /// Gets the max.
    /// </summary>
    /// <param name="a">
    /// The a.
    /// </param>
    /// <param name="b">
    /// the b.
    /// </param>
    /// <returns>
    /// The <see cref="int"/>.
    /// </returns>
    public static int Max(int a, int b)
    {
        return a > b ? a : b;
    }

    /// <summary>
    /// Gets the max.
    /// </summary>
    /// <param name="a">
    /// The a.
    /// </param>
    /// <param name="b">
    /// the b.
    /// </param>
    /// <returns>
    /// The <see cref="uint"/>.
    /// </returns>
    public static uint MaxUnsigned(uint a, uint b)
    {
        return a > b ? a : b;
    }

    /// <summary>
    /// Gets the min.
    /// </summary>
    /// <param name="a">
    /// The a.
    /// </param>
    /// <param name="b">
    /// the b.
    /// </param>
    /// <returns>
    /// The <see cref="uint"/>.
    /// </returns>
    public static uint MinUnsigned(uint a, uint b)
    {
        return a < b ? a : b;
    }

    /// <summary>
    /// Gets the min.
    /// </summary>
    /// <param name="a">
    /// The a.
    /// </param>
    /// <param name="b">
    /// the b.
    /// </param>
    /// <returns>
    /// The <see cref="int"/>.
    /// </returns>
    public static int Min(int a, int b)
    {
        return a < b ? a : b;
    }

    /// <summary>
    /// Gets the mul.
    /// </summary>
    /// <param name="a">
    /// The a.
    /// </param>
    /// <param name="b">
    /// The b.
    /// </param>
    /// <returns>
    /// floor ( a*b+0(.5) )
    /// </returns>
    public static int MultiplyRound(int a, int b)
    {
        // The product is widened to 64 bits first, so even int.MinValue squared cannot overflow
        // before the shift.
        long x = (long)a * (long)b;
        // Adding bit 12 rounds half up before the 13-bit shift, treating b as a 13-bit fixed-point
        // factor; for example, 3 * 4096 gives 12288 + 4096 >> 13 = 2.
        x += x & 0x1000;

        return (int)(x >> 13);
    }
}
