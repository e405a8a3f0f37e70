/*
 * Pairs stroke options with a float limit and checks the stroke's opacity against it by absolute
 * value, so an opacity of -0.4 passes a tolerance of either 0.5 or -0.5. Either infinity always
 * passes, and a NaN tolerance always fails because the comparison is false.
 */
using System;

internal sealed class ToleranceCheck
{
    private readonly IStrokeOptions value;

    private readonly float tolerance;

    public ToleranceCheck(IStrokeOptions line, float maxHeight)
    {
        this.value = line;
        this.tolerance = maxHeight;
    }

    public IStrokeOptions Value()
    {
        return this.value;
    }

    public float Tolerance()
    {
        return this.tolerance;
    }

    public bool IsWithinTolerance()
    {
        if (float.IsInfinity(this.Tolerance()))
        {
            return true;
        }

        return Math.Abs(this.Value().GetOpacity()) <= Math.Abs(this.Tolerance());
    }
}
