/// <summary>
/// Mutable holder for a string label, an object payload and a CompressionMode4 source. Each getter
/// returns what its setter last stored, or the default if it was never set.
/// </summary>
internal sealed class ValueHolder3
{
    string _fullName;

    object _value;

    CompressionMode4 _source;

    public ValueHolder3()
    {
    }

    public string GetLabel()
    {
        return _fullName;
    }

    public void SetLabel(string value)
    {
        _fullName = value;
    }

    public object GetPayload()
    {
        return _value;
    }

    public void SetPayload(object value)
    {
        _value = value;
    }

    public CompressionMode4 GetSource()
    {
        return _source;
    }

    public void SetSource(CompressionMode4 value)
    {
        _source = value;
    }
}
