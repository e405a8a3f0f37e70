/*
 * Computes the bounding box that a metafile's drawing records cover when played back. Most drawing
 * callbacks reduce their geometry to points, map them through the renderer's current transform,
 * and widen a running left, top, right, bottom box by half the current pen width. DrawString
 * instead maps its text box through a text matrix and adds it without padding. Arcs, chords and
 * pies also add edge midpoints of their ellipse rectangle, chosen by the quadrants of their end
 * points. Bezier, arc-to, matrix-image, transform, restore, mode, clip and object-select callbacks
 * throw, and GetBounds reads the box once playback is done.
 */
using System;
using System.Drawing;

/// <summary>
/// Metafile record target that scans the metafile size.
/// </summary>
internal sealed class MetafileBoundsCalculator : IRecordTarget
{
    /// <summary>
    /// The extremes start inverted so the first point sets all four; after that they only move
    /// outward.
    /// </summary>
    private float _left = float.MaxValue;
    private float _top = float.MaxValue;
    private float _right = float.MinValue;
    private float _bottom = float.MinValue;

    internal MetafileBoundsCalculator(MetafileReader metafile, bool scaleStroke, LayoutContext2 settings)
        : base(metafile, scaleStroke, settings)
    {
    }

    /// <summary>
    /// The four corners of the unrotated text box are mapped by a matrix built from position,
    /// measured size, encoding, rotation and width, so rotated text is covered by all four mapped
    /// corners; ExpandBoundsAll adds them without the renderer transform or pen padding.
    /// </summary>
    internal override void DrawString(PointF point, ShapedText text, TextEncoding2 encoding, float rotation, float width, PathBuilder path)
    {
        SizeF textSize = text.Bounds();
        TransformMatrix matrix = GetRenderer().GetState().CreateTextMatrix(point, textSize, encoding, rotation, width);
        PointF[] corners = new PointF[4];
        corners[0] = new PointF(0, 0);
        corners[1] = new PointF(textSize.Width, 0);
        corners[2] = new PointF(0, textSize.Height);
        corners[3] = new PointF(textSize.Width, textSize.Height);
        matrix.TransformPoints(corners);
        ExpandBoundsAll(corners, 0f);
    }

    internal override void SetPixel(PointF point, ArgbColor3 color)
    {
        AddPoint(point, GetHalfPenWidth());
    }

    /// <summary>
    /// The segment starts at the renderer's current position as read at call time; both ends are
    /// transformed and padded by half the pen width.
    /// </summary>
    internal override void LineTo(PointF point)
    {
        float penWidth = GetHalfPenWidth();
        AddPoints(new[] { GetRenderer().GetState().GetCurrentPosition(), point }, penWidth);
    }

    internal override void FillRectangle(RectangleF rect)
    {
        ExpandPoints(rect);
    }

    internal override void DrawEllipse(RectangleF bounds)
    {
        ExpandPoints(bounds);
    }

    internal override void InvertRectangle(RectangleF rect)
    {
        ExpandPoints(rect);
    }

    /// <summary>
    /// Only the region's bounding rectangle counts, and the padding comes from the renderer's
    /// current pen, not from the pen argument.
    /// </summary>
    internal override void FrameRegion(RegionRecord region, Pen2 pen, Brush2 brush)
    {
        ExpandPoints(region.GetBounds());
    }

    internal override void DrawPolygon(PointF[] points)
    {
        AddPoints(points, GetHalfPenWidth());
    }

    internal override void DrawBezier(PointF[] points)
    {
        ExpandPoints();
    }

    internal override void DrawPolyline(PointF[] points)
    {
        AddPoints(points, GetHalfPenWidth());
    }

    internal override void DrawBezierTo(PointF[] points)
    {
        ExpandPoints();
    }

    internal override void DrawPolyPolyline(PointF[][] points)
    {
        // Each sub-path is transformed and padded on its own; an empty outer array adds nothing.
        AddPointGroups(points, GetHalfPenWidth());
    }

