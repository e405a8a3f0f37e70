/// <summary>
/// Holds a named block of bytes.
/// </summary>
internal sealed class NamedBlob
{
    private string name;

    /// <summary>
    /// GetData returns and SetData stores this array reference itself, so changes made through
    /// either side are shared.
    /// </summary>
    private byte[] data;

    public NamedBlob()
    {
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }
}
