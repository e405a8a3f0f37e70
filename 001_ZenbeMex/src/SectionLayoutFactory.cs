/*
 * Turns element nodes into DrawingShape objects. CreateShape follows a reference element to its
 * target, and ReadShapeStyle reads that target's attributes into a PageLayoutSettings stored on it
 * with SetStyle. BuildShape reads that style back, picks geometry by element name, and then
 * applies stroke, fill and clip. ApplyFillToShape hands the result and any end markers to the
 * context, while the two Extract methods return a single child's path with a transform baked in.
 * When the fill references a gradient element, AdjustGradient recomputes the gradient's stops,
 * size and transform against the shape's untransformed bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;

internal static class SectionLayoutFactory
{
    /// <summary>
    /// Adds the shape to the context first and then its markers, so the markers follow the shape
    /// they decorate. A null shape adds nothing; this happens with an unresolved reference, a
    /// zero-sized rectangle or a polyline with too few points.
    /// </summary>
    internal static void ApplyFillToShape(FontResolver3 context, ElementNode5 element)
    {
        DrawingShape shape = CreateShape(context, element);
        if (shape != null)
        {
            context.AddElementNode(shape);
            AddMarkers(shape, element, context);
        }
    }
    
    /// <summary>
    /// Returns a path only when there is exactly one element child, that child has one of six
    /// accepted names, and it has an opaque white fill; every other case returns null. The
    /// transform read from the parent, with the child shape's own transform as the default, is
    /// applied to the path points in place instead of being returned separately.
    /// </summary>
    internal static PathData ExtractGroupedShape(FontResolver3 context, ElementNode5 element)
    {
        List<ElementNode5> children = element.GetElementChildren();
        if (children.Count != 1)
        {
            return null;
        }
        ElementNode5 child = children[0];
        string name = child.GetName();
        // The six names are those BuildShape turns into a rectangle, an ellipse, parsed path data
        // or a point list; the straight-line name is not among them.
        if (name != StringTable2.Lookup(-2076717074) && name != StringTable2.Lookup(-2076799154) && name != StringTable2.Lookup(-2076904243) && name != StringTable2.Lookup(-2076937315) && name != StringTable2.Lookup(-2076301654) && name != StringTable2.Lookup(-2076308451))
        {
            return null;
        }
        if (!IsOpaqueWhiteFill(child))
        {
            return null;
        }
        DrawingShape shape = CreateShape(context, child);
        if (shape == null)
        {
            return null;
        }
        TransformMatrix transform = CssValueParser.ReadTransformDefault(context, element, shape.GetTransform());
        if (transform != null)
        {
            shape.GetPath().ApplyTransform(transform);
        }
        return shape.GetPath();
    }
    
    /// <summary>
    /// True only when the fill key that ApplyFill also uses is present, is neither none nor
    /// currentColor, and resolves to a colour equal to ColorValue2.White.
    /// </summary>
    private static bool IsOpaqueWhiteFill(ElementNode5 element) {
        if (element.GetAttributes()[StringTable2.Lookup(-2076715305)] == null) {
            return false;
        }
        EvalResult value = element.GetAttributes()[StringTable2.Lookup(-2076715305)].GetValue();
        if (value.IsKind(ValueKind3.None) || value.IsKind(ValueKind3.CurrentColor)) {
            return false;
        }
        ColorValue2 color = CssValueParser.ResolveStyleValue(element, StringTable2.Lookup(-2076715305));
        if (color == null || !color.Equals(ColorValue2.White)) {
            return false;
        }
        float opacity = CssValueParser.ReadOpacity(element, StringTable2.Lookup(-2076720661));
        // NaN from ReadOpacity means no opacity was given. So 1 and NaN pass, while 0.99 fails.
        return float.IsNaN(opacity) || opacity >= 1;
    }
    
    /// <summary>
    /// Uses the last entry of GetChildren3 without the name and fill checks of ExtractGroupedShape.
    /// An empty child list, or a child that builds no shape, gives null.
    /// </summary>
    internal static PathData ExtractLastChildShape(FontResolver3 context, ElementNode5 element)
    {
        if (element.GetChildren3().Count == 0)
        {
            return null;
        }
        ElementNode5 lastChild = element.GetChildren3()[element.GetChildren3().Count - 1];
        DrawingShape shape = CreateShape(context, lastChild);
        if (shape == null)
        {
            return null;
        }
        TransformMatrix transform = CssValueParser.ReadTransformDefault(context, element, shape.GetTransform());
        if (transform != null)
        {
            shape.GetPath().ApplyTransform(transform);
        }
        return shape.GetPath();
    }
    
    /// <summary>
    /// A reference element is replaced by the element its id attribute names. An invalid id, or one
    /// the context cannot find, yields null. Only one level is followed: a target that is itself a
    /// reference element reaches BuildShape's warning branch.
    /// </summary>
    private static DrawingShape CreateShape(FontResolver3 context, ElementNode5 element)
    {
        ElementNode5 source = element;
        if (element.GetName() == StringTable2.Lookup(-2076717642))
        {
            string reference = element.GetAttribute(StringTable2.Lookup(-2076936368));
            if (!StringHelper.IsValid(reference))
            {
                return null;
            }
            ElementNode5 referenced = context.GetElementById(reference);
            if (referenced == null)
            {
                return null;
            }
            source = referenced;
        }
        // Style is read from the target and the shape is built from it, so the referencing
        // element's own attributes play no part here.
        ReadShapeStyle(context, source);
        return BuildShape(source, context);
    }
    
    /// <summary>
    /// Builds a fresh PageLayoutSettings and overwrites any style already on the element. Each read
    /// falls back to the fresh object's value, so absent attributes keep those defaults.
    /// </summary>
    private static void ReadShapeStyle(FontResolver3 context, ElementNode5 element)
    {
        PageLayoutSettings style = new PageLayoutSettings();
        style.SetTitle(CssValueParser.ReadStringProperty(element, StringTable2.Lookup(-2076308426), style.GetTitle()));
        style.SetSubtitle(CssValueParser.ReadStringProperty(element, StringTable2.Lookup(-2076887090), style.GetSubtitle()));
        style.SetGutterWidth(CssValueParser.ReadFloatDefault(context, element, StringTable2.Lookup(-2076896464), style.GetGutterWidth()));
        style.SetLineSpacing(CssValueParser.ReadFloatDefault(context, element, StringTable2.Lookup(-2076718003), style.GetLineSpacing()));
        style.SetTopMargin(CssValueParser.ReadFloatDefault(context, element, StringTable2.Lookup(-2076896511), style.GetTopMargin()));
        // Three keys feed the same slot in turn, each using the previous result as its default, so
        // the last key present wins; the same holds for the bottom value below.
        style.SetTopMargin(CssValueParser.ReadFloatDefault(context, element, StringTable2.Lookup(-2076717929), style.GetTopMargin()));
        style.SetTopMargin(CssValueParser.ReadFloatDefault(context, element, StringTable2.Lookup(-2076717985), style.GetTopMargin()));
        style.SetBottomMargin(CssValueParser.ReadFloatDefault(context, element, StringTable2.Lookup(-2076887426), style.GetBottomMargin()));
        style.SetBottomMargin(CssValueParser.ReadFloatDefault(context, element, StringTable2.Lookup(-2076717938), style.GetBottomMargin()));
        style.SetBottomMargin(CssValueParser.ReadFloatDefault(context, element, StringTable2.Lookup(-2076717994), style.GetBottomMargin()));
        // These two default to 0 instead of the style's own values. BuildShape uses them as the
        // rectangle's corner radii and as the ellipse's half-sizes.
        style.SetHeaderDistance(CssValueParser.ReadFloatDefault(context, element, StringTable2.Lookup(-2076296739), 0));
        style.SetFooterDistance(CssValueParser.ReadFloatDefault(context, element, StringTable2.Lookup(-2076296748), 0));
        // When both keys are present and either reads as zero, both are cleared. For example, 5
        // and 0 give square corners, whereas with only the first key present the values stay 5 and
        // 0, and CreateRoundedRectangle turns them into 5 and 5.
        if (element.HasAttribute(StringTable2.Lookup(-2076296739)) && element.HasAttribute(StringTable2.Lookup(-2076296748)))
        {
            if (MathUtil.IsZero(style.GetHeaderDistance()) || MathUtil.IsZero(style.GetFooterDistance()))
            {
                style.SetFooterDistance(0);
                style.SetHeaderDistance(0);
            }
        }
        // A third key, when present, overrides both values with a single reading, so they end up
        // equal. Its default is the header value computed above.
        if (StringHelper.IsValid(element.GetAttribute(StringTable2.Lookup(-2076887506))))
        {
            style.SetHeaderDistance(CssValueParser.ReadFloatDefault(context, element, StringTable2.Lookup(-2076887506), style.GetHeaderDistance()));
            style.SetFooterDistance(style.GetHeaderDistance());
        }
        // Reads the element's transform into the slot that BuildShape later copies onto the shape
        // when it is not null.
        style.SetHeaderStyle(CssValueParser.ReadTransformDefault(context, element, style.GetHeaderStyle()));
        // Read as double with a default of 0 and narrowed to float. BuildShape passes these as the
        // rectangle's width and height and returns null when either is zero.
        style.SetLeftMargin((float) CssValueParser.ReadDoubleProperty(context, element, StringTable2.Lookup(-2076904362), 0));
        style.SetRightMargin((float) CssValueParser.ReadDoubleProperty(context, element, StringTable2.Lookup(-2076904322), 0));
        // Each reference id is resolved through the context. An absent or invalid id leaves the
        // slot unset, meaning no clip, and no start or end marker.
        string clipReference = element.GetAttributes().GetReferenceId(StringTable2.Lookup(-2076717093));
        if (StringHelper.IsValid(clipReference))
        {
            style.SetBodyStyle(context.GetTypeface(clipReference));
        }
        string startMarkerReference = element.GetAttributes().GetReferenceId(StringTable2.Lookup(-2076194782));
        if (StringHelper.IsValid(startMarkerReference))
        {
            style.SetLeftBorder(context.GetFontData(startMarkerReference));
        }
        string endMarkerReference = element.GetAttributes().GetReferenceId(StringTable2.Lookup(-2076194804));
        if (StringHelper.IsValid(endMarkerReference))
        {
            style.SetRightBorder(context.GetFontData(endMarkerReference));
        }
        element.SetStyle(style);
    }
    
    /// <summary>
    /// Picks geometry by element name, then applies stroke, fill and clip. An unknown name raises a
    /// warning but still returns a styled shape with an empty path.
    /// </summary>
    private static DrawingShape BuildShape(ElementNode5 element, FontResolver3 context)
    {
        PageLayoutSettings style = element.GetStyle();
        DrawingShape shape = new DrawingShape();
        // A clip whose path has no figures returns a bare shape with no geometry, transform,
        // stroke, fill or clip.
        if (style.GetBodyStyle() != null && style.GetBodyStyle().GetFigureCount() == 0)
        {
            return shape;
        }
        if (style.GetHeaderStyle() != null)
        {
            shape.SetTransform(style.GetHeaderStyle());
        }
        string name = element.GetName();
        if (name == StringTable2.Lookup(-2076937315))
        {
            // Path-data text is parsed into the shape's own path. An empty or invalid string
            // leaves the path empty, but the shape is still styled and returned.
            if (StringHelper.IsValid(style.GetSubtitle()))
            {
                PathDataParser parser = new PathDataParser(shape.GetPath());
                parser.Parse(style.GetSubtitle(), context);
            }
        }
        else if (name == StringTable2.Lookup(-2076717074))
        {
            if (MathUtil.IsZero(style.GetRightMargin()) || MathUtil.IsZero(style.GetLeftMargin()))
            {
                return null;
            }
            // Arguments map as x = top, y = bottom, width = left, height = right, with the header
            // and footer distances as the corner radii.
            PathFigure rectangle = CreateRoundedRectangle(new RectangleF(style.GetTopMargin(), style.GetBottomMargin(), style.GetLeftMargin(), style.GetRightMargin()), style.GetHeaderDistance(), style.GetFooterDistance());
            shape.GetPath().GetFigures().Add(rectangle);
        }
        else if (name == StringTable2.Lookup(-2076799154) || name == StringTable2.Lookup(-2076904243))
        {
            PathFigure ellipse = new PathFigure();
            // The box is centred on (top, bottom) and uses the two distances as half-width and
            // half-height. For example, centre (10, 20) with 5 and 3 gives the box (5, 17, 10, 6).
            // Both accepted names build the same figure.
            ellipse.AddSegment(new ArcGeometry(new RectangleF(style.GetTopMargin() - style.GetHeaderDistance(), style.GetBottomMargin() - style.GetFooterDistance(), style.GetHeaderDistance() * 2, style.GetFooterDistance() * 2)));
            shape.GetPath().GetFigures().Add(ellipse);
        }
        else if (name == StringTable2.Lookup(-2076795550))
        {
            // A two-point figure from (top, bottom) to (gutter width, line spacing).
            shape.GetPath().GetFigures().Add(PathFigure.FromLine(new PointF(style.GetTopMargin(), style.GetBottomMargin()), new PointF(style.GetGutterWidth(), style.GetLineSpacing())));
        }
        else if (name == StringTable2.Lookup(-2076308451) || name == StringTable2.Lookup(-2076301654))
        {
            // One name closes the figure and needs three points; the other stays open and needs
            // two. Fewer points return null with no stroke or fill.
            bool closed = element.GetName() == StringTable2.Lookup(-2076301654);
            PointF[] points = ParsePoints(style.GetTitle());
            int minCount = closed ? 3 : 2;
            if (points.Length < minCount)
            {
                return null;
            }
            PathFigure polyline = PathFigure.FromPoints(points, false, closed);
            shape.GetPath().GetFigures().Add(polyline);
        }
        else
        {
            context.RaiseWarning(ZenbeMex.WarningType.UnexpectedContent, string.Format(StringTable2.Lookup(-2076663951), element.GetName()));
        }
        // Stroke and fill come after the geometry because ApplyFill measures the shape's bounds
        // when it resolves a referenced fill.
        ApplyStrokeAndFill(shape, element, context);
        // Set last, and null when no clip reference was read.
        shape.SetClip(style.GetBodyStyle());
        return shape;
    }
    
    /// <summary>
    /// Works only for the straight-line, point-list and path-data names, and only when a start or
    /// end marker was read. Each non-empty figure gets its own markers, so a path with two figures
    /// can add up to four marker groups to the context.
    /// </summary>
    private static void AddMarkers(DrawingShape shape, ElementNode5 element, FontResolver3 context)
    {
        // Reads the style stored on the element passed in, which is not necessarily the referenced
        // target whose style CreateShape read.
        PageLayoutSettings style = element.GetStyle();
        if (style.GetLeftBorder() == null && style.GetRightBorder() == null)
        {
            return;
        }
        string name = element.GetName();
        if (name != StringTable2.Lookup(-2076795550) && name != StringTable2.Lookup(-2076308451) && name != StringTable2.Lookup(-2076301654) && name != StringTable2.Lookup(-2076937315))
        {
            return;
        }
        // The stroke width sizes the markers, with 1 used when the shape has no stroke.
        float strokeWidth = shape.GetStroke() != null ? shape.GetStroke().GetWidth() : 1;
        for (int index = 0; index < shape.GetPath().GetFigures().Count; index++)
        {
            PathFigure figure = shape.GetPath().GetFigures()[index];
            if (figure == null || figure.GetSegmentCount() == 0)
            {
                continue;
            }
            // The points include Bézier control points, so when a curve starts or ends the figure,
            // its marker points along the line to the nearest control point.
            PointF[] points = GetFigurePoints(figure);
            PointF[] startSegment = GetStartSegment(points);
            PointF[] endSegment = GetEndSegment(points);
            if (style.GetLeftBorder() != null && startSegment != null)
            {
                ShapeGroup startMarker = style.GetLeftBorder().CreateStartMarker(startSegment[0], startSegment[1], strokeWidth);
                context.AddElementNode(startMarker);
            }
            if (style.GetRightBorder() != null && endSegment != null)
            {
                ShapeGroup endMarker = style.GetRightBorder().CreateEndMarker(endSegment[0], endSegment[1], strokeWidth);
                context.AddElementNode(endMarker);
            }
        }
    }
    
    /// <summary>
    /// Null for fewer than two points, so a one-point figure gets no marker; GetEndSegment below
    /// follows the same rule.
    /// </summary>
    private static PointF[] GetStartSegment(PointF[] points)
    {
        if (points == null || points.Length <= 1)
        {
            return null;
        }
        return new PointF[]{points[0], points[1]};
    }
    
    private static PointF[] GetEndSegment(PointF[] points)
    {
        if (points == null || points.Length <= 1)
        {
            return null;
        }
        return new PointF[]{points[points.Length - 2], points[points.Length - 1]};
    }
    
    /// <summary>
    /// Flattens a figure into its defining points. Point-list segments add all their points, cubic
    /// segments add their start, two control points and end, and any other segment type adds
    /// nothing.
    /// </summary>
    private static PointF[] GetFigurePoints(PathFigure figure)
    {
        PointList2 points = new PointList2();
        for (int index = 0; index < figure.GetSegmentCount(); index++)
        {
            Geometry segment = figure.GetSegments()[index];
            PathShape3 polySegment = segment as PathShape3;
            if (polySegment != null)
            {
                points.AddRange(polySegment.GetPoints());
            }
            BezierSegment2 bezier = segment as BezierSegment2;
            if (bezier != null)
            {
                points.Add(bezier.GetStartPoint());
                points.Add(bezier.GetFirstControlPoint());
                points.Add(bezier.GetSecondControlPoint());
                points.Add(bezier.GetEndPoint());
            }
        }
        // A closed figure repeats its first point. For example, a closed triangle A, B, C yields
        // A, B, C, A, so its end marker sits on the segment from C to A.
        if (points.Count() > 0 && figure.IsClosed())
        {
            points.Add(points[0]);
        }
        return points.ToArray();
    }
    
    /// <summary>
    /// With both radii zero, a plain rectangle figure is returned. If only one radius is zero it
    /// takes the other's value, so (0, 4) becomes (4, 4).
    /// </summary>
    private static PathFigure CreateRoundedRectangle(RectangleF bounds, float radiusX, float radiusY)
    {
        if (MathUtil.IsZero(radiusX) && MathUtil.IsZero(radiusY))
        {
            return PathFigure.FromRectangle(bounds);
        }
        radiusX = MathUtil.IsZero(radiusX) ? radiusY : radiusX;
        radiusY = MathUtil.IsZero(radiusY) ? radiusX : radiusY;
        // Each corner arc lies in a box twice the radii in size, touching its corner of the
        // bounds.
        RectangleF topLeft = new RectangleF(bounds.Left, bounds.Top, radiusX * 2f, radiusY * 2f);
        RectangleF topRight = new RectangleF(bounds.Right - radiusX * 2f, bounds.Top, radiusX * 2f, radiusY * 2f);
        RectangleF bottomRight = new RectangleF(bounds.Right - radiusX * 2f, bounds.Bottom - radiusY * 2f, radiusX * 2f, radiusY * 2f);
        RectangleF bottomLeft = new RectangleF(bounds.Left, bounds.Bottom - radiusY * 2f, radiusX * 2f, radiusY * 2f);
        PathFigure figure = new PathFigure();
        // The arcs run top-left, top-right, bottom-right, bottom-left, with 90° sweeps starting at
        // 180°, 270°, 0° and 90°, and the figure is then closed.
        figure.AddSegment(new ArcGeometry(topLeft, 180, 90));
        figure.AddSegment(new ArcGeometry(topRight, 270, 90));
        figure.AddSegment(new ArcGeometry(bottomRight, 0, 90));
        figure.AddSegment(new ArcGeometry(bottomLeft, 90, 90));
        figure.SetClosed(true);
        return figure;
    }
    
    /// <summary>
    /// The stroke comes first, and ApplyStroke applies its opacity itself. Fill opacity is applied
    /// only when ApplyFill actually set a fill.
    /// </summary>
    private static void ApplyStrokeAndFill(DrawingShape shape, ElementNode5 element, FontResolver3 context)
    {
        ApplyStroke(shape, element);
        ApplyFill(shape, element, context);
        if (shape.GetFill() != null)
        {
            ApplyOpacity(shape.GetFill(), CssValueParser.ReadOpacity(element, StringTable2.Lookup(-2076720661)));
        }
    }
    
    /// <summary>
    /// The straight-line name gets no fill and keeps its default fill mode.
    /// </summary>
    private static void ApplyFill(DrawingShape shape, ElementNode5 element, FontResolver3 context)
    {
        if (element.GetName() == StringTable2.Lookup(-2076795550))
        {
            return;
        }
        // Any value other than one specific keyword gives Winding, and that keyword gives
        // Alternate; an absent attribute therefore gives Winding.
        shape.GetPath().SetFillMode(element.GetAttributes().GetString(StringTable2.Lookup(-2076721148)) != StringTable2.Lookup(-2076721142) ? FillMode.Winding : FillMode.Alternate);
        // Missing fill attribute gives solid black; none or currentColor gives no fill.
        if (element.GetAttributes()[StringTable2.Lookup(-2076715305)] == null)
        {
            shape.SetFill(new SolidFill(ColorValue2.Black));
            return;
        }
        EvalResult value = element.GetAttributes()[StringTable2.Lookup(-2076715305)].GetValue();
        if (value.IsKind(ValueKind3.None) || value.IsKind(ValueKind3.CurrentColor))
        {
            return;
        }
        string reference = element.GetAttributes().GetReferenceId(StringTable2.Lookup(-2076715305));
        if (StringHelper.IsValid(reference))
        {
            ElementNode5 source = context.GetElementById(reference);
            if (source != null)
            {
                // Bounds are measured on the shape after its path, transform and stroke are set.
                // AdjustGradient measures its own bounds separately, without the transform and
                // stroke.
                BoundsCalculator calculator = new BoundsCalculator();
                RectangleF bounds = calculator.GetBounds(shape);
                // For the kind that IsContainer also lists, the context builds the fill directly
                // when the subtree has no basic shapes. Otherwise TableLayoutFactory handles the
                // shape.
                if (source.GetName() == StringTable2.Lookup(-2076717731))
                {
                    if (IsFullyConvertible(context, source))
                    {
                        shape.SetFill(context.GetShapedText(source, bounds));
                        return;
                    }
                    TableLayoutFactory.ApplyPatternFill(context, source, bounds, shape);
                    return;
                }
                // For the two remaining kinds, a GradientSource result is replaced by a version
                // refitted to this shape, and other results are used as returned. An unresolved id
                // or any other referenced kind leaves the shape without a fill.
                if (source.GetName() == StringTable2.Lookup(-2076717600) || source.GetName() == StringTable2.Lookup(-2076717972))
                {
                    FillSource2 fill = context.GetShapedText(source, bounds);
                    shape.SetFill(fill is GradientSource ? AdjustGradient(shape, context, (GradientSource) fill, source) : fill);
                    return;
                }
            }
        }
        else
        {
            ColorValue2 color = CssValueParser.ResolveStyleValue(element, StringTable2.Lookup(-2076715305));
            // A colour that is unresolvable or empty falls back to black, the same as a missing
            // attribute.
            shape.SetFill(color == null || color.IsEmpty() ? new SolidFill(ColorValue2.Black) : new SolidFill(color));
        }
    }
    
    /// <summary>
    /// Recursively checks that a subtree holds none of the seven basic shape names. A reference
    /// element is followed to its target and is false when its id is invalid or unresolved. A
    /// container passes only when every child passes, so an empty container passes, and any other
    /// element passes unless it is itself a basic shape.
    /// </summary>
    internal static bool IsFullyConvertible(FontResolver3 context, ElementNode5 element)
    {
        if (element.GetName() == StringTable2.Lookup(-2076717642))
        {
            string reference = element.GetAttribute(StringTable2.Lookup(-2076936368));
            if (!StringHelper.IsValid(reference))
            {
                return false;
            }
            ElementNode5 referenced = context.GetElementById(reference);
            if (referenced == null)
            {
                return false;
            }
            return IsFullyConvertible(context, referenced);
        }
        if (IsContainer(element))
        {
            foreach (ElementNode5 child in element.GetChildren3())
            {
                if (!IsFullyConvertible(context, child))
                {
                    return false;
                }
            }
            return true;
        }
        return !IsBasicShape(element);
    }
    
    /// <summary>
    /// Five names count as containers; the first referenced kind that ApplyFill checks is one of
    /// them.
    /// </summary>
    private static bool IsContainer(ElementNode5 element)
    {
        string name = element.GetName();
        if (name == StringTable2.Lookup(-2077086873) || name == StringTable2.Lookup(-2076847122) || name == StringTable2.Lookup(-2076720992) || name == StringTable2.Lookup(-2076875196) || name == StringTable2.Lookup(-2076717731))
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// The same seven names that BuildShape turns into geometry.
    /// </summary>
    private static bool IsBasicShape(ElementNode5 element) {
        string name = element.GetName();
        if (name == StringTable2.Lookup(-2076717074) || name == StringTable2.Lookup(-2076795550) || name == StringTable2.Lookup(-2076937315) || name == StringTable2.Lookup(-2076904243)
            || name == StringTable2.Lookup(-2076301654) || name == StringTable2.Lookup(-2076308451) || name == StringTable2.Lookup(-2076799154)) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Fits a referenced gradient to this shape. The settings' own transform is folded into their
    /// coordinates, a reference box is chosen, and start and end points, vector length and angle
    /// are derived. The bounds are widened to hold those points, the stops are re-projected, and
    /// the size and transform are then set on the gradient.
    /// </summary>
    private static GradientSource AdjustGradient(DrawingShape shape, FontResolver3 context, GradientSource source, ElementNode5 element)
    {
        GradientSource gradient = (GradientSource) source.Clone();
        RenderSettings3 settings = element.GetNumbering();
        ApplyGradientTransform(settings);
        RectangleF shapeBounds = GetUntransformedBounds(shape);
        // The larger side makes a square box. For example, a 100×40 shape at (10, 5) gives the box
        // (10, 5, 100, 100) when the settings are not locked.
        float size = Math.Max(shapeBounds.Width, shapeBounds.Height);
        // Locked settings use a box at the origin sized from the context's current style instead.
        RectangleF unitBounds = settings.Locked() ? new RectangleF(0, 0, (float) context.GetCurrentStyle().GetSpaceAfter(), (float) context.GetCurrentStyle().GetLineSpacing()) : new RectangleF(shapeBounds.X, shapeBounds.Y, size, size);
        PageMetrics metrics = CreateGradientMetrics(unitBounds, settings);
        RectangleF gradientBounds = GetGradientBounds(shapeBounds, context, metrics, settings.Locked());
        gradient.SetStops(AdjustStops(gradient.GetStops(), gradientBounds, metrics));
        gradient.SetBounds(GetRotatedSize(gradientBounds, metrics.GetPageWidth()));
        TransformMatrix transform = CreateGradientTransform(gradientBounds, metrics.GetPageWidth(), metrics.GetHidden(), settings);
        // The transform is cleared, then set when it is not identity or the settings are unlocked.
        // This guarantees the multiply below has a non-null transform to work on.
        gradient.SetTransform(null);
        if (!transform.IsIdentity() || settings.Unlocked())
        {
            gradient.SetTransform(transform);
        }
        if (settings.Unlocked())
        {
            // Maps the square box onto the real bounds, appended after rotation and translation.
            // For the 100×40 example, it scales y by 40/100.
            TransformMatrix boxTransform = CreateRectangleTransform(unitBounds, shapeBounds);
            gradient.GetTransform().Multiply(boxTransform, MatrixOrder.Append);
        }
        return gradient;
    }
    
    /// <summary>
    /// Moves source's corner to the origin, scales by the width and height ratios, then moves to
    /// target's corner. For example, source (0, 0, 10, 10) onto target (5, 5, 20, 40) sends (10,
    /// 10) to (25, 45). Float division means a zero-sized source yields an infinite or NaN scale
    /// instead of an exception.
    /// </summary>
    public static TransformMatrix CreateRectangleTransform(RectangleF source, RectangleF target)
    {
        TransformMatrix transform = new TransformMatrix();
        transform.Translate(-source.X, -source.Y, MatrixOrder.Append);
        transform.Scale(target.Width / source.Width, target.Height / source.Height, MatrixOrder.Append);
        transform.Translate(target.X, target.Y, MatrixOrder.Append);
        return transform;
    }
    
    /// <summary>
    /// Measures a clone with transform and stroke set to null, so the gradient is fitted to the raw
    /// path geometry.
    /// </summary>
    private static RectangleF GetUntransformedBounds(DrawingShape shape)
    {
        shape = shape.Clone();
        shape.SetTransform(null);
        shape.SetStroke(null);
        return new BoundsCalculator().GetBounds(shape);
    }
    
    /// <summary>
    /// When the settings carry a non-identity transform, the points (Scale, Offset) and (Angle,
    /// Spacing) are passed through it and written back, and the transform is cleared. A null or
    /// identity transform changes nothing.
    /// </summary>
    private static void ApplyGradientTransform(RenderSettings3 settings)
    {
        if (!TransformMatrix.IsNullOrIdentity(settings.Transform()))
        {
            PointF start = settings.Transform().TransformPoint(settings.Scale(), settings.Offset());
            PointF end = settings.Transform().TransformPoint(settings.Angle(), settings.Spacing());
            settings.Scale(start.X);
            settings.Offset(start.Y);
            settings.Angle(end.X);
            settings.Spacing(end.Y);
            settings.Transform(null);
        }
    }
    
    /// <summary>
    /// Takes the union of the shape bounds with the start point (left, top) and end point (right,
    /// bottom) from CreateGradientMetrics. For example, bounds (10, 10, 50, 50) with points (0, 20)
    /// and (80, 30) give (0, 10, 80, 50).
    /// </summary>
    private static RectangleF GetGradientBounds(RectangleF bounds, FontResolver3 context, PageMetrics metrics, bool useViewport)
    {
        float left, top, right, bottom;
        float startX = metrics.GetLeftMargin();
        float endX = metrics.GetRightMargin();
        float startY = metrics.GetTopMargin();
        float endY = metrics.GetBottomMargin();
        left = Math.Min(bounds.Left, Math.Min(startX, endX));
        top = Math.Min(bounds.Top, Math.Min(startY, endY));
        right = Math.Max(bounds.Right, Math.Max(startX, endX));
        bottom = Math.Max(bounds.Bottom, Math.Max(startY, endY));
        // Locked settings also stretch the result to include the origin and the current style's
        // two sizes.
        if (useViewport)
        {
            double viewportWidth = context.GetCurrentStyle().GetSpaceAfter();
            double viewportHeight = context.GetCurrentStyle().GetLineSpacing();
            if (left > 0f)
            {
                left = 0;
            }
            if (top > 0f)
            {
                top = 0;
            }
            if (right < viewportWidth)
            {
                right = (float) viewportWidth;
            }
            if (bottom < viewportHeight)
            {
                bottom = (float) viewportHeight;
            }
        }
        return new RectangleF(left, top, right - left, bottom - top);
    }
    
    /// <summary>
    /// Keeps only the width and height of RotateBounds's result and places them at the origin.
    /// </summary>
    private static RectangleF GetRotatedSize(RectangleF bounds, float angle)
    {
        RectangleF rotated = GeometryHelper3.RotateBounds(bounds, angle);
        return new RectangleF(0f, 0f, rotated.Width, rotated.Height);
    }
    
    /// <summary>
    /// The translation picks the anchor. Unlocked settings use the right edge when mirrored and the
    /// left edge otherwise, and locked non-mirrored settings use the left edge. Locked mirrored
    /// settings use the first corner from GetRotatedCorners.
    /// </summary>
    private static TransformMatrix CreateGradientTransform(RectangleF bounds, float angle, bool mirrored, RenderSettings3 settings)
    {
        TransformMatrix transform = new TransformMatrix();
        if (settings.Unlocked())
        {
            if (mirrored)
            {
                transform.Translate(bounds.X + bounds.Width, bounds.Y, MatrixOrder.Prepend);
            }
            else
            {
                transform.Translate(bounds.X, bounds.Y, MatrixOrder.Prepend);
            }
        }
        else if (!mirrored)
        {
            transform.Translate(bounds.X, bounds.Y, MatrixOrder.Prepend);
        }
        else
        {
            PointF[] corners = GeometryHelper3.GetRotatedCorners(GeometryHelper3.RotateBounds(bounds, angle), angle);
            transform.Translate(corners[0].X, corners[0].Y, MatrixOrder.Prepend);
        }
        // Prepending makes the rotation act first, around the origin, before the move to the
        // anchor.
        transform.Rotate(angle, MatrixOrder.Prepend);
        return transform;
    }
    
    /// <summary>
    /// Re-expresses stop offsets along the rotated bounds. Empty input returns an empty array.
    /// </summary>
    private static GradientStop3[] AdjustStops(GradientStop3[] stops, RectangleF bounds, PageMetrics metrics)
    {
        if (stops.Length == 0)
        {
            return new GradientStop3[0];
        }
        List<GradientStop3> result = new List<GradientStop3>();
        RectangleF rotated = GeometryHelper3.RotateBounds(bounds, metrics.GetPageWidth());
        float width = rotated.Width;
        // The distance from the gradient start point to the line through the first and fourth
        // rotated corners, which serves as the offset of stop 0.
        float startOffset = GetStartOffset(metrics, rotated);
        List<GradientStop3> source = new List<GradientStop3>(stops);
        if (metrics.GetEnabled())
        {
            // Reversed when enabled, to go with ProjectStop measuring backwards in that case.
            source.Reverse();
        }
        foreach(GradientStop3 stop in source)
        {
            // Each stop is copied first, so the caller's stops are not modified by the projection.
            GradientStop3 projected = ProjectStop(CloneStop(stop), metrics, width, startOffset);
            if (projected.GetOffset() < 0)
            {
                projected.SetOffset(0);
            }
            result.Add(projected);
        }
        // Example: width 200, start offset 50, length 100, and stops 0 and 1 project to 0.25 and
        // 0.75, then gain copies at 0 and 1 with the end colours. Only the last offset is clamped
        // at 1; negative offsets were clamped to 0 above.
        if (result[0].GetOffset() > 0)
        {
            result.Insert(0, new GradientStop3(result[0].GetColor(), 0));
        }
        GradientStop3 last = result[result.Count - 1];
        if (last.GetOffset() < 1f)
        {
            result.Add(new GradientStop3(last.GetColor(), 1));
        }
        else if (last.GetOffset() > 1f)
        {
            last.SetOffset(1f);
        }
        return result.ToArray();
    }
    
    private static float GetStartOffset(PageMetrics metrics, RectangleF bounds)
    {
        PointF[] corners = GeometryHelper3.GetRotatedCorners(bounds, metrics.GetPageWidth());
        return GetDistanceToLine(corners[0], corners[3], new PointF(metrics.GetLeftMargin(), metrics.GetTopMargin()));
    }
    
    private static GradientStop3 CloneStop(GradientStop3 stop)
    {
        return new GradientStop3(stop.GetColor(), stop.GetOffset());
    }

    private static GradientStop3 ProjectStop(GradientStop3 stop, PageMetrics metrics, float width, float startOffset)
    {
        // Adds or, when enabled, subtracts the stop's share of the vector length, then divides by
        // the rotated width.
        float distance = metrics.GetGutterWidth() * stop.GetOffset();
        float position = metrics.GetEnabled() ? startOffset - distance : startOffset + distance;
        stop.SetOffset(position / width);
        return stop;
    }
    
    /// <summary>
    /// Each coordinate is a fraction of the box when its flag is set and is used as given
    /// otherwise. For example, Scale 0.5 with the box (10, 5, 100, 100) gives start x 60.
    /// </summary>
    private static PageMetrics CreateGradientMetrics(RectangleF bounds, RenderSettings3 settings)
    {
        PageMetrics metrics = new PageMetrics();
        metrics.SetLeftMargin(settings.Smoothing() ? bounds.Width * settings.Scale() + bounds.X : settings.Scale());
        metrics.SetTopMargin(settings.Visible() ? bounds.Height * settings.Offset() + bounds.Y : settings.Offset());
        metrics.SetRightMargin(settings.Dirty() ? bounds.Width * settings.Angle() + bounds.X : settings.Angle());
        metrics.SetBottomMargin(settings.Cached() ? bounds.Height * settings.Spacing() + bounds.Y : settings.Spacing());
        // Stores dx, dy, vector length and the angle acos(|dx|/length) in degrees. When the two
        // points coincide the length is 0 and the angle is NaN.
        metrics.SetHeaderDistance(metrics.GetRightMargin() - metrics.GetLeftMargin());
        metrics.SetFooterDistance(metrics.GetBottomMargin() - metrics.GetTopMargin());
        metrics.SetGutterWidth(GetLength(metrics.GetHeaderDistance(), metrics.GetFooterDistance()));
        metrics.SetPageWidth((float) MathUtil.ToDegrees(Math.Acos(Math.Abs(metrics.GetHeaderDistance() / metrics.GetGutterWidth()))));
        // dx < 0 and dy > 0 negates the angle and sets both flags; dx and dy both ≤ 0 sets only
        // enabled; dx > 0 and dy < 0 negates the angle and sets hidden. Any other case leaves the
        // angle positive and neither flag set here.
        if (metrics.GetHeaderDistance() < 0f && metrics.GetFooterDistance() > 0f)
        {
            metrics.SetPageWidth(metrics.GetPageWidth() * -1f);
            metrics.SetEnabled(true);
            metrics.SetHidden(true);
        }
        else if (metrics.GetHeaderDistance() <= 0f && metrics.GetFooterDistance() <= 0f)
        {
            metrics.SetEnabled(true);
        }
        else if (metrics.GetHeaderDistance() > 0f && metrics.GetFooterDistance() < 0f)
        {
            metrics.SetPageWidth(metrics.GetPageWidth() * -1f);
            metrics.SetEnabled(false);
            metrics.SetHidden(true);
        }

        return metrics;
    }

    private static float GetLength(double dx, double dy)
    {
        return (float)Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
    }

    /// <summary>
    /// Perpendicular distance from point to the infinite line through the two points. For example,
    /// the line (0, 0)–(0, 10) and the point (3, 5) give 3. Coincident line points give 0/0, which
    /// is NaN.
    /// </summary>
    private static float GetDistanceToLine(PointF lineStart, PointF lineEnd, PointF point)
    {
        float num = (lineStart.Y - lineEnd.Y) * point.X - (lineStart.X - lineEnd.X) * point.Y + lineStart.X * lineEnd.Y - lineStart.Y * lineEnd.X;
        float num2 = (float)Math.Sqrt(Math.Pow((double)(lineStart.Y - lineEnd.Y), 2) + Math.Pow((double)(lineStart.X - lineEnd.X), 2));
        return Math.Abs(num) / num2;
    }
    
    /// <summary>
    /// No stroke is set when the width reads as near zero, or when the stroke value is absent, null
    /// or none; currentColor uses ColorValue2.DefaultStroke, and an unresolvable colour gives no
    /// stroke.
    /// </summary>
    private static void ApplyStroke(DrawingShape shape, ElementNode5 element)
    {
        if (MathUtil.IsNearZero(element.GetAttributes().GetDouble(StringTable2.Lookup(-2076720860))) || element.GetAttributes()[StringTable2.Lookup(-2076718708)] == null)
        {
            return;
        }
        EvalResult value = element.GetAttributes()[StringTable2.Lookup(-2076718708)].GetValue();
        if (value == null || value.IsKind(ValueKind3.None))
        {
            return;
        }
        ColorValue2 color = value.IsKind(ValueKind3.CurrentColor) ? ColorValue2.DefaultStroke : CssValueParser.ResolveStyleValue(element, StringTable2.Lookup(-2076718708));
        if (color == null && !value.IsKind(ValueKind3.CurrentColor))
        {
            return;
        }
        shape.SetStroke(new NodeWriter2(color));
        // Width comes before the dash pattern because the pattern is divided by it. Caps and
        // dashes both come before AdjustDashPattern, which reads them.
        ApplyStrokeWidth(shape, element);
        ApplyLineCap(shape, element);
        ApplyLineJoin(shape, element);
        ApplyDashPattern(shape, element);
        AdjustDashPattern(shape.GetStroke());
        ApplyOpacity(shape.GetStroke().GetBrush(), CssValueParser.ReadOpacity(element, StringTable2.Lookup(-2076720713)));
    }
    
    /// <summary>
    /// Three keywords map to Miter, Round and Bevel. An absent, empty or unrecognised value leaves
    /// the stroke's current join.
    /// </summary>
    private static void ApplyLineJoin(DrawingShape shape, ElementNode5 element)
    {
        string lineJoin = element.GetAttributes().GetString(StringTable2.Lookup(-2076720791));
        if (string.IsNullOrEmpty(lineJoin))
        {
            return;
        }
        if (lineJoin == StringTable2.Lookup(-2076720749))
        {
            shape.GetStroke().SetLineJoin(LineJoin.Miter);
        }
        else if (lineJoin == StringTable2.Lookup(-2076720570))
        {
            shape.GetStroke().SetLineJoin(LineJoin.Round);
        }
        else if (lineJoin == StringTable2.Lookup(-2076720531))
        {
            shape.GetStroke().SetLineJoin(LineJoin.Bevel);
        }
    }
    
    /// <summary>
    /// One keyword gives flat caps and dashes, and another gives round caps and dashes. An absent,
    /// empty or unrecognised value leaves the caps unchanged.
    /// </summary>
    private static void ApplyLineCap(DrawingShape shape, ElementNode5 element)
    {
        string lineCap = element.GetAttributes().GetString(StringTable2.Lookup(-2076720823));
        if (string.IsNullOrEmpty(lineCap))
        {
            return;
        }
        if (lineCap == StringTable2.Lookup(-2076720772))
        {
            shape.GetStroke().SetStartCap(LineCap.Flat);
            shape.GetStroke().SetEndCap(LineCap.Flat);
            shape.GetStroke().SetDashCap(DashCap.Flat);
        }
        else if (lineCap == StringTable2.Lookup(-2076720570))
        {
            shape.GetStroke().SetStartCap(LineCap.Round);
            shape.GetStroke().SetEndCap(LineCap.Round);
            shape.GetStroke().SetDashCap(DashCap.Round);
        }
        else if (lineCap == StringTable2.Lookup(-2076720526))
        {
            // A square cap sets the start and end caps to square; the dash cap is left flat.
            shape.GetStroke().SetStartCap(LineCap.Square);
            shape.GetStroke().SetEndCap(LineCap.Square);
            shape.GetStroke().SetDashCap(DashCap.Flat);
        }
    }
    
    /// <summary>
    /// A NaN or near-zero width becomes one pixel converted by PixelToPoint, and the result is
    /// narrowed to float.
    /// </summary>
    private static void ApplyStrokeWidth(DrawingShape shape, ElementNode5 element)
    {
        double width = element.GetAttributes().GetDouble(StringTable2.Lookup(-2076720860));
        if (MathUtil.IsNearZero(width) || MathUtil.IsNaN(width))
        {
            width = ZenbeMex.ConvertUtil.PixelToPoint(1d);
        }
        shape.GetStroke().SetWidth((float) width);
    }

    private static void ApplyDashPattern(DrawingShape shape, ElementNode5 element)
    {
        PropertyItem2 property = element.GetAttributes()[StringTable2.Lookup(-2076720702)];
        if (property != null && !property.GetValue().IsKind(ValueKind3.None) && !property.GetValue().IsKind(ValueKind3.Inherit))
        {
            float[] pattern = new float[property.GetValue().GetCount()];
            for (int index = 0; index < property.GetValue().GetCount(); index++)
            {
                pattern[index] = (float) FontSizeCalculator.ToDouble(property.GetValue()[index]);
            }
            if (pattern.Length != 0)
            {
                // The entries become multiples of the pen width, so 6, 3 with width 3 becomes 2,
                // 1. The dash offset, when not NaN, is divided the same way.
                NormalizeDashPattern(pattern, shape.GetStroke().GetWidth());
                shape.GetStroke().SetDashPattern(pattern);
                double offset = element.GetAttributes().GetDouble(StringTable2.Lookup(-2076720678));
                if (!MathUtil.IsNaN(offset))
                {
                    shape.GetStroke().SetDashOffset((float)offset / shape.GetStroke().GetWidth());
                }
            }
        }
    }
    
    /// <summary>
    /// Normalizes the specified dash pattern.
    /// </summary>
    /// <param name="pattern">The dash pattern.</param>
    /// <param name="width">The pen width.</param>
    private static void NormalizeDashPattern(float[] pattern, float width)
    {
        // Divides in place, so the array passed in is the one that ends up changed.
        for (int index = 0; index < pattern.Length; index++)
        {
            pattern[index] /= width;
        }
    }
    
    /// <summary>
    /// Parses the specified value as a sequence of points.
    /// </summary>
    /// <param name="text">The string that consists of float-type values.</param>
    /// <returns>An array of <see cref = "System.Drawing.PointF"/> objects.</returns>
    private static PointF[] ParsePoints(string text)
    {
        float[] values = ListParser.ParseFloats(text, true);
        // A null parse result gives no points, and an odd count drops the last number; five
        // numbers give two points.
        int count = values != null ? values.Length / 2 : 0;
        PointF[] points = new PointF[count];
        for (int index = 0; index < count; index++)
        {
            points[index] = new PointF(values[index * 2], values[index * 2 + 1]);
        }
        return points;
    }

    /// <summary>
    /// Only opacities in [0, 1) change anything, so NaN, negative values and values of 1 or more
    /// leave the fill alone. The alpha truncates 255 × opacity, so 0.5 gives 127.
    /// </summary>
    private static void ApplyOpacity(FillSource2 fill, float opacity)
    {
        if (fill != null && opacity >= 0f && opacity < 1f)
        {
            int alpha = (int)(255 * opacity);
            // Solid and hatch colours are rebuilt from the alpha and the old colour, and texture
            // fills store the opacity. Gradient fills change only their start and end colours, the
            // path-gradient kind changes every stop, and other kinds are ignored.
            switch (fill.GetKind())
            {
            case ShapeKind2.Solid:
                SolidFill solid = (SolidFill) fill;
                solid.SetColor(new ColorValue2((int)(255 * opacity), solid.GetColor()));
                break;
            case ShapeKind2.Hatch:
                HatchBrushData hatch = (HatchBrushData) fill;
                hatch.SetForeColor(new ColorValue2(alpha, hatch.GetForeColor()));
                hatch.SetBackColor(new ColorValue2(alpha, hatch.GetBackColor()));
                break;
            case ShapeKind2.Texture:
                BrushTarget target = (BrushTarget) fill;
                target.SetOpacity(opacity);
                break;
            case ShapeKind2.Gradient:
                GradientSource gradient = (GradientSource) fill;
                gradient.SetStartColor(new ColorValue2(alpha, gradient.GetStartColor()));
                gradient.SetEndColor(new ColorValue2(alpha, gradient.GetEndColor()));
                break;
            case ShapeKind2.PathGradient:
                TextureBrush2 texture = (TextureBrush2) fill;
                foreach(GradientStop3 stop in texture.GetStops())
                {
                    stop.SetColor(new ColorValue2(alpha, stop.GetColor()));
                }
                break;
            }
        }
    }
    
    /// <summary>
    /// Only the custom dash style is changed, and odd-length patterns are first doubled by
    /// ExpandDashPattern.
    /// </summary>
    private static void AdjustDashPattern(NodeWriter2 stroke)
    {
        if (stroke.GetDashStyle() == DashStyle.Custom)
        {
            float[] pattern = ExpandDashPattern(stroke.GetDashPattern());
            // Round dash cap with round start cap, or flat dash cap with square start cap,
            // lengthens each dash by 1 and shortens each gap by 1 pen width, so 2, 1 becomes 3, 0.
            // The flat case also moves the offset by half a pen width.
            if (stroke.GetDashCap() == DashCap.Round && stroke.GetStartCap() == LineCap.Round || stroke.GetDashCap() == DashCap.Flat && stroke.GetStartCap() == LineCap.Square)
            {
                // ExpandDashPattern returns its own input for even lengths, so the clone keeps
                // these edits off that array.
                pattern = (float[]) pattern.Clone();
                for (int index = 0; index < pattern.Length; index++)
                {
                    if (MathUtil.IsOdd(index))
                    {
                        pattern[index]--;
                    }
                    else
                    {
                        pattern[index]++;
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
    /// An odd-length pattern is repeated once to make it even, so 5, 2, 1 becomes 5, 2, 1, 5, 2, 1.
    /// Null and even-length input is returned as the same array.
    /// </summary>
    private static float[] ExpandDashPattern(float[] pattern)
    {
        if (pattern != null && MathUtil.IsOdd(pattern.Length))
        {
            float[] expanded = new float[pattern.Length * 2];
            for (int index = 0; index < pattern.Length; index++)
            {
                expanded[index] = pattern[index];
                expanded[index + pattern.Length] = pattern[index];
            }
            pattern = expanded;
        }
        return pattern;
    }
}
