/// <summary>
/// Supplies a new PaletteKindEntry from each CreateElement call.
/// </summary>
internal sealed class PaletteBlockFactory : SignedValueCodec
{
    internal override StyledElement CreateElement()
    {
        return new PaletteKindEntry();
    }
}
