/// <summary>
/// A plain holder for a source index, a count, a value array and five flags. Nothing links count to
/// the length of values, and SetValues stores the caller's array reference rather than a copy.
/// </summary>
internal sealed class FilterSettings
{
    private uint sourceIndex;
    private int count;
    private int[] values;
    private bool enabled;
    private bool visible;
    private bool locked;
    private bool hidden;
    private bool reversed;

    public FilterSettings()
    {
    }

    public uint GetSourceIndex()
    {
        return sourceIndex;
    }

    public void SetSourceIndex(uint value)
    {
        sourceIndex = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public int[] GetValues()
    {
        return values;
    }

    public void SetValues(int[] value)
    {
        values = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public bool IsVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public bool IsLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public bool IsHidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }

    public bool IsReversed()
    {
        return reversed;
    }

    public void SetReversed(bool value)
    {
        reversed = value;
    }
}
