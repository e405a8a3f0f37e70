/// <summary>
/// Minimum returns the larger of two values, or the second on ties.
/// </summary>
internal sealed class MaximumOperator : MathBase
{
    public MaximumOperator()
    {
    }

    public double Minimum(double first, double second)
    {
        return first > second ? first : second;
    }
}
