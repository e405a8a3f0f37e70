/*
 * Computes the axis-aligned bounding box of all objects on a PLT plot page once, in the
 * constructor, and hands out its corners through Min and Max.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using ZenviNor.Primitives;

internal sealed class PlotBounds
{
    private readonly Point3D min;
    private readonly Point3D max;

    internal PlotBounds(PltPlotPage page)
    {
        // Starting at the extreme float values lets the first object's extents replace them; on an
        // empty page they stay, so Min ends above Max on every axis.
        min = new Point3D(float.MaxValue, float.MaxValue, float.MaxValue, 1);
        max = new Point3D(-float.MaxValue, -float.MaxValue, -float.MaxValue, 1);
        Point3D lower, upper;
        foreach (PltPlotObject plotObject in page.Entities)
        {
            // Coordinates are narrowed to float, and each axis is compared on its own, so Min and
            // Max may combine values taken from different objects.
            lower = new Point3D((float)plotObject.GetMinPoint().X, (float)plotObject.GetMinPoint().Y, (float)plotObject.GetMinPoint().Z, 1);
            upper = new Point3D((float)plotObject.GetMaxPoint().X, (float)plotObject.GetMaxPoint().Y, (float)plotObject.GetMaxPoint().Z, 1);
            if (lower.X < min.X)
            {
                min.X = lower.X;
            }

            if (lower.Y < min.Y)
            {
                min.Y = lower.Y;
            }

            if (lower.Z < min.Z)
            {
                min.Z = lower.Z;
            }

            if (upper.X > max.X)
            {
                max.X = upper.X;
            }

            if (upper.Y > max.Y)
            {
                max.Y = upper.Y;
            }

            if (upper.Z > max.Z)
            {
                max.Z = upper.Z;
            }
        }
    }

    public Point3D Min()
    {
        return min;
    }

    public Point3D Max()
    {
        return max;
    }
}
