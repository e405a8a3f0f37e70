/// <summary>
/// Abstract styled element carrying a float array and a flag byte. The copy constructor takes both
/// from the source through the getters, so the copy shares the source's array reference rather than
/// a cloned array.
/// </summary>
internal abstract class ShapeSettings : StyledElement
{
    private float[] _values;
    private byte _flags;

    protected ShapeSettings(ShapeSettings source) : base(source)
    {
        SetValues(source.GetValues());
        SetFlags(source.GetFlags());
    }

    internal float[] GetValues()
    {
        return _values;
    }

    internal void SetValues(float[] values)
    {
        _values = values;
    }

    internal byte GetFlags()
    {
        return _flags;
    }

    internal void SetFlags(byte flags)
    {
        _flags = flags;
    }
}
