/// <summary>
/// Holds at most one uint in a list. Value's getter throws ResultException while the list is empty.
/// The setter adds the first value or else overwrites index 0, so the list never grows past one
/// item.
/// </summary>
internal sealed class SingleValueList
{
    private System.Collections.Generic.List<uint> values = new System.Collections.Generic.List<uint>();
    public SingleValueList()
    {
    }
    public SingleValueList(uint d)
    {
        values.Add(d);
    }
    public bool HasItems()
    {
        return values != null && values.Count > 0;
    }
    [FieldOrProperty]
    public uint Value
    {
        get
        {
            if (!HasItems())
            {
                throw new ResultException(ResourceStrings.GetString(-1405846232));
            }
            return values[0];
        }
        set
        {
            if (!HasItems())
            {
                values.Add(value);
            }
            else
            {
                values[0] = value;
            }
        }
    }
}
