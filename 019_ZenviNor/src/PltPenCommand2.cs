using System;

internal sealed partial class PltPenCommand2 : EntityTemplate
{
    internal override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923457020);
    }

    internal override CommandKind2 GetPrimaryKey()
    {
        return CommandKind2.Pen;
    }

    internal override LineCap2 GetSecondaryKey()
    {
        return LineCap2.Square;
    }

    internal override FamilyKind GetTertiaryKey()
    {
        return FamilyKind.Pen;
    }

    /// <summary>
    /// Selects a pen on plot settings; a null properties value throws, while any other non-settings
    /// type is ignored.
    /// </summary>
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923457003));
        }

        plotObject = null;
        var settings = properties as PltPlotSettings;
        if (settings == null)
        {
            return;
        }

        // A NaN scale selects pen 0; any other scale is truncated toward zero, so 2.9 selects pen
        // 2.
        int pen = 0;
        if (!double.IsNaN(GetScale()))
        {
            pen = (int)GetScale();
        }

        settings.SetSelectedPen(pen);
    }

    protected override EntityTemplate CreateInstance(double scale, bool relative)
    {
        return new PltPenCommand2(scale, relative);
    }
}
