/// <summary>
/// Builds a figure step by step. Each method takes the RenderSettings from
/// components.GetStyles().axpz() and reads or updates the current position, which is kept as a
/// DoubleRange in its alignment. It then maps the coordinates through GetLayout().cyxx, appends a
/// record to GetRenderOptions().dftz() and returns that record. The stored position stays unmapped
/// while the list receives mapped values, so relative moves add to unmapped coordinates.
/// CloseFigure appends a copy of the latest DoublePair, which only MoveTo and MoveBy create.
/// </summary>
internal sealed class CurveFitter
{
    public static DoublePoint LineBy(IDocumentComponents components, double dx, double dy)
    {
        RenderSettings settings = components.GetStyles().axpz();

        DoubleRange position = settings.GetAlignment();
        // The offset is added to the stored, unmapped position. From (10, 20), LineBy with (3, -4)
        // stores (13, 16) and appends the mapped form of that point as a DoublePoint.
        settings.SetAlignment(new DoubleRange(position.GetFirstValue() + dx, position.GetSecondValue() + dy));

        double x, y;
        settings.GetLayout().cyxx(settings.GetAlignment().GetFirstValue(), settings.GetAlignment().GetSecondValue(), out x, out y);

        DoublePoint point = new DoublePoint(x, y);
        settings.GetRenderOptions().dftz().Add(point);

        return point;
    }

    public static DoublePair MoveTo(IDocumentComponents components, double x, double y)
    {
        RenderSettings settings = components.GetStyles().axpz();

        // Unlike MoveBy, this discards the previous position, and (x, y) becomes the new one.
        settings.SetAlignment(new DoubleRange(x, y));

        double targetX, targetY;
        settings.GetLayout().cyxx(settings.GetAlignment().GetFirstValue(), settings.GetAlignment().GetSecondValue(), out targetX, out targetY);

        DoublePair point = new DoublePair(targetX, targetY);
        settings.GetRenderOptions().dftz().Add(point);

        return point;
    }

    public static DoublePair MoveBy(IDocumentComponents components, double dx, double dy)
    {
        RenderSettings settings = components.GetStyles().axpz();

        DoubleRange position = settings.GetAlignment();
        // This is the same relative update as LineBy, but the record is a DoublePair, so
        // CloseFigure can find it later.
        settings.SetAlignment(new DoubleRange(position.GetFirstValue() + dx, position.GetSecondValue() + dy));

        double x, y;
        settings.GetLayout().cyxx(settings.GetAlignment().GetFirstValue(), settings.GetAlignment().GetSecondValue(), out x, out y);

        DoublePair point = new DoublePair(x, y);
        settings.GetRenderOptions().dftz().Add(point);

        return point;
    }

    public static ExtentValues AddCurve(IDocumentComponents components, double dx1, double dy1, double dx2, double dy2, double dx3, double dy3)
    {
        RenderSettings settings = components.GetStyles().axpz();

        double startX = settings.GetAlignment().GetFirstValue();
        double startY = settings.GetAlignment().GetSecondValue();

        // Each offset is relative to the point before it, not to the start. From (10, 20) with
        // offsets (1, 2), (3, 4) and (5, 6), the points are (11, 22), (14, 26) and (19, 32), and
        // only the last becomes the stored position.
        double x1 = startX + dx1;
        double y1 = startY + dy1;
        double x2 = x1 + dx2;
        double y2 = y1 + dy2;
        double x3 = x2 + dx3;
        double y3 = y2 + dy3;

        settings.SetAlignment(new DoubleRange(x3, y3));

        double tx1, ty1, tx2, ty2, tx3, ty3;
        settings.GetLayout().cyxx(x1, y1, out tx1, out ty1);
        settings.GetLayout().cyxx(x2, y2, out tx2, out ty2);
        settings.GetLayout().cyxx(x3, y3, out tx3, out ty3);

        ExtentValues curve = new ExtentValues(tx1, ty1, tx2, ty2, tx3, ty3);
        settings.GetRenderOptions().dftz().Add(curve);

        return curve;
    }

    internal static DoubleVector CloseFigure(IDocumentComponents components)
    {
        RenderSettings settings = components.GetStyles().axpz();
        DoubleVector closing = null;

        // This scans backwards for the newest DoublePair entry and appends a DoubleVector at its
        // coordinates, which are already mapped. Entries of other types are skipped. If none is
        // found, nothing is appended and null is returned. The stored position is never changed.
        for (int i = settings.GetRenderOptions().dftz().Count - 1; i >= 0; i--)
        {
            DoublePair start = settings.GetRenderOptions().dftz()[i] as DoublePair;
            if (start != null)
            {
                closing = new DoubleVector(start.GetFirst(), start.GetSecond());
                settings.GetRenderOptions().dftz().Add(closing);
                break;
            }
        }

        return closing;
    }
}
