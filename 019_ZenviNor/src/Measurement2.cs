/// <summary>
/// Holds a count and a scale factor. The constructor routes both through their setters, which store
/// the values without any checks.
/// </summary>
internal sealed class Measurement2 : ScanOptions
{
    private int count;
    private double scale;

    public Measurement2(int count, double scale)
    {
        SetCount(count);
        SetScale3(scale);
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public double GetScale3()
    {
        return scale;
    }

    public void SetScale3(double value)
    {
        scale = value;
    }
}
