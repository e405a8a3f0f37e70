/// <summary>
/// Draws comment markup onto a rendered page: the grey balloon column, rounded balloons, dotted
/// connector lines with arrowheads, brackets around commented text and translucent highlights.
/// Apply must run before Refresh for an element: it draws the balloon area, arranges the balloons
/// and records highlight slots and each range's start and end rectangles. ApplyMetrics draws the
/// recorded highlights belonging to one paragraph box. Refresh scales the page to make room, draws
/// balloons and connectors from the recorded rectangles, then clears both collections. Colours come
/// from the balloon options, or from a per-author table when the border colour is Auto.
/// </summary>
internal sealed class CommentMarkerRenderer : ILayoutApplier {
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly DocumentRenderer2 renderer;
    /// <summary>
    /// Created once per renderer and never cleared, so an author keeps the same colour on every
    /// element this instance draws.
    /// </summary>
    private readonly SymbolTable authorColors;
    /// <summary>
    /// Filled by CollectCommentRanges, read by ApplyMetrics and emptied at the end of Refresh.
    /// </summary>
    private readonly System.Collections.Generic.IList<LayoutSlot> highlightedSlots = new System.Collections.Generic.List<LayoutSlot>();
    /// <summary>
    /// Keyed by range.GetTable(). Index 0 holds the start rectangle and index 1 holds the end
    /// rectangle.
    /// </summary>
    private readonly System.Collections.Generic.IDictionary<CommentFieldInfo, System.Drawing.RectangleF[]> commentBounds = new System.Collections.Generic.Dictionary<CommentFieldInfo, System.Drawing.RectangleF[]>();
    internal CommentMarkerRenderer(DocumentRenderer2 renderer) {
        this.renderer = renderer;
        authorColors = new SymbolTable();
    }
    private static readonly ColorValue2 BalloonAreaColor = new ColorValue2(242, 242, 242);
    void ILayoutApplier.Apply(BalloonLayoutElement element, FontProvider2 context) {
        // When comments are shown as annotations, nothing is drawn and nothing is recorded.
        if (element.Document.GetLayoutOptions().GetCommentDisplayMode() == ZenbeMex.Layout.CommentDisplayMode.ShowInAnnotations) {
            return;
        }
        // The grey area is drawn before the emptiness check, so it appears even on elements with
        // no balloons.
        this.DrawBalloonArea(element);
        if (!element.HasBalloonsToShow(false) && !element.HasBalloonItems()) {
            return;
        }
        element.ArrangeBalloons();
        CollectCommentRanges(element, context);
    }
    void ILayoutApplier.ApplyMetrics(ParagraphBox box, CellItem item) {
        foreach (LayoutSlot slot in highlightedSlots) {
            // Reference comparisons: a slot is drawn only when its paragraph box is this box and
            // its comment's font info is this exact item.
            if ((object)slot.GetContentBox().GetParagraphBox() == (object)box && (object)slot.GetContentBox().GetComment().GetFontInfo() == (object)item) {
                this.DrawHighlight(slot);
            }
        }
    }
    void ILayoutApplier.Refresh(BalloonLayoutElement element, FontProvider2 context) {
        if (element.Document.GetLayoutOptions().GetCommentDisplayMode() == ZenbeMex.Layout.CommentDisplayMode.ShowInAnnotations) {
            return;
        }
        // Scaling happens before the emptiness check, so the page is shrunk even when no balloon
        // is shown.
        ScalePage(element);
        if (!element.HasBalloonsToShow(false) && !element.HasBalloonItems()) {
            return;
        }
        foreach (CommentRangeLayout range in element.GetVisibleSpans()) {
            // Only the range's owning layout node draws the balloon body and lays out its content.
            // Connectors are drawn for every visible range.
            if ((object)range.GetOwner() == (object)element.GetLayoutNode()) {
                this.DrawBalloon(range, context);
                range.Layout((DocumentVisitor4)renderer);
            }
            this.DrawConnectors(range, element, context);
        }
        // Clearing here makes the next element's Apply start from empty collections.
        highlightedSlots.Clear();
        commentBounds.Clear();
    }
    private void CollectCommentRanges(BalloonLayoutElement element, FontProvider2 context) {
        foreach (CommentRangeLayout range in element.GetVisibleSpans()) {
            System.Drawing.RectangleF[] bounds;
            System.Collections.Generic.IList<LayoutSlot> slots;
            System.Drawing.RectangleF startBounds, endBounds;
            slots = range.GetCommentBounds(element, false, out startBounds, out endBounds);
            // Ranges that report IsFirstRow get no highlight. For the others, every slot gets the
            // fill colour, stored through SetAlignment, and is queued for ApplyMetrics.
            if (!range.IsFirstRow()) {
                ColorValue2 fillColor;
                this.GetCommentColors(range, context, out fillColor);
                foreach (LayoutSlot slot in slots) {
                    slot.SetAlignment(fillColor);
                    highlightedSlots.Add(slot);
                }
            }
            bounds = new System.Drawing.RectangleF[2];
            bounds[0] = startBounds;
            bounds[1] = endBounds;
            // A later range with the same table key overwrites the earlier rectangles.
            commentBounds[range.GetTable()] = bounds;
        }
    }
    private void DrawBalloonArea(BalloonLayoutElement element) {
        DrawingShape shape = new DrawingShape(new NodeWriter2(BalloonAreaColor));
        shape.SetFill((FillSource2)new SolidFill(BalloonAreaColor));
        PathFigure figure = new PathFigure();
        shape.GetPathData().GetFigures().Add(figure);
        figure.SetClosed(true);
        figure.AddRectangle(element.GetBalloonBounds());
        this.AddDrawable(shape);
    }
    private void DrawHighlight(LayoutSlot slot) {
        // The highlight takes the fill colour that CollectCommentRanges stored on the slot.
        DrawingShape shape = new DrawingShape(new NodeWriter2(slot.GetAlignment(), 0.2f));
        shape.SetFill((FillSource2)new SolidFill(slot.GetAlignment()));
        PathFigure figure = new PathFigure();
        shape.GetPathData().GetFigures().Add(figure);
        figure.SetClosed(true);
        figure.AddRectangle(slot.GetBounds());
        this.AddDrawable(shape);
    }
    private ColorValue2 GetCommentColor(CommentRangeLayout range, FontProvider2 context) {
        ColorValue2 fillColor;
        return this.GetCommentColors(range, context, out fillColor);
    }
    /// <summary>
    /// The fill is Empty for first-row ranges and the options' fill colour otherwise, and the
    /// border is the options' border colour. When that border is Auto, the border comes from the
    /// author table (the author may be null) and the fill becomes its lightened form, replacing
    /// Empty even for first-row ranges.
    /// </summary>
    private ColorValue2 GetCommentColors(CommentRangeLayout range, FontProvider2 context, out ColorValue2 fillColor) {
        BalloonState state = context.GetOptions().GetBalloonState();
        fillColor = range.IsFirstRow() ? ColorValue2.Empty : state.GetFillColor();
        ColorValue2 borderColor = state.GetBorderColor();
        if (borderColor == ColorValue2.Auto) {
            string author = range.GetComment()?.Author;
            borderColor = this.GetAuthorColors().GetOrAdd(author);
            fillColor = ColorConverter3.Lighten(borderColor);
        }
        return borderColor;
    }
    private void DrawBalloon(CommentRangeLayout range, FontProvider2 context) {
        ColorValue2 fillColor;
        ColorValue2 borderColor = this.GetCommentColors(range, context, out fillColor);
        System.Drawing.RectangleF bounds = range.GetBounds();
        DrawingShape shape = new DrawingShape(new NodeWriter2(borderColor, 0.5f));
        shape.SetFill((FillSource2)new SolidFill(fillColor));
        PathFigure figure = new PathFigure();
        shape.GetPathData().GetFigures().Add(figure);
        figure.SetClosed(true);
        // Four 6×6 quarter-arcs, starting at 180, 270, 0 and 90 degrees, are placed at the
        // corners, and the closed figure joins them with straight edges. For bounds (10, 20, 100,
        // 50), the arc boxes sit at (10, 20), (104, 20), (104, 64) and (10, 64).
        AddCorner(figure, bounds.Location, 6f, 180f, 90f);
        AddCorner(figure, new System.Drawing.PointF(bounds.Right - 6f, bounds.Top), 6f, 270f, 90f);
        AddCorner(figure, new System.Drawing.PointF(bounds.Right - 6f, bounds.Bottom - 6f), 6f, 0f, 90f);
        AddCorner(figure, new System.Drawing.PointF(bounds.Left, bounds.Bottom - 6f), 6f, 90f, 90f);
        this.AddDrawable(shape);
    }
    private static void AddCorner(PathFigure figure, System.Drawing.PointF location, float size, float startAngle, float sweepAngle) {
        ArcGeometry arc = new ArcGeometry();
        arc.SetSize(new System.Drawing.SizeF(size, size));
        arc.SetStartAngle((double)startAngle);
        arc.SetSweepAngle((double)sweepAngle);
        arc.SetLocation(location);
        figure.AddArc(arc);
    }
    private void DrawConnectors(CommentRangeLayout range, BalloonLayoutElement element, FontProvider2 context) {
        ColorValue2 color = this.GetCommentColor(range, context);
        // This indexer throws if Apply did not record rectangles for this range's table, which is
        // why Refresh depends on a prior Apply.
        System.Drawing.RectangleF startBounds = commentBounds[range.GetTable()][0];
        System.Drawing.RectangleF endBounds = commentBounds[range.GetTable()][1];
        bool rightToLeft = element.IsRightToLeft();
        // First-row ranges get an arrow and a line from the end rectangle, with IsLastRow choosing
        // the direct form. Other ranges get a start bracket when they end a row, and an end
        // bracket plus an indirect connector when they start one.
        if (range.IsFirstRow()) {
            DrawingShape arrow = CreateArrow(color, endBounds, range.GetBounds(), range.IsLastRow(), rightToLeft);
            DrawingShape line = CreateConnectorLine(color, endBounds, range.GetBounds(), range.IsLastRow(), rightToLeft);
            this.AddDrawable(arrow);
            this.AddDrawable(line);
            return;
        }
        if (range.IsEndOfRow(element)) {
            DrawingShape startBracket = CreateStartBracket(color, startBounds);
            this.AddDrawable(startBracket);
        }
        if (range.IsStartOfRow(element)) {
            DrawingShape endBracket = CreateEndBracket(color, endBounds);
            this.AddDrawable(endBracket);
            DrawingShape connector = CreateConnectorLine(color, endBounds, range.GetBounds(), false, rightToLeft);
            this.AddDrawable(connector);
        }
    }
    private static DrawingShape CreateConnectorLine(ColorValue2 color, System.Drawing.RectangleF anchor, System.Drawing.RectangleF balloon, bool direct, bool rightToLeft) {
        float edge, elbow;
        GetBalloonEdge(balloon, rightToLeft, out edge, out elbow);
        NodeWriter2 pen = new NodeWriter2(color, 0.25f);
        pen.SetDashStyle(System.Drawing.Drawing2D.DashStyle.Dot);
        DrawingShape shape = new DrawingShape(pen);
        PathFigure figure = new PathFigure();
        shape.GetPathData().GetFigures().Add(figure);
        // The direct form goes from the elbow at the anchor's top to the balloon edge 3 units
        // below its top. The indirect form first runs horizontally from the anchor's bottom-right
        // corner to the elbow.
        if (direct) {
            figure.AddLines(new System.Drawing.PointF[]{new System.Drawing.PointF(elbow, anchor.Top), new System.Drawing.PointF(edge, balloon.Y + 3f)}, false);
        } else {
            figure.AddLines(new System.Drawing.PointF[]{new System.Drawing.PointF(anchor.Right, anchor.Bottom), new System.Drawing.PointF(elbow, anchor.Bottom), new System.Drawing.PointF(edge, balloon.Y + 3f)}, false);
        }
        return shape;
    }
    private static DrawingShape CreateArrow(ColorValue2 color, System.Drawing.RectangleF anchor, System.Drawing.RectangleF balloon, bool direct, bool rightToLeft) {
        DrawingShape shape = new DrawingShape(new NodeWriter2(color, 0.1f));
        shape.SetFill((FillSource2)new SolidFill(color));
        PathFigure figure = new PathFigure();
        shape.GetPathData().GetFigures().Add(figure);
        // Direct: a filled triangle whose tip lies 2.6 units beyond the elbow, with a 2.6-unit
        // base on the elbow at the anchor's top. Indirect: a triangle with its tip at the anchor's
        // bottom-right corner and its base 2.6 units above.
        if (direct) {
            float edge, elbow;
            GetBalloonEdge(balloon, rightToLeft, out edge, out elbow);
            figure.AddLines(new System.Drawing.PointF[]{new System.Drawing.PointF(elbow - 2.6f, anchor.Top), new System.Drawing.PointF(elbow, anchor.Top - 1.3f), new System.Drawing.PointF(elbow, anchor.Top + 1.3f)}, false);
        } else {
            figure.AddLines(new System.Drawing.PointF[]{new System.Drawing.PointF(anchor.Right, anchor.Bottom), new System.Drawing.PointF(anchor.Right - 1.3f, anchor.Bottom - 2.6f), new System.Drawing.PointF(anchor.Right + 1.3f, anchor.Bottom - 2.6f)}, false);
        }
        return shape;
    }
    /// <summary>
    /// Left-to-right, a balloon at X = 500 gives edge 500 and elbow 470. Right-to-left, X = 0 with
    /// width 150 gives edge 150 and elbow 180.
    /// </summary>
    private static void GetBalloonEdge(System.Drawing.RectangleF bounds, bool rightToLeft, out float edge, out float elbow) {
        edge = rightToLeft ? bounds.X + bounds.Width : bounds.X;
        elbow = rightToLeft ? edge + 30f : edge - 30f;
    }
    private static DrawingShape CreateStartBracket(ColorValue2 color, System.Drawing.RectangleF bounds) {
        // The bracket ends turn in by 3% of the rectangle height, for example 0.6 for a height of
        // 20.
        float indent = bounds.Height * 0.03f;
        return CreatePolyline(color, 0.2f, new System.Drawing.PointF[]{new System.Drawing.PointF(bounds.Left + indent, bounds.Top), new System.Drawing.PointF(bounds.Left, bounds.Top + indent), new System.Drawing.PointF(bounds.Left, bounds.Bottom - indent), new System.Drawing.PointF(bounds.Left + indent, bounds.Bottom)});
    }
    private static DrawingShape CreateEndBracket(ColorValue2 color, System.Drawing.RectangleF bounds) {
        float indent = bounds.Height * 0.03f;
        return CreatePolyline(color, 0.2f, new System.Drawing.PointF[]{new System.Drawing.PointF(bounds.Right - indent, bounds.Top), new System.Drawing.PointF(bounds.Right, bounds.Top + indent), new System.Drawing.PointF(bounds.Right, bounds.Bottom - indent), new System.Drawing.PointF(bounds.Right - indent, bounds.Bottom)});
    }
    private static DrawingShape CreatePolyline(ColorValue2 color, float width, System.Drawing.PointF[] points) {
        DrawingShape shape = new DrawingShape(new NodeWriter2(color, width));
        PathFigure figure = new PathFigure();
        shape.GetPathData().GetFigures().Add(figure);
        figure.AddLines(points, false);
        return shape;
    }
    private static void ScalePage(BalloonLayoutElement element) {
        // For width 600 and balloon offset 200, scale is 0.75. A height of 800 becomes 600, so
        // offsetY is 100. Right-to-left, offsetX is 600 − 450 = 150, which pushes the page to the
        // far side.
        float scale = element.GetWidth() / (element.GetWidth() + element.GetBalloonOffset());
        float scaledHeight = element.GetHeight() * scale;
        float offsetY = (element.GetHeight() - scaledHeight) / 2f;
        float offsetX = 0f;
        if (element.IsRightToLeft()) {
            offsetX = element.GetWidth() - element.GetWidth() * scale;
        }
        if (element.GetTransform() == (TransformMatrix)null) {
            element.SetTransform(new TransformMatrix());
        }
        // Scale and then Translate, both appended, so the offsets are applied after scaling and
        // are not themselves scaled.
        element.GetTransform().Scale(scale, scale, System.Drawing.Drawing2D.MatrixOrder.Append);
        element.GetTransform().Translate(offsetX, offsetY, System.Drawing.Drawing2D.MatrixOrder.Append);
    }
    private void AddDrawable(Drawable drawable) {
        // Each shape is wrapped in its own group from the listener before it is drawn to the
        // output.
        DrawingBuilder group = renderer.GetListener().CreateGroup();
        group.AddChild(drawable);
        renderer.GetOutput().Draw((Drawable)group);
    }
    private SymbolTable GetAuthorColors() {
        return authorColors;
    }
}
