/// <summary>
/// Mutable holder pairing a string label with a byte-array payload; both start null and are stored
/// as given.
/// </summary>
internal sealed class NamedBlob
{
    private string _aiFileName;

    private byte[] _aiFileContent;

    public string GetLabel()
    {
        return _aiFileName;
    }

    public void SetLabel(string value)
    {
        _aiFileName = value;
    }

    public byte[] GetPayload()
    {
        return _aiFileContent;
    }

    public void SetPayload(byte[] value)
    {
        _aiFileContent = value;
    }
}
