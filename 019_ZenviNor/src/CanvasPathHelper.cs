/// <summary>
/// Builds path items from a current point kept in the scene state. Each Add method updates that
/// point through SetMode, maps it through the config's amkb into output coordinates, appends the
/// mapped item to the provider's etfc list and returns it. Relative calls therefore depend on the
/// order of earlier calls, since each one starts from the point the previous call left.
/// FindLastPoint reads that same list backwards.
/// </summary>
internal sealed class CanvasPathHelper
{
    /// <summary>
    /// Moves the current point by the offset, so (10, 5) with dx 2 and dy -1 becomes (12, 4), then
    /// appends the mapped point as a DoublePair, the type FindLastPoint looks for.
    /// </summary>
    public static DoublePair AddPointRelative(ISceneContext context, double dx, double dy)
    {
        ComponentSet3 state = context.__nb017bbab675f97271c2c43fb().ebos();
        state.SetMode(new PointD2(state.GetMode().GetX() + dx, state.GetMode().GetY() + dy));
        double x, y;
        state.GetConfig().amkb(state.GetMode().GetX(), state.GetMode().GetY(), out x, out y);
        DoublePair point = new DoublePair(x, y);
        state.GetProvider().etfc().bfrj(point);
        return point;
    }

    /// <summary>
    /// Replaces the current point outright, so the previous point plays no part in the result.
    /// </summary>
    public static CoordinatePair AddPoint(ISceneContext context, double px, double py)
    {
        ComponentSet3 state = context.__nb017bbab675f97271c2c43fb().ebos();
        state.SetMode(new PointD2(px, py));
        double x, y;
        state.GetConfig().amkb(state.GetMode().GetX(), state.GetMode().GetY(), out x, out y);
        CoordinatePair point = new CoordinatePair(x, y);
        state.GetProvider().etfc().bfrj(point);
        return point;
    }

    /// <summary>
    /// Uses the same relative step as AddPointRelative, but appends a CoordinatePair instead of a
    /// DoublePair.
    /// </summary>
    public static CoordinatePair AddPointOffset(ISceneContext context, double dx, double dy)
    {
        ComponentSet3 state = context.__nb017bbab675f97271c2c43fb().ebos();
        state.SetMode(new PointD2(state.GetMode().GetX() + dx, state.GetMode().GetY() + dy));
        double x, y;
        state.GetConfig().amkb(state.GetMode().GetX(), state.GetMode().GetY(), out x, out y);
        CoordinatePair point = new CoordinatePair(x, y);
        state.GetProvider().etfc().bfrj(point);
        return point;
    }

    /// <summary>
    /// Each offset is taken from the previous control point, not from the start: a start of (0, 0)
    /// with offsets (1, 0), (1, 1) and (0, 1) gives (1, 0), (2, 1) and (2, 2). The last of these
    /// becomes the new current point.
    /// </summary>
    public static AffineTransform2 AddCurve(ISceneContext context, double dx1, double dy1, double dx2, double dy2, double dx3, double dy3)
    {
        ComponentSet3 state = context.__nb017bbab675f97271c2c43fb().ebos();
        double startX = state.GetMode().GetX();
        double startY = state.GetMode().GetY();
        double x1 = startX + dx1;
        double y1 = startY + dy1;
        double x2 = x1 + dx2;
        double y2 = y1 + dy2;
        double x3 = x2 + dx3;
        double y3 = y2 + dy3;
        state.SetMode(new PointD2(x3, y3));

        double tx1, ty1;
        state.GetConfig().amkb(x1, y1, out tx1, out ty1);
        double tx2, ty2;
        state.GetConfig().amkb(x2, y2, out tx2, out ty2);
        double tx3, ty3;
        state.GetConfig().amkb(x3, y3, out tx3, out ty3);

        AffineTransform2 curve = new AffineTransform2(tx1, ty1, tx2, ty2, tx3, ty3);
        state.GetProvider().etfc().bfrj(curve);
        return curve;
    }

    /// <summary>
    /// Scans from the end of the list for the most recent DoublePair, appends a PairedMeasure with
    /// its two values and returns that; when no DoublePair is present it appends nothing and
    /// returns null.
    /// </summary>
    internal static PairedMeasure FindLastPoint(ISceneContext context)
    {
        ComponentSet3 state = context.__nb017bbab675f97271c2c43fb().ebos();
        PairedMeasure result = null;
        for (int index = state.GetProvider().etfc().Count - 1; index >= 0; index--)
        {
            if (state.GetProvider().etfc()[index] is DoublePair)
            {
                DoublePair point = (DoublePair)state.GetProvider().etfc()[index];
                result = new PairedMeasure(point.First(), point.Second());
                state.GetProvider().etfc().bfrj(result);
                break;
            }
        }
        return result;
    }
}
