/*
 * Plot object template keyed as Draw, Square and Plotter. CreateInstance builds a copy with a
 * given scale and flag. ParseObject writes a scale into PltPlotSettings whose eqah result is -1
 * and leaves other settings unchanged.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers;

internal sealed partial class PltPlotObject2 : EntityTemplate
{
    protected override EntityTemplate CreateInstance(
        double scale, 
        bool flag)
    {
        return new PltPlotObject2(scale, flag);
    }

    internal override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923358959);
    }

    internal override void ParseObject(
        ref PltParser.PltPlotProperties properties, 
        out PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923456312));
        }
        // plotObject is set to null here and never reassigned, so callers get null on every path
        // that returns.
        plotObject = null;
        PltPlotSettings settings = properties as PltPlotSettings;
        if (settings == null)
        {
            return;
        }
        // Only settings whose eqah result is -1 receive a scale; any other value keeps what they
        // already hold.
        if (settings.eqah() != -1)
        {
            return;
        }
        int scale = 0;
        // A NaN scale becomes 0; otherwise the cast truncates toward zero, so 2.9 becomes 2.
        if (!double.IsNaN(GetScale()))
        {
            scale = (int)GetScale();
        }
        settings.eqaw(scale);
    }

    internal override CommandKind2 GetPrimaryKey()
    {
        return CommandKind2.Draw;
    }

    internal override LineCap2 GetSecondaryKey()
    {
        return LineCap2.Square;
    }

    internal override FamilyKind GetTertiaryKey()
    {
        return FamilyKind.Plotter;
    }
}
