/*
 * Holds three long tick values and a double ratio behind getters whose names differ from the
 * fields they read. Nothing links the values: the ratio is not derived from the ticks, and each
 * value is returned exactly as set.
 */
using ZenviNor;

internal sealed class MetricsSample
{
    private long widthConst;
    public long GetTicks()
    {
        return widthConst;
    }
    public void SetTicks(long value)
    {
        widthConst = value;
    }

    private long widthConst2;
    public long GetStartTicks()
    {
        return widthConst2;
    }
    public void SetStartTicks(long value)
    {
        widthConst2 = value;
    }

    private long widthConst3;
    public long GetEndTicks()
    {
        return widthConst3;
    }
    public void SetEndTicks(long value)
    {
        widthConst3 = value;
    }

    private double widthVar;
    public double GetRatio()
    {
        return widthVar;
    }
    public void SetRatio(double value)
    {
        widthVar = value;
    }
}
