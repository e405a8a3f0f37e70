using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

internal sealed class LineEndRenderer : IAnnotationSink
{
    /// <summary>
    /// Line formatting.
    /// </summary>
    private LayoutState lineFormat;

    /// <summary>
    /// Specifies whether the start of a line is being processed.
    /// </summary>
    private bool isLineStart;

    /// <summary>
    /// Result path.
    /// </summary>
    private AnnotationShape resultPath;

    /// <summary>
    /// Visualization shapes.
    /// </summary>
    private List<AnnotationShape> shapes;

    /// <summary>
    /// Pen used for custom line ends.
    /// </summary>
    private Pen2 customPen;

    /// <summary>
    /// Line end size.
    /// </summary>
    private float lineEndSize;

    public static void AddLineEnds(List<AnnotationShape> items, AnnotationShape item, LayoutState context)
    {
        // ProcessLineEnds dereferences the item style without checking it, so a null style must
        // stop here.
        if (context == null || item.GetStyle() == null)
        {
            return;
        }

        var renderer = new LineEndRenderer();
        renderer.ProcessLineEnds(items, item, context);
    }

    public static bool HasLineEnd(LayoutState format)
    {
        if (format == null)
        {
            return false;
        }

        // Any connector style other than QuarterRoundToRight counts as having a line end, even
        // when neither end has an arrow.
        if (format.Style() != ConnectorType.QuarterRoundToRight ||
            format.Left().GetArrowStyle() != ArrowStyle.None ||
            format.Right().GetArrowStyle() != ArrowStyle.None)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Performs line ends processing.
    /// </summary>
    /// <param name="items">Result item list.</param>
    /// <param name="item">Line item.</param>
    /// <param name="context">Run context.</param>
    private void ProcessLineEnds(List<AnnotationShape> items, AnnotationShape item, LayoutState context)
    {
        this.lineFormat = context.Duplicate();
        if (!LineEndRenderer.HasLineEnd(lineFormat))
        {
            return;
        }

        MergeTracker.Register(item.GetGeometry());
        this.resultPath = new AnnotationShape();
        this.resultPath.SetFill(item.GetStyle().Brush());

        // The marker size never drops below 0.75, so hairlines still get visible ends.
        this.lineEndSize = Math.Max(this.lineFormat.Scale(), 0.75f); // Line end size.
        var itemLineSize = item.GetStyle() == null ? 0 : item.GetStyle().Width();

        // Add shapes of line ends.
        shapes = new List<AnnotationShape>();
        this.customPen = item.GetStyle().Clone(); // Backup initial line pen.
        // Custom open line ends are stroked with a copy of this pen. Forcing a solid dash keeps
        // the line's dash pattern off the markers.
        this.customPen.DashStyle(DashStyle.Solid);
        for (var i = 0; i < item.GetGeometry().GetFigureCount(); i++)
        {
            var subpath = item.GetGeometry().GetFigures()[i];
            // Closed figures have no ends, and empty ones have nothing to mark.
            if (!subpath.IsClosed() && subpath.GetCount() != 0)
            {
                // GetLineEndType and the Left/Right lookups read isLineStart. It must therefore be
                // set before each ProcessSubpath call.
                this.isLineStart = true;  // Line start
                this.ProcessSubpath(subpath, itemLineSize);

                this.isLineStart = false; // Line end
                this.ProcessSubpath(subpath, itemLineSize);
            }
        }

        if (this.resultPath.GetGeometry().GetFigureCount() == 0 && this.shapes.Count == 0)
        {
            return;
        }

        int capacity = items.Count + this.resultPath.GetGeometry().GetFigureCount() + shapes.Count;
        ListHelpers.RemoveItemAt(items, capacity);

        // Add figures
        for (int i = 0; i < this.shapes.Count; i++)
        {
            // Custom shapes are added before the filled marker figures, so the filled markers come
            // later in the list.
            items.Add(CurveSimplifier.CopyPath(this.shapes[i], false));
        }

        // Add extended line for arrows and other markers.
        for (int i = 0; i < this.resultPath.GetGeometry().GetFigureCount(); i++)
        {
            var plane = new AnnotationShape();
            plane.GetGeometry().GetFigures().Add(this.resultPath.GetGeometry().GetFigures()[i]);
            if (item.GetStyle() != null)
            {
                plane.SetFill(item.GetStyle().Brush());
            }

            // Each marker figure is filled with the line's brush and has no outline.
            plane.SetStyle((Pen2)null);
            items.Add(CurveSimplifier.CopyPath(plane, false));
        }
    }

    /// <summary>
    /// Creates line end shapes.
    /// </summary>
    /// <param name="subpath">Segment of the path.</param>
    /// <param name="lineSize">Size of the real drawn line.</param>
    private void ProcessSubpath(PathFigure subpath, float lineSize)
    {
        // Find the proper item (first or last), skipping items smaller than the line size.
        var index = 0;
        var count = subpath.GetCount();
        for (var j = index; j < count; j++)
        {
            var rect = BoundsCalculator.GetBoundsOfShape(this.isLineStart ? subpath.GetElements()[j] : subpath.GetElements()[count - j - 1]);

            // Skip the item if it is smaller than the line size used to draw the path.
            if (rect.Width >= lineSize || rect.Height >= lineSize)
            {
                index = j;
                break;
            }
        }

        // If no element is larger than the line width, index stays 0 and the outermost element is
        // used anyway.
        subpath.GetElements()[this.isLineStart ? index : count - index - 1].Draw(this);
    }

    void IAnnotationSink.Visit(PathFigure figure)
    {
    }

    void IAnnotationSink.RebuildAfterChange(PathFigure figure)
    {
    }

    /// <summary>
    /// Processes a line item.
    /// </summary>
    void IAnnotationSink.Visit(PointPath line)
    {
        // A direction needs at least two points.
        if (line.GetPoints().GetCount() < 2)
        {
            return;
        }

        var endType = this.GetLineEndType();
        if (endType == ArrowStyle.None)
        {
            return;
        }

        var index = PathTables.GetLastIndex(line, this.isLineStart); // Point index.

        // Endpoint location.
        var endPoint = line.GetPoints()[index];

        // Arrow's direction and type
        ImageSize2 direction, type;

        if (this.isLineStart)
        {
            // Start arrow.
            direction = this.lineFormat.Left().GetDirection();
            type = this.lineFormat.Left().GetSizeType();
        }
        else
        {
            // End arrow.
            direction = this.lineFormat.Right().GetDirection();
            type = this.lineFormat.Right().GetSizeType();
        }

        // Real shortened length.
        var shortenedLength = LineEndGeometry.GetEndSize(
            endType, this.lineEndSize, direction, type, PathTables.GetMarginValue(this.isLineStart, this.lineFormat));

        // A false result means the line could not be adjusted, and no marker is drawn for this
        // end.
        if (!LineEndGeometry.ExtendLineEnd(line, endType, shortenedLength, this.isLineStart))
        {
            return;
        }

        // Another endpoint.
        var referencePoint = shortenedLength < 0
            ? line.GetPoints()[this.isLineStart ? 2 : line.GetPoints().GetCount() - 3]
            : line.GetPoints()[this.isLineStart ? 0 : line.GetPoints().GetCount() - 1];

        // Reference point might be invalid, try by next item coordinates.
        if (referencePoint.Equals(endPoint))
        {
            // This falls back to the neighbour of the endpoint so that the direction vector is not
            // zero.
            referencePoint = line.GetPoints()[index + (this.isLineStart ? 1 : -1)];
        }

        var directionVector = new PointF(endPoint.X - referencePoint.X, endPoint.Y - referencePoint.Y);
        var angle = 0.0f;
        // A zero vector leaves the angle at 0 rather than passing NaN to GetAngle.
        if (directionVector.X != 0 || directionVector.Y != 0)
        {
            angle = LineEndRenderer.GetAngle(directionVector);
        }

        this.CreateLineEndShapes(endPoint, angle, direction, type);
    }

    /// <summary>
    /// Processes a Bezier curve item.
    /// </summary>
    void IAnnotationSink.Visit(BezierSegment segment)
    {
        var endType = this.GetLineEndType();
        if (endType == ArrowStyle.None)
        {
            return;
        }

        var points = new[] { segment.StartPoint2(), segment.Control1(), segment.Control2(), segment.EndPoint2() };
        var backIndex = points.Length - 1;

        // Selecting proper indexes by which we get reference points.
        int zero, delta;

        // Arrow direction and type.
        ImageSize2 direction, type;

        if (this.isLineStart)
        {
            zero = 0;
            delta = 1; // Start arrow at the beginning of a curve.
            direction = this.lineFormat.Left().GetDirection();
            type = this.lineFormat.Left().GetSizeType();
        }
        else
        {
            zero = backIndex;
            delta = -1; // End arrow at the end of a curve.
            direction = this.lineFormat.Right().GetDirection();
            type = this.lineFormat.Right().GetSizeType();
        }

        var endpoint = points[zero];
        var reference = points[zero + delta];

        var index = zero + delta;
        // Coincident control points give no direction, so the next distinct point is used. The
        // loop stops at the opposite endpoint.
        while (endpoint == reference && index > 0 && index < backIndex) // Skip equal points.
        {
            index += delta;
            reference = points[index];
        }

        var directionVector = new PointF(endpoint.X - reference.X, endpoint.Y - reference.Y);
        // A horizontal tangent may come from a degenerate control polygon. When the chord is
        // vertical or steeper than slope 30, a point sampled just inside the curve gives the
        // direction instead.
        if (directionVector.Y == 0)
        {
            directionVector = this.GetCurveDirection(segment, directionVector, endpoint);
        }

        // If every point coincides, no direction exists and no marker is drawn.
        if (directionVector.IsEmpty)
        {
            return;
        }

        var angle = LineEndRenderer.GetAngle(directionVector);
        this.CreateLineEndShapes(endpoint, angle, direction, type);

        // Real shortened length.
        var shortenedLength = LineEndGeometry.GetEndSize(endType, this.lineEndSize, direction, type, PathTables.GetMarginValue(this.isLineStart, this.lineFormat));
        // The endpoints are adjusted only after the marker has been built. This keeps the marker
        // at the original endpoint and direction.
        LineEndGeometry.AdjustEndpoints(segment, shortenedLength, this.isLineStart);
    }

    private static float GetAngle(PointF vector) // Arrow angle.
    {
        // The angle is measured from straight up on screen (y grows downward), turning clockwise.
        // (0,-1) gives 0, (1,0) gives 90, (0,1) gives 180 and (-1,0) gives 270. A zero vector
        // divides by zero, so callers must filter it out first.
        var angle = (float)FloatComparer.ToDegrees(Math.Acos(-vector.Y / (float)Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y)));
        if (vector.X < 0)
        {
            angle = 360 - angle;
        }

        return angle;
    }

