using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPointConverter : PltPlotConverter
{
    public override NodeBase5 ConvertPlotObject(PltPlotObject plotObject, int index)
    {
        PathGeometry3 geometry = new PathGeometry3();
        PltPlotPoint pltPlotPoint = (PltPlotPoint)plotObject;
        geometry.AddLine(pltPlotPoint.GetStartPoint().GetGarmenixPoint(), pltPlotPoint.GetEndPoint().GetGarmenixPoint());
        return geometry;
    }
}
