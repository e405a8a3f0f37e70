/*
 * Structured document tag node that reports its type as Citation.
 */
using ZenbeMex.Markup;

internal sealed class CitationSdt : SdtNodeBase
{
    internal override SdtType GetSdtType()
    {
        return SdtType.Citation;
    }
}
