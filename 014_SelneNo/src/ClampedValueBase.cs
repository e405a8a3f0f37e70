/// <summary>
/// Base for indexers that turn a double into another double; Clamp returns min when the value is
/// below min, max when it is above max, and otherwise the value unchanged.
/// </summary>
internal abstract class ClampedValueBase
{
    [System.Runtime.CompilerServices.IndexerName("Value")]
    public abstract double this[double value]
    {
        get;
    }
    protected static double Clamp(double value,double min,double max)
    {
        if(value<min)
        {
            value=min;
        }
        else
        {
            if(value>max)
            {
                value=max;
            }
        }
        return
        value;
    }
}
