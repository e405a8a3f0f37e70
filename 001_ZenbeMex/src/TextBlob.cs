/// <summary>
/// Holds text as UTF-8 bytes in a Text-kind BinaryRecord5. The string constructor encodes the text
/// and sets option to false. GetText decodes ecmc, and GetBytes returns achy's result for ecmc.
/// </summary>
internal sealed class TextBlob: BinaryRecord5
{
    public TextBlob(bool necessary, string text): this(necessary, false, TextConverter.StringToUtf8Bytes(text))
    { }

    public TextBlob(bool necessary, bool option, byte[] data): base(RecordKind2.Text, necessary, option, data)
    { }

    /// <summary>
    /// Get value as a <see cref="string"/>.
    /// </summary>
    public string GetText()
    {
        return TextConverter.Utf8BytesToString(ecmc);
    }

    public byte[] GetBytes()
    {
        return ByteArrayHelper.achy(ecmc);
    }
}