    /// <summary>
    /// Gets direction of the curve end. Handles uninitialized first derivative.
    /// </summary>
    private PointF GetCurveDirection(BezierSegment segment, PointF direction, PointF endpoint)
    {
        // Direction vector.
        var start = this.isLineStart ? segment.StartPoint2() : segment.EndPoint2();
        var end = this.isLineStart ? segment.EndPoint2() : segment.StartPoint2();
        var area = new LineSegment(start, end);

        if (area.IsVertical() || Math.Abs(area.GetSlope()) > 30)
        {
            var anotherPoint = segment.PointAt(this.isLineStart ? 0.075f : 0.925f);
            direction = new PointF(endpoint.X - anotherPoint.X, endpoint.Y - anotherPoint.Y);
        }

        return direction;
    }

    /// <summary>
    /// Creates shapes of line end.
    /// </summary>
    /// <param name="endpoint">Endpoint.</param>
    /// <param name="angle">Angle.</param>
    /// <param name="direction">Arrow direction.</param>
    /// <param name="type">Arrow type.</param>
    private void CreateLineEndShapes(PointF endpoint, float angle, ImageSize2 direction, ImageSize2 type)
    {
        var lineEndType = this.GetLineEndType();
        var lineTemplate = new PathFigure();
        var list = new List<DrawingElement>();

        // Built-in templates are scaled by at least 2.
        var itemSize = Math.Max(this.lineEndSize, 2f);

        lineTemplate.SetClosed(true);

        // The scale factors come from tables indexed by the numeric values of direction and type.
        // Those values must stay within the table bounds.
        var scaleX = PathTables.StepTable[(int)direction];
        var scaleY = PathTables.StepTable[(int)type];

        switch (lineEndType)
        {
            case ArrowStyle.Arrow:
                list.Add(new PointPath(PathTables.AngleTable));
                break;
            case ArrowStyle.Stealth:
                list.Add(new PointPath(PathTables.WidthTable));
                break;
            case ArrowStyle.Open:
                this.CreateOpenArrow(list, direction, type);
                // The open arrow already includes the size and table scales in its points, so the
                // common scaling below must be neutral.
                itemSize = 1;
                scaleY = scaleX = 1;
                break;
            case ArrowStyle.Diamond:
                list.Add(new PointPath(PathTables.HeightTable));
                break;
            case ArrowStyle.Oval:
                LineEndRenderer.AddCircle(list);
                break;
            case ArrowStyle.Custom:
                // Custom ends go to shapes with their own style and skip the shared filled result
                // path.
                this.AddCustomLineEnd(angle, endpoint);
                return;
            // No template is added, so the empty-list check below returns.
            case ArrowStyle.None:
                break;
            default:
                throw new InvalidOperationException("Unknown line end type.");
        }

        if (list.Count == 0)
        {
            return;
        }

        scaleX *= itemSize;
        scaleY *= itemSize;
        // The order matters. Scale the template, shift it along its own axis by the shortened
        // length, rotate it, and only then move it to the endpoint. Shifting after the rotation
        // would push the marker in page coordinates instead of along the line.
        var matrix = new TransformMatrix();
        matrix.Scale(scaleX, scaleY, MatrixOrder.Prepend);
        matrix.Translate(0, this.GetShortenedLength(lineEndType, direction, type), MatrixOrder.Append);
        matrix.Rotate(angle, MatrixOrder.Append);
        matrix.Translate(endpoint.X, endpoint.Y, MatrixOrder.Append);
        for (var i = 0; i < list.Count; i++)
        {
            var item = list[i];
            item.DrawTo(matrix);
            lineTemplate.GetElements().Add(item);
        }

        this.resultPath.GetGeometry().GetFigures().Add(lineTemplate);
    }

