/// <summary>
/// Holds one EntryList, a new one created at construction, which SetValue can replace.
/// </summary>
internal sealed class ValueHolder
{
    private EntryList value;

    public ValueHolder()
    {
        SetValue(new EntryList());
    }

    public EntryList GetValue()
    {
        return value;
    }

    public void SetValue(EntryList newValue)
    {
        value = newValue;
    }
}
