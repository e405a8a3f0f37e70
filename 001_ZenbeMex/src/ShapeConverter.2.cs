/*
 * Turns parsed shape elements into Shape2 paths for a RenderContext2. ResolveShape follows a
 * reference element to its target, ReadLayout stores that target's geometry and style attributes
 * as a CellLayoutSettings on the element, and CreateShape reads that layout back to build the
 * figure for the tag. ApplyPaint then adds stroke, fill and opacity. AppendShape adds the result
 * and its start and end markers to the context, while the two Convert methods return only a
 * child's path with the parent's transform applied. Fills that reference a gradient element are
 * rebuilt by AdjustGradient, which moves the stops along the rotated area the gradient covers.
 * ReadLayout must run before CreateShape, because CreateShape has no other source for the
 * element's layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal static class ShapeConverter
{
    /// <summary>
    /// A null from ResolveShape (empty or unknown reference, or a shape CreateShape rejects) adds
    /// nothing. The shape is added before its markers, so the markers follow it in the context's
    /// element order.
    /// </summary>
    internal static void AppendShape(RenderContext2 context, ShapeOptions element)
    {
        Shape2 shape = ResolveShape(context, element);
        if (shape != null)
        {
            context.AddElement(shape);
            AppendMarkers(shape, element, context);
        }
    }

    /// <summary>
    /// Returns null unless the element has exactly one element child with an accepted tag and a
    /// fill that passes IsSimpleFill. The child's own transform is passed as the starting value
    /// when the parent's transform is read, and the result is set on the path that is returned.
    /// </summary>
    internal static PathGroup ConvertGroupWithSingleChild(RenderContext2 context, ShapeOptions element)
    {
        List<ShapeOptions> children = element.GetElementChildren();
        if (children.Count != 1)
        {
            return null;
        }
        ShapeOptions child = children[0];
        string tagName = child.GetTagName();
        // These are all the tags CreateShape builds a figure for, except the one that builds a
        // single line.
        if (tagName != StringTable.GetString(1247208258) && tagName != StringTable.GetString(1247257198) && tagName != StringTable.GetString(1247139200) && tagName != StringTable.GetString(1247105220) && tagName != StringTable.GetString(1247346136) && tagName != StringTable.GetString(1247748227))
        {
            return null;
        }
        if (!IsSimpleFill(child))
        {
            return null;
        }
        Shape2 shape = ResolveShape(context, child);
        if (shape == null)
        {
            return null;
        }
        TransformMatrix transform = AttributeReader.ReadTransform(context, element, shape.GetTransform());
        if (transform != null)
        {
            shape.GetPath().SetTransform(transform);
        }
        return shape.GetPath();
    }

    /// <summary>
    /// True only when the fill entry exists, is not of the None or Transparent kind, reads as a
    /// color equal to ColorValue.White, and opacity is unset (NaN) or at least 1. For example, a
    /// white fill with opacity 0.5 returns false.
    /// </summary>
    private static bool IsSimpleFill(ShapeOptions element)
    {
        if (element.GetStyle()[StringTable.GetString(1247210091)] == null)
        {
            return false;
        }
        AttributeValue2 fill = element.GetStyle()[StringTable.GetString(1247210091)].GetValue();
        if (fill.IsKind(ColorKind2.None) || fill.IsKind(ColorKind2.Transparent))
        {
            return false;
        }
        ColorValue color = AttributeReader.ReadColor(element, StringTable.GetString(1247210091));
        if (color == null || !color.Equals(ColorValue.White))
        {
            return false;
        }
        float opacity = AttributeReader.ReadFloat(element, StringTable.GetString(1247207741));
        return float.IsNaN(opacity) || opacity >= 1f;
    }

    /// <summary>
    /// Unlike ConvertGroupWithSingleChild, this uses GetChildren, checks neither tag nor fill, and
    /// takes only the last child. It returns null when there are no children or the shape cannot be
    /// built.
    /// </summary>
    internal static PathGroup ConvertLastChild(RenderContext2 context, ShapeOptions element)
    {
        if (element.GetChildren().Count == 0)
        {
            return null;
        }
        ShapeOptions lastChild = element.GetChildren()[element.GetChildren().Count - 1];
        Shape2 shape = ResolveShape(context, lastChild);
        if (shape == null)
        {
            return null;
        }
        TransformMatrix transform = AttributeReader.ReadTransform(context, element, shape.GetTransform());
        if (transform != null)
        {
            shape.GetPath().SetTransform(transform);
        }
        return shape.GetPath();
    }

    /// <summary>
    /// For the reference tag, the id in attribute 1247103682 is looked up in the context, and a
    /// blank id or an unknown target gives null. The layout is then read from the target, so the
    /// referenced element's own attributes define the shape.
    /// </summary>
    private static Shape2 ResolveShape(RenderContext2 context, ShapeOptions element)
    {
        ShapeOptions target = element;
        if (element.GetTagName() == StringTable.GetString(1247210890))
        {
            string reference = element.GetAttribute(StringTable.GetString(1247103682));
            if (!TextUtilities.HasContent(reference))
            {
                return null;
            }
            ShapeOptions referenced = context.FindElementById(reference);
            if (referenced == null)
            {
                return null;
            }
            target = referenced;
        }
        ReadLayout(context, target);
        return CreateShape(target, context);
    }

    /// <summary>
    /// Each setter is passed its current getter as the default, so a missing attribute keeps the
    /// value of a fresh CellLayoutSettings. The field names do not match their use: CreateShape
    /// takes BorderTop and BorderBottom as a position, BorderLeft and BorderRight as a size, and
    /// PaddingTop and PaddingBottom as radii.
    /// </summary>
    private static void ReadLayout(RenderContext2 context, ShapeOptions element)
    {
        CellLayoutSettings layout = new CellLayoutSettings();
        // TopText is later split into points by ParsePoints, and BottomText is parsed as path
        // data.
        layout.SetTopText(AttributeReader.ReadString(element, StringTable.GetString(1247748196), layout.GetTopText()));
        layout.SetBottomText(AttributeReader.ReadString(element, StringTable.GetString(1247024257), layout.GetBottomText()));
        // PaddingLeft and PaddingRight give the end point of the line shape.
        layout.SetPaddingLeft(AttributeReader.ReadLength(context, element, StringTable.GetString(1247031760), layout.GetPaddingLeft()));
        layout.SetPaddingRight(AttributeReader.ReadLength(context, element, StringTable.GetString(1247210721), layout.GetPaddingRight()));
        // BorderTop is read from three attributes in turn, and each read uses the previous result
        // as its default. The last attribute present wins. BorderBottom below works the same way.
        layout.SetBorderTop(AttributeReader.ReadLength(context, element, StringTable.GetString(1247031777), layout.GetBorderTop()));
        layout.SetBorderTop(AttributeReader.ReadLength(context, element, StringTable.GetString(1247210667), layout.GetBorderTop()));
        layout.SetBorderTop(AttributeReader.ReadLength(context, element, StringTable.GetString(1247210739), layout.GetBorderTop()));
        layout.SetBorderBottom(AttributeReader.ReadLength(context, element, StringTable.GetString(1247022065), layout.GetBorderBottom()));
        layout.SetBorderBottom(AttributeReader.ReadLength(context, element, StringTable.GetString(1247210658), layout.GetBorderBottom()));
        layout.SetBorderBottom(AttributeReader.ReadLength(context, element, StringTable.GetString(1247210730), layout.GetBorderBottom()));
        // Both radii default to 0, and CreateRoundedRectangle treats 0 as "copy the other radius".
        layout.SetPaddingTop(AttributeReader.ReadLength(context, element, StringTable.GetString(1247747267), 0f));
        layout.SetPaddingBottom(AttributeReader.ReadLength(context, element, StringTable.GetString(1247747258), 0f));
        // When both radius attributes are present and either one is zero, both are reset. For
        // example, 5 and 0 become 0 and 0, so the rectangle drawn has square corners instead of
        // copying 5.
        if (element.HasAttribute(StringTable.GetString(1247747267)) && element.HasAttribute(StringTable.GetString(1247747258)))
        {
            if (MathUtil.IsZero(layout.GetPaddingTop()) || MathUtil.IsZero(layout.GetPaddingBottom()))
            {
                layout.SetPaddingBottom(0f);
                layout.SetPaddingTop(0f);
            }
        }
        // A single radius attribute, when present, overrides both radii. For example, 4 gives top
        // 4 and bottom 4, so the ellipse branch draws an 8 by 8 circle.
        if (TextUtilities.HasContent(element.GetAttribute(StringTable.GetString(1247024161))))
        {
            layout.SetPaddingTop(AttributeReader.ReadLength(context, element, StringTable.GetString(1247024161), layout.GetPaddingTop()));
            layout.SetPaddingBottom(layout.GetPaddingTop());
        }
        layout.SetTopStyle(AttributeReader.ReadTransform(context, element, layout.GetTopStyle()));
        // Width and height default to 0, and the rectangle branch of CreateShape returns null when
        // either is zero.
        layout.SetBorderLeft((float)AttributeReader.ReadDouble(context, element, StringTable.GetString(1247139337), 0.0));
        layout.SetBorderRight((float)AttributeReader.ReadDouble(context, element, StringTable.GetString(1247139313), 0.0));
        // The resolved clip is kept in BottomStyle. A clip with no figures later makes CreateShape
        // return an empty, unpainted shape.
        string clipPathId = element.GetStyle().GetReferenceId(StringTable.GetString(1247208319));
        if (TextUtilities.HasContent(clipPathId))
        {
            layout.SetBottomStyle(context.ResolveClipPath(clipPathId));
        }
        // Start and end marker references are resolved here. AppendMarkers only runs when at least
        // one of the two is set.
        string startMarkerId = element.GetStyle().GetReferenceId(StringTable.GetString(1247734890));
        if (TextUtilities.HasContent(startMarkerId))
        {
            layout.SetLeftStyle(context.ResolveMarker(startMarkerId));
        }
        string endMarkerId = element.GetStyle().GetReferenceId(StringTable.GetString(1247734932));
        if (TextUtilities.HasContent(endMarkerId))
        {
            layout.SetRightStyle(context.ResolveMarker(endMarkerId));
        }
        element.SetLayout(layout);
    }

    /// <summary>
    /// There are three outcomes: an empty unpainted Shape2 when the clip has no figures, null for a
    /// zero-size rectangle or too few polyline points, or a painted shape with the clip attached.
    /// An unknown tag logs a warning but still returns a painted shape with an empty path.
    /// </summary>
    private static Shape2 CreateShape(ShapeOptions element, RenderContext2 context)
    {
        Shape2 shape = new Shape2();
        CellLayoutSettings layout = element.GetLayout();
        if (layout.GetBottomStyle() != null && layout.GetBottomStyle().GetFigureCount() == 0)
        {
            return shape;
        }
        if (layout.GetTopStyle() != null)
        {
            shape.SetTransform(layout.GetTopStyle());
        }
        string tagName = element.GetTagName();
        if (tagName == StringTable.GetString(1247105220))
        {
            // With no path text, the shape keeps an empty path and is still painted.
            if (TextUtilities.HasContent(layout.GetBottomText()))
            {
                PathDataParser parser = new PathDataParser(shape.GetPath());
                parser.Parse(layout.GetBottomText(), context);
            }
        }
        else if (tagName == StringTable.GetString(1247208258))
        {
            if (MathUtil.IsZero(layout.GetBorderRight()) || MathUtil.IsZero(layout.GetBorderLeft()))
            {
                return null;
            }
            // The rectangle is x = BorderTop, y = BorderBottom, width = BorderLeft, height =
            // BorderRight, with PaddingTop and PaddingBottom as the corner radii.
            PathFigure figure = CreateRoundedRectangle(new RectangleF(layout.GetBorderTop(), layout.GetBorderBottom(), layout.GetBorderLeft(), layout.GetBorderRight()), layout.GetPaddingTop(), layout.GetPaddingBottom());
            shape.GetPath().GetFigures().Add(figure);
        }
        else if (tagName == StringTable.GetString(1247139200) || tagName == StringTable.GetString(1247257198))
        {
            PathFigure figure = new PathFigure();
            // The ellipse is centred at (BorderTop, BorderBottom) with radii PaddingTop and
            // PaddingBottom. For example, centre (10,20) with radii 5 and 3 gives the box
            // (5,17,10,6). Both tags share this branch.
            figure.Add(new EllipseBuilder(new RectangleF(layout.GetBorderTop() - layout.GetPaddingTop(), layout.GetBorderBottom() - layout.GetPaddingBottom(), layout.GetPaddingTop() * 2f, layout.GetPaddingBottom() * 2f)));
            shape.GetPath().GetFigures().Add(figure);
        }
        else if (tagName == StringTable.GetString(1247263810))
        {
            // The line runs from (BorderTop, BorderBottom) to (PaddingLeft, PaddingRight).
            shape.GetPath().GetFigures().Add(PathFigure.CreateLine(new PointF(layout.GetBorderTop(), layout.GetBorderBottom()), new PointF(layout.GetPaddingLeft(), layout.GetPaddingRight())));
        }
        else if (tagName == StringTable.GetString(1247346136) || tagName == StringTable.GetString(1247748227))
        {
            // The closed form needs 3 points and the open form needs 2. ParsePoints drops a
            // trailing unpaired number before this count is checked.
            bool isClosed = element.GetTagName() == StringTable.GetString(1247346136);
            PointF[] points = ParsePoints(layout.GetTopText());
            int minCount = isClosed ? 3 : 2;
            if (points.Length < minCount)
            {
                return null;
            }
            PathFigure figure = PathFigure.CreatePolyline(points, false, isClosed);
            shape.GetPath().GetFigures().Add(figure);
        }
        else
        {
            context.Warn(ZenbeMex.WarningType.UnexpectedContent, string.Format(StringTable.GetString(1247393391), element.GetTagName()));
        }
        ApplyPaint(shape, element, context);
        shape.SetClip(layout.GetBottomStyle());
        return shape;
    }

    /// <summary>
    /// Markers are only built for the line, polyline, closed polyline and path tags. Each figure
    /// that has segments gets its own start and end marker, so a path with three subpaths can add
    /// up to six markers. The marker size uses the stroke width, or 1 when there is no stroke.
    /// </summary>
    private static void AppendMarkers(Shape2 shape, ShapeOptions element, RenderContext2 context)
    {
        CellLayoutSettings layout = element.GetLayout();
        if (layout.GetLeftStyle() == null && layout.GetRightStyle() == null)
        {
            return;
        }
        string tagName = element.GetTagName();
        if (tagName != StringTable.GetString(1247263810) && tagName != StringTable.GetString(1247748227) && tagName != StringTable.GetString(1247346136) && tagName != StringTable.GetString(1247105220))
        {
            return;
        }
        float strokeWidth = shape.GetStroke() != null ? shape.GetStroke().GetWidth() : 1f;
        for (int i = 0; i < shape.GetPath().GetFigures().Count; i++)
        {
            PathFigure figure = shape.GetPath().GetFigures()[i];
            if (figure != null && figure.GetSegmentCount() != 0)
            {
                PointF[] points = GetFigurePoints(figure);
                PointF[] startPair = GetFirstPair(points);
                PointF[] endPair = GetLastPair(points);
                if (layout.GetLeftStyle() != null && startPair != null)
                {
                    GradientBrush startMarker = layout.GetLeftStyle().CreateStartMarker(startPair[0], startPair[1], strokeWidth);
                    context.AddElement(startMarker);
                }
                if (layout.GetRightStyle() != null && endPair != null)
                {
                    GradientBrush endMarker = layout.GetRightStyle().CreateEndMarker(endPair[0], endPair[1], strokeWidth);
                    context.AddElement(endMarker);
                }
            }
        }
    }

    /// <summary>
    /// At least two points are needed. The start marker's direction runs from points[0] to
    /// points[1].
    /// </summary>
    private static PointF[] GetFirstPair(PointF[] points)
    {
        if (points == null || points.Length <= 1)
        {
            return null;
        }
        return new PointF[] { points[0], points[1] };
    }

    /// <summary>
    /// With four points, this gives points[2] and points[3], so the end marker points along the
    /// last step.
    /// </summary>
    private static PointF[] GetLastPair(PointF[] points)
    {
        if (points == null || points.Length <= 1)
        {
            return null;
        }
        return new PointF[] { points[points.Length - 2], points[points.Length - 1] };
    }

    /// <summary>
    /// A FirstDeclaration segment adds only its end point, and an ArcSegment adds its start point,
    /// both control points and its end point. A closed figure repeats its first point, so three
    /// line segments ending at A, B, C give [A,B,C,A] and the end marker points back toward the
    /// start.
    /// </summary>
    private static PointF[] GetFigurePoints(PathFigure figure)
    {
        PathBuilder2 builder = new PathBuilder2();
        for (int i = 0; i < figure.GetSegmentCount(); i++)
        {
            PathSegment segment = figure.GetSegments()[i];
            FirstDeclaration lineSegment = segment as FirstDeclaration;
            if (lineSegment != null)
            {
                builder.Add(lineSegment.GetEndPoint());
            }
            ArcSegment arcSegment = segment as ArcSegment;
            if (arcSegment != null)
            {
                builder.Add(arcSegment.GetStartPoint());
                builder.Add(arcSegment.GetFirstControlPoint());
                builder.Add(arcSegment.GetSecondControlPoint());
                builder.Add(arcSegment.GetEndPoint());
            }
        }
        if (builder.GetCount() > 0 && figure.IsClosed())
        {
            builder.Add(builder[0]);
        }
        return builder.ToArray();
    }

    /// <summary>
    /// When only one radius is zero, it copies the other, so (0,4) becomes (4,4). The four corner
    /// arcs have start angles 180, 270, 0 and 90, each sweeping 90 degrees, and are added in the
    /// order top-left, top-right, bottom-right, bottom-left before the figure is closed.
    /// </summary>
    private static PathFigure CreateRoundedRectangle(RectangleF bounds, float radiusX, float radiusY)
    {
        if (MathUtil.IsZero(radiusX) && MathUtil.IsZero(radiusY))
        {
            return PathFigure.CreateRectangle(bounds);
        }
        radiusX = MathUtil.IsZero(radiusX) ? radiusY : radiusX;
        radiusY = MathUtil.IsZero(radiusY) ? radiusX : radiusY;
        EllipseBuilder topLeft = new EllipseBuilder(new RectangleF(bounds.Left, bounds.Top, radiusX * 2f, radiusY * 2f), 180.0, 90.0);
        EllipseBuilder topRight = new EllipseBuilder(new RectangleF(bounds.Right - radiusX * 2f, bounds.Top, radiusX * 2f, radiusY * 2f), 270.0, 90.0);
        EllipseBuilder bottomRight = new EllipseBuilder(new RectangleF(bounds.Right - radiusX * 2f, bounds.Bottom - radiusY * 2f, radiusX * 2f, radiusY * 2f), 0.0, 90.0);
        EllipseBuilder bottomLeft = new EllipseBuilder(new RectangleF(bounds.Left, bounds.Bottom - radiusY * 2f, radiusX * 2f, radiusY * 2f), 90.0, 90.0);
        PathFigure figure = new PathFigure();
        figure.Add(topLeft);
        figure.Add(topRight);
        figure.Add(bottomRight);
        figure.Add(bottomLeft);
        figure.SetClosed(true);
        return figure;
    }

    /// <summary>
    /// Stroke is applied before fill, so the bounds ApplyFill measures for a referenced paint
    /// include the stroke already set. Fill opacity uses attribute 1247207741, while stroke opacity
    /// is applied inside ApplyStroke from its own attribute.
    /// </summary>
    private static void ApplyPaint(Shape2 shape, ShapeOptions element, RenderContext2 context)
    {
        ApplyStroke(shape, element);
        ApplyFill(shape, element, context);
        if (shape.GetFill() != null)
        {
            ApplyOpacity(shape.GetFill(), AttributeReader.ReadFloat(element, StringTable.GetString(1247207741)));
        }
    }

    /// <summary>
    /// The line tag is never filled. The outcomes are: no fill entry gives solid black; None or
    /// Transparent gives no fill; a referenced pattern or gradient gets a brush built for the
    /// shape's bounds; a reference to a missing element or another tag leaves the shape unfilled;
    /// and a plain color that is null or empty falls back to black.
    /// </summary>
    private static void ApplyFill(Shape2 shape, ShapeOptions element, RenderContext2 context)
    {
        if (element.GetTagName() == StringTable.GetString(1247263810))
        {
            return;
        }
        // Any fill-rule value other than the one string id 1247207708 selects Winding.
        shape.GetPath().SetFillMode(element.GetStyle().GetValue(StringTable.GetString(1247207694)) != StringTable.GetString(1247207708) ? FillMode.Winding : FillMode.Alternate);
        if (element.GetStyle()[StringTable.GetString(1247210091)] == null)
        {
            shape.SetFill(new SolidBrush(ColorValue.Black));
            return;
        }
        AttributeValue2 fill = element.GetStyle()[StringTable.GetString(1247210091)].GetValue();
        if (fill.IsKind(ColorKind2.None) || fill.IsKind(ColorKind2.Transparent))
        {
            return;
        }
        string fillId = element.GetStyle().GetReferenceId(StringTable.GetString(1247210091));
        if (TextUtilities.HasContent(fillId))
        {
            ShapeOptions paintElement = context.FindElementById(fillId);
            if (paintElement != null)
            {
                BoundsCalculator calculator = new BoundsCalculator();
                RectangleF bounds = calculator.Calculate(shape);
                // A pattern whose content has no basic shape anywhere (see CanConvertElement)
                // becomes a brush from the context. Otherwise PatternFillConverter handles it and
                // sets the fill itself.
                if (paintElement.GetTagName() == StringTable.GetString(1247210993))
                {
                    if (CanConvertElement(context, paintElement))
                    {
                        shape.SetFill(context.CreateBrush(paintElement, bounds));
                        return;
                    }
                    PatternFillConverter.Apply(context, paintElement, bounds, shape);
                    return;
                }
                if (paintElement.GetTagName() == StringTable.GetString(1247210820) || paintElement.GetTagName() == StringTable.GetString(1247210688))
                {
                    Brush brush = context.CreateBrush(paintElement, bounds);
                    // Only BrushPaint results are re-mapped by AdjustGradient. Any other brush
                    // from the context is used as it is.
                    shape.SetFill(brush is BrushPaint ? AdjustGradient(shape, context, (BrushPaint)brush, paintElement) : brush);
                    return;
                }
            }
        }
        else
        {
            ColorValue color = AttributeReader.ReadColor(element, StringTable.GetString(1247210091));
            shape.SetFill(color == null || color.IsEmpty() ? new SolidBrush(ColorValue.Black) : new SolidBrush(color));
        }
    }

    /// <summary>
    /// Recurses through references and containers. A container is true only when every child is
    /// true, and an empty container is true. A basic shape is false, and any other tag is true. So
    /// a pattern holding one basic shape returns false.
    /// </summary>
    internal static bool CanConvertElement(RenderContext2 context, ShapeOptions element)
    {
        if (element.GetTagName() == StringTable.GetString(1247210890))
        {
            string reference = element.GetAttribute(StringTable.GetString(1247103682));
            if (!TextUtilities.HasContent(reference))
            {
                return false;
            }
            ShapeOptions referenced = context.FindElementById(reference);
            if (referenced == null)
            {
                return false;
            }
            return CanConvertElement(context, referenced);
        }
        if (IsContainer(element))
        {
            foreach (ShapeOptions child in element.GetChildren())
            {
                if (!CanConvertElement(context, child))
                {
                    return false;
                }
            }
            return true;
        }
        return !IsBasicShape(element);
    }

    private static bool IsContainer(ShapeOptions element)
    {
        string tagName = element.GetTagName();
        // The last of these five tags is the same one ApplyFill treats as a pattern.
        if (tagName == StringTable.GetString(1246957007) || tagName == StringTable.GetString(1247080718) || tagName == StringTable.GetString(1247207499) || tagName == StringTable.GetString(1247036580) || tagName == StringTable.GetString(1247210993))
        {
            return true;
        }
        return false;
    }

    private static bool IsBasicShape(ShapeOptions element)
    {
        string tagName = element.GetTagName();
        // These are the seven tags that CreateShape builds a figure for.
        if (tagName == StringTable.GetString(1247208258) || tagName == StringTable.GetString(1247263810) || tagName == StringTable.GetString(1247105220) || tagName == StringTable.GetString(1247139200) || tagName == StringTable.GetString(1247346136) || tagName == StringTable.GetString(1247257198) || tagName == StringTable.GetString(1247748227))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The context's brush is cloned so that only the copy is changed. NormalizeGradientVector
    /// changes the gradient element's style in place and clears its transform, so later calls see
    /// the transformed end points. When the hidden flag is not set, the box is a square at the
    /// bounds' origin with side max(width, height): bounds (10,10,100,40) give (10,10,100,100).
    /// </summary>
    private static BrushPaint AdjustGradient(Shape2 shape, RenderContext2 context, BrushPaint brush, ShapeOptions gradientElement)
    {
        BrushPaint result = (BrushPaint)brush.Clone();
        ImageStyle style = gradientElement.GetImageStyle();
        NormalizeGradientVector(style);
        RectangleF bounds = GetUntransformedBounds(shape);
        float size = Math.Max(bounds.Width, bounds.Height);
        RectangleF gradientBox = style.GetHidden()
            ? new RectangleF(0f, 0f, (float)context.GetViewportSize().GetWidth(), (float)context.GetViewportSize().GetHeight())
            : new RectangleF(bounds.X, bounds.Y, size, size);
        GradientGeometry geometry = BuildGeometry(gradientBox, style);
        RectangleF area = GetGradientArea(bounds, context, geometry, style.GetHidden());
        result.SetStops(MapGradientStops(result.GetStops(), area, geometry));
        result.SetBounds(GetRotatedSize(area, geometry.GetAngle()));
        TransformMatrix matrix = BuildGradientMatrix(area, geometry.GetAngle(), geometry.IsFlipped(), style);
        // The transform is cleared first and set only when it is not identity or a view box
        // matrix is appended below.
        result.SetTransform(null);
        if (!matrix.IsIdentity() || style.IsVisible())
        {
            result.SetTransform(matrix);
        }
        if (style.IsVisible())
        {
            TransformMatrix viewBoxMatrix = BuildViewBoxMatrix(gradientBox, bounds);
            result.GetTransform().Multiply(viewBoxMatrix, MatrixOrder.Append);
        }
        return result;
    }

    /// <summary>
    /// Moves the source origin to zero, scales each axis by the target-to-source ratio, then moves
    /// to the target origin. For source (0,0,100,100) and target (10,10,50,20), the point (100,100)
    /// maps to (60,30).
    /// </summary>
    public static TransformMatrix BuildViewBoxMatrix(RectangleF source, RectangleF target)
    {
        TransformMatrix matrix = new TransformMatrix();
        matrix.Translate(-source.X, -source.Y, MatrixOrder.Append);
        matrix.Scale(target.Width / source.Width, target.Height / source.Height, MatrixOrder.Append);
        matrix.Translate(target.X, target.Y, MatrixOrder.Append);
        return matrix;
    }

    /// <summary>
    /// The shape is cloned so that clearing its transform and stroke does not touch the shape being
    /// painted.
    /// </summary>
    private static RectangleF GetUntransformedBounds(Shape2 shape)
    {
        shape = shape.Clone();
        shape.SetTransform(null);
        shape.SetStroke(null);
        return new BoundsCalculator().Calculate(shape);
    }

    /// <summary>
    /// (Brightness, Contrast) and (Gamma, Saturation) are the start and end of the gradient vector
    /// in BuildGeometry. They are passed through the style's transform and stored, and the
    /// transform is dropped so it is not applied twice.
    /// </summary>
    private static void NormalizeGradientVector(ImageStyle style)
    {
        if (!TransformMatrix.IsNullOrIdentity(style.GetTransform()))
        {
            PointF start = style.GetTransform().TransformPoint(style.GetBrightness(), style.GetContrast());
            PointF end = style.GetTransform().TransformPoint(style.GetGamma(), style.GetSaturation());
            style.SetBrightness(start.X);
            style.SetContrast(start.Y);
            style.SetGamma(end.X);
            style.SetSaturation(end.Y);
            style.SetTransform(null);
        }
    }

    /// <summary>
    /// The area is the union of the shape bounds and both vector end points. For example, bounds
    /// (10,10,50,50) with a vector from (0,30) to (80,30) give (0,10,80,50). With useViewport, the
    /// area is also stretched to cover (0,0) through the viewport size.
    /// </summary>
    private static RectangleF GetGradientArea(RectangleF bounds, RenderContext2 context, GradientGeometry geometry, bool useViewport)
    {
        float x1 = geometry.GetX1();
        float x2 = geometry.GetX2();
        float y1 = geometry.GetY1();
        float y2 = geometry.GetY2();
        float left = Math.Min(bounds.Left, Math.Min(x1, x2));
        float top = Math.Min(bounds.Top, Math.Min(y1, y2));
        float right = Math.Max(bounds.Right, Math.Max(x1, x2));
        float bottom = Math.Max(bounds.Bottom, Math.Max(y1, y2));
        if (useViewport)
        {
            double width = context.GetViewportSize().GetWidth();
            double height = context.GetViewportSize().GetHeight();
            if (left > 0f)
            {
                left = 0f;
            }
            if (top > 0f)
            {
                top = 0f;
            }
            if (right < width)
            {
                right = (float)width;
            }
            if (bottom < height)
            {
                bottom = (float)height;
            }
        }
        return new RectangleF(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// Keeps only the size of the rotated area. The position comes from the matrix built in
    /// BuildGradientMatrix.
    /// </summary>
    private static RectangleF GetRotatedSize(RectangleF area, float angle)
    {
        RectangleF rotated = GeometryUtil.GetRotatedBounds(area, angle);
        return new RectangleF(0f, 0f, rotated.Width, rotated.Height);
    }

    /// <summary>
    /// The rotation is prepended after the translation, so points are rotated first and then moved.
    /// The translation goes to the area's origin, except in two flipped cases: to its right edge
    /// when the visible flag is set, or to the first rotated corner when it is not.
    /// </summary>
    private static TransformMatrix BuildGradientMatrix(RectangleF area, float angle, bool flipped, ImageStyle style)
    {
        TransformMatrix matrix = new TransformMatrix();
        if (style.IsVisible())
        {
            if (flipped)
            {
                matrix.Translate(area.X + area.Width, area.Y, MatrixOrder.Prepend);
            }
            else
            {
                matrix.Translate(area.X, area.Y, MatrixOrder.Prepend);
            }
        }
        else if (!flipped)
        {
            matrix.Translate(area.X, area.Y, MatrixOrder.Prepend);
        }
        else
        {
            PointF[] corners = GeometryUtil.GetRotatedCorners(GeometryUtil.GetRotatedBounds(area, angle), angle);
            matrix.Translate(corners[0].X, corners[0].Y, MatrixOrder.Prepend);
        }
        matrix.Rotate(angle, MatrixOrder.Prepend);
        return matrix;
    }

    /// <summary>
    /// Stop positions are measured again across the width of the rotated area. For example, with
    /// width 200, start offset 50 and vector length 100, positions 0 and 1 become 0.25 and 0.75,
    /// and padding stops at 0 and 1 are added with the first and last colors. Reversed geometry
    /// reverses the order first. Negative positions are clamped to 0, and only the last stop is
    /// clamped down to 1.
    /// </summary>
    private static GradientStop[] MapGradientStops(GradientStop[] stops, RectangleF area, GradientGeometry geometry)
    {
        if (stops.Length == 0)
        {
            return new GradientStop[0];
        }
        List<GradientStop> list = new List<GradientStop>();
        RectangleF rotated = GeometryUtil.GetRotatedBounds(area, geometry.GetAngle());
        float width = rotated.Width;
        float startOffset = GetStartOffset(geometry, rotated);
        List<GradientStop> ordered = new List<GradientStop>(stops);
        if (geometry.IsReversed())
        {
            ordered.Reverse();
        }
        foreach (GradientStop current in ordered)
        {
            GradientStop mapped = MapStop(CopyStop(current), geometry, width, startOffset);
            if (mapped.GetPosition() < 0f)
            {
                mapped.SetPosition(0f);
            }
            list.Add(mapped);
        }
        if (list[0].GetPosition() > 0f)
        {
            list.Insert(0, new GradientStop(list[0].GetColor(), 0f));
        }
        GradientStop last = list[list.Count - 1];
        if (last.GetPosition() < 1f)
        {
            list.Add(new GradientStop(last.GetColor(), 1f));
        }
        else if (last.GetPosition() > 1f)
        {
            last.SetPosition(1f);
        }
        return list.ToArray();
    }

    /// <summary>
    /// The start offset is the distance from the vector start (X1,Y1) to the edge through rotated
    /// corners 0 and 3.
    /// </summary>
    private static float GetStartOffset(GradientGeometry geometry, RectangleF area)
    {
        PointF[] corners = GeometryUtil.GetRotatedCorners(area, geometry.GetAngle());
        return DistanceToLine(corners[0], corners[3], new PointF(geometry.GetX1(), geometry.GetY1()));
    }

    private static GradientStop CopyStop(GradientStop stop)
    {
        return new GradientStop(stop.GetColor(), stop.GetPosition());
    }

    /// <summary>
    /// Each stop lies at length × position along the vector, counted forward from the start offset,
    /// or backward when the geometry is reversed, and is then divided by the area width.
    /// </summary>
    private static GradientStop MapStop(GradientStop stop, GradientGeometry geometry, float width, float startOffset)
    {
        float distance = geometry.GetLength() * stop.GetPosition();
        float offset = geometry.IsReversed() ? (startOffset - distance) : (startOffset + distance);
        stop.SetPosition(offset / width);
        return stop;
    }

    /// <summary>
    /// Each flag (GetLocked, GetPinned, GetSelected, GetHighlighted) makes its coordinate a
    /// fraction of the box. For box (10,10,100,100) with Brightness 0.5 locked, X1 is 60. The angle
    /// is acos(|dx|/length) in degrees, between 0 and 90, and the quadrant sets its sign and the
    /// flags. For dx=-10, dy=10 the angle is 45, which becomes -45 with reversed and flipped both
    /// set.
    /// </summary>
    private static GradientGeometry BuildGeometry(RectangleF box, ImageStyle style)
    {
        GradientGeometry geometry = new GradientGeometry();
        geometry.SetX1(style.GetLocked() ? box.Width * style.GetBrightness() + box.X : style.GetBrightness());
        geometry.SetY1(style.GetPinned() ? box.Height * style.GetContrast() + box.Y : style.GetContrast());
        geometry.SetX2(style.GetSelected() ? box.Width * style.GetGamma() + box.X : style.GetGamma());
        geometry.SetY2(style.GetHighlighted() ? box.Height * style.GetSaturation() + box.Y : style.GetSaturation());
        geometry.SetDeltaX(geometry.GetX2() - geometry.GetX1());
        geometry.SetDeltaY(geometry.GetY2() - geometry.GetY1());
        geometry.SetLength(Hypotenuse(geometry.GetDeltaX(), geometry.GetDeltaY()));
        geometry.SetAngle((float)MathUtil.ToDegrees(Math.Acos(Math.Abs(geometry.GetDeltaX() / geometry.GetLength()))));
        if (geometry.GetDeltaX() < 0f && geometry.GetDeltaY() > 0f)
        {
            geometry.SetAngle(geometry.GetAngle() * -1f);
            geometry.SetReversed(true);
            geometry.SetFlipped(true);
        }
        else if (geometry.GetDeltaX() <= 0f && geometry.GetDeltaY() <= 0f)
        {
            geometry.SetReversed(true);
        }
        else if (geometry.GetDeltaX() > 0f && geometry.GetDeltaY() < 0f)
        {
            geometry.SetAngle(geometry.GetAngle() * -1f);
            geometry.SetReversed(false);
            geometry.SetFlipped(true);
        }
        return geometry;
    }

    private static float Hypotenuse(double x, double y)
    {
        return (float)Math.Sqrt(Math.Pow(x, 2.0) + Math.Pow(y, 2.0));
    }

    /// <summary>
    /// This is the perpendicular distance from the point to the infinite line through the two
    /// points. For the line (0,0)-(0,10) and the point (3,5), num is -30 and num2 is 10, giving 3.
    /// </summary>
    private static float DistanceToLine(PointF lineStart, PointF lineEnd, PointF point)
    {
        float num = (lineStart.Y - lineEnd.Y) * point.X - (lineStart.X - lineEnd.X) * point.Y + lineStart.X * lineEnd.Y - lineStart.Y * lineEnd.X;
        float num2 = (float)Math.Sqrt(Math.Pow((double)(lineStart.Y - lineEnd.Y), 2.0) + Math.Pow((double)(lineStart.X - lineEnd.X), 2.0));
        return Math.Abs(num) / num2;
    }

    /// <summary>
    /// There is no stroke when the width is zero, the stroke entry is missing, it is of the None
    /// kind, or its color cannot be read. The Transparent kind still creates a stroke. Width is set
    /// before the dash pattern, which is divided by it, and caps are set before AdjustDashPattern,
    /// which checks them.
    /// </summary>
    private static void ApplyStroke(Shape2 shape, ShapeOptions element)
    {
        if (MathUtil.IsZero(element.GetStyle().GetNumber(StringTable.GetString(1247207918))) || element.GetStyle()[StringTable.GetString(1247209888)] == null)
        {
            return;
        }
        AttributeValue2 stroke = element.GetStyle()[StringTable.GetString(1247209888)].GetValue();
        if (stroke == null || stroke.IsKind(ColorKind2.None))
        {
            return;
        }
        ColorValue color = stroke.IsKind(ColorKind2.Transparent) ? ColorValue.Transparent : AttributeReader.ReadColor(element, StringTable.GetString(1247209888));
        if (color == null && !stroke.IsKind(ColorKind2.Transparent))
        {
            return;
        }
        shape.SetStroke(new StrokeStyle(color));
        ApplyStrokeWidth(shape, element);
        ApplyLineCap(shape, element);
        ApplyLineJoin(shape, element);
        ApplyDashPattern(shape, element);
        AdjustDashPattern(shape.GetStroke());
        ApplyOpacity(shape.GetStroke().GetBrush(), AttributeReader.ReadFloat(element, StringTable.GetString(1247207801)));
    }

    /// <summary>
    /// Values that match none of the three strings leave the stroke's default join. The round value
    /// uses the same string id as the round cap.
    /// </summary>
    private static void ApplyLineJoin(Shape2 shape, ShapeOptions element)
    {
        string result = element.GetStyle().GetValue(StringTable.GetString(1247207859));
        if (string.IsNullOrEmpty(result))
        {
            return;
        }

        if (result == StringTable.GetString(1247207845))
        {
            shape.GetStroke().SetLineJoin(LineJoin.Miter);
            return;
        }

        if (result == StringTable.GetString(1247208866))
        {
            shape.GetStroke().SetLineJoin(LineJoin.Round);
            return;
        }

        if (result == StringTable.GetString(1247208841))
        {
            shape.GetStroke().SetLineJoin(LineJoin.Bevel);
        }
    }

    /// <summary>
    /// The square cap is paired with a flat dash cap, and AdjustDashPattern relies on that pairing.
    /// </summary>
    private static void ApplyLineCap(Shape2 shape, ShapeOptions element)
    {
        string result = element.GetStyle().GetValue(StringTable.GetString(1247207891));
        if (string.IsNullOrEmpty(result))
        {
            return;
        }

        if (result == StringTable.GetString(1247207878))
        {
            shape.GetStroke().SetStartCap(LineCap.Flat);
            shape.GetStroke().SetEndCap(LineCap.Flat);
            shape.GetStroke().SetDashCap(DashCap.Flat);
            return;
        }

        if (result == StringTable.GetString(1247208866))
        {
            shape.GetStroke().SetStartCap(LineCap.Round);
            shape.GetStroke().SetEndCap(LineCap.Round);
            shape.GetStroke().SetDashCap(DashCap.Round);
            return;
        }

        if (result == StringTable.GetString(1247208862))
        {
            shape.GetStroke().SetStartCap(LineCap.Square);
            shape.GetStroke().SetEndCap(LineCap.Square);
            shape.GetStroke().SetDashCap(DashCap.Flat);
        }
    }

    /// <summary>
    /// A zero or NaN width becomes one pixel converted to points.
    /// </summary>
    private static void ApplyStrokeWidth(Shape2 shape, ShapeOptions element)
    {
        double value = element.GetStyle().GetNumber(StringTable.GetString(1247207918));
        if (MathUtil.IsZero(value) || MathUtil.IsNaN(value))
        {
            value = ZenbeMex.ConvertUtil.PixelToPoint(1.0);
        }
        shape.GetStroke().SetWidth((float)value);
    }

    /// <summary>
    /// Dash lengths and the dash offset are divided by the stroke width, so the pattern is in units
    /// of stroke width. For example, 6,3 at width 3 becomes 2,1. None, Inherit and an empty list
    /// leave the stroke solid.
    /// </summary>
    private static void ApplyDashPattern(Shape2 shape, ShapeOptions element)
    {
        PropertyEntry dashArray = element.GetStyle()[StringTable.GetString(1247207764)];
        if (dashArray == null)
        {
            return;
        }
        if (dashArray.GetValue().IsKind(ColorKind2.None) || dashArray.GetValue().IsKind(ColorKind2.Inherit))
        {
            return;
        }
        float[] array = new float[dashArray.GetValue().GetCount()];
        for (int i = 0; i < dashArray.GetValue().GetCount(); i++)
        {
            array[i] = (float)EnumNames.ToNumber(dashArray.GetValue()[i]);
        }
        if (array.Length == 0)
        {
            return;
        }
        DivideAll(array, shape.GetStroke().GetWidth());
        shape.GetStroke().SetDashPattern(array);
        double value = element.GetStyle().GetNumber(StringTable.GetString(1247207788));
        if (!MathUtil.IsNaN(value))
        {
            shape.GetStroke().SetDashOffset((float)value / shape.GetStroke().GetWidth());
        }
    }

    private static void DivideAll(float[] values, float divisor)
    {
        for (int i = 0; i < values.Length; i++)
        {
            values[i] /= divisor;
        }
    }

    /// <summary>
    /// Numbers are taken in pairs, and a trailing odd number is dropped, so five numbers give two
    /// points. A null parse result gives an empty array.
    /// </summary>
    private static PointF[] ParsePoints(string text)
    {
        float[] array = NumberListParser.ParseFloats(text, true);
        int num = array != null ? array.Length / 2 : 0;
        PointF[] array2 = new PointF[num];
        for (int i = 0; i < num; i++)
        {
            array2[i] = new PointF(array[i * 2], array[i * 2 + 1]);
        }
        return array2;
    }

    /// <summary>
    /// Unset (NaN) opacity, or below 0 or at 1 and above, leaves the brush as it is. Alpha is truncated, so 0.5
    /// gives 127.
    /// </summary>
    private static void ApplyOpacity(Brush brush, float opacity)
    {
        if (brush == null)
        {
            return;
        }
        if (float.IsNaN(opacity) || opacity < 0f || opacity >= 1f)
        {
            return;
        }
        int alpha = (int)(255f * opacity);
        // Brush kinds not listed here are left unchanged. A texture takes the float opacity
        // directly, and every other listed kind gets the truncated alpha on each of its colors.
        switch (brush.GetKind())
        {
            case ElementKind2.Solid:
            {
                SolidBrush solidBrush = (SolidBrush)brush;
                solidBrush.SetColor(new ColorValue((int)(255f * opacity), solidBrush.GetColor()));
                break;
            }
            case ElementKind2.Hatch:
            {
                ImageDataRef hatchBrush = (ImageDataRef)brush;
                hatchBrush.SetForegroundColor(new ColorValue(alpha, hatchBrush.GetForegroundColor()));
                hatchBrush.SetBackgroundColor(new ColorValue(alpha, hatchBrush.GetBackgroundColor()));
                break;
            }
            case ElementKind2.Texture:
                ((GraphicsContext)brush).SetOpacity(opacity);
                break;
            case ElementKind2.LinearGradient:
            {
                BrushPaint gradientBrush = (BrushPaint)brush;
                gradientBrush.SetStartColor(new ColorValue(alpha, gradientBrush.GetStartColor()));
                gradientBrush.SetEndColor(new ColorValue(alpha, gradientBrush.GetEndColor()));
                break;
            }
            case ElementKind2.PathGradient:
                foreach (GradientStop current in ((PathElement)brush).GetStops())
                {
                    current.SetColor(new ColorValue(alpha, current.GetColor()));
                }
                break;
        }
    }

    /// <summary>
    /// Only custom dash styles are changed. For a round dash cap with a round start cap, or a flat
    /// dash cap with a square start cap, each dash (even index) is shortened by 1 stroke width and
    /// each gap lengthened by 1, so [3,1] becomes [2,2]. The flat case also moves the offset by
    /// half a width.
    /// </summary>
    private static void AdjustDashPattern(StrokeStyle stroke)
    {
        if (stroke.GetDashStyle() == DashStyle.Custom)
        {
            float[] pattern = DoubleOddPattern(stroke.GetDashPattern());
            if ((stroke.GetDashCap() == DashCap.Round && stroke.GetStartCap() == LineCap.Round) || (stroke.GetDashCap() == DashCap.Flat && stroke.GetStartCap() == LineCap.Square))
            {
                // The array is cloned so that the one read from the stroke is not edited in place
                // before SetDashPattern runs.
                pattern = (float[])pattern.Clone();
                for (int i = 0; i < pattern.Length; i++)
                {
                    if (MathUtil.IsEven(i))
                    {
                        pattern[i] -= 1f;
                    }
                    else
                    {
                        pattern[i] += 1f;
                    }
                }
                if (stroke.GetDashCap() == DashCap.Flat)
                {
                    stroke.SetDashOffset(stroke.GetDashOffset() + 0.5f);
                }
            }
            stroke.SetDashPattern(pattern);
        }
    }

    /// <summary>
    /// An odd-length pattern is written twice. [1] becomes [1,1]. Any other array, or null, is
    /// returned as it is.
    /// </summary>
    private static float[] DoubleOddPattern(float[] pattern)
    {
        if (pattern != null && !MathUtil.IsEven(pattern.Length))
        {
            float[] doubled = new float[pattern.Length * 2];
            for (int i = 0; i < pattern.Length; i++)
            {
                doubled[i] = pattern[i];
                doubled[i + pattern.Length] = pattern[i];
            }
            pattern = doubled;
        }
        return pattern;
    }
}