    internal override void FillPolygon(PointF[] points)
    {
        AddPoints(points, GetHalfPenWidth());
    }

    internal override void DrawPolyPolygon(PointF[][] points)
    {
        AddPointGroups(points, GetHalfPenWidth());
    }

    internal override void DrawArc(RectangleF bounds, PointF startPoint, PointF endPoint)
    {
        ExpandPoints(bounds, startPoint, endPoint);
    }

    internal override void DrawArcTo(RectangleF bounds, PointF startPoint, PointF endPoint)
    {
        ExpandPoints();
    }

    internal override void DrawRectangle(RectangleF rect)
    {
        ExpandPoints(rect);
    }

    internal override void DrawChord(RectangleF bounds, PointF startPoint, PointF endPoint)
    {
        ExpandPoints(bounds, startPoint, endPoint);
    }

    internal override void DrawPie(RectangleF bounds, PointF startPoint, PointF endPoint)
    {
        ExpandPoints(bounds, startPoint, endPoint);
    }

    internal override void DrawRoundRectangle(RectangleF rect, SizeF corner)
    {
        ExpandPoints(rect);
    }

    /// <summary>
    /// The box grows by the source rectangle rather than destRect, and the image data is not read.
    /// </summary>
    internal override void DrawImage(RectangleF destRect, RectangleF srcRect, byte[] data)
    {
        ExpandPoints(srcRect);
    }

    internal override void DrawImage(RectangleF destRect, RectangleF srcRect, byte[] data, BlendMode2 blendMode)
    {
        ExpandPoints(srcRect);
    }

    internal override void DrawImage(RectangleF destRect, RectangleF srcRect, TransformMatrix matrix, byte[] data)
    {
        ExpandPoints();
    }

    internal override void TransformPoints()
    {
        ExpandPoints();
    }

    internal override void RestoreSettings()
    {
        ExpandPoints();
    }

    internal override void ChangeMode()
    {
        ExpandPoints();
    }

    internal override void SetClipPath(ClipOperation operation)
    {
        ExpandPoints();
    }

    internal override void SelectObject(CloneableNode node)
    {
        ExpandPoints();
    }

    /// <summary>
    /// Common exit for every record kind the scanner does not handle; the InvalidOperationException
    /// ends the scan.
    /// </summary>
    private static void ExpandPoints()
    {
        throw new InvalidOperationException("Metafile size scanning is expected to be used for WMF only.");
    }

    /// <summary>
    /// Adds two opposite corners, (X, Y) and (X + Width, Y + Height), each transformed and then
    /// padded; e.g. rect (10, 20, 30, 40) with an identity transform and a 2-unit pen pushes the
    /// box out to at least 9..41 in x and 19..61 in y.
    /// </summary>
    private void ExpandPoints(RectangleF rect)
    {
        float penWidth = GetHalfPenWidth();
        AddPoints(new[] { new PointF(rect.X, rect.Y), new PointF(rect.X + rect.Width, rect.Y + rect.Height) }, penWidth);
    }

