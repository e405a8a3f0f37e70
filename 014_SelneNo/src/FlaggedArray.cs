/// <summary>
/// Pairs a PointD3 array with a boolean, both fixed at construction. GetItems returns the stored
/// array itself, not a copy.
/// </summary>
[TagAttribute]
internal sealed class FlaggedArray
{
    private bool flag;
    private PointD3[] items;

    public FlaggedArray(PointD3[] items, bool flag)
    {
        this.items = items;
        this.flag = flag;
    }

    public bool GetFlag()
    {
        return flag;
    }

    public PointD3[] GetItems()
    {
        return items;
    }
}
