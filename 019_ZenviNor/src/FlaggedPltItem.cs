/// <summary>
/// Pairs a numeric value, passed to the base, with an index and an enabled flag. Both are set only
/// by the constructor, because their setters are private.
/// </summary>
internal sealed class FlaggedPltItem : NumericValue
{
    private bool enabled;
    private int index;

    internal FlaggedPltItem(int index, double value, bool enabled) : base(value)
    {
        SetIndex(index);
        SetEnabled(enabled);
    }

    internal bool IsEnabled()
    {
        return enabled;
    }

    private void SetEnabled(bool value)
    {
        enabled = value;
    }

    protected internal int GetIndex()
    {
        return index;
    }

    private void SetIndex(int value)
    {
        index = value;
    }
}
