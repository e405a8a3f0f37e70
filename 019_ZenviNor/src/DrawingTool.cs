/*
 * Turns drawing commands into shape objects spread over a list of pages. Each page is a ShapeStyle
 * kept in Keys and made current as Value; lines, arcs, circles and curves are styled and added to
 * its child list, while text and markers go to its stops. AnchorPt is the shared current point:
 * most commands resolve relative input against it and then move it to the end of what they drew.
 * While InPath is set, shapes wait in PendingItems; Stroke groups them into PathElements, Save
 * wraps those in one CompositeNode, and DrawCurrentPath styles that group and adds it to the page.
 * Clip and dash changes drop an empty current page and start a fresh one.
 */
using System;
using System.Collections.Generic;

internal class DrawingTool : ImageEditorBase<ShapeStyle, PayloadHolderBase>
{
    /// <summary>
    /// Node returned by GetPathData, built from the document state and this tool.
    /// </summary>
    internal ForwardingNode Renderer;

    /// <summary>
    /// Finished path pieces: Stroke appends circles and closed chains here, and Save collapses them
    /// into the single CompositeNode that DrawCurrentPath expects at index 0.
    /// </summary>
    protected internal IList<CloneableBase> PathElements;

    public DrawingTool(IDocumentState state)
        : base(state)
    {
        // The list exists before Renderer and TextEngine are given a reference to this tool.
        InitializeElements();
        Renderer = new ForwardingNode(state, this);
        TextEngine = new TextLayoutEngine2(this);
    }

    private void InitializeElements()
    {
        PathElements = new List<CloneableBase>();
    }

    public override void BeginBlock(bool createSymbol)
    {
        base.BeginBlock(createSymbol);
        // With no current page nothing is replaced; otherwise an unused current page is dropped
        // from Keys and a new one is started, so the block's content begins on its own page.
        if (Value != null)
        {
            RemoveEmptyPage();
            AddPage();
        }
    }

    public override ITextRenderer GetPathData()
    {
        return Renderer;
    }

    public override void AddPolygon(bool closed, float[] points)
    {
        // The points are added again as an open polyline after the base call; closed only reaches
        // the base.
        base.AddPolygon(closed, points);
        AddPolyline(points);
    }

    public override void AddPolyline(float[] points)
    {
        base.AddPolyline(points);
        // Null or empty input returns after the base call and leaves AnchorPt unchanged.
        if (points == null || points.Length == 0)
        {
            return;
        }

        points = EvenLength(points);
        float[] coordinates;
        // The first segment of a path starts at its own first point; every other call prefixes the
        // current anchor so consecutive polylines join. Example, relative, anchor (10,10), points
        // [1,2,3,4]: the first segment gives [11,12,14,16], any other gives [10,10,11,12,14,16],
        // and the anchor ends at (14,16) either way.
        if (InPath
            && IsFirstSegment)
        {
            coordinates = new float[points.Length];
            if (IsRelative)
            {
                // Each relative pair is an offset from the previous point, not from the start,
                // because the anchor moves after every pair.
                for (int i = 0; i < points.Length; i += 2)
                {
                    coordinates[i] = AnchorPt.GetX() + points[i];
                    coordinates[i + 1] = AnchorPt.GetY() + points[i + 1];
                    AnchorPt.SetX(coordinates[i]);
                    AnchorPt.SetY(coordinates[i + 1]);
                }
            }
            else
            {
                Array.Copy(points, 0, coordinates, 0, points.Length);
                // In absolute mode the anchor jumps straight to the last pair.
                AnchorPt.SetX(points[points.Length - 2]);
                AnchorPt.SetY(points[points.Length - 1]);
            }

            IsFirstSegment = false;
        }
        else
        {
            coordinates = new float[points.Length + 2];
            coordinates[0] = AnchorPt.GetX();
            coordinates[1] = AnchorPt.GetY();
            if (IsRelative)
            {
                for (int i = 0; i < points.Length; i += 2)
                {
                    coordinates[i + 2] = AnchorPt.GetX() + points[i];
                    coordinates[i + 2 + 1] = AnchorPt.GetY() + points[i + 1];
                    AnchorPt.SetX(coordinates[i + 2]);
                    AnchorPt.SetY(coordinates[i + 2 + 1]);
                }
            }
            else
            {
                Array.Copy(points, 0, coordinates, 2, points.Length);
                AnchorPt.SetX(points[points.Length - 2]);
                AnchorPt.SetY(points[points.Length - 1]);
            }
        }

        // With DirtyFlag clear no segment is emitted, but the anchor has still moved.
        if (DirtyFlag)
        {
            FloatPair6 segment = new FloatPair6(coordinates);
            // Inside a path the segment waits in PendingItems for Stroke; outside a path it is
            // styled as a line and placed on the current page at once.
            if (InPath)
            {
                PendingItems.Add(segment);
            }
            else
            {
                ApplyStyleTo(segment, false, ClipFlag.LINES);
                Value.GetChildList().Add(segment);
            }
        }

        // A marker character at or below space produces no markers. Markers use the raw input
        // pairs, so in relative mode they sit at the offsets rather than at the resolved
        // coordinates.
        if (ShowMarkers && MarkerChar > ' ')
        {
            string marker = MarkerChar.ToString();
            FontGlyph pen = GetPrimaryPen();
            // The secondary pen is used when SnapFlag is false, the same choice AddText makes.
            if (!SnapFlag)
            {
                pen = GetSecondaryPen();
            }

            pen = pen.Clone();
            SaveState(pen);
            for (int j = 0; j < points.Length; j += 2)
            {
                // Each point is converted to text-engine units by scale and direction, and only
                // the first element laid out for the marker is kept.
                BrushBuilder item = TextEngine.LayoutText(marker, points[j] * ScaleFactorX * DirectionX, points[j + 1] * ScaleFactorY * DirectionY, pen)[0];
                Value.GetStops().Add(item);
            }
        }
    }

