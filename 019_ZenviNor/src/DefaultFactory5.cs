/// <summary>
/// Codec variant whose CreateElement returns a new PlusSymbolRecord on each call.
/// </summary>
internal sealed class DefaultFactory5 : SignedValueCodec
{
    internal override StyledElement CreateElement()
    {
        return new PlusSymbolRecord();
    }
}
