/*
 * Maps plot points into coordinates measured back from the frame corner. ApplyBegin only subtracts
 * the point from the corner. ApplyEnd maps linearly from a source range onto the corner-relative
 * range of P1 and P2. The source range is P1 to P2, or the X/Y min–max limits when the scale mode
 * is 0.
 */
using ZenviNor.FileFormats.Plt.PltParsers;

internal sealed class PltPointTransformer : PltHandler
{
    protected override int GetCode()
    {
        return 180;
    }

    internal override Offset2D ApplyBegin(PltParser.PltPlotProperties plotProperties, Offset2D point)
    {
        Offset2D corner = plotProperties.GetPointSettings().GetFrame().GetCorner();
        float x = corner.GetX() - point.GetX();
        corner = plotProperties.GetPointSettings().GetFrame().GetCorner();
        return new Offset2D(x, corner.GetY() - point.GetY());
    }

    internal override Offset2D ApplyEnd(PltParser.PltPlotProperties plotProperties, Offset2D point)
    {
        // Without properties, the point passes through unchanged.
        if (plotProperties == null)
        {
            return point;
        }

        Offset2D corner = plotProperties.GetPointSettings().GetFrame().GetCorner();
        Offset2D p1 = plotProperties.GetPointSettings().GetScaling().GetP1();
        Offset2D targetStart = new Offset2D(corner.GetX() - p1.GetX(), corner.GetY() - p1.GetY());

        Offset2D p2 = plotProperties.GetPointSettings().GetScaling().GetP2();
        Offset2D targetEnd = new Offset2D(corner.GetX() - p2.GetX(), corner.GetY() - p2.GetY());

        Offset2D sourceStart = plotProperties.GetPointSettings().GetScaling().GetP1();
        Offset2D sourceEnd = plotProperties.GetPointSettings().GetScaling().GetP2();
        if (plotProperties.GetPointSettings().GetScaling().GetScaleMode() == 0)
        {
            sourceStart = new Offset2D((float)plotProperties.GetPointSettings().GetScaling().GetXMin(), (float)plotProperties.GetPointSettings().GetScaling().GetYMin());
            sourceEnd = new Offset2D((float)plotProperties.GetPointSettings().GetScaling().GetXMax(), (float)plotProperties.GetPointSettings().GetScaling().GetYMax());
        }

        // Each axis is interpolated linearly. With corner x 100, P1 x 0, P2 x 20, and scale mode 0
        // with XMin 0 and XMax 10, point x 5 gives 5 × (80 − 100) / 10 + 100 = 90. Equal source
        // bounds divide by zero, giving infinity or NaN.
        float x = (point.GetX() - sourceStart.GetX()) * (targetEnd.GetX() - targetStart.GetX()) / (sourceEnd.GetX() - sourceStart.GetX()) + targetStart.GetX();
        float y = (point.GetY() - sourceStart.GetY()) * (targetEnd.GetY() - targetStart.GetY()) / (sourceEnd.GetY() - sourceStart.GetY()) + targetStart.GetY();

        return new Offset2D(x, y);
    }
}
