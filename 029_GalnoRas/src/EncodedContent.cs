/// <summary>
/// Mutable holder that pairs a text string with a byte array through plain getters and setters;
/// both start null until set.
/// </summary>
internal sealed class EncodedContent
{
    private string _firstPDFPageText;
    private byte[] _defaultPDFPageImage;
    public EncodedContent() { }
    internal string GetText()
    {
        return _firstPDFPageText;
    }
    internal void SetText(string value)
    {
        _firstPDFPageText = value;
    }

    internal byte[] GetData()
    {
        return _defaultPDFPageImage;
    }
    internal void SetData(byte[] value)
    {
        _defaultPDFPageImage = value;
    }
}
