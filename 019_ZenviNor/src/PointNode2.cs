/*
 * Point item with code 3 that turns its two coordinates into a hatch texture. It can be rebuilt
 * either from another PointNode2 or from a code plus numeric values.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed partial class PointNode2 : FilterKind2
{
    internal override int GetCode()
    {
        return 3;
    }

    /// <summary>
    /// Get the first coordinate
    /// </summary>
    internal double GetFirstCoordinate()
    {
        return GetPrimary();
    }

    /// <summary>
    /// Get the second coordinate
    /// </summary>
    internal double GetSecondCoordinate()
    {
        return GetSecondary();
    }

    internal override Brush3 CreateShape(ArgbColor3 color, PenSettings penSettings, PltPlotObject lastValue)
    {
        // Coordinates are narrowed from double to float before the tile is built.
        float x = (float)GetFirstCoordinate();
        float y = (float)GetSecondCoordinate();
        HatchPatternTile tile = new HatchPatternTile(x, y, penSettings);
        return new TextureData(tile.GetBytes());
    }

    protected override bool TryCreate(FilterKind2 a, out FilterKind2 b)
    {
        b = null;
        // Any argument that is not a PointNode2, including null, gives false and a null result.
        PointNode2 c = a as PointNode2;
        if (c == null)
            return false;
        b = new PointNode2(c.GetFirstCoordinate(), c.GetSecondCoordinate());
        return true;
    }

    protected override bool TryCreate(int a, double[] b, out FilterKind2 c)
    {
        c = null;
        // Values are read only when the code is 3; any other code gives false.
        if (a != this.GetCode())
            return false;

        // Two or more values use the first two and ignore the rest. One value or no values pick
        // the shorter constructors.
        if (b.Length > 1)
            c = new PointNode2(b[0], b[1]);
        else if (b.Length == 1)
            c = new PointNode2(b[0]);
        else
            c = new PointNode2();

        return true;
    }
}
