/// <summary>
/// Holds a byte array that is set and read through plain accessors, while the overridden members
/// give fixed answers: IsEmpty is always true, the name is an empty string and IndexOf is always 0.
/// ToString decodes the stored bytes with the platform default encoding.
/// </summary>
internal sealed class BinaryPayload : NumericFormatBase
{
    private byte[] payload;
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmpty()
    {
        return true;
    }
    public byte[] GetPayload()
    {
        return payload;
    }
    public void SetPayload(byte[] value)
    {
        payload = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return string.Empty;
    }
    public override int IndexOf(string v)
    {
        return 0;
    }
    public override void Accept(IDocumentState visitor)
    {
    }
    public override string ToString()
    {
        return System.Text.Encoding.Default.GetString(payload);
    }
}