    public override void AddText(string text)
    {
        FontGlyph pen = GetPrimaryPen();
        if (!SnapFlag)
        {
            pen = GetSecondaryPen();
        }

        // The anchor is converted to text-engine space, and SyncPosition reverses this. Example: x
        // 10, ScaleFactorX 2, DirectionX -1 gives -20, and -20 / 2 / -1 returns 10.
        float x = AnchorPt.GetX() * ScaleFactorX * DirectionX;
        float y = AnchorPt.GetY() * ScaleFactorY * DirectionY;
        pen = pen.Clone();
        SaveState(pen);
        IList<BrushBuilder> list = TextEngine.LayoutText(text, x, y, pen);
        // When the layout yields nothing, the anchor is not synced.
        if (list.Count > 0)
        {
            foreach (BrushBuilder item in list)
            {
                Value.GetStops().Add(item);
            }

            SyncPosition();
        }
    }

    public override void MoveTo(float x, float y)
    {
        // A zero move returns early without laying out anything.
        if (x == 0f && y == 0f)
        {
            return;
        }

        // Layout runs at the old anchor with null text before the engine moves; SyncPosition then
        // copies the moved engine position back into AnchorPt.
        AddText(null);
        TextEngine.MoveTo(x, y);
        SyncPosition();
    }

    public override void NewLine()
    {
        // The layout at the anchor runs first only while the engine position is still zero.
        if (TextEngine.GetPosition().IsZero())
        {
            AddText(null);
        }

        TextEngine.NewLine();
        SyncPosition();
    }

    public override void SetPen(FontGlyph pen, bool primary)
    {
        base.SetPen(pen, primary);
        // The format is reapplied only once the engine has a nonzero position, and it uses the pen
        // set by this call, primary or secondary.
        if (!TextEngine.GetPosition().IsZero())
        {
            if (primary)
            {
                TextEngine.ApplyFormat(GetPrimaryPen());
            }
            else
            {
                TextEngine.ApplyFormat(GetSecondaryPen());
            }
        }
    }

    public override void BeginPath()
    {
        base.BeginPath();
        // Paths format text with the primary pen, while BeginFillPath below uses the secondary
        // pen.
        if (!TextEngine.GetPosition().IsZero())
        {
            TextEngine.ApplyFormat(GetPrimaryPen());
        }
    }

    public override void BeginFillPath()
    {
        base.BeginFillPath();
        if (!TextEngine.GetPosition().IsZero())
        {
            TextEngine.ApplyFormat(GetSecondaryPen());
        }
    }

