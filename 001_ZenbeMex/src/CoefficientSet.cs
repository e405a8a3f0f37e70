/// <summary>
/// Wraps a float array behind a property that returns and replaces the same array reference.
/// </summary>
internal sealed class CoefficientSet
{
    float[] coefficients;
    public float[] Coefficients
    {
        get { return coefficients; }
        set { coefficients = value; }
    }
}
