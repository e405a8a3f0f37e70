/// <summary>
/// Holds a name, an integer index and a ChildRecord, with typed getters and setters. The private
/// object-typed accessors forward to those and cast on the way in. A value of the wrong type throws
/// InvalidCastException, and a null passed to SetIndexValue fails when it is unboxed to int.
/// </summary>
internal sealed class PropertyValueEntry : ComponentBase2
{
    private string name;
    private int index;
    private ChildRecord entry;

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public ChildRecord GetEntry()
    {
        return entry;
    }

    public void SetEntry(ChildRecord value)
    {
        entry = value;
    }

    private object GetNameValue()
    {
        return GetName();
    }

    private void SetNameValue(object value)
    {
        SetName((string)value);
    }

    private object GetIndexValue()
    {
        return GetIndex();
    }

    private void SetIndexValue(object value)
    {
        SetIndex((int)value);
    }

    private object GetEntryValue()
    {
        return GetEntry();
    }

    private void SetEntryValue(object value)
    {
        SetEntry((ChildRecord)value);
    }
}
