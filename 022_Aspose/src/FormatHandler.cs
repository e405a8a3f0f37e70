/// <summary>
/// Concrete TimestampedCodec that adds only a public parameterless constructor.
/// </summary>
internal sealed class FormatHandler : TimestampedCodec
{
    public FormatHandler()
    {
    }
}
