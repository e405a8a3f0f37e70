/*
 * Turns a stored style number into a fill texture for plot objects. Styles 1 to 6 map onto hatch
 * or pattern tiles at fixed angles, and any other number is treated as style 1. The two TryCreate
 * overloads either copy an existing pen or build one from code 21 and its parameter list.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class DashPatternPen : FilterKind2
{
    internal override int GetCode()
    {
        return 21;
    }

    internal int GetStyleIndex()
    {
        // The primary value is truncated toward zero before the range check, so 3.9 selects style
        // 3, while 0.5 or 7 fall back to 1.
        int style = (int)GetPrimary();
        if (style < 1 || style > 6)
            return 1;
        return style;
    }

    internal override Brush3 CreateShape(ArgbColor3 color, PenSettings pen, PltPlotObject plotObject)
    {
        pen.SetWidth(1f);
        pen.SetDashStyle(LineDashStyle.Solid);

        int style = GetStyleIndex();
        if (style == 2)
            return new TextureData(new HatchPatternTile(5f, 90f, pen).GetBytes());
        if (style == 3)
            return new TextureData(new HatchPatternTile(5f, 45f, pen).GetBytes());
        if (style == 4)
            return new TextureData(new HatchPatternTile(5f, 135f, pen).GetBytes());
        if (style == 5)
            return new TextureData(new PatternTile(5f, 0f, pen).GetBytes());
        if (style == 6)
            return new TextureData(new PatternTile(5f, 45f, pen).GetBytes());
        return new TextureData(new HatchPatternTile(5f, 0f, pen).GetBytes());
    }

    protected override bool TryCreate(FilterKind2 source, out FilterKind2 result)
    {
        result = null;
        DashPatternPen pen = source as DashPatternPen;
        if (pen == null)
            return false;
        result = new DashPatternPen(pen.GetStyleIndex());
        return true;
    }

    protected override bool TryCreate(int code, double[] parameters, out FilterKind2 result)
    {
        result = null;
        if (code != GetCode())
            return false;
        // Only the first parameter is used, and an empty list builds a pen with the parameterless
        // constructor.
        if (parameters.Length != 0)
            result = new DashPatternPen(parameters[0]);
        else
            result = new DashPatternPen();
        return true;
    }
}
