/// <summary>
/// Holds an array of doubles.
/// </summary>
internal sealed class DoubleArrayHolder
{
    private double[] values;

    public DoubleArrayHolder()
    {
    }
    public double[] GetValues()
    {
        return values;
    }

    public void SetValues(double[] value)
    {
        values = value;
    }
}
