/// <summary>
/// Encoding option whose ApplyEncoding returns the text unchanged, tagged with byte value 1.
/// </summary>
internal sealed class IdentityTextFilter : EncodingOptionsBase
{
    public IdentityTextFilter()
    {
    }

    [ByteValue(1)]
    protected override string ApplyEncoding(string text)
    {
        return text;
    }
}
