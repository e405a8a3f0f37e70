/// <summary>
/// Turns a group of points and flags into a path that uses byte point types: 0 for move, 1 for line
/// and 3 for Bézier, plus 128 to close the figure. With a clip region active, the path is added to
/// the region; otherwise the subclass draws it when a pen is selected.
/// </summary>
internal abstract class StrokePathRenderer : ForwardingVisitorBase {
    protected abstract void DrawFill(PathBuilder5 path, DeviceContext context);

    public override void ProcessNode(FileCacheKey node, DeviceContext context) {
        EquatableGroup group = (EquatableGroup)node;
        // The point count comes from the group's flags value, not from the length of the item
        // array.
        IntPoint[] points = new IntPoint[(int)group.GetFlags()];
        for (int i = 0; i < points.Length; i++) {
            points[i] = group.GetItems()[i].ToIntPoint();
        }
        byte[] types = new byte[group.GetValues().Length];
        for (int i = 0; i < group.GetValues().Length; i++) {
            byte type = 0;
            FlagKind kind = group.GetValues()[i];
            if ((kind & FlagKind.MoveTo) == FlagKind.MoveTo) {
                type = 0;
            } else {
                // MoveTo takes priority over every other bit, and kinds other than line or Bézier
                // leave the type at 0.
                switch (kind & ~FlagKind.CloseFigure) {
                case FlagKind.LineTo:
                    type |= 1;
                    break;
                case FlagKind.BezierTo:
                    type |= 3;
                    break;
                }
                if ((kind & FlagKind.CloseFigure) == FlagKind.CloseFigure) {
                    type |= 128;
                }
            }
            types[i] = type;
        }
        PathBuilder5 path = new PathBuilder5(points, types);
        if (context.HasClipRegion()) {
            context.GetClipRegion().AddPath(path, false);
            return;
        }
        if (context.GetPen() != null) {
            DrawFill(path, context);
        }
    }

    /// <summary>
    /// Returns false while a clip region is set, which matches the clip branch in ProcessNode.
    /// </summary>
    internal override bool TryProcess(FileCacheKey node, DeviceContext context) {
        return !context.HasClipRegion();
    }
};
