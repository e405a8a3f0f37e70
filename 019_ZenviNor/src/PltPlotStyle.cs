/*
 * Entity template with a fixed format name and fixed keys: None, Flat and Arc. ParseObject only
 * validates its input and produces no plot object. CreateInstance builds a new style from the
 * given scale and flag.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class PltPlotStyle : EntityTemplate
{
    [SpecialName]
    internal override string GetFormatName()
    {
        return "CenterPointArc";
    }

    [SpecialName]
    internal override CommandKind2 GetPrimaryKey()
    {
        return CommandKind2.None;
    }

    [SpecialName]
    internal override LineCap2 GetSecondaryKey()
    {
        return LineCap2.Flat;
    }

    [SpecialName]
    internal override FamilyKind GetTertiaryKey()
    {
        return FamilyKind.Arc;
    }

    internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
    {
        if (plotProperties == null) throw new System.ArgumentNullException("plotProperties");
        // After the null check, every caller receives a null plot object.
        plotObject = null;
    }

    protected override EntityTemplate CreateInstance(double scale, bool flag)
    {
        double scaleValue = scale;
        bool flagValue = flag;
        PltPlotStyle style;
        style = new PltPlotStyle(scaleValue, flagValue);
        return style;
    }
}
