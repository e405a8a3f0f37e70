/// <summary>
/// Draws chart markers as vector shapes. DrawMarkerCore first resolves the symbol, turning Default
/// into a symbol chosen from the series index. It then computes the marker bounds, adds the
/// symbol's path figures and applies a fill from the marker's fill attribute and the symbol cycle.
/// Line-only symbols (Plus, X, Star) can also get an inflated rectangular outline. DrawMarker skips
/// points that the context rejects and hands the finished shape to AxisLayoutHelper. DrawMarkerAt
/// draws at a given offset and adds the shape straight to the group.
/// </summary>
internal static class MarkerDrawing
{
    internal static void DrawMarker(System.Drawing.PointF point,
        ZenbeMex.Drawing.Charts.ChartMarker marker, int index, ChartContext4 context, DrawingBuilder builder)
    {
        // Points for which the context's donx check fails produce no shape at all.
        if (!context.donx(point))
            return;
        // The offset is zero here, and addToGroup is false, so placement is left to
        // AxisLayoutHelper rather than a direct add.
        DrawMarkerCore(point, marker, index, 0f, context, (ShapeGroup)(object)builder, false);
    }
    internal static void DrawMarkerAt(System.Drawing.PointF point,
        ZenbeMex.Drawing.Charts.ChartMarker marker, int index, float offset, ChartContext4 context, ShapeGroup group)
    {
        DrawMarkerCore(point, marker, index, offset, context, group, true);
    }
    private static void DrawMarkerCore(System.Drawing.PointF point, ZenbeMex.Drawing.Charts.ChartMarker marker, int index, float offset, ChartContext4 context,
        ShapeGroup group, bool addToGroup)
    {
        // A Default symbol is replaced by the symbol MarkerSymbolCycle gives for this index, so
        // different indexes can get different default shapes.
        ZenbeMex.Drawing.Charts.MarkerSymbol symbol = marker.Symbol == ZenbeMex.Drawing.Charts.MarkerSymbol.Default
            ? MarkerSymbolCycle.GetMarkerSymbol(index)
            : marker.Symbol;
        // When fduf reports false, nothing is drawn, even though the symbol was already resolved.
        if (!marker.fduf())
            return;
        MarkerSymbolCycle symbolCycle = context.dooa().efru();
        // Bounds come from the marker's own sizing around the point, shifted by the offset.
        System.Drawing.RectangleF bounds = marker.fdtt(point, offset);
        DrawingShape shape = new DrawingShape();
        AddSymbolFigures(symbol, shape, bounds);
        // This fill is computed with the shape, is applied last and is also passed on to the
        // outline, so the outline shares the marker's final fill.
        FillSource2 fill = AxisLayoutHelper.cehm(marker.fduc(), symbolCycle, index, shape);
        shape.dbyc(AxisLayoutHelper.cehm(marker.fduc(), symbolCycle, index));
        new DrawingShape();
        shape.dbyc(fill);
        AddMarkerOutline(symbol, shape, bounds, group, fill, marker.fduc());
        // DrawMarkerAt adds directly to the group; DrawMarker lets AxisLayoutHelper place the
        // shape with the fill attribute and the cycle.
        if (addToGroup)
            group.ahsr(shape);
        else
            AxisLayoutHelper.cehm(shape, group, marker.fduc(), symbolCycle);
    }

    private static void AddMarkerOutline(ZenbeMex.Drawing.Charts.MarkerSymbol symbol, DrawingShape shape, System.Drawing.RectangleF bounds, ShapeGroup group, FillSource2 fill,
        AttributeValue fillAttribute)
    {
        // Only the stroke-only symbols get an outline; filled symbols such as Square or Circle
        // return here.
        if (symbol != ZenbeMex.Drawing.Charts.MarkerSymbol.Plus
            && symbol != ZenbeMex.Drawing.Charts.MarkerSymbol.X
            && symbol != ZenbeMex.Drawing.Charts.MarkerSymbol.Star)
            return;

        if (shape == null || shape.dbyg())
            return;
        // A missing fill attribute, or one whose kind is 6, gets no outline.
        if (fillAttribute == null || fillAttribute.daov().aquz() == (FillKind)6)
            return;

        // Bounds grow by half of the shape's ceea value on every side, e.g. a value of 2 turns a
        // 10x10 box at (0,0) into 12x12 at (-1,-1).
        float halfWidth = shape.dbyc().ceea() / 2f;
        bounds.Inflate(halfWidth, halfWidth);

        DrawingShape outline = DrawingShape.dbyc(bounds);

        outline.dbyc(fill);
        // The outline rectangle is added to the group only when dbyg reports false for it.
        if (!outline.dbyg())
            group.ahsr(outline);
    }
    private static void AddSymbolFigures(ZenbeMex.Drawing.Charts.MarkerSymbol symbol, DrawingShape shape, System.Drawing.RectangleF bounds)
    {
        // Picture markers are drawn as squares; None and any symbol not listed add no figures,
        // which leaves the shape empty.
        switch (symbol)
        {
            default:
                return;
            case (ZenbeMex.Drawing.Charts.MarkerSymbol.Diamond):
                AddDiamond(bounds, shape);
                return;
            case (ZenbeMex.Drawing.Charts.MarkerSymbol.Picture):
            case (ZenbeMex.Drawing.Charts.MarkerSymbol.Square):
                AddSquare(bounds, shape);
                return;
            case (ZenbeMex.Drawing.Charts.MarkerSymbol.Triangle):
                AddTriangle(bounds, shape);
                return;
            case (ZenbeMex.Drawing.Charts.MarkerSymbol.X):
                AddCross(bounds, shape);
                return;
            case (ZenbeMex.Drawing.Charts.MarkerSymbol.Star):
                AddStar(bounds, shape);
                return;
            case (ZenbeMex.Drawing.Charts.MarkerSymbol.Circle):
                AddCircle(bounds, shape);
                return;
            case (ZenbeMex.Drawing.Charts.MarkerSymbol.Plus):
                AddPlus(bounds, shape);
                return;
            case (ZenbeMex.Drawing.Charts.MarkerSymbol.Dot):
                AddDot(bounds, shape);
                return;
            case (ZenbeMex.Drawing.Charts.MarkerSymbol.Dash):
                AddDash(bounds, shape);
                return;
            case (ZenbeMex.Drawing.Charts.MarkerSymbol.None):
                break;
        }
    }