    /// <summary>
    /// Creates an open arrow (line end type).
    /// </summary>
    /// <param name="figures">Shapes.</param>
    /// <param name="direction">Arrow direction.</param>
    /// <param name="type">Arrow type.</param>
    private void CreateOpenArrow(List<DrawingElement> figures, ImageSize2 direction, ImageSize2 type)
    {
        // Scale factors
        var scale = PathTables.SizeTable[(int)direction][(int)type];
        var scaleXFigures = scale.Width;
        var scaleYFigures = scale.Height;
        var itemSize = Math.Max(this.lineEndSize, 2f) * 3.5f;
        var deltaY = 0.577f * itemSize;

        // Path
        figures.Add(new PointPath(new float[2]));
        // The value 0.577 is about tan 30°, so each arm sits 30° off the axis. With lineEndSize 1,
        // itemSize is max(1,2)*3.5 = 7 and deltaY is about 4.04, so the arm tip is at
        // ((4.04-0.25)*sx, 7.433*sy).
        var arrowPoint = new PointF((deltaY - this.lineEndSize * 0.25f) * scaleXFigures, (itemSize + this.lineEndSize * 0.433f) * scaleYFigures);

        this.AddArc(figures, arrowPoint, 330, 180);
        figures.Add(new PointPath(new[] { 0, 2 * this.lineEndSize * PathTables.OffsetTable[(int)direction][(int)type] }));
        // The second arm mirrors the first across the marker axis.
        arrowPoint = new PointF(-arrowPoint.X, arrowPoint.Y);
        this.AddArc(figures, arrowPoint, 30, 180);
    }