    public override void InitializePage(int pageNumber)
    {
        base.InitializePage(pageNumber);
        // Page 0 always restarts at the origin, and later pages keep a nonzero anchor. A new
        // Offset2D is assigned instead of resetting the old one in place.
        if (pageNumber == 0 || AnchorPt.IsZero())
        {
            AnchorPt = new Offset2D(0f, 0f);
        }

        // The default origin is the left margin across, and the top margin plus header height
        // down.
        if (OriginPt.IsZero())
        {
            OriginPt = new Offset2D(GetState().GetContext().GetLeftMargin(),
                GetState().GetContext().GetTopMargin()
                + GetState().GetContext().GetHeaderHeight()
                );
        }

        // -1 marks an unset extent; the value is derived from GetPrimaryExtent minus the origin x.
        if (ContentW == -1f)
        {
            SetRotation(LayoutMath.GetPrimaryExtent(GetState().GetContext()) - OriginPt.GetX());
        }

        // Example: page height 800, origin y 50 and bottom margin 30 give 720.
        if (ContentH == -1f)
        {
            SetScaleX(
                GetState().GetContext().GetPageSize().GetHeight()
                - OriginPt.GetY()
                - GetState().GetContext().GetBottomMargin()
                );
        }

        Relayout();
        // Keys is cleared, so the page list starts over with the single page added next.
        Keys.Clear();
        AddPage();
    }

    public override IList<ShapeStyle> GetValueList()
    {
        // An empty current page is removed so callers never receive it.
        RemoveEmptyPage();
        return base.GetValueList();
    }

    public override void Clear()
    {
        base.Clear();
        // Collected path elements are discarded along with the base state.
        PathElements.Clear();
    }

    public override void Stroke()
    {
        base.Stroke();
        // With nothing pending it returns early and PendingItems is left as is.
        if (PendingItems.Count < 1)
        {
            return;
        }

        // Consecutive WeightedCurve items form one closed chain. A Point3 closes the running chain
        // first and is then added on its own, so order is kept. Items of neither type are not
        // copied and are lost when PendingItems is cleared. Example: curve, curve, circle, curve
        // gives chain(2), circle, chain(1).
        PointChain chain = new PointChain();
        foreach (IEquatableValue item in PendingItems)
        {
            if (item is WeightedCurve)
            {
                chain.GetPoints().Add((WeightedCurve)item);
                continue;
            }

            if (item is Point3)
            {
                if (chain.GetPoints().Count > 0)
                {
                    chain.CloseShape();
                    PathElements.Add(chain);
                    chain = new PointChain();
                }

                PathElements.Add((Point3)item);
            }
        }

        // Closes a chain left open at the end of the list.
        if (chain.GetPoints().Count > 0)
        {
            chain.CloseShape();
            PathElements.Add(chain);
        }

        PendingItems.Clear();
    }

    public override void Save()
    {
        base.Save();
        // Stroke runs after base.Save so pending items reach PathElements before they are grouped.
        Stroke();
        CompositeNode group = new CompositeNode();
        foreach (CloneableBase item in PathElements)
        {
            group.Children().Add(item);
        }

        // Afterwards PathElements holds at most the one group, which DrawCurrentPath casts; with
        // nothing collected it stays empty.
        PathElements.Clear();
        if (group.Children().Count > 0)
        {
            PathElements.Add(group);
        }
    }

    public override void DrawChar(char character)
    {
        base.DrawChar(character);
        TextEngine.SetMode(5);
    }

    public override void Restore()
    {
        base.Restore();
        TextEngine.SetMode(1);
    }

    public override void DrawCurrentPath(bool filled, ClipFlag flag)
    {
        // With an empty list nothing is drawn. Otherwise the first element must be the
        // CompositeNode from Save, and the cast throws InvalidCastException if Stroke added items
        // without a later Save.
        if (PathElements.Count < 1)
        {
            return;
        }

        CompositeNode group = (CompositeNode)PathElements[0];
        ApplyStyleTo(group, filled, flag);
        Value.GetChildList().Add(group);
    }

