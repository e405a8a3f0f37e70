/*
 * Parses a pen-option plot command selected by three keys. When the properties are plot settings,
 * the scale is read as an integer, with NaN treated as 0. The default pen is used only when that
 * integer is zero, and the pen number is reset to -1 either way.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class PltPenOptionCommand : EntityTemplate
{
    internal override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923456403);
    }

    internal override CommandKind2 GetPrimaryKey()
    {
        return CommandKind2.Cg;
    }

    internal override LineCap2 GetSecondaryKey()
    {
        return LineCap2.Qn;
    }

    internal override FamilyKind GetTertiaryKey()
    {
        return FamilyKind.Dp;
    }

    internal override void ParseObject(ref PltPlotProperties a, out PltPlotObject b)
    {
        if (a == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923456387));
        }

        b = null;
        // Other property types are left untouched, with no error.
        if (!(a is PltPlotSettings pltPlotSettings))
        {
            return;
        }

        int num = 0;
        if (!double.IsNaN(GetScale()))
        {
            // The cast truncates, so a scale of 1.7 becomes 1 and turns the default pen off.
            num = (int)GetScale();
        }

        pltPlotSettings.SetUseDefaultPen(num == 0);
        pltPlotSettings.SetPenNumber(-1);
    }

    /// <summary>
    /// Builds a fresh command of this type from the value and flag.
    /// </summary>
    protected override EntityTemplate CreateInstance(double a, bool b)
    {
        return new PltPenOptionCommand(a, b);
    }
}
