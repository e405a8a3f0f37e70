/// <summary>
/// Stores a text-kind record whose payload is UTF-8 bytes, built from raw bytes with both flags or
/// from a string encoded to UTF-8.
/// </summary>
internal sealed class TextRecord3 : BinaryRecord5
{
    public TextRecord3(bool firstFlag, bool secondFlag, byte[] data) : base(RecordKind2.Text, firstFlag, secondFlag, data)
    {
    }

    /// <summary>
    /// A record built from a string always has its second flag false.
    /// </summary>
    public TextRecord3(bool firstFlag, string text) : base(RecordKind2.Text, firstFlag, false, TextConverter.StringToUtf8Bytes(text))
    {
    }

    public string AsText()
    {
        return TextConverter.Utf8BytesToString(ecmc);
    }

    public byte[] AsBytes()
    {
        return ByteArrayHelper.achy(ecmc);
    }
}
