/// <summary>
/// Both bounds default to 0 and are stored exactly as given.
/// </summary>
internal sealed class IntRange : ByteValueProvider
{
    private int _minimum;
    private int _maximum;

    public IntRange()
    {
    }

    public int GetMinimum()
    {
        return _minimum;
    }

    public void SetMinimum(int value)
    {
        _minimum = value;
    }

    public int GetMaximum()
    {
        return _maximum;
    }

    public void SetMaximum(int value)
    {
        _maximum = value;
    }

    public override byte GetValue()
    {
        return 3;
    }
}
