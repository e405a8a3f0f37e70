/// <summary>
/// Three identifiers, each made by czgf from the previous one with a media type string.
/// </summary>
internal static class FontCatalog
{
    internal static readonly AlgorithmIdentifier2 primaryFont = new AlgorithmIdentifier2("image/x-pdf");

    internal static readonly AlgorithmIdentifier2 secondaryFont = primaryFont.czgf("application/postscript");

    internal static readonly AlgorithmIdentifier2 tertiaryFont = secondaryFont.czgf("image/emf");
}