    public override void AddArc(float x, float y, bool relative, bool filled)
    {
        base.AddArc(x, y, relative, filled);
        // Pending path content is grouped first; the frame itself is always added straight to the
        // page.
        if (InPath)
        {
            Save();
        }

        float top;
        Frame frame;
        // The frame spans the anchor and the given corner in any direction. Example: anchor
        // (10,10) with relative x -4 and y 6 gives left 6, top 10, width 4, height 6. The anchor
        // does not move.
        if (relative)
        {
            float left = Math.Min(AnchorPt.GetX(), AnchorPt.GetX() + x);
            top = Math.Min(AnchorPt.GetY(), AnchorPt.GetY() + y);
            frame = new Frame(left, top, Math.Abs(x), Math.Abs(y));
        }
        else
        {
            float left = Math.Min(AnchorPt.GetX(), x);
            top = Math.Min(AnchorPt.GetY(), y);
            float width = Math.Abs(x - AnchorPt.GetX());
            float height = Math.Abs(y - AnchorPt.GetY());
            frame = new Frame(left, top, width, height);
        }

        ApplyStyleTo(frame, filled, ClipFlag.LINES);
        Value.GetChildList().Add(frame);
    }

    public override void AddBezier(float radius, float startAngle, float sweepAngle, bool filled)
    {
        base.AddBezier(radius, startAngle, sweepAngle, filled);
        if (InPath)
        {
            Save();
        }

        // Only angles of 360 or more are reduced, so 450 becomes 90, while negative angles are
        // kept.
        if (startAngle >= 360f)
        {
            startAngle %= 360f;
        }

        float edgeX = AnchorPt.GetX() + LayoutMath.ScaleByCosine(startAngle, radius);
        float edgeY = AnchorPt.GetY() + LayoutMath.ScaleBySine(startAngle, radius);
        // A negative radius puts the edge point on the opposite side. Turning the start by 180
        // degrees makes the arc, drawn with the absolute radius, begin at that same point.
        if (radius < 0f)
        {
            startAngle += 180f;
        }

        // The sweep becomes an end angle: start 30 with sweep 60 gives 90.
        sweepAngle += startAngle;
        ArcGeometry arc = new ArcGeometry(AnchorPt.GetX(), AnchorPt.GetY(), Math.Abs(radius), startAngle, sweepAngle);
        // The chain forms a closed wedge: a line from the centre to the edge, the arc, and a line
        // from the arc's end back to the centre. The anchor is unchanged.
        PointChain chain = new PointChain();
        FloatPair6 line = new FloatPair6(new float[4]
        {
            AnchorPt.GetX(), AnchorPt.GetY(), edgeX, edgeY
        });
        chain.GetPoints().Add(line);
        chain.GetPoints().Add(arc);
        float[] endPoint = arc.GetEndPoint();
        line = new FloatPair6(new float[4]
        {
            endPoint[0], endPoint[1], AnchorPt.GetX(), AnchorPt.GetY()
        });
        chain.GetPoints().Add(line);
        ApplyStyleTo(chain, filled, ClipFlag.LINES);
        Value.GetChildList().Add(chain);
    }

    public override void AddCircle(float radius, float option)
    {
        base.AddCircle(radius, option);
        // The circle is centred on the anchor, which does not move; inside a path Stroke later
        // handles it as a separate item.
        Point3 item = new Point3(AnchorPt.GetX(), AnchorPt.GetY(), radius);
        if (InPath)
        {
            PendingItems.Add(item);
            return;
        }

        ApplyStyleTo(item, false, ClipFlag.LINES);
        Value.GetChildList().Add(item);
    }

    public override void OnCropStart(float x, float y, float sweepAngle, float extra, bool relative)
    {
        base.OnCropStart(x, y, sweepAngle, extra, relative);
        // Relative x and y are the offset from the anchor to the centre, so the radius is their
        // length; absolute input is the centre, and the radius is its distance to the anchor.
        // Either way the arc starts at the anchor's angle around the centre, ends sweepAngle
        // further on, and the anchor moves to that end.
        if (relative)
        {
            float radius = LayoutMath.Hypotenuse(x, y);
            Offset2D center = new Offset2D(AnchorPt.GetX() + x, AnchorPt.GetY() + y);
            float angle = GetAngle(center, AnchorPt);
            float startAngle = Math.Abs(LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), AnchorPt.GetX(), AnchorPt.GetY()));
            startAngle += angle;
            sweepAngle += startAngle;
            ArcGeometry arc = new ArcGeometry(center.GetX(), center.GetY(), radius, startAngle, sweepAngle);
            if (InPath)
            {
                PendingItems.Add(arc);
            }
            else
            {
                ApplyStyleTo(arc, false, ClipFlag.LINES);
                Value.GetChildList().Add(arc);
            }

