/// <summary>
/// A mutable struct holding a key, a label and a byte array. A copy shares the array with the
/// original, so changes to the array's contents show in both, while setters change only the copy
/// they are called on.
/// </summary>
internal struct ResourceEntry3
{
    private string key;

    private string label;

    private byte[] data;

    public readonly string GetKey()
    {
        return key;
    }

    public void SetKey(string value)
    {
        key = value;
    }

    public readonly string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public readonly byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }
}
