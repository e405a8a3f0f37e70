/// <summary>
/// Square root operation applied.
/// </summary>
internal sealed class MathHelper : IScaler
{
    public MathHelper()
    {
    }

    /// <summary>
    /// The absolute value keeps negative input from giving NaN, e.g. -9 gives 3.
    /// </summary>
    public double Scale(double value)
    {
        return System.Math.Sqrt(System.Math.Abs(value));
    }
}
