/*
 * Converts a plot rectangle given by two opposite corners into a closed path of four lines.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltRectangleConverter : PltPlotConverter
{
    public override NodeBase5 ConvertPlotObject(PltPlotObject obj, int index)
    {
        var rectangle = (PltPlotRectangle) obj;
        var first = rectangle.GetStartPoint().GetGarmenixPoint();
        var second = rectangle.GetEndPoint().GetGarmenixPoint();

        var path = new PathGeometry3();
        // The path runs from the first corner, along a vertical edge, to the second corner and
        // back, so (0, 0) and (4, 2) trace (0, 0), (0, 2), (4, 2), (4, 0) and (0, 0).
        path.AddLine(first, new Vector3D2(first.GetX(), second.GetY()));
        path.AddLine(new Vector3D2(first.GetX(), second.GetY()), second);
        path.AddLine(second, new Vector3D2(second.GetX(), first.GetY()));
        path.AddLine(new Vector3D2(second.GetX(), first.GetY()), first);
        return path;
    }
}
