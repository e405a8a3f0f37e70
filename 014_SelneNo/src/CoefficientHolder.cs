/// <summary>
/// Holds one double array by reference; it is null until SetValues assigns it.
/// </summary>
internal sealed class CoefficientHolder
{
    private double[] values;

    public double[] GetValues()
    {
        return this.values;
    }

    public void SetValues(
        double[] value)
    {
        this.values = value;
    }
}
