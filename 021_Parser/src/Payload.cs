/// <summary>
/// Holds a string and a byte array side by side; each setter stores exactly the reference it is
/// given, with no checks.
/// </summary>
internal sealed class Payload
{
    private string _text;
    private byte[] _data;

    internal string GetText()
    {
        return _text;
    }
    internal void SetText(string text)
    {
        _text = text;
    }
    internal byte[] GetData()
    {
        return _data;
    }
    internal void SetData(byte[] data)
    {
        _data = data;
    }
}
