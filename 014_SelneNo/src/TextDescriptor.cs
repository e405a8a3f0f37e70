/// <summary>
/// Wraps text. ToString returns empty for null or empty text; otherwise it formats the length and
/// the text.
/// </summary>
[Tag]
internal sealed class TextDescriptor
{
    string text;
    public TextDescriptor(string s)
    {
        text = s;
    }
    public override string ToString()
    {
        if (string.IsNullOrEmpty(text))
            return string.Empty;
        return string.Format(StringDecoder.DecodeString(312957748),
            text.Length, this.text);
    }
}
