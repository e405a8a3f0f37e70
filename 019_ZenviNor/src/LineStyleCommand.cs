/*
 * Handles the DT command, which sets the terminator on PltPlotSettings from the command's scale.
 * The scale is truncated to an int, and 0 is used when the scale is NaN. Nothing happens when the
 * properties are not PltPlotSettings. Nothing happens when a terminator is already set and marked
 * fixed. CreateInstance builds a new command with a given scale and flag.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class LineStyleCommand : EntityTemplate
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName()
    {
        return "DT";
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override CommandKind2 GetPrimaryKey()
    {
        return CommandKind2.Label;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override LineCap2 GetSecondaryKey()
    {
        return LineCap2.Triangle;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override FamilyKind GetTertiaryKey()
    {
        return FamilyKind.LabelTerminator;
    }

    internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
    {
        if (plotProperties == null)
        {
            throw new System.ArgumentNullException("plotProperties");
        }
        plotObject = null;
        PltPlotSettings settings = plotProperties as PltPlotSettings;
        if (settings == null)
        {
            return;
        }
        // Both tests must hold to skip. A terminator still at -1 is overwritten even when it is
        // marked fixed.
        if (settings.GetTerminator() != -1 && settings.IsTerminatorFixed())
        {
            return;
        }
        int terminator = 0;
        if (!double.IsNaN(GetScale()))
        {
            // The cast truncates toward zero, so a scale of 3.9 sets 3 and -2.7 sets -2.
            terminator = (int)GetScale();
        }
        settings.SetTerminator(terminator);
    }

    protected override EntityTemplate CreateInstance(double scale, bool flag)
    {
        return new LineStyleCommand(scale, flag);
    }
}