    /// <summary>
    /// Arc
    /// </summary>
    /// <param name="figures">Figure collection.</param>
    /// <param name="point">Arc location.</param>
    /// <param name="start">Start angle.</param>
    /// <param name="sweep">Sweep angle.</param>
    private void AddArc(List<DrawingElement> figures, PointF point, double start, double sweep)
    {
        var ellipse = new EllipseArcBuilder();
        // This centres a circle of diameter lineEndSize on the given point, which rounds the arm
        // tip.
        ellipse.SetLocation(new PointF(point.X - this.lineEndSize * 0.5f, point.Y - this.lineEndSize * 0.5f));
        ellipse.SetSize(new SizeF(this.lineEndSize, this.lineEndSize));
        ellipse.SetStartAngle(start);
        ellipse.SetSweepAngle(sweep);
        var path = ellipse.ToBezierPath();

        // Add points to the path.
        for (var i = 0; i < path.GetCount(); i++)
        {
            figures.Add(new BezierSegment(path, i));
        }
    }

    /// <summary>
    /// Circle.
    /// </summary>
    /// <param name="figures">Figure collection.</param>
    private static void AddCircle(List<DrawingElement> figures)
    {
        var ellipse = new EllipseArcBuilder();
        // This is a circle of diameter 3 centred on the origin. The later transform scales it and
        // moves it to the endpoint.
        ellipse.SetLocation(new PointF(-3.0f / 2, -3.0f / 2));
        ellipse.SetSize(new SizeF(3, 3));
        ellipse.SetStartAngle(0);
        ellipse.SetSweepAngle(360);
        var path = ellipse.ToBezierPath();

        // Add points to the path.
        for (var i = 0; i < path.GetCount(); i++)
        {
            figures.Add(new BezierSegment(path, i));
        }
    }

