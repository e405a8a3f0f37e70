/// <summary>
/// Mutable holder for two strings and a byte array, read and written through plain get and set
/// methods.
/// </summary>
internal sealed class BinaryStringPair
{
    private string name;

    private string title;

    private byte[] data;

    public BinaryStringPair()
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

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public byte[] GetData()
    {
        return data;
    }

    /// <summary>
    /// The array reference itself is stored, so later changes the caller makes to it show through.
    /// </summary>
    public void SetData(byte[] value)
    {
        data = value;
    }
}
