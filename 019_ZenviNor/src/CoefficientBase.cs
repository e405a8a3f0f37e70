/// <summary>
/// Stores a coefficient array as given, and ToVector wraps it in a new Matrix4 constructed with a
/// true flag.
/// </summary>
internal abstract class CoefficientBase : StyledElement
{
    private double[] coefficients;

    internal double[] GetCoefficients()
    {
        return coefficients;
    }

    internal void SetCoefficients(double[] value)
    {
        coefficients = value;
    }

    internal Matrix4 ToVector()
    {
        return new Matrix4(GetCoefficients(), true);
    }
}
