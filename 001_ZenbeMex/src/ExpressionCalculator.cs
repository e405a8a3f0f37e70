/*
 * Both public Calculate overloads throw ArgumentNullException for a null argument and otherwise
 * pass it to a virtual worker. Each worker throws NotSupportedException unless a subclass
 * overrides it, so a subclass supports only the input shapes it overrides.
 */
using System;

internal abstract class ExpressionCalculator<T0> where T0 : struct
{
    protected ExpressionCalculator()
    {
    }

    public Tensor<T0> Calculate(IDimensionSource x)
    {
        if (x == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076932447));

        return CalculateSingle(x);
    }

    public Tensor<T0> Calculate(System.Collections.Generic.List<IDimensionSource> x)
    {
        if (x == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076932386));

        return CalculateList(x);
    }

    virtual internal Tensor<T0> CalculateList(System.Collections.Generic.List<IDimensionSource> x)
    {
        throw new NotSupportedException();
    }

    virtual internal Tensor<T0> CalculateSingle(IDimensionSource x)
    {
        throw new NotSupportedException();
    }
}