    /// <summary>
    /// Bounds for arc, chord and pie records: the two end points are added first, then some of the
    /// rectangle's edge midpoints, picked from the quadrants the end points occupy around the
    /// rectangle's center.
    /// </summary>
    private void ExpandPoints(RectangleF rect, PointF point1, PointF point2)
    {
        float penWidth = GetHalfPenWidth();
        // point1 and point2 are struct copies in this array, so whatever AddPoints does to it
        // leaves the locals in record coordinates, matching rect for the quadrant test.
        PointF[] points = { point1, point2 };
        AddPoints(points, penWidth);

        PointF left = new PointF(rect.X, rect.Y);
        PointF right = new PointF(rect.X + rect.Width, rect.Y + rect.Height);
        // e.g. rect (0, 0, 100, 50) gives left (0, 0), right (100, 50) and center (50, 25).
        PointF center = new PointF((left.X + right.X) / 2f, (left.Y + right.Y) / 2f);
        // Shifting to center-relative coordinates lets GetQuarter decide from signs alone; e.g.
        // with center (50, 25), point1 (80, 10) becomes (30, -15), which is quadrant 4.
        point1 = new PointF(point1.X - center.X, point1.Y - center.Y);
        point2 = new PointF(point2.X - center.X, point2.Y - center.Y);
        int quarter1 = GetQuarter(point1);
        int quarter2 = GetQuarter(point2);
        // Each quadrant pair adds a fixed set of edge midpoints taken from (right.X, center.Y),
        // (center.X, right.Y), (left.X, center.Y) and (center.X, left.Y); when both ends share a
        // quadrant, either none or all four are added, depending on where point2 lies relative to
        // point1.
        switch (quarter1)
        {
            case 1:
                switch (quarter2)
                {
                    case 1:
                        // e.g. shifted point1 (30, 10) and point2 (20, 5) pass this test and add
                        // no midpoints, while point2 (40, 5) fails it and all four are added.
                        if (point2.X < point1.X && point2.Y < point1.Y)
                        {
                            break;
                        }

                        AddPoint(new PointF(right.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, right.Y), penWidth);
                        AddPoint(new PointF(left.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, left.Y), penWidth);
                        break;
                    case 4:
                        AddPoint(new PointF(center.X, right.Y), penWidth);
                        AddPoint(new PointF(left.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, left.Y), penWidth);
                        break;
                    case 3:
                        AddPoint(new PointF(left.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, left.Y), penWidth);
                        break;
                    case 2:
                        AddPoint(new PointF(center.X, left.Y), penWidth);
                        break;
                    default:
                        throw new InvalidOperationException("Unknown quarter.");
                }
                break;
            case 2:
                switch (quarter2)
                {
                    case 2:
                        if (point2.X < point1.X && point2.Y > point1.Y)
                        {
                            break;
                        }

                        AddPoint(new PointF(center.X, left.Y), penWidth);
                        AddPoint(new PointF(right.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, right.Y), penWidth);
                        AddPoint(new PointF(left.X, center.Y), penWidth);
                        break;
                    case 1:
                        AddPoint(new PointF(right.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, right.Y), penWidth);
                        AddPoint(new PointF(left.X, center.Y), penWidth);
                        break;
                    case 4:
                        AddPoint(new PointF(center.X, right.Y), penWidth);
                        AddPoint(new PointF(left.X, center.Y), penWidth);
                        break;
                    case 3:
                        AddPoint(new PointF(left.X, center.Y), penWidth);
                        break;
                    default:
                        throw new InvalidOperationException("Unknown quarter.");
                }
                break;
            case 3:
                switch (quarter2)
                {
                    case 3:
                        if (point2.X > point1.X && point2.Y > point1.Y)
                        {
                            break;
                        }

                        AddPoint(new PointF(left.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, left.Y), penWidth);
                        AddPoint(new PointF(right.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, right.Y), penWidth);
                        break;
                    case 2:
                        AddPoint(new PointF(center.X, left.Y), penWidth);
                        AddPoint(new PointF(right.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, right.Y), penWidth);
                        break;
                    case 1:
                        AddPoint(new PointF(right.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, right.Y), penWidth);
                        break;
                    case 4:
                        AddPoint(new PointF(center.X, right.Y), penWidth);
                        break;
                    default:
                        throw new InvalidOperationException("Unknown quarter.");
                }
                break;
            case 4:
                switch (quarter2)
                {
                    case 4:
                        if (point2.X > point1.X && point2.Y < point1.Y)
                        {
                            break;
                        }

                        AddPoint(new PointF(center.X, right.Y), penWidth);
                        AddPoint(new PointF(left.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, left.Y), penWidth);
                        AddPoint(new PointF(right.X, center.Y), penWidth);
                        break;
                    case 3:
                        AddPoint(new PointF(left.X, center.Y), penWidth);
                        AddPoint(new PointF(center.X, left.Y), penWidth);
                        AddPoint(new PointF(right.X, center.Y), penWidth);
                        break;
                    case 2:
                        AddPoint(new PointF(center.X, left.Y), penWidth);
                        AddPoint(new PointF(right.X, center.Y), penWidth);
                        break;
                    case 1:
                        AddPoint(new PointF(right.X, center.Y), penWidth);
                        break;
                    default:
                        throw new InvalidOperationException("Unknown quarter.");
                }
                break;
            default:
                throw new InvalidOperationException("Unknown quarter.");
        }
    }

