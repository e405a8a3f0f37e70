/// <summary>
/// Maps a float through a power curve whose form and up to seven parameters come from the gwu's
/// bmjd() result. The inverse flag ORs INVERSE into the form so Evaluate runs the matching inverse,
/// and any combination without a case throws LoaderException. Parameters are read as First through
/// Seventh. The piecewise forms switch at a breakpoint between a power segment and a constant or
/// linear one.
/// </summary>
internal sealed class TransferCurveEvaluator : IScalarTransform
{
    private Coordinates parameters;
    private ujd curveKind;

    public TransferCurveEvaluator(gwu symbolUtils, bool inverse)
    {
        ArgumentChecks2.eprv<gwu>(symbolUtils, StringTable2.Lookup(-2077841990));

        parameters = symbolUtils.bmjd();
        curveKind = symbolUtils.bmjd().Kind();

        // The combined value must equal one of the INVERSE members for Evaluate to find a case.
        if (inverse)
            curveKind |= ujd.INVERSE;
    }

    public float Evaluate(float x)
    {
        switch (curveKind)
        {
            case ujd.NORMAL:
                return EvaluateNormal(x);
            case ujd.NORMAL_LINEAL:
                return EvaluateNormalLinear(x);
            case ujd.NORMAL_LINEAL_UP:
                return EvaluateNormalLinearUp(x);
            case ujd.NORMAL_FLEX:
                return EvaluateNormalFlex(x);
            case ujd.NORMAL_FLEX_UP:
                return EvaluateNormalFlexUp(x);
            case ujd.INVERSE:
                return EvaluateInverse(x);
            case ujd.INVERSE_LINEAL:
                return EvaluateInverseLinear(x);
            case ujd.INVERSE_LINEAL_UP:
                return EvaluateInverseLinearUp(x);
            case ujd.INVERSE_FLEX:
                return EvaluateInverseFlex(x);
            case ujd.INVERSE_FLEX_UP:
                return EvaluateInverseFlexUp(x);
            default:
                throw new LoaderException(StringTable2.Lookup(-2077841926));
        }

    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float EvaluateNormal(float x)
    {
        // x to the power First: with First 2, an input of 0.5 gives 0.25.
        return (float)System.Math.Pow(x, parameters.First());
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float EvaluateNormalLinear(float x)
    {
        // Below the point where Second·x + Third reaches zero the result is 0. With First 2,
        // Second 1 and Third -0.1, x = 0.05 gives 0 and x = 0.5 gives 0.16.
        return x >= (-parameters.Third() / parameters.Second()) ? (float)System.Math.Pow(parameters.Second() * x + parameters.Third(), parameters.First()) : 0;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float EvaluateNormalLinearUp(float x)
    {
        // The same curve lifted by Fourth, which is also the constant below the breakpoint.
        return x >= (-parameters.Third() / parameters.Second()) ? (float)System.Math.Pow(parameters.Second() * x + parameters.Third(), parameters.First()) + parameters.Fourth() : parameters.Fourth();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float EvaluateNormalFlex(float x)
    {
        // The breakpoint is Fifth; below it the curve is the line Fourth·x.
        return x >= parameters.Fifth() ? (float)System.Math.Pow(parameters.Second() * x + parameters.Third(), parameters.First()) : parameters.Fourth() * x;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float EvaluateNormalFlexUp(float x)
    {
        // Adds Sixth to the power segment and Seventh to the linear one.
        return x >= parameters.Fifth() ? (float)System.Math.Pow(parameters.Second() * x + parameters.Third(), parameters.First()) + parameters.Sixth() : parameters.Fourth() * x + parameters.Seventh();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float EvaluateInverse(float x)
    {
        return (float)System.Math.Pow(x, 1.0f / parameters.First());
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float EvaluateInverseLinear(float x)
    {
        // Solves (Second·y + Third)^First = x for y, with no breakpoint.
        return ((float)System.Math.Pow(x, 1.0f / parameters.First()) - parameters.Third()) / parameters.Second();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float EvaluateInverseLinearUp(float x)
    {
        // Fourth is subtracted before the root; inputs below it map to -Third/Second, the forward
        // breakpoint.
        return x >= parameters.Fourth() ? ((float)System.Math.Pow(x - parameters.Fourth(), 1.0f / parameters.First()) - parameters.Third()) / parameters.Second() : -parameters.Third() / parameters.Second();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float EvaluateInverseFlex(float x)
    {
        // The breakpoint is the forward power value at Fifth. With First 2, Second 1, Third 0,
        // Fourth 0.5 and Fifth 0.25 it is 0.0625, so x = 0.04 gives 0.08 and x = 0.25 gives 0.5.
        return x >= (float)System.Math.Pow(parameters.Second() * parameters.Fifth() + parameters.Third(), parameters.First()) ? ((float)System.Math.Pow(x, 1.0f / parameters.First()) - parameters.Third()) / parameters.Second() : x / parameters.Fourth();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float EvaluateInverseFlexUp(float x)
    {
        // The breakpoint is the forward linear value Fourth·Fifth + Seventh. Below it Seventh is
        // subtracted and the result divided by Fourth; above it Sixth is subtracted before the
        // root.
        return x >= parameters.Fourth() * parameters.Fifth() + parameters.Seventh() ? ((float)System.Math.Pow(x - parameters.Sixth(), 1.0f / parameters.First()) - parameters.Third()) / parameters.Second() : (x - parameters.Seventh()) / parameters.Fourth();
    }
}
