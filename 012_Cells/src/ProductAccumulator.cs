using System;

/// <summary>
/// Multiplies arguments into a running product and stops multiplying once any zero is seen.
/// </summary>
internal sealed class ProductAccumulator : Accumulator
{
    #region Fields

    /** The value of the product so far. */
    private double product = 1;

    /** <c>true</c> once a zero has made the product known to be zero. */
    private bool isZero = false;

    /**
     * <c>true</c> indicates that at least one arg was evaluated.
     */
    private bool hasValues;

    #endregion

    public ProductAccumulator(bool raiseArea)
        : base(false, false, raiseArea)
    {
    }

    public override void Reset(int firstArg, int nArgs)
    {
        // Reset restores the multiplicative identity so that each evaluation starts fresh.
        product = 1;
        isZero = false;
        hasValues = false;
    }

    public override Cell2 GetResult()
    {
        // With no arguments evaluated the result is zero rather than the identity value 1.
        if (hasValues)
        {
            return new NumberValue(product);
        }
        return NumberValue.Zero;
    }

    protected override bool IsExhausted()
    {
        // Never exhausted early; every argument is still visited so that hasValues is recorded.
        return false;
    }

    /** @return <c>true</c> once a zero value has been multiplied in */
    protected override bool IsZeroed()
    {
        return isZero;
    }

    protected override Cell2 MarkZero()
    {
        hasValues = true;
        isZero = true;
        product = 0D;
        return BoolValue.Empty;
    }

    protected override Cell2 MarkZeroFromInt(int arg)
    {
        hasValues = true;
        isZero = true;
        product = 0D;
        return BoolValue.Empty;
    }

    protected override Cell2 Multiply(double arg, bool isProduct)
    {
        hasValues = true;
        // After a zero has been seen, later factors are ignored, so an overflow or NaN that
        // follows cannot change the zero result.
        if (isZero)
        {
            return BoolValue.Empty;
        }
        if (arg == 0)
        {
            // once any zero value scalar is encountered product is no longer ambiguous
            isZero = true;
            product = 0;
            return BoolValue.Empty;
        }
        product *= arg;

        return null;
    }

    protected override Cell2 MultiplyPower(double arg, int power)
    {
        hasValues = true;
        if (isZero)
        {
            return BoolValue.Empty;
        }
        if (arg == 0)
        {
            // once any zero value scalar is encountered product is no longer ambiguous
            isZero = true;
            product = 0;
            return BoolValue.Empty;
        }
        // Example: arg 2 with power 3 multiplies the product by 8.
        product *= System.Math.Pow(arg, power);

        return null;
    }
}
