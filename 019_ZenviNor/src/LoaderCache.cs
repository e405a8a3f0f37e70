/*
 * Computes the bounding box of content instead of drawing it. Each visit turns its shape into
 * points, maps them through the receiver's display transform and widens four running bounds by
 * half the pen width. Text is measured with the receiver's canvas state and mapped by a glyph
 * transform. Curves add their endpoints plus selected side midpoints of their enclosing rectangle.
 * Structural callbacks throw, and GetBounds can be read at any time.
 */
using System;

internal sealed class LoaderCache : RenderingVisitor
{
    /// <summary>
    /// The renderer is only queried: its state supplies the pen, the display transform and text
    /// metrics, and its current paint position starts point segments.
    /// </summary>
    private ShapeRendererBase receiver;
    /// <summary>
    /// The bounds start inverted so that the first merged point sets all four; if nothing is
    /// merged, GetBounds builds its rectangle from these extremes.
    /// </summary>
    private float leftBound = float.MaxValue;
    private float bottomBound = float.MaxValue;
    private float rightBound = -float.MaxValue;
    private float topBound = -float.MaxValue;
    internal LoaderCache(ShapeRendererBase renderer)
    {
        this.receiver = renderer;
    }
    /// <summary>
    /// Notes and labels are both bounded by the transformed box of their measured text.
    /// </summary>
    internal override void VisitNote(Offset2D origin, string text)
    {
        CalculateTextBoundaries(origin, text);
    }
    internal override void VisitLabel(Offset2D origin, string text)
    {
        CalculateTextBoundaries(origin, text);
    }
    /// <summary>
    /// Only the point itself, padded by half the pen width, is merged; the colour plays no part.
    /// </summary>
    internal override void VisitPointAnnotation(Offset2D point, ArgbColor3 color)
    {
        ExpandBounds(point, CalculateThickness());
    }
    /// <summary>
    /// Treated as a segment from the receiver's current paint position to the point, so both ends
    /// are merged.
    /// </summary>
    internal override void VisitPoint(Offset2D point)
    {
        float thickness = CalculateThickness();
        DrawPolyline(new Offset2D[] { this.receiver.GetPaint(), point }, thickness);
    }
    internal override void VisitSolid(FloatRect bounds)
    {
        CalculateRectangleBoundary(bounds);
    }
    internal override void VisitBody(FloatRect bounds)
    {
        CalculateRectangleBoundary(bounds);
    }
    internal override void VisitGroup(FloatRect bounds)
    {
        CalculateRectangleBoundary(bounds);
    }
    /// <summary>
    /// Only the state's region counts; pen and brush do not change the box.
    /// </summary>
    internal override void VisitFaceSet(ReaderState2 state, PenSettings pen, Brush3 brush)
    {
        CalculateRectangleBoundary(state.GetRegion());
    }
    internal override void VisitPolygon(Offset2D[] points)
    {
        DrawPolyline(points, CalculateThickness());
    }
    internal override void VisitPointList(Offset2D[] points)
    {
        DrawPolyline(points, CalculateThickness());
    }
    internal override void __nf5a2d6c7901617814abdabe9(Offset2D[][] pointsRanges)
    {
        DrawPolylines(pointsRanges, CalculateThickness());
    }
    internal override void VisitPolyline(Offset2D[] points)
    {
        DrawPolyline(points, CalculateThickness());
    }
    internal override void VisitPolygonSet(Offset2D[][] pointsRanges)
    {
        DrawPolylines(pointsRanges, CalculateThickness());
    }
    /// <summary>
    /// Segments, dimensions and curves carry an enclosing rectangle plus start and end points, and
    /// all are bounded by CalculateArcBoundary.
    /// </summary>
    internal override void VisitLineSegment(FloatRect bounds, Offset2D startPoint, Offset2D endPoint)
    {
        CalculateArcBoundary(bounds, startPoint, endPoint);
    }
    internal override void VisitElement(FloatRect bounds)
    {
        CalculateRectangleBoundary(bounds);
    }
    internal override void VisitDimension(FloatRect bounds, Offset2D startPoint, Offset2D endPoint)
    {
        CalculateArcBoundary(bounds, startPoint, endPoint);
    }
    internal override void VisitCurve(FloatRect bounds, Offset2D startPoint, Offset2D endPoint)
    {
        CalculateArcBoundary(bounds, startPoint, endPoint);
    }
    internal override void VisitStyledElement(FloatRect bounds, FloatPoint point)
    {
        CalculateRectangleBoundary(bounds);
    }
    /// <summary>
    /// Only the destination bounds affect the box; the source bounds and payload bytes do not.
    /// </summary>
    internal override void VisitBinaryLink(FloatRect sourceBounds, FloatRect bounds, byte[] data)
    {
        CalculateRectangleBoundary(bounds);
    }
    internal override void VisitEmbeddedImage(FloatRect sourceBounds, FloatRect bounds, Transform2 transform, ArgbColor3 color, ImageFormat2 format, byte[] data)
    {
        CalculateRectangleBoundary(bounds);
    }
    /// <summary>
    /// The structural and state callbacks all throw InvalidOperationException, so this visitor can
    /// only be driven with shape callbacks.
    /// </summary>
    internal override void BeginBatch()
    {
        ThrowNotSupported();
    }
    internal override void EndBatch()
    {
        ThrowNotSupported();
    }
    internal override void BeginLayer()
    {
        ThrowNotSupported();
    }
    internal override void __n380de96324e074543cacdc85()
    {
        ThrowNotSupported();
    }
    internal override void __nf0c7aa336d9014adaa85026e()
    {
        ThrowNotSupported();
    }
    internal override void EndGroup()
    {
        ThrowNotSupported();
    }
    internal override void Flush()
    {
        ThrowNotSupported();
    }
    internal override void SetState(adkg state)
    {
        ThrowNotSupported();
    }
    internal override void ApplyOptions(kaz options)
    {
        ThrowNotSupported();
    }
    /// <summary>
    /// Visibility changes are accepted silently, unlike the structural callbacks above.
    /// </summary>
    public override void SetVisible(bool visible)
    {
    }
    private static void ThrowNotSupported()
    {
        throw new InvalidOperationException(ResourceStrings2.GetString(-922785318));
    }
    /// <summary>
    /// The text box is built in glyph space and mapped through the glyph transform. Its corners are
    /// merged with zero thickness and, unlike other shapes, without the display transform.
    /// </summary>
    private void CalculateTextBoundaries(Offset2D origin, string text)
    {
        CanvasState state = receiver.GetState();
        FloatPoint textSize = state.MeasureText(text);
        // The measured width grows by the per-character offset times the character count; for
        // example, width 40, offset 2 and five characters give 50.
        textSize = new FloatPoint(textSize.GetX() + state.GetOffsetX() * text.Length, textSize.GetY());
        Offset2D[] origins = new Offset2D[1];
        origins[0] = origin;
        // ComputeGlyphTransform receives the origin in a one-element array and may replace it, so
        // the origin is read back before the corners are built.
        Transform2 glyphTransform = state.ComputeGlyphTransform(origins, textSize, state.GetFontMetrics());
        origin = origins[0];
        Vector3D2[] corners = new Vector3D2[4];
        corners[0] = new Vector3D2((double)origin.GetX(), (double)origin.GetY());
        corners[1] = new Vector3D2((double)(origin.GetX() + textSize.GetX()), (double)origin.GetY());
        // Height runs in the direction of the origin's Y sign. For example, an origin Y of -3 with
        // height 10 puts the far edge at -13, and an origin Y of 0 gives a box of zero height.
        corners[2] = new Vector3D2((double)origin.GetX(), (double)(origin.GetY() + Math.Sign(origin.GetY()) * textSize.GetY()));
        corners[3] = new Vector3D2((double)(origin.GetX() + textSize.GetX()), (double)(origin.GetY() + Math.Sign(origin.GetY()) * textSize.GetY()));
        glyphTransform.ayoc(corners);
        ExpandBoundsAll(Vector3D2.ToPointFArray(corners), 0f);
    }
    /// <summary>
    /// Only the corner (X, Y) and its opposite (X+Width, Y+Height) are merged. For example, a
    /// rectangle at (10, 20) of size 30 by 5 contributes (10, 20) and (40, 25), each padded by half
    /// the pen width after the display transform.
    /// </summary>
    private void CalculateRectangleBoundary(FloatRect bounds)
    {
        float thickness = CalculateThickness();
        DrawPolyline(new Offset2D[]
        {
            new Offset2D(bounds.GetX(), bounds.GetY()),
            new Offset2D(bounds.GetX() + bounds.GetWidth(), bounds.GetY() + bounds.GetHeight())
        }, thickness);
    }
    /// <summary>
    /// Bounds a curve drawn inside the given rectangle. The endpoints are merged first. Then,
    /// depending on which quadrants around the rectangle's centre they fall in, a fixed set of the
    /// rectangle's side midpoints is merged as well.
    /// </summary>
    private void CalculateArcBoundary(FloatRect bounds, Offset2D startPoint, Offset2D endPoint)
    {
        float thickness = CalculateThickness();
        // The endpoints are merged before they are reassigned to centre-relative offsets below;
        // doing it later would merge the offsets instead of the real positions.
        DrawPolyline(new Offset2D[] { startPoint, endPoint }, thickness);
        Offset2D lowerCorner = new Offset2D(bounds.GetX(), bounds.GetY());
        Offset2D upperCorner = new Offset2D(bounds.GetX() + bounds.GetWidth(), bounds.GetY() + bounds.GetHeight());
        // For example, bounds at (0, 0) of size 10 by 4 give centre (5, 2) and side midpoints
        // right (10, 2), top (5, 4), left (0, 2) and bottom (5, 0).
        Offset2D center = new Offset2D((lowerCorner.GetX() + upperCorner.GetX()) / 2f, (lowerCorner.GetY() + upperCorner.GetY()) / 2f);
        startPoint = new Offset2D(startPoint.GetX() - center.GetX(), startPoint.GetY() - center.GetY());
        endPoint = new Offset2D(endPoint.GetX() - center.GetX(), endPoint.GetY() - center.GetY());
        // Quadrants come from the offsets; for example, an endpoint at (10, 2) with centre (5, 2)
        // becomes (5, 0), which is quadrant 1.
        int startQuadrant = GetQuadrant(startPoint);
        int endQuadrant = GetQuadrant(endPoint);
        Offset2D rightPoint = new Offset2D(upperCorner.GetX(), center.GetY());
        Offset2D topPoint = new Offset2D(center.GetX(), upperCorner.GetY());
        Offset2D leftPoint = new Offset2D(lowerCorner.GetX(), center.GetY());
        Offset2D bottomPoint = new Offset2D(center.GetX(), lowerCorner.GetY());
        // Each start and end pair adds a fixed subset of the midpoints. For example, start 1 with
        // end 3 adds left and bottom, while start 1 with end 2 adds only bottom.
        switch (startQuadrant)
        {
            case 1:
                switch (endQuadrant)
                {
                    case 1:
                        // With both ends in quadrant 1, nothing more is added when the end lies
                        // below and left of the start; otherwise all four midpoints are merged.
                        // Quadrants 2, 3 and 4 return early for end left-and-above,
                        // right-and-above and right-and-below respectively.
                        if (endPoint.GetX() < startPoint.GetX() && endPoint.GetY() < startPoint.GetY())
                        {
                            return;
                        }
                        ExpandBounds(rightPoint, thickness);
                        ExpandBounds(topPoint, thickness);
                        ExpandBounds(leftPoint, thickness);
                        ExpandBounds(bottomPoint, thickness);
                        return;
                    case 4:
                        ExpandBounds(topPoint, thickness);
                        ExpandBounds(leftPoint, thickness);
                        ExpandBounds(bottomPoint, thickness);
                        return;
                    case 3:
                        ExpandBounds(leftPoint, thickness);
                        ExpandBounds(bottomPoint, thickness);
                        return;
                    case 2:
                        ExpandBounds(bottomPoint, thickness);
                        return;
                    default:
                        throw new InvalidOperationException(ResourceStrings2.GetString(-922785384));
                }
            case 2:
                switch (endQuadrant)
                {
                    case 2:
                        if (endPoint.GetX() < startPoint.GetX() && endPoint.GetY() > startPoint.GetY())
                        {
                            return;
                        }
                        ExpandBounds(bottomPoint, thickness);
                        ExpandBounds(rightPoint, thickness);
                        ExpandBounds(topPoint, thickness);
                        ExpandBounds(leftPoint, thickness);
                        return;
                    case 1:
                        ExpandBounds(rightPoint, thickness);
                        ExpandBounds(topPoint, thickness);
                        ExpandBounds(leftPoint, thickness);
                        return;
                    case 4:
                        ExpandBounds(topPoint, thickness);
                        ExpandBounds(leftPoint, thickness);
                        return;
                    case 3:
                        ExpandBounds(leftPoint, thickness);
                        return;
                    default:
                        throw new InvalidOperationException(ResourceStrings2.GetString(-922785384));
                }
            case 3:
                switch (endQuadrant)
                {
                    case 3:
                        if (endPoint.GetX() > startPoint.GetX() && endPoint.GetY() > startPoint.GetY())
                        {
                            return;
                        }
                        ExpandBounds(leftPoint, thickness);
                        ExpandBounds(bottomPoint, thickness);
                        ExpandBounds(rightPoint, thickness);
                        ExpandBounds(topPoint, thickness);
                        return;
                    case 2:
                        ExpandBounds(bottomPoint, thickness);
                        ExpandBounds(rightPoint, thickness);
                        ExpandBounds(topPoint, thickness);
                        return;
                    case 1:
                        ExpandBounds(rightPoint, thickness);
                        ExpandBounds(topPoint, thickness);
                        return;
                    case 4:
                        ExpandBounds(topPoint, thickness);
                        return;
                    default:
                        throw new InvalidOperationException(ResourceStrings2.GetString(-922785384));
                }
            case 4:
                switch (endQuadrant)
                {
                    case 4:
                        if (endPoint.GetX() > startPoint.GetX() && endPoint.GetY() < startPoint.GetY())
                        {
                            return;
                        }
                        ExpandBounds(topPoint, thickness);
                        ExpandBounds(leftPoint, thickness);
                        ExpandBounds(bottomPoint, thickness);
                        ExpandBounds(rightPoint, thickness);
                        return;
                    case 3:
                        ExpandBounds(leftPoint, thickness);
                        ExpandBounds(bottomPoint, thickness);
                        ExpandBounds(rightPoint, thickness);
                        return;
                    case 2:
                        ExpandBounds(bottomPoint, thickness);
                        ExpandBounds(rightPoint, thickness);
                        return;
                    case 1:
                        ExpandBounds(rightPoint, thickness);
                        return;
                    default:
                        throw new InvalidOperationException(ResourceStrings2.GetString(-922785384));
                }
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-922785384));
        }
    }
    /// <summary>
    /// Every point gets exactly one quadrant: the positive X axis counts as 1, positive Y as 2,
    /// negative X as 3 and negative Y as 4, and the origin (0, 0) falls through to 4.
    /// </summary>
    private static int GetQuadrant(Offset2D point)
    {
        if (point.GetX() > 0f && point.GetY() >= 0f)
        {
            return 1;
        }
        if (point.GetX() <= 0f && point.GetY() > 0f)
        {
            return 2;
        }
        if (point.GetX() < 0f && point.GetY() <= 0f)
        {
            return 3;
        }
        return 4;
    }
    /// <summary>
    /// Returns half the pen width, so a width of 3 pads by 1.5 on each side; without a pen the
    /// padding is 0.
    /// </summary>
    private float CalculateThickness()
    {
        PenSettings pen = receiver.GetState().GetLayout();
        if (pen == null)
        {
            return 0f;
        }
        return pen.GetWidth() / 2f;
    }
    /// <summary>
    /// The point is wrapped in a one-element array for ayoc, and the transformed value is read back
    /// from that array before merging.
    /// </summary>
    internal void ExpandBounds(Offset2D point, float thickness)
    {
        Vector3D2[] pointsToTransform = new Vector3D2[1];
        pointsToTransform[0] = (Vector3D2)point;
        receiver.GetState().GetDisplayTransform().ayoc(pointsToTransform);
        point = pointsToTransform[0].ToPointF();
        MergePointToContentBox(point, thickness);
    }
    /// <summary>
    /// All points are converted and transformed together, then each is merged with the same
    /// padding; an empty array leaves the bounds unchanged.
    /// </summary>
    internal void DrawPolyline(Offset2D[] points, float thickness)
    {
        Vector3D2[] pointsToTransform = Vector3D2.FromPointFArray(points);
        receiver.GetState().GetDisplayTransform().ayoc(pointsToTransform);
        for (int i = 0; i < points.Length; i++)
        {
            MergePointToContentBox(pointsToTransform[i].ToPointF(), thickness);
        }
    }
    internal void DrawPolylines(Offset2D[][] pointsRanges, float thickness)
    {
        for (int i = 0; i < pointsRanges.Length; i++)
        {
            DrawPolyline(pointsRanges[i], thickness);
        }
    }
    internal void ExpandBoundsAll(Offset2D[] points, float thickness)
    {
        for (int i = 0; i < points.Length; i++)
        {
            MergePointToContentBox(points[i], thickness);
        }
    }
    /// <summary>
    /// Each point widens the box to cover a square reaching thickness on every side; for example,
    /// (5, 5) with thickness 1 extends it to at least 4..6 on both axes.
    /// </summary>
    private void MergePointToContentBox(Offset2D point, float thickness)
    {
        this.leftBound = System.Math.Min(this.leftBound, point.GetX() - thickness);
        this.bottomBound = System.Math.Min(this.bottomBound, point.GetY() - thickness);
        this.rightBound = System.Math.Max(this.rightBound, point.GetX() + thickness);
        this.topBound = System.Math.Max(this.topBound, point.GetY() + thickness);
    }
    /// <summary>
    /// Reads the accumulated box without resetting it, so later visits keep extending the same
    /// bounds.
    /// </summary>
    internal FloatRect GetBounds()
    {
        var minX = this.leftBound;
        var minY = this.bottomBound;
        var maxX = this.rightBound;
        var maxY = this.topBound;
        FloatRect contentBox = FloatRect.FromLTRB(minX, minY, maxX, maxY);
        return contentBox;
    }
}