    private static void AddDiamond(System.Drawing.RectangleF bounds, DrawingShape shape)
    {
        // The vertices are the midpoints of the top, right, bottom and left edges, e.g. bounds
        // (0,0,10,10) give (5,0), (10,5), (5,10), (0,5).
        PathFigure figure = PathFigure.copg(new System.Drawing.PointF[]
        {
            new System.Drawing.PointF(bounds.X + bounds.Width / 2f, bounds.Y), new System.Drawing.PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height / 2f), new System.Drawing.PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height),
            new System.Drawing.PointF(bounds.X, bounds.Y + bounds.Height / 2f)
        }, false, true);
        shape.dbye().aeha().Add(figure);
    }

    private static void AddSquare(System.Drawing.RectangleF bounds, DrawingShape shape)
    {
        PathFigure figure = PathFigure.copg(bounds);
        shape.dbye().aeha().Add(figure);
    }

    private static void AddTriangle(System.Drawing.RectangleF bounds, DrawingShape shape)
    {
        // The apex is at the top centre and the base runs along the bottom edge from right corner
        // to left corner.
        PathFigure figure = PathFigure.copg(new System.Drawing.PointF[]
        {
            new System.Drawing.PointF(bounds.X + bounds.Width / 2f, bounds.Y), new System.Drawing.PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height),
            new System.Drawing.PointF(bounds.X, bounds.Y + bounds.Height)
        }, false, true);
        shape.dbye().aeha().Add(figure);
    }

    private static void AddCross(System.Drawing.RectangleF bounds, DrawingShape shape)
    {
        System.Drawing.PointF topLeft = new System.Drawing.PointF(bounds.X, bounds.Y);
        System.Drawing.PointF bottomRight = new System.Drawing.PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
        System.Drawing.PointF bottomLeft = new System.Drawing.PointF(bounds.X, bounds.Y + bounds.Height);
        System.Drawing.PointF topRight = new System.Drawing.PointF(bounds.X + bounds.Width, bounds.Y);
        // The two diagonals are separate figures, so they form a plain X of two strokes rather
        // than one closed path.
        shape.dbye().aeha().Add(PathFigure.copg(topLeft, bottomRight));
        shape.dbye().aeha().Add(PathFigure.copg(bottomLeft, topRight));
    }

    private static void AddStar(System.Drawing.RectangleF bounds, DrawingShape shape)
    {
        // A star is the X cross plus a vertical centre stroke, giving three strokes in all.
        AddCross(bounds, shape);
        System.Drawing.PointF
            top = new System.Drawing.PointF(bounds.X + bounds.Width / 2f, bounds.Y);
        System.Drawing.PointF
            bottom = new System.Drawing.PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height);
        shape.dbye().aeha().Add(PathFigure.copg(top, bottom));
    }

    private static void AddCircle(System.Drawing.RectangleF bounds, DrawingShape shape)
    {
        PathFigure figure = new PathFigure();
        // The arc spans the whole bounds, so the circle is the ellipse inscribed in the marker
        // box.
        figure.copg(new ArcGeometry(bounds));
        shape.dbye().aeha().Add(figure);
    }

    private static void AddPlus(System.Drawing.RectangleF bounds, DrawingShape shape)
    {
        System.Drawing.PointF
            top = new System.Drawing.PointF(bounds.X + bounds.Width / 2f, bounds.Y);
        System.Drawing.PointF
            bottom = new System.Drawing.PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height);
        System.Drawing.PointF left = new System.Drawing.PointF(bounds.X, bounds.Y + bounds.Height / 2f);
        System.Drawing.PointF
            right = new System.Drawing.PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height / 2f);
        // One vertical and one horizontal stroke through the centre, each as its own figure.
        shape.dbye().aeha().Add(PathFigure.copg(top, bottom));
        shape.dbye().aeha().Add(PathFigure.copg(left, right));
    }

    private static void AddDot(System.Drawing.RectangleF bounds, DrawingShape shape)
    {
        System.Drawing.PointF center = new System.Drawing.PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
        // A dot is a centred square a quarter of the box in each direction, e.g. 8x8 at (0,0)
        // gives 2x2 at (3,3).
        float width = bounds.Width / 4f;
        float height = bounds.Height / 4f;
        AddSquare(new System.Drawing.RectangleF(center.X - width / 2f, center.Y - height / 2f, width, height), shape);
    }

    private static void AddDash(System.Drawing.RectangleF bounds, DrawingShape shape)
    {
        System.Drawing.PointF center = new System.Drawing.PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
        // A dash keeps the full width but a quarter of the height, e.g. 8x8 at (0,0) gives 8x2 at
        // (0,3).
        float width = bounds.Width;
        float height = bounds.Height / 4f;
        AddSquare(new System.Drawing.RectangleF(center.X - width / 2f, center.Y - height / 2f, width, height), shape);
    }
}
