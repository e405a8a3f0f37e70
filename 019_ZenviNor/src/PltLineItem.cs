/*
 * Plot item that turns its scale into a line width on plot settings. ParseObject never produces a
 * plot object. It only updates the properties when they are PltPlotSettings and eqaj() returns
 * false.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

/// <summary>
/// Plot item that applies the line width to the plot settings
/// </summary>
internal sealed partial class PltLineItem : EntityTemplate
{
    internal override string GetFormatName() => ResourceStrings2.GetString(-923456552);

    internal override CommandKind2 GetPrimaryKey() => CommandKind2.LineWidth;

    internal override LineCap2 GetSecondaryKey() => LineCap2.Round;

    internal override FamilyKind GetTertiaryKey() => FamilyKind.Line;

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923456590));
        }
        // The out parameter must be set before the early returns below.
        plotObject = null;
        PltPlotSettings settings = properties as PltPlotSettings;
        if (settings == null)
        {
            return;
        }
        if (settings.eqaj())
        {
            return;
        }
        // The width is the scale multiplied by this factor; for example, a scale of 2 gives a
        // width of about 2.8222222.
        float scaleFactor = 1.4111111f;
        float width = 0f;
        // A NaN scale leaves the width at 0 instead of passing NaN on.
        if (!double.IsNaN(GetScale()))
        {
            width = (float)(GetScale() * scaleFactor);
        }
        settings.epzo(width);
    }

    protected override EntityTemplate CreateInstance(double value, bool option)
    {
        return new PltLineItem(value, option);
    }
}
