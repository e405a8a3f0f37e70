internal sealed partial class TableRowLayout2 : TextFrameLayout
{
    /// <summary>
    /// Used only by CreateIndentNode, to build the single-space text node that carries the table's
    /// indent.
    /// </summary>
    private readonly IFontMeasurer fontMeasurer;
    /// <summary>
    /// The source and options go to the base layout; the measurer is kept for the indent node.
    /// </summary>
    public TableRowLayout2(ILayoutSource source, IFontMeasurer measurer, LayoutOptions8 options) : base(source, options)
    {
        fontMeasurer = measurer;
    }

    /// <summary>
    /// Produces at most one block per table: a row node holding indent, spacing, floating-content
    /// and optional left-offset properties, with one cell part merged in per source row. Returns
    /// null when the context is not a LabelGroup; otherwise it returns a one-element array even
    /// when the table has no rows.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<LayoutElement3> EnumerateBlocks(LayoutContext8 context)
    {
        // Shared by every RowContext created below, so each cell builder can reach the same table
        // and owner.
        var tableContext = new TableContext();
        tableContext.Owner = this;
        tableContext.Table = context as LabelGroup;
        if (tableContext.Table == null)
        {
            // Callers get null, not an empty sequence, for any non-table context.
            return null;
        }

        // A negative indent is clamped here, before GetIndent is read for the row properties and
        // by CreateIndentNode, so neither sees a value below zero.
        if (GetIndent() < 0f)
        {
            SetIndent(0f);
        }

        // CreateIndentNode may return null (indent under 2 and no table settings), so the row may
        // have no indent target.
        var node = new FieldVisitorNode();
        node.SetTarget(CreateIndentNode(tableContext.Table));
        var row = node;
        row.GetProperties().Add(PropertyKey.Indent, GetIndent());
        row.GetProperties().Add(PropertyKey.Spacing, GetSpacing());
        row.GetProperties().Add(PropertyKey.HasFloatingContent, HasFloatingParagraphBeside(tableContext.Table));
        if (GetSpaceAfter().HasValue)
        {
            var spaceAfter = GetSpaceAfter().Value;
            // Left offset is the table's left edge minus the space-after value, never below zero.
            // For example, left 72 and space 12 give 60; left 40 and space 50 give 0.
            var left = System.Math.Max(0f, tableContext.Table.GetBounds().Left - spaceAfter);
            row.GetProperties().Add(PropertyKey.LeftOffset, left);
        }

        // With no rows, the row carries only the properties set above.
        if (tableContext.Table.GetRows().Count == 0)
        {
            return new LayoutElement3[] { row };
        }

        // Materialized with ToArray so that cells[index] lines up with GetRows()[index] in the
        // loop; the mapping delegate is created once and then reused from DelegateCache.
        var cells = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(
            tableContext.Table.GetRows(),
            DelegateCache.CellToPartMap ?? (DelegateCache.CellToPartMap = new System.Func<FloatInterval, CellLayout>(DelegateCache.Instance.Map))));
        for (var index = 0; index < cells.Length; index++)
        {
            // A fresh RowContext per iteration gives each BuildCell delegate its own SourceCell,
            // so the lazy Select below still reads the right row whenever it is enumerated.
            var rowContext = new RowContext();
            rowContext.Context = tableContext;
            var cell = cells[index];
            rowContext.SourceCell = rowContext.Context.Table.GetRows()[index];
            cell.AddChildren(System.Linq.Enumerable.Select(rowContext.SourceCell.GetEntries(), new System.Func<ConnectorSegment, CompositeNodeWriter>(rowContext.BuildCell)));
            row.MergeInto(cell);
        }

        return new LayoutElement3[] { row };
    }

    /// <summary>
    /// Looks through the table's siblings for a paragraph that sits beside the table. The paragraph
    /// must not overlap the table but must lie vertically within the table's top and bottom. For
    /// example, a table spanning 100–300 with a paragraph spanning 120–180 off to its right returns
    /// true.
    /// </summary>
    private static bool HasFloatingParagraphBeside(LabelGroup table)
    {
        // A table with no parent has no siblings to test.
        if (table.GetParentRef() == null)
        {
            return false;
        }

        foreach (
            var paragraph in
                System.Linq.Enumerable.ToArray(
                    System.Linq.Enumerable.Where(
                        System.Linq.Enumerable.SelectMany(
                            System.Linq.Enumerable.ToArray(
                                System.Linq.Enumerable.OfType<TypeTagNode>(table.GetParentRef().GetChildren())),
                            DelegateCache.RowCellSelector ?? (DelegateCache.RowCellSelector =
                                new System.Func<TypeTagNode, System.Collections.Generic.IEnumerable<Paragraph2>>(
                                    DelegateCache.Instance.Map))),
                        DelegateCache.RowFilter ?? (DelegateCache.RowFilter =
                            new System.Func<Paragraph2, bool>(DelegateCache.Instance.Map)))))
        {
            // All three tests must hold: no overlap, top at or below the table top, and bottom at
            // or above the table bottom.
            if (!paragraph.Bounds().IntersectsWith(table.GetBounds())
                && paragraph.Bounds().Top >= table.GetBounds().Top
                && paragraph.Bounds().Bottom <= table.GetBounds().Bottom)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the segment whose span covers crossPosition and whose position is nearest to
    /// position, strictly within tolerance; it returns null if none qualifies. For example, with
    /// position 100 and tolerance 3, covering segments at 98.5 and 101 give distances 1.5 and 1, so
    /// 101 wins.
    /// </summary>
    private static Segment3 FindNearestSegment(
        System.Collections.Generic.IEnumerable<Segment3> segments, float position, float crossPosition, float tolerance)
    {
        // The best distance starts at the tolerance and shrinks with each closer match; because
        // the comparison is strict, the first of two equally near segments is kept.
        float bestDistance = tolerance;
        Segment3 nearest = null;
        foreach (var segment in segments)
        {
            if (segment.GetStart() <= crossPosition
                && segment.GetEnd() >= crossPosition
                && System.Math.Abs(segment.GetPosition() - position) < bestDistance)
            {
                bestDistance = System.Math.Abs(segment.GetPosition() - position);
                nearest = segment;
            }
        }

        return nearest;
    }

    /// <summary>
    /// Only a solid fill sets color and width; any other fill leaves the property bag unchanged.
    /// </summary>
    private static void ApplyBorder(PropertyBag4 properties, BorderAttributeKeys keys, NodeWriter2 border)
    {
        var fill = border.GetFill() as SolidFill;
        if (fill != null)
        {
            properties.Add(keys.GetColorKey(), fill.GetColor().ToColor());
            properties.Add(keys.GetWidthKey(), (double)border.GetWidth());
        }
    }

    /// <summary>
    /// Chooses one color and width for a cell edge from the parts of a border segment that fall
    /// inside the edge, shortened by inset at both ends. For example, a top of 0 and bottom of 100
    /// with inset 3 sample from 3 to 97.
    /// </summary>
    private static void ApplySegmentBorder(PropertyBag4 properties, BorderAttributeKeys keys, Segment3 segment, float start, float end, float inset)
    {
        start += inset;
        end -= inset;
        var parts = segment.GetPartsBetween(start, end);
        // && binds tighter than ||. The segment's own style is used when there are no parts, or
        // when the segment has neither a start nor an end junction.
        if (!System.Linq.Enumerable.Any(parts) || segment.GetStartJunction() == null && segment.GetEndJunction() == null)
        {
            properties.Add(keys.GetColorKey(), segment.GetColor());
            properties.Add(keys.GetWidthKey(), (double)segment.GetWidth());
            return;
        }

        EdgeStyleResult<bool, System.Drawing.Color, double> style = AverageEdgeStyle(parts, start, end);
        if (style.IsVisible)
        {
            properties.Add(keys.GetColorKey(), style.Color);
            properties.Add(keys.GetWidthKey(), style.Width);
            return;
        }

        // Every part had zero or negative width, so the first part's color and width are written
        // unchanged.
        properties.Add(keys.GetColorKey(), System.Linq.Enumerable.First(parts).GetColor());
        properties.Add(keys.GetWidthKey(), (double)System.Linq.Enumerable.First(parts).GetWidth());
    }

    /// <summary>
    /// Length-weighted average of color channels and width over the parts with positive width. For
    /// example, part A (red 255, width 2) overlaps by 30 and part B (red 0, width 1) overlaps by
    /// 70: red = 7650/100 + 0.5 = 77 after truncation, and width = 130/100 = 1.3.
    /// </summary>
    [return: ElementNames(new[] { "IsVisible", "Color", "Width" })]
    private static EdgeStyleResult<bool, System.Drawing.Color, double> AverageEdgeStyle(
        System.Collections.Generic.IEnumerable<Segment3> segments, float start, float end)
    {
        double widthSum = 0d;
        double redSum = 0d;
        double greenSum = 0d;
        double blueSum = 0d;
        var totalLength = 0d;
        foreach (var segment in segments)
        {
            // Length is the part's overlap with the start–end range.
            float length = System.Math.Min(segment.GetEnd(), end) - System.Math.Max(segment.GetStart(), start);
            // Parts of zero or negative width are skipped, so invisible pieces do not dilute the
            // average.
            if (!(segment.GetWidth() <= 0f))
            {
                totalLength += length;
                widthSum += segment.GetWidth() * length;
                redSum += segment.GetColor().R * length;
                greenSum += segment.GetColor().G * length;
                blueSum += segment.GetColor().B * length;
            }
        }

        if (totalLength > 0d)
        {
            // Adding 0.5 before the int cast rounds the non-negative channel averages to the
            // nearest integer; the three-argument FromArgb gives an opaque color.
            return new EdgeStyleResult<bool, System.Drawing.Color, double>(
                true,
                System.Drawing.Color.FromArgb(
                    (int) (redSum / totalLength + 0.5),
                    (int) (greenSum / totalLength + 0.5),
                    (int) (blueSum / totalLength + 0.5)),
                widthSum / totalLength);
        }

        // No visible length: the result is flagged invisible, with an empty color and zero width.
        return new EdgeStyleResult<bool, System.Drawing.Color, double>(
            false, System.Drawing.Color.Empty, 0d);
    }

    /// <summary>
    /// Derives a cell's width, horizontal paddings, vertical alignment, four edge borders, shading
    /// and fit-text flag. Edges are matched to table rules within 3 units, sampled across the
    /// cell's center, and an edge falls back to a zero-width segment when no rule is found.
    /// </summary>
    private static PropertyBag4 CreateCellProperties(LabelGroup table, System.Drawing.RectangleF contentBounds, ConnectorSegment cell)
    {
        var edgeContext = new CellEdgeContext();
        edgeContext.CellBounds = cell.GetBounds();
        // Direction comes from the last child's layout info; a missing child or missing info
        // counts as left-to-right.
        bool? rightToLeft =
            System.Linq.Enumerable.LastOrDefault(cell.GetChildren())?.GetLayoutInfo()?.IsRightToLeft();
        var isRightToLeft = rightToLeft.GetValueOrDefault();
        // The 5-unit allowance sits on the trailing side: right for left-to-right, left for
        // right-to-left.
        float leftInset = isRightToLeft ? 5f : 0f;
        float rightInset = isRightToLeft ? 0f : 5f;
        var properties = new PropertyBag4();
        var center = new System.Drawing.PointF(
            edgeContext.CellBounds.Left + edgeContext.CellBounds.Width / 2f, edgeContext.CellBounds.Top + edgeContext.CellBounds.Height / 2f);
        var leftEdge = FindNearestSegment(table.GetVerticalSegments(), edgeContext.CellBounds.Left, center.Y, 3f) ?? Segment3.Create(
            edgeContext.CellBounds.Left, edgeContext.CellBounds.Top, edgeContext.CellBounds.Bottom, 0f, AxisKind3.Vertical);
        var rightEdge = FindNearestSegment(table.GetVerticalSegments(), edgeContext.CellBounds.Right, center.Y, 3f) ?? Segment3.Create(
            edgeContext.CellBounds.Right, edgeContext.CellBounds.Top, edgeContext.CellBounds.Bottom, 0f, AxisKind3.Vertical);
        var topEdge = FindNearestSegment(table.GetHorizontalSegments(), edgeContext.CellBounds.Top, center.X, 3f) ?? Segment3.Create(
            edgeContext.CellBounds.Top, edgeContext.CellBounds.Left, edgeContext.CellBounds.Right, 0f, AxisKind3.Horizontal);
        var bottomEdge = FindNearestSegment(table.GetHorizontalSegments(), edgeContext.CellBounds.Bottom, center.X, 3f) ?? Segment3.Create(
            edgeContext.CellBounds.Bottom, edgeContext.CellBounds.Left, edgeContext.CellBounds.Right, 0f, AxisKind3.Horizontal);
        if (leftEdge != null && rightEdge != null)
        {
            // Width is the distance between the matched vertical edges, for example 150 − 50 =
            // 100.
            properties.Add(PropertyKey.Width, rightEdge.GetPosition() - leftEdge.GetPosition());
            // Left padding is the gap from the left edge to the content, minus the inset, clamped
            // at zero. For example, content at 58, edge at 50 and left-to-right inset 0 give 8.
            // Empty content gives 0.
            var leftPadding = contentBounds.IsEmpty
                        ? 0f
                        : contentBounds.Left - leftEdge.GetPosition() - leftInset;
            properties.Add(PropertyKey.LeftPadding, leftPadding < 0f ? 0f : leftPadding);
            var rightPadding = contentBounds.IsEmpty
                        ? 0f
                        : rightEdge.GetPosition()
                        - contentBounds.Right
                        - rightInset;
            properties.Add(PropertyKey.RightPadding, rightPadding < 0f ? 0f : rightPadding);
            // Side borders are sampled over the cell's vertical extent, 3 units in from each end.
            ApplySegmentBorder(properties, BorderAttributeKeys.Left, leftEdge, edgeContext.CellBounds.Top, edgeContext.CellBounds.Bottom, 3f);
            ApplySegmentBorder(properties, BorderAttributeKeys.Right, rightEdge, edgeContext.CellBounds.Top, edgeContext.CellBounds.Bottom, 3f);
        }

        if (topEdge != null && bottomEdge != null)
        {
            var topSpace = contentBounds.IsEmpty
                        ? 0f
                        : contentBounds.Top - topEdge.GetPosition();
            var bottomSpace = contentBounds.IsEmpty
                                ? 0f
                                : bottomEdge.GetPosition()
                                - contentBounds.Bottom;
            // Center is tested first, so near-equal gaps win even when both are small. Empty
            // content gives 0 and 0, which means Center. If no branch matches, no alignment is
            // stored.
            if (FloatComparer.AreClose(topSpace, bottomSpace, 1.0))
            {
                properties.Add(PropertyKey.VerticalAlignment, ZenbeMex.Tables.CellVerticalAlignment.Center);
            }
            else if (topSpace < 3f)
            {
                properties.Add(PropertyKey.VerticalAlignment, ZenbeMex.Tables.CellVerticalAlignment.Top);
            }
            else if (bottomSpace < 3f)
            {
                properties.Add(PropertyKey.VerticalAlignment, ZenbeMex.Tables.CellVerticalAlignment.Bottom);
            }

            ApplySegmentBorder(properties, BorderAttributeKeys.Top, topEdge, edgeContext.CellBounds.Left, edgeContext.CellBounds.Right, 3f);
            ApplySegmentBorder(properties, BorderAttributeKeys.Bottom, bottomEdge, edgeContext.CellBounds.Left, edgeContext.CellBounds.Right, 3f);
        }

        // Shading is always written, whatever edges were found.
        properties.Add(PropertyKey.Shading, cell.GetShading().ToColor());
        // FitText needs at least one child, and every child must pass the FitsInCell check.
        properties.Add(PropertyKey.FitText, cell.GetChildren().Count > 0
                        && System.Linq.Enumerable.All(
                            cell.GetChildren(), new System.Func<LayoutContext8, bool>(edgeContext.FitsInCell)));
        return properties;
    }

    /// <summary>
    /// Returns true when there is no group, the group does not hold exactly one element, or that
    /// element is not a paragraph. Otherwise the widest text measure must leave a gap of 3
    /// (right-to-left) or 1.5 (left-to-right). For example, width 100 and text 98 give a gap of 2:
    /// true for left-to-right, false for right-to-left.
    /// </summary>
    private static bool FitsWidth(System.Drawing.RectangleF bounds, ParagraphBoundsGroup group)
    {
        Paragraph2 paragraph;
        if (group == null || group.GetElements().Count != 1 || (paragraph = group.GetElements()[0] as Paragraph2) == null)
        {
            return true;
        }

        System.Drawing.RectangleF paragraphBounds = paragraph.Bounds();
        float textWidth = System.Math.Max(paragraphBounds.Width, GetRunsWidth(paragraph));
        float minimumGap = group.IsRightToLeft() ? 3f : 1.5f;
        return bounds.Width - textWidth >= minimumGap;
    }

    /// <summary>
    /// Adds up run widths across all run sequences; spacing between runs is not counted.
    /// </summary>
    private static float GetRunsWidth(Paragraph2 paragraph)
    {
        float width = 0f;
        for (int i = 0; i < paragraph.GetRunSequences().Count; i++)
        {
            RunSequence sequence = paragraph.GetRunSequences()[i];
            int j = 0;
            while (j < sequence.GetRuns().GetCount())
            {
                width += sequence.GetRuns()[j].Bounds().Width;
                j++;
            }
        }

        return width;
    }

    /// <summary>
    /// Builds one cell writer. It detects vertical merges against the row's top and bottom, lays
    /// out content unless the cell continues from an earlier row, then zeroes any top padding and
    /// adds diagonal borders.
    /// </summary>
    private CompositeNodeWriter CreateCell(LabelGroup table, ConnectorSegment cell, float rowTop, float rowBottom)
    {
        System.Drawing.RectangleF contentBounds = cell.GetContentBounds();
        PropertyBag4 properties = CreateCellProperties(table, contentBounds, cell);
        bool mergedWithPrevious = false;
        // A cell reaching more than 3 units above or below the row spans several rows. For
        // example, with a row top of 100 and a cell top of 80, 97 > 80, so the cell is merged.
        if (rowTop - 3f > cell.GetBounds().Top
            || rowBottom + 3f < cell.GetBounds().Bottom)
        {
            float top = rowTop;
            // A cell whose top is within 3 of the row top starts the merge here; otherwise it
            // continues a merge from above.
            if (System.Math.Abs(top - cell.GetBounds().Top) < 3f)
            {
                properties.Add(PropertyKey.VerticalMerge, ZenbeMex.Tables.CellMerge.First);
            }
            else
            {
                properties.Add(PropertyKey.VerticalMerge, ZenbeMex.Tables.CellMerge.Previous);
                mergedWithPrevious = true;
            }
        }

        CompositeNodeWriter writer = new CompositeNodeWriter(properties);
        if (!mergedWithPrevious)
        {
            // Content layout may change the bag itself; LayoutCellContent can turn Center
            // alignment into Top.
            var content = LayoutCellContent(cell, contentBounds, properties, table.GetStyle());
            if (content != null)
            {
                foreach (var element in content)
                {
                    writer.MergeInto(element);
                }
            }
        }

        // If any earlier step stored a top padding, it is forced to zero.
        if (properties.Contains(PropertyKey.TopPadding))
        {
            properties[PropertyKey.TopPadding] = 0f;
        }

        // Diagonals are written only through ApplyBorder, so each needs a solid fill to appear.
        if (cell.HasDiagonalDownBorder())
        {
            ApplyBorder(properties, BorderAttributeKeys.DiagonalDown, cell.GetDiagonalDownBorder());
        }

        if (cell.HasDiagonalUpBorder())
        {
            ApplyBorder(properties, BorderAttributeKeys.DiagonalUp, cell.GetDiagonalUpBorder());
        }

        return writer;
    }

    /// <summary>
    /// Lays out a cell's children in sorted order. Width is narrowed by the cell's paddings, and a
    /// child that continues the previous child's line is merged into the last container instead of
    /// starting a new block. An empty cell returns an empty list, not null.
    /// </summary>
    private System.Collections.Generic.IEnumerable<LayoutElement3> LayoutCellContent(
        ConnectorSegment cell, System.Drawing.RectangleF contentBounds, PropertyBag4 cellProperties, ContentSource2 style)
    {
        var cellContext = new CellLayoutContext();
        cellContext.Owner = this;
        cellContext.Cell = cell;
        // Sorted by the cached primary key selector, then by the cached secondary one.
        var children = System.Linq.Enumerable.ToList(System.Linq.Enumerable.ThenBy(
            System.Linq.Enumerable.OrderBy(cellContext.Cell.GetChildren(),
                DelegateCache.OrderByTop ?? (DelegateCache.OrderByTop = new System.Func<LayoutContext8, float>(DelegateCache.Instance.Map))),
            DelegateCache.ThenByLeft ?? (DelegateCache.ThenByLeft = new System.Func<LayoutContext8, float>(DelegateCache.Instance.MapSecondary))));
        var elements = new System.Collections.Generic.List<LayoutElement3>();
        if (children.Count == 0)
        {
            return elements;
        }

        // Every child takes the table's style before it is laid out.
        foreach (LayoutContext8 child in children)
        {
            child.SetStyle(style);
        }

        var childProperties = new PropertyBag4();
        childProperties.Add(PropertyKey.LeftOffset, contentBounds.Left);
        if (cellProperties.Contains(PropertyKey.Width))
        {
            float leftPadding = cellProperties.Contains(PropertyKey.LeftPadding) ? (float) cellProperties[PropertyKey.LeftPadding] : 0f;
            // The right padding gets an extra 5 units. For example, width 100, left padding 8 and
            // right padding 4 give 100 − 8 − 9 = 83.
            float rightPadding = cellProperties.Contains(PropertyKey.RightPadding) ? (float) cellProperties[PropertyKey.RightPadding] + 5f : 0f;
            float width = (float) cellProperties[PropertyKey.Width] - leftPadding - rightPadding;
            childProperties.Add(PropertyKey.Width, System.Math.Max(0f, width));
        }

        // Center alignment is replaced by Top in the caller's bag when any child reports a shape
        // overlap.
        if (cellProperties.Contains(PropertyKey.VerticalAlignment)
            && (ZenbeMex.Tables.CellVerticalAlignment) cellProperties[PropertyKey.VerticalAlignment] == ZenbeMex.Tables.CellVerticalAlignment.Center
            && System.Linq.Enumerable.Any(children, new System.Func<LayoutContext8, bool>(cellContext.HasShapeOverlap)))
        {
            cellProperties[PropertyKey.VerticalAlignment] = ZenbeMex.Tables.CellVerticalAlignment.Top;
        }

        // Space before the first child is kept only when alignment is Top or absent; any other
        // alignment starts flush, and a negative gap is clamped to 0 on the next line.
        float spaceBefore = cellProperties.Contains(PropertyKey.VerticalAlignment) &&
                (ZenbeMex.Tables.CellVerticalAlignment) cellProperties[PropertyKey.VerticalAlignment] != ZenbeMex.Tables.CellVerticalAlignment.Top ? 0f : children[0].GetBounds().Top - cellContext.Cell.GetBounds().Top;
        elements.AddRange(GetOwner().Layout(children[0], System.Math.Max(spaceBefore, 0f), 0f, childProperties, default(System.Drawing.RectangleF)));
        for (int index = 1; index < children.Count; index++)
        {
            // Each later child's space before is measured from the previous child's bottom.
            float spacing = HeaderFooterSource.GetSpaceBefore(children[index - 1].GetBounds().Bottom, children[index]);
            LayoutElement3[] laidOut = System.Linq.Enumerable.ToArray(GetOwner().Layout(children[index], spacing, 0f, childProperties, default(System.Drawing.RectangleF)));
            // A same-line child's parts are appended to the last container already emitted; if
            // there is no container, nothing is added.
            if (AreOnSameLine(children[index - 1], children[index]))
            {
                LayoutPart2[] parts = System.Linq.Enumerable.ToArray(
                    System.Linq.Enumerable.SelectMany(
                        System.Linq.Enumerable.OfType<ContainerNode2>(laidOut),
                        DelegateCache.ChildPartSelector ?? (DelegateCache.ChildPartSelector =
                            new System.Func<ContainerNode2, System.Collections.Generic.IEnumerable<LayoutPart2>>(
                                DelegateCache.Instance.Map))));
                var lastContainer = System.Linq.Enumerable.LastOrDefault(
                    System.Linq.Enumerable.OfType<ContainerNode2>(elements));
                lastContainer?.AddChildren(parts);
            }
            else
            {
                elements.AddRange(laidOut);
            }
        }

        return elements;
    }

    /// <summary>
    /// Two children share a line when their Y values agree within 0.1 and the first one's right
    /// edge is within 7 of the second one's left edge. For example, Y 200 and 200.05 with right 150
    /// and left 155 share a line.
    /// </summary>
    private bool AreOnSameLine(LayoutContext8 previous, LayoutContext8 next)
    {
        if (!FloatComparer.AreClose(previous.GetBounds().Y, next.GetBounds().Y, 0.10000000149011612))
        {
            return false;
        }

        return FloatComparer.AreClose(previous.GetBounds().Right, next.GetBounds().Left, 7.0);
    }

    /// <summary>
    /// Returns null when the indent is under 2 and the table has no settings. Otherwise it lays out
    /// a one-space text node with the table's settings, using the indent minus 1 (not below 0) as
    /// space before; an indent of 10 gives 9.
    /// </summary>
    private ContainerNode2 CreateIndentNode(LabelGroup table)
    {
        if (GetIndent() < 2f && table.GetSettings() == null)
        {
            return null;
        }

        TypeTagNode textNode = fontMeasurer.CreateTextNode(' '.ToString(), 1f);
        textNode.SetSettings(table.GetSettings());
        float indent = System.Math.Max(GetIndent() - 1f, 0f);
        // The first laid-out element is returned; it becomes null if that element is not a
        // ContainerNode2.
        return System.Linq.Enumerable.First(GetOwner().Layout(
                textNode, indent, 0f, new PropertyBag4(), default(System.Drawing.RectangleF))) as ContainerNode2;
    }

    /// <summary>
    /// True when any paragraph in the context's layout info has a block shape accepted by the
    /// overlap matcher for the given bounds. A null context, missing layout info or no elements
    /// gives false.
    /// </summary>
    private bool HasShapeInside(System.Drawing.RectangleF bounds, LayoutContext8 context)
    {
        // Holds the bounds for the shape matcher; the matcher delegate is created once per call
        // and reused across paragraphs.
        var overlapContext = new OverlapContext();
        overlapContext.Bounds = bounds;
        if (context == null || context.GetLayoutInfo() == null || context.GetLayoutInfo().GetElements().Count == 0)
        {
            return false;
        }

        foreach (var element in context.GetLayoutInfo().GetElements())
        {
            Paragraph2 paragraph = element as Paragraph2;
            if (paragraph != null && paragraph.GetBlockShapes().Count > 0
                && System.Linq.Enumerable.Any(
                    paragraph.GetBlockShapes(),
                    overlapContext.ShapeMatcher ?? (overlapContext.ShapeMatcher =
                        new System.Func<FloatingImage, bool>(overlapContext.ContainsShape))))
            {
                return true;
            }
        }

        return false;
    }

    [System.Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Each delegate field is assigned on first use and then reused by every later call.
        /// </summary>
        public static System.Func<FloatInterval, CellLayout> CellToPartMap;
        public static System.Func<TypeTagNode, System.Collections.Generic.IEnumerable<Paragraph2>> RowCellSelector;
        public static System.Func<Paragraph2, bool> RowFilter;
        public static System.Func<LayoutContext8, float> OrderByTop;
        public static System.Func<LayoutContext8, float> ThenByLeft;
        public static System.Func<ContainerNode2, System.Collections.Generic.IEnumerable<LayoutPart2>> ChildPartSelector;
        public static readonly DelegateCache Instance = new DelegateCache();
    }

    private sealed class TableContext
    {
        /// <summary>
        /// One instance per EnumerateBlocks call, shared by all of that table's RowContext objects.
        /// </summary>
        public TableRowLayout2 Owner;
        public LabelGroup Table;
    }

    private sealed partial class CellLayoutContext
    {
        /// <summary>
        /// Carries the owner and cell so per-child delegates such as HasShapeOverlap can reach
        /// them.
        /// </summary>
        public TableRowLayout2 Owner;
        public ConnectorSegment Cell;
    }

    private sealed partial class OverlapContext
    {
        public System.Drawing.RectangleF Bounds;
        public System.Func<FloatingImage, bool> ShapeMatcher;
    }

    private sealed partial class CellEdgeContext
    {
        /// <summary>
        /// Holds the cell's bounds for the FitsInCell check during the fit-text test.
        /// </summary>
        public System.Drawing.RectangleF CellBounds;
    }

    private sealed partial class RowContext
    {
        /// <summary>
        /// Pairs one source row with the shared table context for its BuildCell delegate.
        /// </summary>
        public FloatInterval SourceCell;
        public TableContext Context;
    }
}
