/// <summary>
/// Static class nesting a private enum of three symbol encodings.
/// </summary>
internal static class SymbolFontHelpers
{
    private enum SymbolEncoding
    {
        Usual,
        Wingding,
        VerticalTab
    }
}
