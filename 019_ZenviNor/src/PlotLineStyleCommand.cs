/*
 * A plot command that fills in the line type on plot settings only while it is still unset (-1).
 * It uses the command's scale truncated to an integer, or 0 when the scale is NaN. The three keys
 * tie it to line type, custom cap and line style, and CreateInstance makes a new command with the
 * given scale and relative flag.
 */
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;

internal sealed partial class PlotLineStyleCommand : EntityTemplate
{
    internal override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923456673);
    }

    internal override CommandKind2 GetPrimaryKey()
    {
        return CommandKind2.LineType;
    }

    internal override LineCap2 GetSecondaryKey()
    {
        return LineCap2.Custom;
    }

    internal override FamilyKind GetTertiaryKey()
    {
        return FamilyKind.LineStyle;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923456722));
        }

        plotObject = null;
        // Properties that are not PltPlotSettings are left unchanged, and plotObject stays null.
        PltPlotSettings settings = (object)properties as PltPlotSettings;
        if (settings == null)
        {
            return;
        }

        // An already set line type is never overwritten.
        if (settings.GetLineType() != -1)
        {
            return;
        }

        int lineType = 0;
        if (!double.IsNaN(GetScale()))
        {
            // The cast truncates toward zero, so 2.7 gives 2 and -1.5 gives -1.
            lineType = (int)GetScale();
        }

        settings.SetLineType(lineType);
    }

    protected override EntityTemplate CreateInstance(double scale, bool relative)
    {
        return new PlotLineStyleCommand(scale, relative);
    }
}
