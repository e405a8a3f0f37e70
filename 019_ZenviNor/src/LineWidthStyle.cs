/*
 * Applies a plot line width taken from this template's scale. The three key overrides return fixed
 * enum values that identify the entry, and CreateInstance builds a new LineWidthStyle from a scale
 * and a flag.
 */
using System;
using System.Text;

internal sealed partial class LineWidthStyle : EntityTemplate
{
    internal override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923456496);
    }
    internal override CommandKind2 GetPrimaryKey()
    {
        return CommandKind2.PJL_String_Enumeration;
    }
    internal override LineCap2 GetSecondaryKey()
    {
        return LineCap2.PJL;
    }
    internal override FamilyKind GetTertiaryKey()
    {
        return FamilyKind.PJL;
    }
    internal override void ParseObject(ref global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties a, out global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject b)
    {
        PltPlotSettings c = default;
        if (a == null)
        {
            throw new global::System.ArgumentNullException(ResourceStrings2.GetString(-923456032));
        }

        // The out object is always null, because this entry only changes settings and produces no
        // plot object.
        b = null;
        {
            var d = a as PltPlotSettings;
            if (d == null)
            {
                // A properties object that is not PltPlotSettings is ignored silently, without an
                // error.
                return;
            }
            else
            {
                c = d;
            }
        }

        // A NaN scale gives width 0. Any other scale is truncated toward zero, so 2.7 becomes 2
        // and -1.5 becomes -1.
        int e = 0;
        if (!double.IsNaN(GetScale()))
        {
            e = (int)GetScale();
        }

        c.SetLineWidth(e);
    }
    protected override EntityTemplate CreateInstance(double a, bool b)
    {
        return new LineWidthStyle(a, b);
    }
}