            AnchorPt.SetX(center.GetX() + LayoutMath.ScaleByCosine(sweepAngle, radius));
            AnchorPt.SetY(center.GetY() + LayoutMath.ScaleBySine(sweepAngle, radius));
        }
        else
        {
            float radius = LayoutMath.DistanceBetweenPoints(x, AnchorPt.GetX(), y, AnchorPt.GetY());
            Offset2D center = new Offset2D(x, y);
            float angle = GetAngle(center, AnchorPt);
            float startAngle = Math.Abs(LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), AnchorPt.GetX(), AnchorPt.GetY()));
            startAngle += angle;
            sweepAngle += startAngle;
            ArcGeometry arc = new ArcGeometry(center.GetX(), center.GetY(), radius, startAngle, sweepAngle);
            if (InPath)
            {
                PendingItems.Add(arc);
            }
            else
            {
                ApplyStyleTo(arc, false, ClipFlag.LINES);
                Value.GetChildList().Add(arc);
            }

            AnchorPt.SetX(center.GetX() + LayoutMath.ScaleByCosine(sweepAngle, radius));
            AnchorPt.SetY(center.GetY() + LayoutMath.ScaleBySine(sweepAngle, radius));
        }
    }

    public override void OnCropStart(float x1, float y1, float x2, float y2, float extra, bool relative)
    {
        base.OnCropStart(x1, y1, x2, y2, extra, relative);
        if (relative)
        {
            // Both relative points are offsets from the same anchor; they are not chained.
            x1 = AnchorPt.GetX() + x1;
            y1 = AnchorPt.GetY() + y1;
            x2 = AnchorPt.GetX() + x2;
            y2 = AnchorPt.GetY() + y2;
        }

        // This finds the centre of the circle through the anchor, (x1,y1) and (x2,y2) by
        // intersecting perpendicular bisectors. slope1 is the anchor-to-first chord, slope2 is the
        // first-to-second chord, and centerY lies on the bisector of the second chord. It needs
        // finite, unequal slopes.
        float slope1 = (y1 - AnchorPt.GetY()) / (x1 - AnchorPt.GetX());
        float slope2 = (y2 - y1) / (x2 - x1);
        float centerX = (slope1 * slope2 * (AnchorPt.GetY() - y2)
                      + slope2 * (AnchorPt.GetX() + x1)
                      - slope1 * (x1 + x2)) / (2f * (slope2 - slope1));
        float centerY = 0f - (1f / slope2) * (centerX - (x1 + x2) / 2f) + (y1 + y2) / 2f;
        // The arc runs from the anchor's angle to the second point's angle; the first point only
        // fixes the circle. The anchor then moves to the second point.
        float startAngle = LayoutMath.AngleSpanBetween(centerX, centerY, AnchorPt.GetX(), AnchorPt.GetY());
        float endAngle = LayoutMath.AngleSpanBetween(centerX, centerY, x2, y2);
        float radius = LayoutMath.DistanceBetweenPoints(centerX, AnchorPt.GetX(), centerY, AnchorPt.GetY());
        ArcGeometry arc = new ArcGeometry(centerX, centerY, radius, startAngle, endAngle);
        AnchorPt.SetX(x2);
        AnchorPt.SetY(y2);
        if (InPath)
        {
            PendingItems.Add(arc);
        }
        else
        {
            ApplyStyleTo(arc, false, ClipFlag.LINES);
            Value.GetChildList().Add(arc);
        }
    }

    public override void AddCurvePoints(float[] points, bool relative)
    {
        base.AddCurvePoints(points, relative);
        // Fewer than six values, one cubic segment, draws nothing. Integer division drops
        // leftovers: 14 values give 2 curves and the last two values are ignored.
        if (points.Length < 6)
        {
            return;
        }

        EvenLength(points);
        int curveCount = points.Length / 6;
        for (int i = 0; i < curveCount; i++)
        {
            // Each curve is eight values, the current anchor followed by three points. In relative
            // mode all three are offsets from that segment's start anchor, which then moves to the
            // third point.
            float[] controlPoints = new float[8];
            controlPoints[0] = AnchorPt.GetX();
            controlPoints[1] = AnchorPt.GetY();
            if (relative)
            {
                for (int j = 0; j < 6; j += 2)
                {
                    controlPoints[j + 2] = AnchorPt.GetX() + points[i * 6 + j];
                    controlPoints[j + 2 + 1] = AnchorPt.GetY() + points[i * 6 + j + 1];
                }

                AnchorPt.SetX(controlPoints[6]);
                AnchorPt.SetY(controlPoints[7]);
            }
            else
            {
                Array.Copy(points, i * 6, controlPoints, 2, 6);
                // In absolute mode the anchor moves to the segment's last pair.
                AnchorPt.SetX(points[i * 6 + 4]);
                AnchorPt.SetY(points[i * 6 + 5]);
            }

            PackedFloatVector curve = new PackedFloatVector(controlPoints);
            if (InPath)
            {
                PendingItems.Add(curve);
                if (IsFirstSegment)
                {
                    IsFirstSegment = false;
                }
            }
            else
            {
                ApplyStyleTo(curve, false, ClipFlag.LINES);
                Value.GetChildList().Add(curve);
            }
        }
    }

    public override void AddClosedCurve(float[] points, bool relative)
    {
        base.AddClosedCurve(points, relative);
        // After the base call the current clip is pushed again, and PushClip then starts a new
        // page.
        if (CurrentClip != null)
        {
            PushClip(CurrentClip);
        }
    }

    public override void SetDashArray(float[] dashes)
    {
        base.SetDashArray(dashes);
        RemoveEmptyPage();
        // Changing dashes also drops an empty current page and begins a new one.
        AddPage();
    }

    public override void PushClip(FilterSettings clip)
    {
        // AddPage copies ClipRect into the new page's effect, so the page started here carries the
        // clip state as it is after the base call.
        base.PushClip(clip);
        RemoveEmptyPage();
        AddPage();
    }

    public override void PopClip(FilterSettings clip)
    {
        base.PopClip(clip);
        RemoveEmptyPage();
        AddPage();
    }

    public override void SetQualityLevel(int level)
    {
        // Repeating the same level returns before the corner bounds are added again.
        if (QualityLevel == level)
        {
            return;
        }

        base.SetQualityLevel(level);
        // The corners are scaled with ScaleByFourteenPoint, and min and max are taken so the order
        // of the two corners does not matter.
        float minX = LayoutMath.ScaleByFourteenPoint(Math.Min(LowerCorner.GetX(), UpperCorner.GetX()));
        float minY = LayoutMath.ScaleByFourteenPoint(Math.Min(LowerCorner.GetY(), UpperCorner.GetY()));
        float maxX = LayoutMath.ScaleByFourteenPoint(Math.Max(LowerCorner.GetX(), UpperCorner.GetX()));
        float maxY = LayoutMath.ScaleByFourteenPoint(Math.Max(LowerCorner.GetY(), UpperCorner.GetY()));
        float[] bounds;
        // Levels 90, 180 and 270 each get their own arrangement; any other level uses min x, min
        // y, max x, max y. The result is passed to AddClosedCurve as absolute values.
        switch (level)
        {
            case 90:
                bounds = new float[4]
                {
                    maxX,
                    minY,
                    (0f - maxY),
                    maxX
                };
                break;
            case 180:
                bounds = new float[4]
                {
                    maxX,
                    maxY,
                    (0f - maxX),
                    (0f - maxY)
                };
                break;
            case 270:
                bounds = new float[4]
                {
                    minX,
                    maxY,
                    maxY,
                    (0f - maxX)
                };
                break;
            default:
                bounds = new float[4]
                {
                    minX,
                    minY,
                    maxX,
                    maxY
                };
                break;
        }

        AddClosedCurve(bounds, false);
    }

    public virtual void AddPage()
    {
        // The page takes the origin, corners, quality level, clip and scale as they are now, so
        // later changes reach only later pages.
        ShapeStyle page = new ShapeStyle(ContentW, ContentH);
        page.SetOffsetX(OriginPt.GetX());
        page.SetOffsetY(OriginPt.GetY());
        page.SetTop(BottomLeft.GetY());
        page.SetLeft(BottomLeft.GetX());
        page.GetBrush().SetOriginX(LowerCorner.GetX());
        page.GetBrush().SetOriginY(LowerCorner.GetY());
        page.GetBrush().SetLevel(QualityLevel);
        // A negative PageBounds left or top shifts the brush origin by the scaled amount: left -10
        // with ScaleFactorX 2 and DirectionX 1 raises origin x by 20. Without PageBounds, negative
        // corner coordinates are clamped to 0.
        if (!PageBounds.IsEmpty())
        {
            if (PageBounds.GetLeft() < 0f)
            {
                page.GetBrush().SetOriginX(
                    page.GetBrush().GetOriginX() - (float)PageBounds.GetLeft() * ScaleFactorX * DirectionX);
            }

            if (PageBounds.GetTop() < 0f)
            {
                page.GetBrush().SetOriginY(
                    page.GetBrush().GetOriginY() - (float)PageBounds.GetTop() * ScaleFactorY * DirectionY);
            }
        }
        else
        {
            if (LowerCorner.GetX() < 0f)
            {
                page.GetBrush().SetOriginX(0f);
            }

            if (LowerCorner.GetY() < 0f)
            {
                page.GetBrush().SetOriginY(0f);
            }
        }

        // The clip rectangle is copied as a Frame into a new effect for this page.
        if (!ClipRect.IsEmpty())
        {
            Frame rect = new Frame((float)ClipRect.GetLeft(), (float)ClipRect.GetTop(), (float)ClipRect.GetWidth(), (float)ClipRect.GetHeight());
            CloneableCollection effect = new CloneableCollection();
            effect.GetFirstList().Add(rect);
            page.SetEffect(effect);
        }

        page.GetBrush().SetScaleX(ScaleFactorX * DirectionX);
        page.GetBrush().SetScaleY(ScaleFactorY * DirectionY);
        // The new page is appended and made current, and earlier pages stay in Keys.
        Keys.Add(page);
        Value = page;
    }

    protected void RemoveEmptyPage()
    {
        // A page counts as empty only when both its child list and its stops are null or empty.
        // Value still points at a removed page until the next AddPage.
        if (Value != null
            && (Value.GetChildList() == null
                || Value.GetChildList().Count == 0)
            && (Value.GetStops() == null
                || Value.GetStops().Count == 0))
        {
            Keys.Remove(Value);
        }
    }

    public virtual void ApplyStyleTo(PayloadHolderBase target, bool filled, ClipFlag flag)
    {
        // Pen width is divided by scale and absolute direction to offset the brush scale set in
        // AddPage: width 2 at scale 4 gives 0.5.
        target.GetPayload()
            .SetLineWeight(Manager.GetPenWidth(Manager.GetCurrentPen()) / ScaleFactorX / Math.Abs(DirectionX));
        target.GetPayload().SetLineCap(LineStyle.GetCapStyle());
        target.GetPayload().SetLineJoin(LineStyle.GetJoinStyle());
        target.GetPayload().SetMiterLimit((int)LineStyle.GetMiterLimit());
        if (DashPattern != null)
        {
            // Dashes are scaled by the same factor, and the pattern is reset after each read.
            float[] dashes = DashPattern.GetScaledDashes(GetLineWidth(), ScaleFactorX * Math.Abs(DirectionX));
            DashPattern.Reset();
            target.GetPayload().SetDashes(dashes);
        }

        // Filled shapes are not stroked and take the pen colour, and the fill type changes when
        // flag is FILLED. Unfilled shapes only receive the current colour as their stroke.
        if (filled)
        {
            target.GetPayload().SetFilled(true);
            target.GetPayload().SetStroked(false);
            PenColorSource.SetSource(Manager.GetPenColor(Manager.GetCurrentPen()));
            Color5 color = PenColorSource.GetColor();
            target.GetPayload().SetFillColor(color);
            target.GetPayload().SetFillType(ResourceStrings2.GetString(-922791559));
            if (flag.Equals(ClipFlag.FILLED))
            {
                target.GetPayload().SetFillType(ResourceStrings2.GetString(-922792658));
            }
        }
        else
        {
            target.GetPayload().SetStrokeColor(GetCurrentColor());
        }
    }

    public virtual void SyncPosition()
    {
        Offset2D position = TextEngine.GetPosition();
        // This reverses the scaling used in AddText, writing y and then x back to the anchor.
        float x = position.GetX() / ScaleFactorX / DirectionX;
        position = TextEngine.GetPosition();
        AnchorPt.SetY(position.GetY() / ScaleFactorY / DirectionY);
        AnchorPt.SetX(x);
    }
}
