/// <summary>
/// Decoder variant that reports no extended value and creates a PrefixEntryHandler whenever an
/// element is requested.
/// </summary>
internal sealed class DefaultContextProvider3 : ExtendedByteDecoder
{
    protected override bool HasExtendedValue()
    {
        return false;
    }

    internal override StyledElement CreateElement()
    {
        return new PrefixEntryHandler();
    }
}
