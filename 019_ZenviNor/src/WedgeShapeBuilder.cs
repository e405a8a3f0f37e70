/*
 * Builds the outline of a wedge plot item as a path: an anticlockwise arc within the wedge's
 * bounds from its start point to its end point, followed by two separate straight lines from the
 * center to each of those points.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

/// <summary>
/// Wedge primitive convertation.
/// </summary>
internal sealed class WedgeShapeBuilder : PltPlotConverter
{
    public override NodeBase5 ConvertPlotObject(PltPlotObject plotObject, int isurfaeID)
    {
        var pWedge = (PltPlotWedge)plotObject;
        var arc = new ArcCalculator().ComputeArc(pWedge.GetBounds(),
            pWedge.GetStartPoint().GetGarmenixPoint(),
            pWedge.GetEndPoint().GetGarmenixPoint(),
            ArcDirection.anticlockwise);

        PathGeometry3 linemap = new PathGeometry3();
        linemap.AddCurves(arc);

        // Both radii are drawn outward from the center as separate lines, so the path is not one
        // closed loop.
        linemap.AddLine(pWedge.GetCenterPoint().GetGarmenixPoint(), pWedge.GetStartPoint().GetGarmenixPoint());
        linemap.AddLine(pWedge.GetCenterPoint().GetGarmenixPoint(), pWedge.GetEndPoint().GetGarmenixPoint());

        return linemap;
    }
}
