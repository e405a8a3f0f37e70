/*
 * Passes its NamedGroupRecord to the base options constructor and overrides the format name and
 * default bit depth with the values held in its own fields.
 */
using System.Runtime.CompilerServices;

[Label]
internal sealed class NamedTagEntry : RasterExportOptions
{
    private string formatName;

    private int defaultBitDepth;

    internal NamedTagEntry(NamedGroupRecord a)
        : base(a)
    {
    }

    [SpecialName]
    public override string GetFormatName()
    {
        return formatName;
    }

    [SpecialName]
    public override int GetDefaultBitDepth()
    {
        return defaultBitDepth;
    }
}
