/*
 * Handles the PU plot command, whose parse only reports that no plot object was produced. Unlike
 * the PW handler, it leaves the properties unchanged and does not check them for null.
 * CreateInstance builds a copy with a given scale and flag.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class PltLineStyleItem : EntityTemplate
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923456943);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override CommandKind2 GetPrimaryKey()
    {
        return CommandKind2.PU;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override LineCap2 GetSecondaryKey()
    {
        return LineCap2.FloatArrayGlyph;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override FamilyKind GetTertiaryKey()
    {
        return FamilyKind.PU;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        plotObject = null;
    }

    protected override EntityTemplate CreateInstance(double scale, bool flag)
    {
        return new PltLineStyleItem(scale, flag);
    }
}
