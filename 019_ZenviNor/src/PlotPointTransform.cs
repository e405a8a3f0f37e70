/// <summary>
/// Maps plotter points so that (x, y) becomes (page size Y - y, x). ApplyBegin applies this to a
/// single point. ApplyEnd maps a point from the source scaling rectangle onto the P1/P2 corners
/// after the same mapping, interpolating linearly on each axis.
/// </summary>
internal sealed class PlotPointTransform : global::PltHandler
{
    [global::System.Runtime.CompilerServices.SpecialName]
    protected override int GetCode()
    {
        return 90;
    }
    internal override global::Offset2D ApplyBegin(global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, global::Offset2D point)
    {
        return new global::Offset2D(properties.GetPointSettings().GetPage().GetSize().GetY() - point.GetY(), point.GetX());
    }
    internal override global::Offset2D ApplyEnd(global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, global::Offset2D point)
    {
        if (properties == null)
        {
            return point;
        }
        global::Offset2D size = properties.GetPointSettings().GetPage().GetSize();
        global::Offset2D p1 = properties.GetPointSettings().GetScaling().GetP1();
        // The target corners are P1 and P2 passed through the same mapping as ApplyBegin.
        global::Offset2D targetMin = new global::Offset2D(size.GetY() - p1.GetY(), p1.GetX());
        global::Offset2D p2 = properties.GetPointSettings().GetScaling().GetP2();
        global::Offset2D targetMax = new global::Offset2D(size.GetY() - p2.GetY(), p2.GetX());
        global::Offset2D sourceMin = properties.GetPointSettings().GetScaling().GetP1();
        global::Offset2D sourceMax = properties.GetPointSettings().GetScaling().GetP2();
        // Scale type 0 takes the source rectangle from the XMin/YMin/XMax/YMax values; any other
        // type maps the P1 to P2 rectangle onto its own mapped corners.
        if (properties.GetPointSettings().GetScaling().GetScaleType() == 0)
        {
            sourceMin = new global::Offset2D((float)properties.GetPointSettings().GetScaling().GetXMin(), (float)properties.GetPointSettings().GetScaling().GetYMin());
            sourceMax = new global::Offset2D((float)properties.GetPointSettings().GetScaling().GetXMax(), (float)properties.GetPointSettings().GetScaling().GetYMax());
        }
        // Example: page Y 100, P1 (0,0), P2 (10,20), non-zero scale type gives targetMin (100,0)
        // and targetMax (80,10); point (5,10) gives x = 5*(-20)/10+100 = 90 and y = 10*10/20 = 5,
        // matching ApplyBegin. Equal source bounds on an axis divide by zero, giving an infinite
        // or NaN float rather than an exception.
        float x = (point.GetX() - sourceMin.GetX()) * (targetMax.GetX() - targetMin.GetX()) / (sourceMax.GetX() - sourceMin.GetX()) + targetMin.GetX();
        float y = (point.GetY() - sourceMin.GetY()) * (targetMax.GetY() - targetMin.GetY()) / (sourceMax.GetY() - sourceMin.GetY()) + targetMin.GetY();
        return new global::Offset2D(x, y);
    }
}
