/// <summary>
/// Holds a count and a scale factor as a plain value pair; the constructor routes both through
/// their setters, and nothing limits either value.
/// </summary>
internal sealed class DimensionPair2 : ScaledFilterBase
{
    private int m_count;
    private double m_scale;

    public DimensionPair2(int count, double scale)
    {
        SetCount(count);
        SetScale2(scale);
    }

    public int GetCount()
    {
        return m_count;
    }

    public void SetCount(int value)
    {
        m_count = value;
    }

    public double GetScale2()
    {
        return m_scale;
    }

    public void SetScale2(double value)
    {
        m_scale = value;
    }
}
