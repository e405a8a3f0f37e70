/// <summary>
/// Colour entry whose overridden member returns one fixed decoded string.
/// </summary>
[Tag]
internal sealed class TextProvider : ColorEntry
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string __nd0c16804cceaaf90fd091a74()
    {
        return StringDecoder.DecodeString(312958428);
    }
}
