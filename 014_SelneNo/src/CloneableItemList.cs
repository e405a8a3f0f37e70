/// <summary>
/// Cloneable list of items.
/// </summary>
internal sealed class CloneableItemList : System.ICloneable
{
    private ChartElementList bicubic;
    internal CloneableItemList()
    {
        this.bicubic = new ChartElementList();
    }

    public ChartElementList GetItems()
    {
        return this.bicubic;
    }

    /// <summary>
    /// Builds a new list from each element's Clone2 result; every element must be an
    /// ICloneablePath, or the foreach cast throws.
    /// </summary>
    public object Clone()
    {
        var bsw = new CloneableItemList();
        foreach (ICloneablePath p in bicubic)
        {
            bsw.bicubic.Add(p.Clone2());
        }
        return bsw;
    }
}
