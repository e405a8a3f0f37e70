/*
 * Renders a column node through a visitor and measures its geometry as offsets from the origin
 * cached at construction. Render opens the node with abcb, visits its children, then walks two
 * marker subtrees, and closes it with abcc. Each marker subtree gets its own LayoutNode3 wrapper,
 * positioned before it is opened. GetAvailableSpans uses GetBoundaryX to pick contexts with one of
 * the two type codes whose bounds straddle that x. It then combines their vertical ranges with the
 * node's own range through dihc.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class NodeRenderer : LayoutNode3
{
    private const int FootnoteTypeCode = 21595;
    private const int EndnoteTypeCode = 21537;

    internal NodeRenderer(LayoutEntity d) : base(d)
    {
        // Cache the dimensions that we will need when mapping the points.
        origin = GetModel().eiwj().Location;
    }

    internal override void Render(LayoutVisitor d)
    {
        var frm = (ColumnNode) apzm();

        d.abcb(this);
        apzg(d, frm.FirstChild);

        RenderMarkers(d, (LayoutNodeBase) frm.blbd());
        RenderMarkers(d, (LayoutNodeBase) frm.blbe());

        d.abcc(this);
    }

    /// <summary>
    /// Null or childless nodes produce no visitor calls. Otherwise the wrapper is opened, then the
    /// story layout, each linked element and, only when brpq holds, the aux layout are rendered.
    /// Every abcb must be paired with its abcc.
    /// </summary>
    private static void RenderMarkers(LayoutVisitor d, LayoutNodeBase node)
    {
        if (node == null || node.HasNoChildren)
            return;

        var markerCell = new LayoutNode3(node);
        markerCell.Location = new PointF((float) markerCell.apyz(), (float) UnitConverter4.doru(node.Y));

        d.abcb(markerCell);
        RenderMarkers(d, (CompositeNode5) node.GetStoryLayout());

        for (LinkedNode cell = node.GetFirstElement(); cell != null; cell = (LinkedNode) cell.NextEntity)
            RenderMarkers(d, (CompositeNode5) cell);

        if (node.GetAuxLayout() != null && node.GetAuxLayout().brpq())
            RenderMarkers(d, (CompositeNode5) node.GetAuxLayout());

        d.abcc(markerCell);
    }

    private static void RenderMarkers(LayoutVisitor d, CompositeNode5 cell)
    {
        var markerCell = new LayoutNode3(cell);
        markerCell.Location = new PointF((float) markerCell.apyz(), (float) UnitConverter4.doru(cell.Y));

        d.abcb(markerCell);
        apzg(d, cell.FirstChild);
        d.abcc(markerCell);
    }

    /// <summary>
    /// The offset comes from half a grid entry. With an origin-relative x of 100, width 50 and
    /// entry 20, the result is 90 when not a break, or 160 when it is.
    /// </summary>
    internal int GetBoundaryX()
    {
        var row = (ColumnNode) apzm();
        if (!row.eiwn() && !row.HasNoChildren && row.blbf().dxra().exgq())
        {
            var row1 = row;
            var originOffset = apzm().X - origin.X;
            var gridAfter = row1.blbf().dxra().exgr()[row1.eiwl().eiwq()]/2;

            if (!row.IsBreak)
                return originOffset - gridAfter;

            var cellPadding = apzm().Width;
            return originOffset + cellPadding + gridAfter;
        }
        // Callers get int.MinValue when no boundary applies.
        return int.MinValue;
    }

    internal IList<Interval> GetAvailableSpans()
    {
        var x = GetBoundaryX();
        var obstacles = new List<Interval>();

        var span = GetModel().eiwm().epqo(false);
        if (span != null)
            foreach (EditContext cell in span)
                if (cell.aeer() == FootnoteTypeCode || cell.aeer() == EndnoteTypeCode)
                {
                    var cellArea = GetBounds(cell);
                    // The inequalities are strict, so an x on an edge, or int.MinValue, adds no
                    // range.
                    if (x > cellArea.X && x < cellArea.Right)
                        obstacles.Add(new Interval(cellArea.Y, cellArea.Bottom));
                }

        var height = ColumnNode.eiwh(((ColumnNode) apzm()).eiwj());

        var obstacleTop = apzm().Y - origin.Y;
        var obstacle = new Interval(obstacleTop, obstacleTop + height);
        return obstacle.dihc(obstacles);
    }

    internal Rectangle GetBounds(EditContext node)
    {
        var area = node.allq().dguo();
        // Translates absolute bounds into origin-relative coordinates, matching GetBoundaryX.
        return new Rectangle(area.X - origin.X, area.Y - origin.Y, area.Width, area.Height);
    }

    // Cached origin that is required when mapping the points.
    private Point origin = Point.Empty;

    internal override PointF Location
    {
        get { return UnitConverter4.dorp(new Point(apzm().X - origin.X, apzm().Y - origin.Y)); }
    }

    internal ColumnNode GetModel()
    {
        return (ColumnNode) apzm();
    }
}
