/*
 * Builds a 2D path on a PathGeometry2 with a GDI+-like surface: lines, Beziers, arcs, curves,
 * shapes and text outlines are appended, and the whole path can be transformed, stroked, flattened
 * or measured. Figures are joined through isFigureStart: open segments either start a new figure
 * or extend the current one depending on that flag, and closed shapes set it so the next open
 * segment starts fresh. Exporting through GetPoints and GetPointTypes turns each quadratic segment
 * into a cubic one, and both throw on arcs. Several operations swap in a new geometry object
 * instead of changing the current one.
 */
using System;
using System.Collections.Generic;

internal sealed partial class PathBuilder5 : IDisposable
{
    /// <summary>
    /// ApplyTransform and Duplicate replace this reference, so a geometry obtained earlier from
    /// GetPath is no longer the builder's after either call.
    /// </summary>
    private PathGeometry2 path;
    /// <summary>
    /// When true, the next open segment begins with blxj, which Widen pairs with MoveTo; when false
    /// it joins the current figure with blxk, which Widen pairs with LineTo.
    /// </summary>
    private bool isFigureStart;

    /// <summary>
    /// Defaults to EvenOdd, the native counterpart of PolygonFillMode.Alternate.
    /// </summary>
    public PathBuilder5()
    {
        path = new PathGeometry2();
        path.blws(FillMode3.EvenOdd);
        isFigureStart = true;
    }

    public PathBuilder5(PolygonFillMode fillMode)
    {
        path = new PathGeometry2();
        path.blws(ToNativeFillMode(fillMode));
        isFigureStart = true;
    }

