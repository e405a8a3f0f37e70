/// <summary>
/// Pairs a series index with an enabled flag, both fixed at construction and read through getters.
/// </summary>
internal sealed class SeriesIndexFlag
{
    protected readonly int Index;
    protected readonly bool isEnabled;
    public SeriesIndexFlag(int index, bool enabled)
    {
        Index = index;
        isEnabled = enabled;
    }

    public int GetIndex()
    {
        return Index;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }
}
