/// <summary>
/// Returns the smaller of the two values, or height when they are equal.
/// </summary>
internal sealed class MaxFunction : IBinaryFunction
{
    public MaxFunction()
    {
    }

    public double Apply(double value, double height)
    {
        return value < height ? value : height;
    }
}