    /// <summary>
    /// Points and types are paired by index, so the two arrays must have the same length;
    /// PathEncoder.drlx builds the geometry from them.
    /// </summary>
    public PathBuilder5(Offset2D[] points, byte[] types, PolygonFillMode fillMode)
    {
        if (points == null || types == null)
        {
            throw new ArgumentNullException();
        }
        if (points.Length != types.Length)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923578134));
        }
        path = new PathGeometry2();
        path.blws(ToNativeFillMode(fillMode));
        PathEncoder.drlx(path, points, types);
    }

    public PathBuilder5(IntPoint[] points, byte[] types, PolygonFillMode fillMode)
    {
        if (points == null || types == null)
        {
            throw new ArgumentNullException();
        }
        if (points.Length != types.Length)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923578134));
        }
        path = new PathGeometry2();
        path.blws(ToNativeFillMode(fillMode));
        PathEncoder.drlx(path, points, types);
    }

    /// <summary>
    /// Wraps the given geometry without copying it, so appends through this builder go into the
    /// caller's object until a call swaps the field.
    /// </summary>
    internal PathBuilder5(PathGeometry2 geometry)
    {
        path = geometry;
        isFigureStart = true;
    }

    /// <summary>
    /// Reverses ToNativeFillMode: NonZero maps to Winding and EvenOdd to Alternate, and any other
    /// native mode throws.
    /// </summary>
    public PolygonFillMode GetFillMode()
    {
        FillMode3 mode = path.blwr();
        if (mode == FillMode3.NonZero)
        {
            return PolygonFillMode.Winding;
        }
        if (mode == FillMode3.EvenOdd)
        {
            return PolygonFillMode.Alternate;
        }
        throw new InvalidOperationException(ResourceStrings2.GetString(-923578172));
    }

    public void SetFillMode(PolygonFillMode mode)
    {
        path.blws(ToNativeFillMode(mode));
    }

    /// <summary>
    /// When blww() returns 0, empty arrays are stored instead of calling GetPoints and
    /// GetPointTypes, which both throw in that case.
    /// </summary>
    public RecordBuffer ToPathData()
    {
        RecordBuffer data = new RecordBuffer();
        data.SetEntries(path.blww() == 0 ? new Offset2D[0] : GetPoints());
        data.SetRawBytes(path.blww() == 0 ? new byte[0] : GetPointTypes());
        return data;
    }

    /// <summary>
    /// For MoveTo followed by one QuadTo, the geometry holds three points and one QuadTo is
    /// counted, so four points are exported.
    /// </summary>
    public int GetPointCount()
    {
        // quadratic segments are exported as cubic ones and need one extra point each
        return path.blww() + PathEncoder.drlw(path, SegmentKind.QuadTo);
    }

    /// <summary>
    /// Emits one type byte per exported point, 0 for a figure start, 1 for a line and 3 for each
    /// cubic point, with quadratic segments taking three entries like cubic ones to match
    /// GetPoints.
    /// </summary>
    public byte[] GetPointTypes()
    {
        if (path.blww() == 0)
        {
            throw new ArgumentException();
        }
        byte[] types = new byte[GetPointCount()];
        int index = 0;
        PathGeometry2.PathEnumerator enumerator = new PathGeometry2.PathEnumerator(path);
        for (SegmentKind kind = enumerator.blzf(); kind != SegmentKind.End; kind = enumerator.blzf())
        {
            // MoveTo, LineTo and curve kinds write bytes and skip to the next segment; only Close
            // falls out of the switch, and any kind not listed is ignored.
            switch (kind)
            {
                case SegmentKind.MoveTo:
                    types[index++] = 0;
                    continue;
                case SegmentKind.LineTo:
                    types[index++] = 1;
                    continue;
                case SegmentKind.ArcTo:
                    throw new ArgumentException();
                case SegmentKind.QuadTo:
                case SegmentKind.CubicTo:
                    types[index++] = 3;
                    types[index++] = 3;
                    types[index++] = 3;
                    continue;
                case SegmentKind.Close:
                    break;
                default:
                    continue;
            }
            // Close adds no point of its own but sets the 128 bit on the last byte written:
            // MoveTo, LineTo, LineTo, Close gives 0, 1, 129.
            if (index > 0)
            {
                types[index - 1] |= 128;
            }
        }
        return types;
    }

    /// <summary>
    /// Converts the stored points to Offset2D, widening each quadratic segment to cubic so that the
    /// count and order match GetPointTypes.
    /// </summary>
    public Offset2D[] GetPoints()
    {
        if (path.blww() == 0)
        {
            throw new ArgumentException();
        }
        Offset2D[] result;
        Vector22[] source = path.blwx();
        int count = source.Length;
        int quadCount = PathEncoder.drlw(path, SegmentKind.QuadTo);
        // Without quadratic segments the points map one to one, so no walk over the segment kinds
        // is needed.
        if (quadCount == 0)
        {
            result = new Offset2D[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = GeometryConverters2.ToPoint(source[i]);
            }
        }
        else
        {
            // Each quadratic segment stores two points but exports three, hence one extra slot per
            // segment.
            count += quadCount;
            result = new Offset2D[count];
            int sourceIndex = 0;
            int targetIndex = 0;
            PathGeometry2.PathEnumerator enumerator = new PathGeometry2.PathEnumerator(path);
            for (SegmentKind kind = enumerator.blzf(); kind != SegmentKind.End; kind = enumerator.blzf())
            {
                switch (kind)
                {
                    case SegmentKind.MoveTo:
                    case SegmentKind.LineTo:
                        result[targetIndex++] = GeometryConverters2.ToPoint(source[sourceIndex++]);
                        continue;
                    case SegmentKind.ArcTo:
                        throw new ArgumentException();
                    case SegmentKind.QuadTo:
                        // PathEncoder.drlv gets the last point already written plus the
                        // quadratic's two points, and elements 1 to 3 of its result are written,
                        // so the shared start point is not repeated; this needs at least one point
                        // written before the segment.
                        Offset2D[] cubic = PathEncoder.drlv(new Offset2D[]
                        {
                            result[targetIndex - 1],
                            GeometryConverters2.ToPoint(source[sourceIndex++]),
                            GeometryConverters2.ToPoint(source[sourceIndex++])
                        });
                        result[targetIndex++] = cubic[1];
                        result[targetIndex++] = cubic[2];
                        result[targetIndex++] = cubic[3];
                        continue;
                    case SegmentKind.CubicTo:
                        break;
                    default:
                        continue;
                }
                // Cubic segments copy their three stored points unchanged, so sourceIndex and
                // targetIndex advance together.
                result[targetIndex++] = GeometryConverters2.ToPoint(source[sourceIndex++]);
                result[targetIndex++] = GeometryConverters2.ToPoint(source[sourceIndex++]);
                result[targetIndex++] = GeometryConverters2.ToPoint(source[sourceIndex++]);
            }
        }
        return result;
    }

    internal PathGeometry2 GetPath()
    {
        return path;
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// The clone starts from the default EvenOdd builder and is then handed this geometry through
    /// blxi; its figure flag starts as true.
    /// </summary>
    public object Clone()
    {
        PathBuilder5 clone = new PathBuilder5();
        clone.path.blxi(path);
        return clone;
    }

    /// <summary>
    /// The rectangle is converted with ToIntRect, and the fourth argument to blxu carries
    /// isFigureStart, so the arc either starts a figure or continues the current one.
    /// </summary>
    public void AddArc(FloatRect rect, float startAngle, float sweepAngle)
    {
        path.blxu(GeometryConverters2.ToIntRect(rect), startAngle, sweepAngle, isFigureStart, false);
        isFigureStart = false;
    }

    public void AddArc(float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        AddArc(new FloatRect(x, y, width, height), startAngle, sweepAngle);
    }

    public void AddBezier(Offset2D pt1, Offset2D pt2, Offset2D pt3, Offset2D pt4)
    {
        AddBezier(pt1.GetX(), pt1.GetY(), pt2.GetX(), pt2.GetY(), pt3.GetX(), pt3.GetY(), pt4.GetX(), pt4.GetY());
    }

    /// <summary>
    /// The first point either starts a figure or is added as a line from the current point, then
    /// blxm adds the cubic's three remaining points.
    /// </summary>
    public void AddBezier(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
    {
        if (isFigureStart)
        {
            path.blxj(x1, y1);
        }
        else
        {
            path.blxk(x1, y1);
        }
        path.blxm(x2, y2, x3, y3, x4, y4);
        isFigureStart = false;
    }

    public void AddBeziers(IntPoint[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923578152));
        }
        Offset2D[] converted = new Offset2D[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            converted[i] = (Offset2D)points[i];
        }
        AddBeziers(converted);
    }

    /// <summary>
    /// Needs 4 + 3k points, each curve sharing its end point with the next curve's start: seven
    /// points give curves 0 to 3 and 3 to 6, and six points are rejected.
    /// </summary>
    public void AddBeziers(Offset2D[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923578195));
        }
        if (points.Length < 4 || (points.Length - 4) % 3 != 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923578190));
        }
        Offset2D start = points[0];
        // The loop runs at i = 1, 4, 7 and so on, and start carries the previous curve's end point
        // forward.
        for (int i = 1; i < points.Length; i += 3)
        {
            AddBezier(start, points[i], points[i + 1], points[i + 2]);
            start = points[i + 2];
        }
    }

    public void AddCurve(Offset2D[] points)
    {
        AddCurve(points, 0.5f);
    }

    /// <summary>
    /// Adds a closed smoothed curve, so the next open segment starts a new figure; the overload
    /// without tension uses 0.5.
    /// </summary>
    public void AddCurve(Offset2D[] points, float tension)
    {
        CurveSmoother.SmoothClosedCurve(path, GeometryConverters2.ToFloatPointArray(points), tension);
        isFigureStart = true;
    }

    public void AddCurveContinuation(IntPoint[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923578220));
        }
        Offset2D[] converted = new Offset2D[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            converted[i] = (Offset2D)points[i];
        }
        AddCurveContinuation(converted);
    }

    public void AddCurveContinuation(Offset2D[] points)
    {
        AddCurveContinuation(points, 0.5f);
    }

    /// <summary>
    /// isFigureStart is passed through, so the smoothed curve starts a figure or joins the current
    /// one, and later segments continue it.
    /// </summary>
    public void AddCurveContinuation(Offset2D[] points, float tension)
    {
        CurveSmoother.SmoothCurve(path, GeometryConverters2.ToFloatPointArray(points), tension, isFigureStart);
        isFigureStart = false;
    }

    /// <summary>
    /// Requires offset + numberOfSegments to stay below the array length: with five points, offset
    /// 1 and three segments give 4, which passes. The figure flag is left as it was.
    /// </summary>
    public void AddCurveSegment(Offset2D[] points, int offset, int numberOfSegments, float tension)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923578215));
        }
        if (points.Length < 2 || offset < 0 || numberOfSegments <= 0 || offset + numberOfSegments >= points.Length)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923578190));
        }
        Vector22[] converted = GeometryConverters2.ToFloatPointArray(points);
        CurveSmoother.SmoothCurve(path, converted, offset, numberOfSegments, tension);
    }

    /// <summary>
    /// A rectangle is a closed figure, so the next open segment starts a new one.
    /// </summary>
    public void AddRectangle(FloatRect rect)
    {
        path.blxr(GeometryConverters2.ToIntRect(rect));
        isFigureStart = true;
    }

    public void AddRectangle(float x, float y, float width, float height)
    {
        AddRectangle(new FloatRect(x, y, width, height));
    }

    public void AddLine(Offset2D pt1, Offset2D pt2)
    {
        AddLine(pt1.GetX(), pt1.GetY(), pt2.GetX(), pt2.GetY());
    }

    /// <summary>
    /// When continuing a figure, the join to (x1, y1) is added only if blxw finds no last point or
    /// the last point differs, so consecutive connected lines add no duplicate point.
    /// </summary>
    public void AddLine(float x1, float y1, float x2, float y2)
    {
        if (isFigureStart)
        {
            path.blxj(x1, y1);
        }
        else
        {
            Vector22 last;
            if (!path.blxw(out last) || last.cdkt != x1 || last.cdku != y1)
            {
                path.blxk(x1, y1);
            }
        }
        path.blxk(x2, y2);
        isFigureStart = false;
    }

    /// <summary>
    /// An empty array is rejected; the first point starts a figure or joins the current one, and
    /// each further point adds a line to it.
    /// </summary>
    public void AddLines(Offset2D[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923578258));
        }
        if (points.Length == 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923578253), ResourceStrings2.GetString(-923578322));
        }
        Offset2D first = points[0];
        if (isFigureStart)
        {
            path.blxj(first.GetX(), first.GetY());
        }
        else
        {
            path.blxk(first.GetX(), first.GetY());
        }
        for (int i = 1; i < points.Length; i++)
        {
            Offset2D point = points[i];
            path.blxk(point.GetX(), point.GetY());
        }
        isFigureStart = false;
    }

    public void AddLines(IntPoint[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923578317));
        }
        Offset2D[] converted = new Offset2D[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            converted[i] = (Offset2D)points[i];
        }
        AddLines(converted);
    }

    /// <summary>
    /// connect chooses PathConnectMode.Connect for blxt; either way, later open segments continue
    /// from the added path.
    /// </summary>
    public void AddPath(PathBuilder5 addingPath, bool connect)
    {
        PathConnectMode mode = connect ? PathConnectMode.Connect : PathConnectMode.None;
        path.blxt(addingPath.GetPath(), mode);
        isFigureStart = false;
    }

    public void AddPie(IntRectangle rect, float startAngle, float sweepAngle)
    {
        AddPie(rect.GetLeft(), rect.GetTop(), rect.GetWidth(), rect.GetHeight(), startAngle, sweepAngle);
    }

    /// <summary>
    /// The arc always starts its own figure, a line to the bounds centre and a close turn it into a
    /// wedge, and the next open segment starts fresh.
    /// </summary>
    public void AddPie(float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        // FloatRect2 is built from edges, so x + width and y + height are passed as right and
        // bottom.
        FloatRect2 bounds = new FloatRect2(x, y, x + width, y + height);
        path.blxu(bounds, startAngle, sweepAngle, true, false);
        path.blxk(bounds.CenterX(), bounds.CenterY());
        path.blxn();
        isFigureStart = true;
    }

    /// <summary>
    /// Fewer than two points adds nothing and leaves the figure flag unchanged; otherwise the
    /// polygon always starts its own figure and is closed.
    /// </summary>
    public void AddPolygon(Offset2D[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923578312));
        }
        if (points.Length < 2)
        {
            return;
        }
        path.blxj(points[0].GetX(), points[0].GetY());
        for (int i = 1; i < points.Length; i++)
        {
            path.blxk(points[i].GetX(), points[i].GetY());
        }
        path.blxn();
        isFigureStart = true;
    }

    public void AddPolygon(IntPoint[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923578355));
        }
        Offset2D[] converted = new Offset2D[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            converted[i] = (Offset2D)points[i];
        }
        AddPolygon(converted);
    }

    /// <summary>
    /// These calls set isFigureStart, as closed shapes do.
    /// </summary>
    public void AddEllipse(IntRectangle rect)
    {
        path.blxq(rect.GetX(), rect.GetY(), rect.GetRight(), rect.GetBottom());
        isFigureStart = true;
    }

    public void AddEllipse(FloatRect rect)
    {
        // blxq receives the left, top, right and bottom edges, not a width and height.
        path.blxq(rect.GetLeft(), rect.GetTop(), rect.GetRight(), rect.GetBottom());
        isFigureStart = true;
    }

    /// <summary>
    /// Each rectangle becomes its own closed ellipse figure, in array order.
    /// </summary>
    public void AddEllipses(FloatRect[] rects)
    {
        if (rects == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923578350));
        }
        foreach (FloatRect rect in rects)
        {
            AddEllipse(rect);
        }
    }

    public void AddEllipses(IntRectangle[] rects)
    {
        if (rects == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923577881));
        }
        foreach (IntRectangle rect in rects)
        {
            AddEllipse(rect);
        }
    }

    public void AddString(string s, FontFace family, int style, float emSize, IntPoint origin, RenderState3 format)
    {
        AddString(s, family, style, emSize, (Offset2D)origin, format);
    }

    /// <summary>
    /// A point origin becomes a zero-size layout rectangle at that point.
    /// </summary>
    public void AddString(string s, FontFace family, int style, float emSize, Offset2D origin, RenderState3 format)
    {
        AddString(s, family, style, emSize, new FloatRect(origin.GetX(), origin.GetY(), 0f, 0f), format);
    }

    public void AddString(string s, FontFace family, int style, float emSize, IntRectangle layoutRect, RenderState3 format)
    {
        AddString(s, family, style, emSize, (FloatRect)layoutRect, format);
    }

    /// <summary>
    /// A null format is replaced by RenderState3.GetDefault(); the layout works in pixel units at
    /// 96 DPI with word wrap off, and the text outline that results is appended through blxt.
    /// </summary>
    public void AddString(string s, FontFace family, int style, float emSize, FloatRect layoutRect, RenderState3 format)
    {
        if (format == null)
        {
            format = RenderState3.GetDefault();
        }
        TextLayout3 layout = new TextLayout3();
        ShapeRenderMapper.ApplyLineEndings(format, UnitKind.Pixel, 96f, layout);
        ShapeRenderMapper.ApplyTextFont(s, new TextFont(family, emSize, (FontStyle3)style, UnitKind.Pixel), UnitKind.Pixel, 96f, layout);
        layout.SetWordWrap(false);
        layout.GetFontFamily().dtqf(true);
        path.blxt(layout.GetTextOutline(s, layout.AdjustBounds(GeometryConverters2.ToIntRect(layoutRect), null, null)));
    }

    public void StartFigure()
    {
        isFigureStart = true;
    }

    /// <summary>
    /// Closes the current figure with blxn; the next open segment then begins a new one.
    /// </summary>
    public void CloseFigure()
    {
        path.blxn();
        isFigureStart = true;
    }

    /// <summary>
    /// The result is written into a new geometry that then replaces the field, so the geometry
    /// object held before the call is no longer this builder's.
    /// </summary>
    public void ApplyTransform(AffineMatrix8 matrix)
    {
        PathGeometry2 transformed = new PathGeometry2();
        path.blxv(matrix.GetMatrix(), transformed);
        path = transformed;
    }

    public FloatRect GetBounds()
    {
        return GetBounds((AffineMatrix8)null);
    }

    public FloatRect GetBounds(AffineMatrix8 matrix)
    {
        return GetBounds(matrix, (Pen4)null);
    }

    /// <summary>
    /// Without a pen the bounds come straight from blxo, on a transformed copy when a matrix is
    /// given; the FloatRect is built from dgmo, Top, Width and Height.
    /// </summary>
    public FloatRect GetBounds(AffineMatrix8 matrix, Pen4 pen)
    {
        if (pen == null)
        {
            FloatRect2 bounds;
            if (matrix == null)
            {
                bounds = path.blxo();
            }
            else
            {
                // A temporary builder wraps the same geometry, so ApplyTransform swaps only that
                // builder's field and this path stays as it is.
                PathBuilder5 transformed = new PathBuilder5(path);
                transformed.ApplyTransform(matrix);
                bounds = transformed.path.blxo();
            }
            return new FloatRect(bounds.dgmo, bounds.Top, bounds.Width(), bounds.Height());
        }
        // With a pen the path is first stroked into an outline through the styled layout, and the
        // matrix is applied to that outline afterwards, so the stroke width is scaled by the
        // matrix too.
        TextLayout3 layout = new TextLayout3();
        ShapeRenderMapper.ApplyStyle(pen, layout);
        PathGeometry2 outline = new PathGeometry2();
        layout.DrawPath(path, outline);
        if (matrix != null)
        {
            PathGeometry2 transformedOutline = new PathGeometry2();
            outline.blxv(matrix.GetMatrix(), transformedOutline);
            outline = transformedOutline;
        }
        FloatRect2 outlineBounds = outline.blxo();
        return new FloatRect(outlineBounds.dgmo, outlineBounds.Top, outlineBounds.Width(), outlineBounds.Height());
    }

    public Offset2D GetLastPoint()
    {
        Vector22 last;
        path.blxw(out last);
        return new Offset2D(last.cdkt, last.cdku);
    }

    public void Widen()
    {
        Widen((AffineMatrix8)null);
    }

    public void Widen(AffineMatrix8 matrix)
    {
        Widen(matrix, 0.25f);
    }

    /// <summary>
    /// Replaces every quadratic and cubic segment with line segments, after first transforming the
    /// path in place when a matrix is given; moves, lines and closes are copied unchanged, and an
    /// arc throws NotSupportedException.
    /// </summary>
    public void Widen(AffineMatrix8 matrix, float flatness)
    {
        if (matrix != null)
        {
            ApplyTransform(matrix);
        }
        // A copy of the point list is indexed in step with the segment kinds; pointIndex always
        // points at the next unconsumed point.
        List<Vector22> points = new List<Vector22>(path.blwx());
        PathGeometry2 flattened = new PathGeometry2();
        int pointIndex = 0;
        for (int i = 0; i < path.blwu(); i++)
        {
            SegmentKind kind = path.blwv()[i];
            switch (kind)
            {
                case SegmentKind.End:
                    break;
                case SegmentKind.MoveTo:
                    flattened.blxj(points[pointIndex]);
                    pointIndex++;
                    break;
                case SegmentKind.LineTo:
                    flattened.blxk(points[pointIndex]);
                    pointIndex++;
                    break;
                // A curve begins at the point before pointIndex: for MoveTo P0 then CubicTo P1 P2
                // P3, pointIndex is 1, so points 0 to 3 are copied and pointIndex becomes 4.
                case SegmentKind.QuadTo:
                case SegmentKind.CubicTo:
                    int segmentPoints = kind == SegmentKind.QuadTo ? 2 : 3;
                    int curveLength = segmentPoints + 1;
                    Vector22[] curve = new Vector22[curveLength];
                    points.CopyTo(pointIndex - 1, curve, 0, curveLength);
                    pointIndex += segmentPoints;
                    AddFlattenedCurve(flatness, flattened, kind, curve);
                    break;
                case SegmentKind.ArcTo:
                    throw new NotSupportedException();
                case SegmentKind.Close:
                    flattened.blxn();
                    break;
                default:
                    throw new InvalidOperationException(ResourceStrings2.GetString(-923577876));
            }
        }
        // The flattened geometry is written back into the current one through blxi.
        path.blxi(flattened);
    }

    public void AddGeometry(Pen4 pen)
    {
        AddGeometry(pen, (AffineMatrix8)null);
    }

    public void AddGeometry(Pen4 pen, AffineMatrix8 matrix)
    {
        AddGeometry(pen, matrix, 0.25f);
    }

    /// <summary>
    /// Transforms in place first when a matrix is given, then replaces the path with the outline
    /// the pen strokes around it.
    /// </summary>
    public void AddGeometry(Pen4 pen, AffineMatrix8 matrix, float flatness)
    {
        if (matrix != null)
        {
            ApplyTransform(matrix);
        }
        TextLayout3 layout = new TextLayout3();
        ShapeRenderMapper.ApplyStyle(pen, layout);
        PathGeometry2 outline = new PathGeometry2();
        layout.DrawPath(path, outline);
        path.blxi(outline);
    }

    /// <summary>
    /// Clears the geometry through blyb and sets the figure flag so the next segment starts a new
    /// figure.
    /// </summary>
    public void Reset()
    {
        path.blyb();
        StartFigure();
    }

    public void Flatten()
    {
        path.blxf();
    }

    /// <summary>
    /// Fills a new geometry from the current one through blxz and swaps it in, so any caller
    /// holding the old geometry no longer shares it with this builder.
    /// </summary>
    public void Duplicate()
    {
        PathGeometry2 copy = new PathGeometry2();
        copy.blxz(path);
        path = copy;
    }

    public void NotSupported()
    {
        ErrorReporter.emex(ResourceStrings2.GetString(-923577915));
    }

    public bool IsVisible(float x, float y)
    {
        return path.blyd(x, y);
    }

    public bool IsVisible(float x, float y, RenderBridge graphics)
    {
        return path.blyd(x, y);
    }

    public bool IsVisible(int x, int y)
    {
        return path.blyd(x, y);
    }

    public bool IsVisible(int x, int y, RenderBridge graphics)
    {
        return path.blyd(x, y);
    }

    public bool IsVisible(IntPoint point)
    {
        return path.blyd(point.GetX(), point.GetY());
    }

    public bool IsVisible(IntPoint point, RenderBridge graphics)
    {
        return path.blyd(point.GetX(), point.GetY());
    }

    public bool IsVisible(Offset2D point)
    {
        return path.blyd(point.GetX(), point.GetY());
    }

    public bool IsVisible(Offset2D point, RenderBridge graphics)
    {
        return path.blyd(point.GetX(), point.GetY());
    }

    /// <summary>
    /// Each overload fills in one default before delegating: no matrix, then ShadingMode.None, then
    /// 0.25 as the last argument.
    /// </summary>
    public void FillPolygon(Offset2D[] points, FloatRect rect)
    {
        FillPolygon(points, rect, (AffineMatrix8)null);
    }

    public void FillPolygon(Offset2D[] points, FloatRect rect, AffineMatrix8 matrix)
    {
        FillPolygon(points, rect, matrix, ShadingMode.None);
    }

    public void FillPolygon(Offset2D[] points, FloatRect rect, AffineMatrix8 matrix, ShadingMode mode)
    {
        FillPolygon(points, rect, matrix, mode, 0.25f);
    }

    /// <summary>
    /// Alternate maps to EvenOdd and Winding to NonZero; any other value throws.
    /// </summary>
    internal static FillMode3 ToNativeFillMode(PolygonFillMode mode)
    {
        if (mode == PolygonFillMode.Alternate)
        {
            return FillMode3.EvenOdd;
        }
        if (mode == PolygonFillMode.Winding)
        {
            return FillMode3.NonZero;
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923578089));
    }

    /// <summary>
    /// Turns a tolerance into a flatness value scaled by the segment's size, so larger curves get a
    /// coarser value.
    /// </summary>
    private double GetFlatness(float tolerance, PathGeometry2 segment)
    {
        FloatRect2 bounds = segment.blxo();
        // scale is the bounds diagonal divided by 500; a 300 by 400 segment has a diagonal of 500
        // and so a scale of 1.
        double scale = Math.Sqrt(bounds.Width() * bounds.Width() + bounds.Height() * bounds.Height()) / 500d;
        double flatness;
        // Tolerances below 1 are clamped to at least 1e-06; with scale 1 and the default 0.25 this
        // gives 0.78^11 × 16 + 0.3 × 1.8^1.1, about 1.04 + 0.57 = 1.61.
        if (tolerance < 1f)
        {
            tolerance = Math.Max(1e-06f, tolerance);
            flatness = Math.Pow(1.03 - tolerance, 11d) * 16d * Math.Pow(scale, 1.1) + 0.3 * Math.Pow(scale * 1.8, 1.1);
        }
        else
        {
            // Tolerances of 1 or more are capped at 100; at 100 and scale 1 the first term is
            // 7e-13 and the result is about 0.019.
            tolerance = Math.Min(tolerance, 100f);
            flatness = Math.Pow(101d - tolerance, 6d) * 7e-13 * Math.Pow(scale, 1.1) + 0.01 * Math.Pow(scale * 1.8, 1.1);
        }
        return flatness;
    }

    /// <summary>
    /// Builds a one-segment geometry from the curve's points, flattens it and appends its points as
    /// lines to the target; only QuadTo and CubicTo are accepted.
    /// </summary>
    private void AddFlattenedCurve(float tolerance, PathGeometry2 target, SegmentKind kind, Vector22[] points)
    {
        PathGeometry2 segment = new PathGeometry2();
        segment.blxj(points[0]);
        if (kind == SegmentKind.QuadTo)
        {
            segment.blxl(points[1], points[2]);
        }
        else if (kind == SegmentKind.CubicTo)
        {
            segment.blxm(points[1], points[2], points[3]);
        }
        else
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923577876));
        }
        double flatness = GetFlatness(tolerance, segment);
        // blyc receives the computed flatness, and blwx then returns the points of the flattened
        // segment.
        segment.blyc(flatness, 0d, 0d);
        Vector22[] flattened = segment.blwx();
        // Index 0 is skipped because it is the curve's start point, which the target already holds
        // as its last point.
        for (int i = 1; i < flattened.Length; i++)
        {
            target.blxk(flattened[i]);
        }
    }
}
