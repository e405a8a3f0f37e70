/// <summary>
/// Mutable struct holding text, a label and a byte array behind get and set methods. Copies of the
/// struct share the same array.
/// </summary>
internal struct DataBlock
{
    private string text;
    private string label;
    private byte[] data;

    public readonly string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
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
