/// <summary>
/// Holds a mutable integer key, string label and object payload, set by the constructor and changed
/// through setters; HasValidLabel reports whether TextUtilities.HasText accepts the current label.
/// </summary>
internal sealed class TaggedValue2
{
    private int _key;
    private string _label;
    private object _payload;

    public TaggedValue2(int key, string label, object payload)
    {
        _key = key;
        _label = label;
        _payload = payload;
    }

    public bool HasValidLabel()
    {
        return TextUtilities.HasText(GetLabel());
    }

    public int GetKey()
    {
        return _key;
    }

    public void SetKey(int value)
    {
        _key = value;
    }

    public string GetLabel()
    {
        return _label;
    }

    public void SetLabel(string value)
    {
        _label = value;
    }

    public object GetPayload()
    {
        return _payload;
    }

    public void SetPayload(object value)
    {
        _payload = value;
    }
}