    /// <summary>
    /// Gets length of the shortened segment.
    /// </summary>
    private float GetShortenedLength(ArrowStyle endType, ImageSize2 directionDraw, ImageSize2 type)
    {
        switch (endType)
        {
            case ArrowStyle.Open:
                // Only open arrows are offset along their axis. Every other type stays at the
                // endpoint.
                return this.lineEndSize * PathTables.RatioTable[(int)directionDraw][(int)type];

            default:
                return 0;
        }
    }

    /// <summary>
    /// Line end type.
    /// </summary>
    private ArrowStyle GetLineEndType() => this.isLineStart ? this.lineFormat.Left().GetArrowStyle() : this.lineFormat.Right().GetArrowStyle();

    /// <summary>
    /// Adds the start or the end custom line end shape.
    /// </summary>
    private void AddCustomLineEnd(float angle, PointF endpoint)
    {
        var shape = this.GetCustomLineEnd();
        switch (shape.GetSource())
        {
            case RenderTarget.Vector:
                this.AddCustomFigure((StrokeStyle)shape, endpoint, angle);
                break;
            case RenderTarget.Bitmap:
                // Only vector shapes can become geometry, so bitmap shapes draw nothing.
                break; // Ignore non-vector line end shapes
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Gets the start or end custom line end shape.
    /// </summary>
    private ScaledSourceBase GetCustomLineEnd() => this.isLineStart ? this.lineFormat.Left().GetCustomShape() : this.lineFormat.Right().GetCustomShape();

    /// <summary>
    /// Add custom line end's figure to current subpath.
    /// </summary>
    private void AddCustomFigure(StrokeStyle shape, PointF endpoint, float angle)
    {
        // A vector shape without source geometry cannot be drawn.
        if (shape.GetSource2() == null)
        {
            throw new ArgumentNullException("path");
        }

        // Figure
        var path = new AnnotationShape(shape.GetSource2().ToGeometry());

        // Transform matrix
        angle = (float)FloatComparer.NormalizeAngle(angle - 180f);
        var matrix = new TransformMatrix();
        // The scale is uniform. For example, lineEndSize 2 with a shape scale of 1.5 gives 3.
        var scale = this.lineEndSize * shape.GetScale();
        matrix.Scale(scale, scale, MatrixOrder.Append); // Uniform
        matrix.Rotate(angle, MatrixOrder.Append);
        matrix.Translate(endpoint.X, endpoint.Y, MatrixOrder.Append);

        // Apply to current subpath.
        path.ApplyTransform(matrix);

        // Line end fill and line color.
        this.ApplyCustomStyle(path, shape);

        this.shapes.Add(path);
    }

    /// <summary>
    /// Sets graphics properties for drawing a line end shape.
    /// </summary>
    private void ApplyCustomStyle(AnnotationShape path, StrokeStyle shape)
    {
        if (!shape.IsClosed())
        {
            // Use frame color.
            path.SetStyle(this.customPen.Clone());
            var pen = path.GetStyle();
            pen.Width(pen.Width() * shape.GetScale());
            path.GetStyle().StartCap(shape.GetStartCap());
            path.GetStyle().EndCap(shape.GetEndCap());
            path.GetStyle().LineJoin(shape.GetLineJoin());
            path.GetStyle().MiterLimit(shape.GetMiterLimit());
            path.SetFill((Brush2)null);
        }
        else
        {
            // Closed custom shapes are filled with the line's brush and have no outline.
            path.SetStyle((Pen2)null);
            if (this.customPen != null)
            {
                path.SetFill(this.customPen.Brush());
            }
        }
    }
}
