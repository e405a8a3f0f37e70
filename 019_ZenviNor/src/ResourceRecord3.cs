/// <summary>
/// Plain holder for an integer code, a label and a byte payload, exposed through get and set
/// methods. The payload array is stored and returned by reference, not copied.
/// </summary>
internal sealed class ResourceRecord3
{
    private int layerIndex;
    private string colorKey;
    private byte[] colorBytes;

    public int GetCode()
    {
        return layerIndex;
    }

    public void SetCode(int value)
    {
        layerIndex = value;
    }

    public string GetLabel()
    {
        return colorKey;
    }

    public void SetLabel(string value)
    {
        colorKey = value;
    }

    public byte[] GetPayload()
    {
        return colorBytes;
    }

    public void SetPayload(byte[] value)
    {
        colorBytes = value;
    }
}