    /// <summary>
    /// Quadrants are numbered 1 to 4, and points on an axis go to one neighbour: (3, 0) is 1, (0,
    /// 5) is 2, (-2, 0) is 3, and both (0, -1) and the center (0, 0) are 4.
    /// </summary>
    private static int GetQuarter(PointF point)
    {
        if (point.X > 0 && point.Y >= 0)
        {
            return 1;
        }

        if (point.X <= 0 && point.Y > 0)
        {
            return 2;
        }

        if (point.X < 0 && point.Y <= 0)
        {
            return 3;
        }

        return 4;
    }

    /// <summary>
    /// A stroke centred on its path reaches half its width to each side, so a 3-unit pen pads by
    /// 1.5; with no pen in the renderer state nothing is padded.
    /// </summary>
    private float GetHalfPenWidth()
    {
        Pen2 pen = GetRenderer().GetState().GetPen();
        if (pen == null)
        {
            return 0;
        }

        return pen.Width() / 2.0f;
    }

    /// <summary>
    /// The transform works on arrays, so the single point is wrapped, mapped and read back before
    /// padding.
    /// </summary>
    internal void AddPoint(PointF point, float penWidth)
    {
        PointF[] points = new PointF[1];
        points[0] = point;
        GetRenderer().GetState().GetTransform().TransformPoints(points);
        point = points[0];
        ExpandPointToPenWidth(point, penWidth);
    }

    /// <summary>
    /// Points are mapped through the current transform before padding, so the box is in transformed
    /// coordinates, while the pen padding is added afterwards and is not scaled by the transform.
    /// </summary>
    internal void AddPoints(PointF[] points, float penWidth)
    {
        GetRenderer().GetState().GetTransform().TransformPoints(points);
        for (int i = 0; i < points.Length; i++)
        {
            ExpandPointToPenWidth(points[i], penWidth);
        }
    }

    internal void AddPointGroups(PointF[][] points, float penWidth)
    {
        for (int i = 0; i < points.Length; i++)
        {
            AddPoints(points[i], penWidth);
        }
    }

    /// <summary>
    /// Skips the renderer transform, for points the caller has already mapped, as DrawString does.
    /// </summary>
    internal void ExpandBoundsAll(PointF[] points, float penWidth)
    {
        for (int i = 0; i < points.Length; i++)
        {
            ExpandPointToPenWidth(points[i], penWidth);
        }
    }

    /// <summary>
    /// Grows the box to contain a square of half-side penWidth around the point; e.g. point (5, 5)
    /// with 1.5 reaches 3.5..6.5 on both axes.
    /// </summary>
    private void ExpandPointToPenWidth(PointF point, float penWidth)
    {
        _left = Math.Min(_left, point.X - penWidth);
        _top = Math.Min(_top, point.Y - penWidth);
        _right = Math.Max(_right, point.X + penWidth);
        _bottom = Math.Max(_bottom, point.Y + penWidth);
    }

    /// <summary>
    /// Meaningful only after at least one point was added; otherwise left and top stay
    /// float.MaxValue and right and bottom stay float.MinValue, giving an inverted rectangle with
    /// an infinitely negative size.
    /// </summary>
    internal RectangleF GetBounds()
    {
        return RectangleF.FromLTRB(_left, _top, _right, _bottom);
    }
}
