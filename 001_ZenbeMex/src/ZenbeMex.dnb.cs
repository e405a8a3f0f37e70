/// <summary>
/// Pairs each pending shape of a block with the layout rectangle whose top-left corner equals the
/// shape's MinPt. Both lists are walked in sorted order, and the pending list is emptied once every
/// shape has bounds. Matching runs inside Initialize, right after the base class has set up its
/// state.
/// </summary>
internal sealed class ShapeLayoutMatcher : ShapeMatcherBase
{
    internal ShapeLayoutMatcher(System.Collections.Generic.IEnumerable<PositionedShape> shapesInBlock, System.Collections.Generic.IEnumerable<System.Drawing.RectangleF> bounds)
        : base(shapesInBlock, bounds)
    {
    }

    protected override void Initialize(System.Collections.Generic.IEnumerable<PositionedShape> shapesInBlock, System.Collections.Generic.IEnumerable<System.Drawing.RectangleF> bounds)
    {
        base.Initialize(shapesInBlock, bounds);
        MatchShapesToBounds(bounds);
    }

    private void MatchShapesToBounds(System.Collections.Generic.IEnumerable<System.Drawing.RectangleF> bounds)
    {
        // Null or empty bounds, or no pending shapes, leave the pending list untouched and assign
        // nothing.
        if (bounds == null || !System.Linq.Enumerable.Any(bounds) || GetPendingShapes().Count == 0)
        {
            return;
        }

        System.Collections.Generic.List<System.Drawing.RectangleF> boundsList = System.Linq.Enumerable.ToList(bounds);
        boundsList.Sort((System.Drawing.RectangleF r1, System.Drawing.RectangleF r2) => (r1.Top.CompareTo(r2.Top) == 0) ? r1.Left.CompareTo(r2.Left) : r1.Top.CompareTo(r2.Top));
        GetPendingShapes().Sort((PositionedShape s1, PositionedShape s2) => (s1.YMin.CompareTo(s2.YMin) == 0) ? s1.XMin.CompareTo(s2.XMin) : s1.YMin.CompareTo(s2.YMin));
        // num is where the next search starts: the previous match's index. Matches therefore only
        // move forward, and two shapes at the same point can share one rectangle.
        int i = 0;
        int num = 0;
        PositionedShape shape;
        while (i < GetPendingShapes().Count)
        {
            if (num < 0)
            {
                break;
            }

            shape = GetPendingShapes()[i];
            int num2 = boundsList.FindIndex(num, (System.Drawing.RectangleF e) => e.Location == shape.MinPt);
            num = num2;
            // With no match, the shape gets the last rectangle and num becomes -1, which stops
            // this loop. Example: shapes at (0,0), (5,5), (9,9) and rectangles at (0,0), (9,9)
            // give the second shape the last rectangle and end matching.
            if (num2 == -1)
            {
                num2 = boundsList.Count - 1;
            }

            AssignBounds(boundsList[num2], shape);
            i++;
        }

        // Every shape left after a failed match, the third in that example, also gets the last
        // rectangle.
        while (i < GetPendingShapes().Count)
        {
            AssignBounds(boundsList[boundsList.Count - 1], GetPendingShapes()[i]);
            i++;
        }

        GetPendingShapes().Clear();
    }
}
