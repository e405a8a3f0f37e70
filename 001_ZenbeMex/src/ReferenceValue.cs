internal sealed partial class ReferenceValue : DocumentHandleBase
{
    private readonly ChoiceBeta choice;

    private readonly ValueList2 values;

    private readonly int index;

    /// <summary>
    /// Returns null for null and returns an existing ReferenceValue unchanged. Any other object is
    /// wrapped in a new value list.
    /// </summary>
    public static ReferenceValue FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        if (value is ReferenceValue result)
        {
            return result;
        }
        return new ReferenceValue(ValueList2.Create(value));
    }

    public static ReferenceValue FromHfl(ValueSource2 source, bool flag)
    {
        return new ReferenceValue(ValueList2.Create(source, flag));
    }

    public static ReferenceValue FromHflRaw(ValueSource2 source, bool flag)
    {
        return new ReferenceValue(ValueList2.CreateRaw(source, flag));
    }

    public ChoiceBeta GetReference()
    {
        return choice;
    }

    public int GetIndex()
    {
        return index;
    }

    /// <summary>
    /// Builds a two-entry list: the choice comes first, added with false and 0, and the value list
    /// second. The index is not included.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        ItemList list = new ItemList(2);
        list.Add(false, 0, choice);
        list.Add(values);
        return new ItemList2(list);
    }
}
