/*
 * Dispatches pie and doughnut chart types to their layout routines and builds a sunburst chart
 * from a series' data points. DrawSunburst computes a square area centred in the target rectangle
 * and assigns each slice a GraphicsPath ring segment. It then draws rotated labels along each
 * segment's mid-angle. When categories have parent values, it groups points by their root ancestor
 * into concentric rings. AddSegmentPath, DrawSegmentLabel and CollectLeafBindings walk that tree
 * recursively, each sharing a running start angle passed by ref so that siblings sit edge to edge.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct PieChartRenderer2
{
    internal static int InitialDepth = 2;

    private static float DistanceScale = 0.05f;
    private static float Spacing = 0.6f;
    private static float LabelInset = 0.048f;
    private static float LabelOffset = 0.024f;

    /// <summary>
    /// Reads the layout state and category list for the series' chart area, adjusts the data
    /// points, then hands the rectangle, shape list and path list to the routine for the series'
    /// chart type. Pie and exploded pie first run LayoutPieLabels, which may shrink rect through
    /// the ref parameter before the slice routine sees it. The doughnut types receive the category
    /// list instead of the series.
    /// </summary>
    internal static void RenderLevel(Canvas paint, Rectangle rect, Series chartPainter, ArrayList shapeList, ArrayList pathList)
    {
        ChartArea style = chartPainter.kmm();
        IList categoryItems = style.addj().aeyq(chartPainter.kpa(), chartPainter.knr());
        int layoutState = style.addj().aeyn(chartPainter, chartPainter.kpa(), chartPainter.knr());
        DataPointCollection chartSeries = chartPainter.knl();
        // This runs before the layoutState check, so the points are adjusted even when nothing is
        // drawn afterwards.
        AdjustPercentages(chartSeries);
        if (layoutState != 0)
        {
            return;
        }
        // A chart type with no matching case falls through the switch, and nothing is laid out for
        // it.
        switch (chartPainter.knr())
        {
            case ChartType2.Pie:
                {
                    LayoutPieLabels(paint, style, ref rect, chartPainter);
                    LayoutPieSlices(paint, style, rect, chartPainter, shapeList, pathList);
                    break;
                }
            case ChartType2.PieExploded:
                {
                    LayoutPieLabels(paint, style, ref rect, chartPainter);
                    DrawPieSlices(paint, style, rect, chartPainter, shapeList, pathList);
                    break;
                }
            case ChartType2.PiePie:
                {
                    DrawPieSeries(paint, style, rect, chartPainter, shapeList, pathList);
                    break;
                }
            case ChartType2.PieBar:
                {
                    LayoutPieChart(paint, style, rect, chartPainter, shapeList, pathList);
                    break;
                }
            case ChartType2.Doughnut:
                {
                    CollectOverlapIndices(paint, style, rect, categoryItems, shapeList, pathList);
                    break;
                }
            case ChartType2.DoughnutExploded:
                {
                    BuildSliceShapes(paint, style, rect, categoryItems, shapeList, pathList);
                    break;
                }
        }
    }

    /// <summary>
    /// Builds the sunburst geometry and labels in one pass. First it measures the square and the
    /// ring widths. Next, if the category tree exists, it groups points by root ancestor. It then
    /// builds one closed path per group (or per point when flat), attaches the paths to the shapes'
    /// frames, restores the graphics state, and draws labels. Angles follow GDI+ convention:
    /// degrees clockwise from the positive x axis with y pointing down. Starting at -90 places the
    /// first slice at twelve o'clock, and negative sweeps run counterclockwise.
    /// </summary>
    internal static void DrawSunburst(Canvas paint, Rectangle rect, Series chartPainter)
    {
        // The smaller side sets the diameter so the circle fits. A 200x100 rect gives diameter
        // 100, radius 50, centre (X+100, Y+50), and a pieBounds square of 100x100 around that
        // centre.
        int diameter = (rect.Width < rect.Height) ? rect.Width : rect.Height;
        double radius = diameter / 2.0;
        double centerX = rect.X + rect.Width / 2.0;
        double centerY = rect.Y + rect.Height / 2.0;
        RectangleF pieBounds = new RectangleF((float)(centerX - radius), (float)(centerY - radius), (float)diameter, (float)diameter);
        // Default flat layout: an empty hole of radius ringWidth and one ring of width outerWidth
        // out to the full radius. With radius 50 both are 25.
        double ringWidth = radius / 2.0;
        double outerWidth = radius - ringWidth;
        double innerRadius = ringWidth;
        ArrayList shapes = new ArrayList();
        ArrayList paths = new ArrayList();
        ArrayList separatorPaths = new ArrayList();
        GraphicsState savedState = paint.lpx();
        paint.lpn(SmoothingMode.AntiAlias, true);
        ChartArea style = chartPainter.kmm();
        ValueAxis axis = style.adcl();
        ArrayList categories = style.addj().aeyn();
        // total starts as the sum of absolute point values; the hierarchical branch later replaces
        // it with the sum over groups.
        double total = 0.0;
        double startAngle = -90.0;
        double sweep = 0.0;
        ArrayList ordered = new ArrayList();
        DataPointCollection points = chartPainter.knl();
        for (int i = 0; i < points.Count; i++)
        {
            total += Math.Abs(((ShapeNode3)points[i]).GetOpacity());
        }
        bool hierarchical = chartPainter.kmm().adfm().bwqu().akfe();
        ArrayList groups = new ArrayList();
        string lastKey = null;
        // depth counts rings: 1 for a point whose category has no parent, growing by one per
        // ancestor found below.
        int depth = 1;
        if (hierarchical)
        {
            // Each point is matched to the category at the same index. Points whose category has
            // no parent are left out of every group.
            for (int j = 0; j < points.Count; j++)
            {
                ShapeNode3 point = (ShapeNode3)points[j];
                DataPoint category = (DataPoint)categories[j];
                ValueHolderBase parent = category.GetParent();
                if (parent != null)
                {
                    // The stack collects ancestors from nearest to root. level ends as ancestor
                    // count plus one, so a category with a parent and a grandparent gives level 3.
                    Stack stack = new Stack();
                    stack.Push(parent);
                    int level = 2;
                    while (parent.GetParent() != null)
                    {
                        parent = parent.GetParent();
                        stack.Push(parent);
                        level++;
                    }
                    if (level > depth)
                    {
                        depth = level;
                    }
                    // After the loop, parent is the root ancestor, and its value text is the group
                    // key.
                    string key = parent.GetValue().ToString();
                    TreeNode3 node = null;
                    // Only the most recently created group is compared. Points with the same root
                    // key that are not adjacent therefore start a separate group, and equal keys
                    // can appear more than once in groups.
                    if (key == lastKey)
                    {
                        node = (TreeNode3)groups[groups.Count - 1];
                    }
                    else
                    {
                        node = new TreeNode3();
                        node.azwg = key;
                        groups.Add(node);
                        lastKey = key;
                    }
                    // The binding pairs the point with its root ancestor. Popping the stack then
                    // threads the point through nodes from the root downward, and the category
                    // itself is added last with false instead of true.
                    node.azwh.Add(new SliceBinding(point, parent));
                    ValueHolderBase item = null;
                    while (stack.Count > 0)
                    {
                        item = (ValueHolderBase)stack.Pop();
                        node = node.azwj(point, item, true);
                    }
                    node = node.azwj(point, category, false);
                }
            }
            // With no parented categories, the sunburst falls back to the flat one-ring layout
            // with the radius/2 split.
            if (groups.Count == 0)
            {
                hierarchical = false;
            }
            else
            {
                // The radius is split into depth+1 equal bands: one for the hole and depth rings.
                // With radius 120 and depth 3, ringWidth and innerRadius are 30 and outerWidth is
                // 90, so rings span 30-60, 60-90 and 90-120.
                ringWidth = radius / (depth + 1);
                outerWidth = radius - ringWidth;
                innerRadius = ringWidth;
            }
        }
        // Shrinks pieBounds symmetrically so its half-width equals ringWidth; every arc below
        // starts from this inner circle. Radius 50 and ringWidth 25 give a 50x50 square.
        pieBounds.X += (float)(radius - ringWidth);
        pieBounds.Y += (float)(radius - ringWidth);
        pieBounds.Width -= 2f * (float)(radius - ringWidth);
        pieBounds.Height -= 2f * (float)(radius - ringWidth);
        if (hierarchical)
        {
            // Groups are drawn in the order NodeComparer sorts a copy of them, while the unsorted
            // groups list is still used below to look up indices by key.
            ordered = new ArrayList(groups);
            NodeComparer comparer = new NodeComparer();
            ordered.Sort(comparer);
            total = 0.0;
            foreach (TreeNode3 groupNode in ordered)
            {
                total += groupNode.azwk();
            }
            for (int k = 0; k < ordered.Count; k++)
            {
                TreeNode3 group = (TreeNode3)ordered[k];
                if (group.azwk() != 0.0)
                {
                    // A group counts as flat when none of the nodes returned for the full depth
                    // has azwf set. A flat group fills every ring out to the full radius;
                    // otherwise the outermost ring is left for per-node child segments.
                    ArrayList levelNodes = group.azwj(depth);
                    bool isFlat = true;
                    for (int m = 0; m < levelNodes.Count; m++)
                    {
                        if (((TreeNode3)levelNodes[m]).azwf)
                        {
                            isFlat = false;
                            break;
                        }
                    }
                    // The sweep is negated so slices advance counterclockwise. A zero sweep is
                    // replaced by 0.001 so AddArc still gets a non-empty arc.
                    sweep = -AngleSweep(group.azwk(), total);
                    if (sweep == 0.0)
                    {
                        sweep = 0.001;
                    }
                    GraphicsPath path = new GraphicsPath();
                    GraphicsPath separators = new GraphicsPath();
                    RectangleF arcBounds = ExportHelper.CopyRectangleF(pieBounds);
                    // The group path traces the inner circle from startAngle through sweep, then a
                    // radial line outward at the end angle.
                    path.AddArc(arcBounds, (float)startAngle, (float)sweep);
                    // Converts the clockwise, y-down GDI+ end angle to a mathematical angle. The y
                    // offset is then subtracted from centerY to flip back to screen coordinates.
                    // For example, startAngle -90 and sweep -90 give 360+90+90 = 540°, equivalent
                    // to 180°, which points left of centre, matching GDI+ -180°.
                    double angle = (360.0 - startAngle - sweep) * Math.PI / 180.0;
                    double px = innerRadius * Math.Cos(angle);
                    double py = innerRadius * Math.Sin(angle);
                    px = centerX + px;
                    py = centerY - py;
                    PointF innerPoint = new PointF((float)px, (float)py);
                    px = (innerRadius + outerWidth) * Math.Cos(angle);
                    py = (innerRadius + outerWidth) * Math.Sin(angle);
                    px = centerX + px;
                    py = centerY - py;
                    PointF outerPoint = new PointF((float)px, (float)py);
                    path.AddLine(innerPoint, outerPoint);
                    RectangleF ring = ExportHelper.CopyRectangleF(pieBounds);
                    // Adds depth-1 arcs, one at each interior ring boundary, to the separate
                    // separators path. Each is traced backward from the end angle and begins with
                    // StartFigure so they stay unconnected. With innerRadius 30 and depth 3, arcs
                    // land at radii 60 and 90.
                    int remaining = depth;
                    while (remaining-- > 1)
                    {
                        ring.X -= (float)innerRadius;
                        ring.Y -= (float)innerRadius;
                        ring.Width += 2f * (float)innerRadius;
                        ring.Height += 2f * (float)innerRadius;
                        separators.StartFigure();
                        separators.AddArc(ring, (float)(startAngle + sweep), -(float)sweep);
                    }
                    // Grows the inner circle by outerWidth, reaching the full radius, for the
                    // closing outer arc.
                    ring = ExportHelper.CopyRectangleF(pieBounds);
                    ring.X -= (float)outerWidth;
                    ring.Y -= (float)outerWidth;
                    ring.Width += 2f * (float)outerWidth;
                    ring.Height += 2f * (float)outerWidth;
                    // For non-flat groups the outer arc is pulled in by one ringWidth. With radius
                    // 120 and ringWidth 30, the group ends at 90 and the children below fill
                    // 90-120.
                    if (!isFlat)
                    {
                        ring.X += (float)ringWidth;
                        ring.Y += (float)ringWidth;
                        ring.Width += -2f * (float)ringWidth;
                        ring.Height += -2f * (float)ringWidth;
                    }
                    path.AddArc(ring, (float)(startAngle + sweep), -(float)sweep);
                    path.CloseFigure();
                    // The group is represented by the shape of its first bound point. The loop
                    // finds the first entry in the unsorted groups whose key equals that binding's
                    // root value; if none matches, groupIndex ends at groups.Count.
                    SliceBinding binding = (SliceBinding)group.azwh[0];
                    ShapeNode3 shape = (ShapeNode3)binding.lcm;
                    int groupIndex = 0;
                    for (; groupIndex < groups.Count; groupIndex++)
                    {
                        if (((TreeNode3)groups[groupIndex]).azwg == binding.lcn.GetValue().ToString())
                        {
                            break;
                        }
                    }
                    shape.CreateTextLayout().bcgl(points[groupIndex].CreateTextLayout().bcgo());
                    shape.GetFrame().asub(path);
                    // Each child segment gets its own closed path on the outermost ring. Its
                    // angles advance from the group's start so the children subdivide the group's
                    // arc.
                    if (!isFlat)
                    {
                        double childStart = startAngle;
                        for (int n = 0; n < levelNodes.Count; n++)
                        {
                            TreeNode3 child = (TreeNode3)levelNodes[n];
                            GraphicsPath childPath = new GraphicsPath();
                            double childSweep = -AngleSweep(child.azwk(), total);
                            // Children with azwf set only consume angle, leaving an empty gap in
                            // the outer ring.
                            if (child.azwf)
                            {
                                childStart += childSweep;
                            }
                            else
                            {
                                if (childSweep == 0.0)
                                {
                                    childSweep = 0.001;
                                }
                                // The child path runs along ring (the pulled-in outer arc),
                                // radially out by innerRadius, then back along a ring grown by
                                // ringWidth. With ring radius 90 and ringWidth 30, the segment
                                // spans 90 to 120.
                                RectangleF childBounds = ExportHelper.CopyRectangleF(ring);
                                double childAngle = (360.0 - childStart - childSweep) * Math.PI / 180.0;
                                double childRadius = childBounds.Width / 2f;
                                childPath.AddArc(childBounds, (float)childStart, (float)childSweep);
                                childBounds = ExportHelper.CopyRectangleF(childBounds);
                                px = childRadius * Math.Cos(childAngle);
                                py = childRadius * Math.Sin(childAngle);
                                px = centerX + px;
                                py = centerY - py;
                                innerPoint = new PointF((float)px, (float)py);
                                px = (childRadius + innerRadius) * Math.Cos(childAngle);
                                py = (childRadius + innerRadius) * Math.Sin(childAngle);
                                px = centerX + px;
                                py = centerY - py;
                                outerPoint = new PointF((float)px, (float)py);
                                childPath.AddLine(innerPoint, outerPoint);
                                childBounds.X -= (float)ringWidth;
                                childBounds.Y -= (float)ringWidth;
                                childBounds.Width += 2f * (float)ringWidth;
                                childBounds.Height += 2f * (float)ringWidth;
                                childStart += childSweep;
                                childPath.AddArc(childBounds, (float)childStart, -(float)childSweep);
                                childPath.CloseFigure();
                                shape.GetFrame().asub(childPath);
                            }
                        }
                    }
                    shapes.Add(shape);
                    paths.Add(path);
                    separatorPaths.Add(separators);
                    // Records the geometry on the shape. The rectangle holds the centre point as
                    // its location and the outer arc radius as its size; SetRotation receives the
                    // inner radius; SetPosX and SetPosY receive the start and end angles in
                    // degrees.
                    shape.SetBounds(new RectangleF(ring.X + (ring.Width / 2f), ring.Y + (ring.Height / 2f), ring.Width / 2f, ring.Height / 2f));
                    shape.SetRotation(arcBounds.Width / 2f);
                    shape.SetPosX((float)startAngle);
                    shape.SetPosY((float)(startAngle + sweep));
                    // Draws radial divider lines for each second-level node, starting at twice
                    // innerRadius. segmentStart is shared across the loop so the lines follow one
                    // another around the group.
                    double segmentStart = startAngle;
                    foreach (object topNode in group.azwm())
                    {
                        foreach (TreeNode3 segment in ((TreeNode3)topNode).azwm())
                        {
                            AddSegmentPath(separators, segment, innerRadius, innerRadius + innerRadius, centerX, centerY, ref segmentStart, total);
                        }
                    }
                    // Only non-zero groups advance the angle, so zero groups take no space.
                    startAngle += sweep;
                }
            }
        }
        else
        {
            startAngle = -90.0;
            sweep = 0.0;
            // Insertion sort by signed value in ascending order. Each point goes before the first
            // strictly larger one, so equal values keep their input order; for example 3, 1, 2
            // becomes 1, 2, 3.
            for (int i = 0; i < points.Count; i++)
            {
                ShapeNode3 point = points.aqjd(i);
                if (i == 0)
                {
                    ordered.Add(point);
                }
                else
                {
                    bool inserted = false;
                    for (int k = 0; k < ordered.Count; k++)
                    {
                        if (((ShapeNode3)ordered[k]).GetOpacity() > point.GetOpacity())
                        {
                            ordered.Insert(k, point);
                            inserted = true;
                            break;
                        }
                    }
                    if (!inserted)
                    {
                        ordered.Add(point);
                    }
                }
            }
            for (int i = 0; i < ordered.Count; i++)
            {
                ShapeNode3 slice = (ShapeNode3)ordered[i];
                // Zero-valued points get no path, no shape entry and no angle.
                if (slice.GetOpacity() != 0.0)
                {
                    sweep = -AngleSweep(slice.GetOpacity(), total);
                    if (sweep == 0.0)
                    {
                        sweep = 0.001;
                    }
                    GraphicsPath slicePath = new GraphicsPath();
                    RectangleF sliceArcBounds = ExportHelper.CopyRectangleF(pieBounds);
                    // A flat slice is a closed annular sector: inner arc, end radial line, outer
                    // arc back, and start radial line.
                    slicePath.AddArc(sliceArcBounds, (float)startAngle, (float)sweep);
                    double edgeAngle = (360.0 - startAngle - sweep) * Math.PI / 180.0;
                    double ex = innerRadius * Math.Cos(edgeAngle);
                    double ey = innerRadius * Math.Sin(edgeAngle);
                    ex = centerX + ex;
                    ey = centerY - ey;
                    PointF endInner = new PointF((float)ex, (float)ey);
                    ex = (innerRadius + outerWidth) * Math.Cos(edgeAngle);
                    ey = (innerRadius + outerWidth) * Math.Sin(edgeAngle);
                    ex = centerX + ex;
                    ey = centerY - ey;
                    PointF endOuter = new PointF((float)ex, (float)ey);
                    slicePath.AddLine(endInner, endOuter);
                    RectangleF sliceRing = ExportHelper.CopyRectangleF(pieBounds);
                    sliceRing.X -= (float)outerWidth;
                    sliceRing.Y -= (float)outerWidth;
                    sliceRing.Width += 2f * (float)outerWidth;
                    sliceRing.Height += 2f * (float)outerWidth;
                    slicePath.AddArc(sliceRing, (float)(startAngle + sweep), -(float)sweep);
                    // The start edge uses the same degree-to-radian conversion with no sweep term,
                    // closing the sector at its first angle.
                    edgeAngle = (360.0 - startAngle) * Math.PI / 180.0;
                    ex = innerRadius * Math.Cos(edgeAngle);
                    ey = innerRadius * Math.Sin(edgeAngle);
                    ex = centerX + ex;
                    ey = centerY - ey;
                    PointF startInner = new PointF((float)ex, (float)ey);
                    ex = (innerRadius + outerWidth) * Math.Cos(edgeAngle);
                    ey = (innerRadius + outerWidth) * Math.Sin(edgeAngle);
                    ex = centerX + ex;
                    ey = centerY - ey;
                    PointF startOuter = new PointF((float)ex, (float)ey);
                    slicePath.AddLine(startOuter, startInner);
                    slicePath.CloseFigure();
                    slice.GetFrame().asub(slicePath);
                    shapes.Add(slice);
                    paths.Add(slicePath);
                    slice.SetBounds(new RectangleF(sliceRing.X + (sliceRing.Width / 2f), sliceRing.Y + (sliceRing.Height / 2f), sliceRing.Width / 2f, sliceRing.Height / 2f));
                    slice.SetRotation(sliceArcBounds.Width / 2f);
                    slice.SetPosX((float)startAngle);
                    slice.SetPosY((float)(startAngle + sweep));
                    startAngle += sweep;
                }
            }
        }
        // shapes and paths are filled in the same order, so index i pairs a shape with its own
        // outline. Separators are added only for the hierarchical case, where separatorPaths has
        // the same length.
        for (int i = 0; i < shapes.Count; i++)
        {
            ShapeNode3 shape = (ShapeNode3)shapes[i];
            GraphicsPath shapePath = (GraphicsPath)paths[i];
            shape.GetTextFrame().cbll(shapePath);
            if (hierarchical)
            {
                shape.GetTextFrame().cbll((GraphicsPath)separatorPaths[i]);
            }
        }
        // Hands back the state captured before anti-aliasing was switched on, before the labels
        // are drawn.
        paint.lpn(savedState);
        string seriesName = chartPainter.knd();
        // Label width is capped at one band's width. In a hierarchical chart that is ringWidth; in
        // a flat chart it is the hole radius.
        float labelWidth = (float)innerRadius;
        if (hierarchical)
        {
            // Label angles restart at -90. The loop covers ordered, the same sorted groups that
            // built the paths, but startAngle only advances inside the leaf loop below.
            startAngle = -90.0;
            sweep = 0.0;
            for (int g = 0; g < ordered.Count; g++)
            {
                TreeNode3 group = (TreeNode3)ordered[g];
                // Each top node gets its own copy of the start angle, so DrawSegmentLabel's
                // recursive advances do not move startAngle.
                foreach (TreeNode3 topNode in group.azwm())
                {
                    double nodeStart = startAngle;
                    DrawSegmentLabel(paint, topNode, chartPainter, 1, ref nodeStart, ringWidth, centerX, centerY, total);
                }
                ArrayList leaves = new ArrayList();
                // Leaf bindings are gathered depth-first, in the order the tree was built, and
                // each leaf's label is placed on the outermost ring.
                CollectLeafBindings(leaves, group.azwm());
                foreach (object leaf in leaves)
                {
                    ShapeNode3 shape = (ShapeNode3)((SliceBinding)leaf).lcm;
                    DataLabel2 label = shape.GetLineFormat();
                    if (shape.GetOpacity() != 0.0)
                    {
                        bool useCaption = label.ajdw();
                        // The category format is the empty string when ajde is set; otherwise it
                        // comes from ajdv.
                        string categoryFormat = label.ajde() ? string.Empty : label.ajdv();
                        string categoryText;
                        if (useCaption)
                        {
                            // When ajdw is set, the category caption replaces the format and the
                            // category's visibility replaces ajdc. An index past the category list
                            // yields an empty caption and false.
                            categoryFormat = (shape.IndexInOwner() < categories.Count) ? ((DataPoint)categories[shape.IndexInOwner()]).GetCaption() : string.Empty;
                            bool visible = shape.IndexInOwner() < categories.Count && ((DataPoint)categories[shape.IndexInOwner()]).GetVisible();
                            categoryText = CellRenderer3.FormatValue(style.adex(), axis.aaur[shape.IndexInOwner()], categoryFormat, visible, style.aded());
                        }
                        else
                        {
                            categoryText = CellRenderer3.FormatValue(style.adex(), axis.aaur[shape.IndexInOwner()], categoryFormat, label.ajdc(), style.aded());
                        }
                        bool useSourceFormat = label.ajdw();
                        string valueFormat = label.ajde() ? string.Empty : label.ajdv();
                        // With ajdw set, the value is formatted with the point's own label string
                        // and flag; otherwise with the label's format and ajdx.
                        string valueText = useSourceFormat ? CellRenderer3.FormatValue(style.adex(), shape.GetOpacity(), shape.GetLabel(), shape.GetIsChecked(), style.aded()) : CellRenderer3.FormatValue(style.adex(), shape.GetOpacity(), valueFormat, label.ajdx(), style.aded());
                        string separator = label.ajdl();
                        string text = string.Empty;
                        if ((label.ajep() == null) || !label.ajep().qbq)
                        {
                            label.atob((string)null);
                        }
                        // Text parts join in a fixed order: series name, category, value. The
                        // separator is inserted only when text is already non-empty, so a lone
                        // value has no leading separator. A non-null ajdy replaces the whole
                        // composition.
                        if (label.ajdy() == null)
                        {
                            if (label.ajdg())
                            {
                                text = text + seriesName;
                            }
                            if (label.ajdc())
                            {
                                if (text != string.Empty)
                                {
                                    text = text + separator;
                                }
                                text = text + categoryText;
                            }
                            if (label.ajdf())
                            {
                                if (text != string.Empty)
                                {
                                    text = text + separator;
                                }
                                text = text + valueText;
                            }
                        }
                        else
                        {
                            text = label.ajdy();
                        }
                        label.atob(text);
                        Font font = label.atob().akvu();
                        sweep = -AngleSweep(shape.GetOpacity(), total);
                        // Law of cosines for the chord of a ringWidth-radius circle over the
                        // slice's sweep: sqrt(2r²(1 - cos θ)). With r 30 and a 90° sweep that is
                        // sqrt(1800), about 42.4, which caps the label height.
                        double chord = Math.Sqrt((ringWidth * ringWidth) + (ringWidth * ringWidth) - (2.0 * ringWidth * ringWidth * Math.Cos(sweep * Math.PI / 180.0)));
                        SizeF maxSize = new SizeF(labelWidth, (float)chord);
                        Size size = TextLayoutHelper.MeasureTextBoundsF(paint, text, 0, font, maxSize, TextAlignment2.Left, TextAlignment2.Top, 0, style.rno());
                        double midAngle = (360.0 - startAngle - (sweep / 2.0)) * Math.PI / 180.0;
                        // Places the label at the middle of the outermost ring. With innerRadius
                        // 30, outerWidth 90 and depth 3, that is 30 + 90 - 15 = 105, halfway
                        // between 90 and 120.
                        double labelX = (innerRadius + outerWidth - outerWidth / depth / 2.0) * Math.Cos(midAngle);
                        double labelY = (innerRadius + outerWidth - outerWidth / depth / 2.0) * Math.Sin(midAngle);
                        labelX = centerX + labelX;
                        labelY = centerY - labelY;
                        RectangleF layoutRectangle = new RectangleF((float)labelX - (size.Width / 2f), (float)labelY - (size.Height / 2f), (float)size.Width, (float)size.Height);
                        // GenericTypographic avoids the default padding, and ellipsis trimming
                        // shortens text that overflows the measured rectangle.
                        StringFormat format = new StringFormat(StringFormat.GenericTypographic);
                        format.Trimming |= StringTrimming.EllipsisCharacter;
                        GraphicsState state = paint.lpx();
                        Matrix matrix = new Matrix();
                        PointF pivot = new PointF((float)labelX, (float)labelY);
                        // Folds the mid-angle into a quarter-turn range so text is not drawn
                        // upside down. 135 becomes 45 - 90 = -45, and 45 stays 45. C# % keeps the
                        // sign, so -135 becomes -45.
                        float rotation = (float)(startAngle + (sweep / 2.0));
                        if ((rotation < 180f) && (rotation > 90f))
                        {
                            rotation = (rotation % 90f) - 90f;
                        }
                        else
                        {
                            rotation %= 90f;
                        }
                        // Rotation pivots on the label's centre, which is also the centre of
                        // layoutRectangle, so the text turns in place.
                        matrix.RotateAt(rotation, pivot);
                        paint.lpn(matrix);
                        SolidBrush brush = new SolidBrush(label.atob().akvx());
                        paint.lpn(text, font, brush, layoutRectangle, format);
                        // The state taken before the transform is handed back to lpn so the
                        // rotation does not carry over to the next label; the GDI+ objects are
                        // then disposed.
                        paint.lpn(state);
                        brush.Dispose();
                        format.Dispose();
                        matrix.Dispose();
                        // Only non-zero leaves advance the angle, matching the zero-skipping used
                        // when the group paths were built.
                        startAngle += sweep;
                    }
                }
            }
            // Returns so the flat label pass below runs only when there is no category tree.
            return;
        }
        startAngle = -90.0;
        sweep = 0.0;
        for (int i = 0; i < ordered.Count; i++)
        {
            ShapeNode3 slice = (ShapeNode3)ordered[i];
            DataLabel2 sliceLabel = slice.GetLineFormat();
            // Labels are drawn only for slices where IsRenderable returns false; other slices also
            // leave startAngle unchanged.
            if (!IsRenderable(slice))
            {
                bool useCaption = sliceLabel.ajdw();
                string categoryFormat = sliceLabel.ajde() ? string.Empty : sliceLabel.ajdv();
                string categoryText;
                if (useCaption)
                {
                    categoryFormat = (slice.IndexInOwner() < categories.Count) ? ((DataPoint)categories[slice.IndexInOwner()]).GetCaption() : string.Empty;
                    bool visible = slice.IndexInOwner() < categories.Count && ((DataPoint)categories[slice.IndexInOwner()]).GetVisible();
                    categoryText = CellRenderer3.FormatValue(style.adex(), axis.aaur[slice.IndexInOwner()], categoryFormat, visible, style.aded());
                }
                else
                {
                    categoryText = CellRenderer3.FormatValue(style.adex(), axis.aaur[slice.IndexInOwner()], categoryFormat, sliceLabel.ajdc(), style.aded());
                }
                bool useSourceFormat = sliceLabel.ajdw();
                string valueFormat = sliceLabel.ajde() ? string.Empty : sliceLabel.ajdv();
                string valueText = useSourceFormat ? CellRenderer3.FormatValue(style.adex(), slice.GetOpacity(), slice.GetLabel(), slice.GetIsChecked(), style.aded()) : CellRenderer3.FormatValue(style.adex(), slice.GetOpacity(), valueFormat, sliceLabel.ajdx(), style.aded());
                string separator = sliceLabel.ajdl();
                string text = string.Empty;
                if ((sliceLabel.ajep() == null) || !sliceLabel.ajep().qbq)
                {
                    sliceLabel.atob((string)null);
                }
                if (sliceLabel.ajdy() == null)
                {
                    if (sliceLabel.ajdg())
                    {
                        text = text + seriesName;
                    }
                    if (sliceLabel.ajdc())
                    {
                        if (text != string.Empty)
                        {
                            text = text + separator;
                        }
                        text = text + categoryText;
                    }
                    if (sliceLabel.ajdf())
                    {
                        if (text != string.Empty)
                        {
                            text = text + separator;
                        }
                        text = text + valueText;
                    }
                }
                else
                {
                    text = sliceLabel.ajdy();
                }
                sliceLabel.atob(text);
                Font font = sliceLabel.atob().akvu();
                sweep = -AngleSweep(slice.GetOpacity(), total);
                double chord = Math.Sqrt((ringWidth * ringWidth) + (ringWidth * ringWidth) - (2.0 * ringWidth * ringWidth * Math.Cos(sweep * Math.PI / 180.0)));
                SizeF maxSize = new SizeF(labelWidth, (float)chord);
                Size size = TextLayoutHelper.MeasureTextBoundsF(paint, text, 0, font, maxSize, TextAlignment2.Left, TextAlignment2.Top, 0, style.rno());
                double midAngle = (360.0 - startAngle - (sweep / 2.0)) * Math.PI / 180.0;
                // Flat labels sit halfway across the single ring. With radius 50 that is 25 + 12.5
                // = 37.5 from the centre.
                double labelX = (innerRadius + outerWidth / 2.0) * Math.Cos(midAngle);
                double labelY = (innerRadius + outerWidth / 2.0) * Math.Sin(midAngle);
                labelX = centerX + labelX;
                labelY = centerY - labelY;
                RectangleF layoutRectangle = new RectangleF((float)labelX - (size.Width / 2f), (float)labelY - (size.Height / 2f), (float)size.Width, (float)size.Height);
                StringFormat format = new StringFormat(StringFormat.GenericTypographic);
                format.Trimming |= StringTrimming.EllipsisCharacter;
                GraphicsState state = paint.lpx();
                Matrix matrix = new Matrix();
                PointF pivot = new PointF((float)labelX, (float)labelY);
                float angle = (float)(startAngle + (sweep / 2.0));
                // Unlike the hierarchical pass, negative angles are wrapped to positive before
                // folding, so -135 gives 45 rather than -45.
                angle = NormalizeAngle(angle);
                matrix.RotateAt(angle, pivot);
                paint.lpn(matrix);
                SolidBrush brush = new SolidBrush(sliceLabel.atob().akvx());
                paint.lpn(text, font, brush, layoutRectangle, format);
                paint.lpn(state);
                brush.Dispose();
                format.Dispose();
                matrix.Dispose();
                startAngle += sweep;
            }
        }
    }

    /// <summary>
    /// Folds a label angle into a readable range. A negative input is first raised by 360 once.
    /// Then inputs strictly between 90 and 180 map to (input % 90) - 90, and all others to input %
    /// 90. Examples: -30 becomes 330 then 60; 120 becomes -60; 90 and 180 both become 0; 200
    /// becomes 20. Inputs below -360 stay negative after the single addition.
    /// </summary>
    private static float NormalizeAngle(float input)
    {
        if (input < 0f)
        {
            input += 360f;
        }
        float angle = 0f;
        if ((input < 180f) && (input > 90f))
        {
            angle = (input % 90f) - 90f;
        }
        else
        {
            angle = input % 90f;
        }
        return angle;
    }

    /// <summary>
    /// Depth-first walk that appends bindings only from nodes whose azwi list is empty. Nodes with
    /// entries there contribute nothing themselves, and the walk recurses into the list azwm
    /// returns. Results keep tree order.
    /// </summary>
    private static void CollectLeafBindings(ArrayList result, ArrayList nodes)
    {
        foreach (TreeNode3 node in nodes)
        {
            // azwl is called for every node, but its result is used only in the leaf branch.
            ArrayList bindings = node.azwl();
            if (node.azwi.Count > 0)
            {
                CollectLeafBindings(result, node.azwm());
            }
            else
            {
                foreach (SliceBinding binding in bindings)
                {
                    result.Add(binding);
                }
            }
        }
    }

    /// <summary>
    /// Adds one radial divider at this node's end angle, from distance2 out to distance2 +
    /// distance1, then recurses so each child adds its divider one band further out. Example:
    /// distance1 30 and distance2 60 give a line from 60 to 90, and children draw from 90 to 120.
    /// Children start from this node's start angle; afterwards the caller's angle advances by this
    /// node's sweep.
    /// </summary>
    private static void AddSegmentPath(GraphicsPath path, TreeNode3 data, double distance1, double distance2, double x, double y, ref double startAngle, double total)
    {
        double sweep = -AngleSweep(data.azwk(), total);
        // A zero sweep becomes 0.001 so consecutive dividers still land at distinct angles.
        if (sweep == 0.0)
        {
            sweep = 0.001;
        }
        // Same clockwise-to-mathematical angle conversion as in DrawSunburst, with y flipped for
        // screen coordinates.
        double angle = (360.0 - startAngle - sweep) * Math.PI / 180.0;
        double px = distance2 * Math.Cos(angle);
        double py = distance2 * Math.Sin(angle);
        px = x + px;
        py = y - py;
        PointF innerPoint = new PointF((float)px, (float)py);
        px = (distance2 + distance1) * Math.Cos(angle);
        py = (distance2 + distance1) * Math.Sin(angle);
        px = x + px;
        py = y - py;
        PointF outerPoint = new PointF((float)px, (float)py);
        // StartFigure keeps each divider a separate figure instead of joining it to the previous
        // line.
        path.StartFigure();
        path.AddLine(innerPoint, outerPoint);
        // childStart is a local copy, so the children's advances do not move this node's own start
        // angle.
        double childStart = startAngle;
        foreach (TreeNode3 child in data.azwm())
        {
            AddSegmentPath(path, child, distance1, distance2 + distance1, x, y, ref childStart, total);
        }
        // Advancing the caller's angle by this node's sweep lets the next sibling begin where this
        // node ends.
        startAngle += sweep;
    }

    /// <summary>
    /// Draws the category label for an inner tree node, then recurses into the nodes azwm returns,
    /// one ring further out per level. Nodes with an empty azwi list or a zero value return
    /// immediately without moving startAngle; their leaf labels are drawn by DrawSunburst instead.
    /// innerRadius here is the band width, not the hole radius.
    /// </summary>
    private static void DrawSegmentLabel(Canvas paint, TreeNode3 data, Series chartPainter, int level, ref double startAngle, double innerRadius, double x, double y, double total)
    {
        if (data.azwi.Count == 0)
        {
            return;
        }
        // The label format and the chart area come from the first bound point's shape. The text
        // comes from that binding's ancestor value, so inner rings show category names only and no
        // numeric value.
        SliceBinding item = (SliceBinding)data.azwh[0];
        ShapeNode3 datum = (ShapeNode3)item.lcm;
        if (data.azwk() == 0.0)
        {
            return;
        }
        ValueHolderBase value = item.lcn;
        ChartArea style = datum.GetHost();
        DataLabel2 element = (DataLabel2)datum.CreateShapeRenderer();
        // The category format is blanked when ajde is set, the same rule used for leaf labels.
        string categoryFormat = element.ajde() ? string.Empty : element.ajdv();
        string categoryText = CellRenderer3.FormatValue(style.adex(), value.GetValue(), categoryFormat, element.ajdc(), style.aded());
        string separator = element.ajdl();
        string text = string.Empty;
        string seriesName = chartPainter.knd();
        if (element.ajdg())
        {
            text = text + seriesName;
        }
        if (element.ajdc())
        {
            if (text.Length > 0)
            {
                text = text + separator;
            }
            text = text + categoryText;
        }
        double distance = innerRadius;
        Font font = element.atob().akvu();
        double sweep = -AngleSweep(data.azwk(), total);
        double maxWidth = distance;
        // Chord of the band radius over this node's sweep caps the label height, and the band
        // width caps its width.
        double chord = Math.Sqrt((innerRadius * innerRadius) + (innerRadius * innerRadius) - (2.0 * innerRadius * innerRadius * Math.Cos(sweep * Math.PI / 180.0)));
        SizeF maxSize = new SizeF((float)maxWidth, (float)chord);
        Size size = TextLayoutHelper.MeasureTextBoundsF(paint, text, 0, font, maxSize, TextAlignment2.Left, TextAlignment2.Top, 0, style.rno());
        double midAngle = (360.0 - startAngle - (sweep / 2.0)) * Math.PI / 180.0;
        // The label sits in the middle of its band: with distance 30, level 1 gives 45 (band
        // 30-60) and level 2 gives 75.
        double labelX = (distance * level + distance / 2.0) * Math.Cos(midAngle);
        double labelY = (distance * level + distance / 2.0) * Math.Sin(midAngle);
        labelX = x + labelX;
        labelY = y - labelY;
        RectangleF layoutRectangle = new RectangleF((float)labelX - (size.Width / 2f), (float)labelY - (size.Height / 2f), (float)size.Width, (float)size.Height);
        StringFormat format = new StringFormat(StringFormat.GenericTypographic);
        format.Trimming |= StringTrimming.EllipsisCharacter;
        GraphicsState state = paint.lpx();
        Matrix matrix = new Matrix();
        PointF pivot = new PointF((float)labelX, (float)labelY);
        // Folds into a quarter-turn range like the leaf labels, without adding 360 to negative
        // angles.
        float angle = (float)(startAngle + (sweep / 2.0));
        if ((angle < 180f) && (angle > 90f))
        {
            angle = (angle % 90f) - 90f;
        }
        else
        {
            angle %= 90f;
        }
        matrix.RotateAt(angle, pivot);
        paint.lpn(matrix);
        SolidBrush brush = new SolidBrush(element.atob().akvx());
        paint.lpn(text, font, brush, layoutRectangle, format);
        paint.lpn(state);
        brush.Dispose();
        format.Dispose();
        matrix.Dispose();
        // Children start at this node's start angle and share childStart, so their labels
        // subdivide this node's arc one band outward.
        double childStart = startAngle;
        foreach (TreeNode3 child in data.azwm())
        {
            DrawSegmentLabel(paint, child, chartPainter, level + 1, ref childStart, innerRadius, x, y, total);
        }
        startAngle += sweep;
    }
}
