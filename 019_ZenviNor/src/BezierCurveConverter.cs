/*
 * Converts a plot object into a path holding a single cubic Bezier segment, built from the four
 * points of a PltPlotBezierCurve; any other object type makes the cast throw.
 */
using ZenviNor.FileFormats.Plt.PltParsers;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class BezierCurveConverter : PltPlotConverter
{
  public override NodeBase5 ConvertPlotObject(PltPlotObject plotObject, int index)
  {
    PltPlotBezierCurve plotBezierCurve = (PltPlotBezierCurve) plotObject;
    // Points go in this order: the one from __ne93598b36438a47273943601, control 1, control 2,
    // then the one from __nb9e7156ca062db8b0087e270, each converted with GetGarmenixPoint.
    BezierSegment segment = new BezierSegment(plotBezierCurve.__ne93598b36438a47273943601().GetGarmenixPoint(), plotBezierCurve.Control1AsCadPoint().GetGarmenixPoint(), plotBezierCurve.Control2AsCadPoint().GetGarmenixPoint(), plotBezierCurve.__nb9e7156ca062db8b0087e270().GetGarmenixPoint());
    PathGeometry3 path = new PathGeometry3();
    path.AddChild(segment);
    return path;
  }
}
