/// <summary>
/// A CounterBase that holds a single ColorValue2, which is set and read through plain accessors.
/// </summary>
internal sealed class SourceHolder2 : CounterBase
{
    private ColorValue2 _source;

    public ColorValue2 GetSource()
    {
        return _source;
    }

    public void SetSource(ColorValue2 source)
    {
        _source = source;
    }
}
