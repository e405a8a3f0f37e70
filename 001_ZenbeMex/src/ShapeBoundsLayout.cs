using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Calculates the layout bounds of a shape.
/// </summary>
internal sealed class ShapeBoundsLayout : ShapeLayoutBase2
{
    /// <summary>
    /// Initializes an instance of this class.
    /// </summary>
    /// <param name="entity">An entity to use.</param>
    /// <param name="drawingInfo">Drawing info to use.</param>
    internal ShapeBoundsLayout(ShapeGroup entity, FillSource drawingInfo) : base(entity, drawingInfo.bxfz())
    {
        DrawingInfo = drawingInfo;
    }

    /// <summary>
    /// Gets or sets the drawing info of the shape.
    /// </summary>
    private FillSource DrawingInfo { get; set; }

    /// <summary>
    /// Gets the bounds for the supplied layout entity.
    /// </summary>
    /// <param name="entity">A layout entity.</param>
    /// <param name="drawingInfo">Drawing info to use.</param>
    /// <returns>The layout entity bounds.</returns>
    internal static LayoutResult3 Create(ShapeGroup entity, FillSource drawingInfo)
    {
        // ApplyLayout must run before bpgs() and bpgq() are read below. Otherwise the result holds
        // bounds that were never computed.
        ShapeBoundsLayout bound = new ShapeBoundsLayout(entity, drawingInfo);

        bound.ApplyLayout();

        LayoutResult3 b = new LayoutResult3(entity);

        b.SetContentBounds(bound.bpgs());
        b.SetLineBounds(bound.bpgq());

        return b;
    }

    /// <summary>
    /// Calculates the bounds of the shape.
    /// </summary>
    internal override void ApplyLayout()
    {
        // Keep this order. GetStrokeBounds starts from bpgs(), so the outer bounds are handed over
        // first and the stroke widening is worked out from them.
        bpgt(GetOuterBounds());
        bpgr(GetStrokeBounds());

        bpgn(true);
    }

    /// <summary>
    /// Gets the outer bounds of the shape.
    /// </summary>
    /// <returns>The outer bounds of shape.</returns>
    protected override RectangleF GetOuterBounds()
    {
        RectangleF bounds = GetBoundsBaseInternal();

        // The inline border margin applies only to top-level, non-WordArt shapes for which bxgf()
        // holds. An anchored shape also qualifies unless its kind is LeftMargin.
        if (bpgp().IsTopLevel && !bpgp().fepr() && !bpgp().IsWordArt &&
            DrawingInfo.bxgf() && (bpgp().IsInline || bpgp().fepe() != ImageKind.LeftMargin))
        {
            bounds = AdjustInlineShapeBounds(bounds, DrawingInfo.bxgi(), DrawingInfo.bxgg());
        }

        // This runs after the inline margin, so for WW8-like layout the line trim applies to the
        // already widened bounds.
        if (bpgp().Document.fcyf().bydq.ShapeLayoutLikeWW8 && bpgp().ShapeType == ShapeType.Line &&
            bpgp().WrapType == WrapType.TopBottom)
        {
            bounds = TrimForLineStroke(bounds, DrawingInfo);
        }

        return bounds;
    }

    /// <summary>
    /// Gets the bounds of the shape widened for a thin stroke.
    /// </summary>
    /// <returns>The stroke bounds of shape.</returns>
    protected override RectangleF GetStrokeBounds()
    {
        RectangleF bounds = bpgs();

        // A stroked Shape thinner than 0.14 pt gets each dimension widened by twice the shortfall.
        // For example, a 0.04 stroke adds 0.2 to the width and 0.2 to the height. X and Y stay
        // put, so the growth is on the right and bottom.
        if (bpgp() is ZenbeMex.Drawing.Shape shape && shape.Stroked && DrawingInfo.bxgh() < 0.14)
        {
            double shapeStroke = DrawingInfo.bxgh();
            float len = (float)(0.14 - shapeStroke) * 2;

            bounds = new RectangleF(bounds.X, bounds.Y, bounds.Width + len, bounds.Height + len);
        }

        return bounds;
    }

    /// <summary>
    /// Reserves space for a border of drawable content.
    /// </summary>
    /// <param name="bounds">The base rectangle.</param>
    /// <param name="drawingInfo">Drawing info to obtain border thickness from.</param>
    /// <returns>The bounds of the shape with adjusted height.</returns>
    internal static RectangleF TrimForLineStroke(RectangleF bounds, FillSource drawingInfo)
    {
        ShapeBase shape = drawingInfo.bxfz();

        // Half the border thickness comes off the top. For example, a 2 pt border moves the top
        // down 1 and reduces the height by 1.
        float borderThickness = drawingInfo.bxgi() / 2f;

        bounds = new RectangleF(bounds.X, bounds.Y + borderThickness, bounds.Width, bounds.Height - borderThickness);

        if (shape.Height == 0 || shape.Width == 0)
        {
            // A quarter-turned shape is laid out sideways, so its width rather than its height
            // decides whether the line is flat.
            bool isSwai = ShapeTransformer.IsQuarterTurned((float)shape.Rotation);

            // A flat line collapses to zero height at its original top, because subtracting
            // borderThickness undoes the shift above.
            if (isSwai ? shape.Width == 0 : shape.Height == 0)
                bounds = new RectangleF(bounds.X, bounds.Y - borderThickness, bounds.Width, 0);
        }

        return bounds;
    }

    /// <summary>
    /// Reserves space for a border of drawable content.
    /// </summary>
    /// <param name="bounds">The base rectangle.</param>
    /// <param name="thickness">Border thickness.</param>
    /// <param name="isOpaque">True if the border is opaque.</param>
    /// <returns>The bounds of the shape with adjusted height.</returns>
    private static RectangleF AdjustInlineShapeBounds(RectangleF bounds, float thickness, bool isOpaque)
    {
        float r_thickness = thickness < 0.75f ? 0.75f : thickness;
        // Thickness is first clamped to at least 0.75 pt. Each whole 1.5 pt step then gives 0.75
        // pt of margin per side, and efpi on the remainder decides whether one more step is added.
        float s_thickness = ((int)(r_thickness / 1.5f) + (!MathUtil.efpi(r_thickness % 1.5f) ? 1 : 0)) * 0.75f;

        // A non-opaque border gives back half its own thickness from that margin.
        float dt = isOpaque ? 0f : thickness / 2;
        s_thickness -= dt;

        float dw = s_thickness;
        float dh = s_thickness;

        // Need to add a little more space in case the shape is smaller than 1.5 pt. 
        dw = AdjustOffset(bounds.Width, dw);
        // For sides of 1.5 pt or less, this replaces the border margin rather than adding to it.
        dh = AdjustOffset(bounds.Height, dh);

        // Both axes are inflated symmetrically, so the centre of the bounds does not move.
        return new RectangleF(bounds.Left - dw, bounds.Top - dh, bounds.Width + 2 * dw, bounds.Height + 2 * dh);
    }

    /// <summary>
    /// Adjust the offset value taking into account the shape dimension.
    /// </summary>
    private static float AdjustOffset(float additional, float dimensionOffset)
    {
        // Small sides are padded up to a fixed total. A 1.0 pt side gets (2.25 - 1) / 2 = 0.625
        // per side, giving 2.25. A 0.5 pt side gets 0.5 per side, giving 1.5. A zero side gets
        // 0.75 per side.
        if (additional <= 1.5f)
        {
            float stroke = additional > 0.75 ? 2.25f : 1.5f;

            return (stroke - additional) / 2;
        }

        return dimensionOffset;
    }

    /// <summary>
    /// Gets the base bounds of the shape.
    /// </summary>
    /// <returns>The base coordinates of shape.</returns>
    private RectangleF GetBoundsBaseInternal()
    {
        // Groups, WordArt, shadowed, extruded or arrowed shapes, and rotated top-level shapes are
        // measured from their rendering. All other shapes use geometric bounds plus borders.
        bool isInsets = GetMustBeDrawnUsingGdiPlus(bpgp());

        if (!isInsets)
            return GetBoundsBase(DrawingInfo);

        return GetRenderBoundsImpl(DrawingInfo, bpgo());
    }

    /// <summary>
    /// Gets the bounds including all aspects of the rendered shape.
    /// </summary>
    /// <param name="info">Drawing info to use.</param>
    /// <param name="group">The shape group to measure.</param>
    /// <returns>The render bounds of the shape.</returns>
    private static RectangleF GetRenderBoundsImpl(FillSource info, ShapeGroup group)
    {
        RectangleF bounds = CalculateTextBounds(group);
        if (group.bcgj() != null)
        {
            TransformMatrix matrix = new TransformMatrix(1f, 0, 0, 1f, -group.bcgj().elgg(), -group.bcgj().elgh());
            bounds = matrix.elfp(bounds);
        }

        // When feow() or feox() is set, the bxgb() size is used unless bxga() is empty.
        bool isTendril = info.bxfz().feow() != null || info.bxfz().feox() != null;

        RectangleF uni = GetRectangle(info, isTendril);
        // An empty rectangle means nothing is merged with the rendered bounds.
        if (uni != RectangleF.Empty)
            bounds = ShapeLayoutBase2.bpgn(bounds, uni, info.bxfz());

        return bounds;
    }

    /// <summary>
    /// Determines if shape can be rendered using GDI+ only.
    /// </summary>
    /// <param name="d">An entity to use.</param>
    /// <returns>Returns true if the shape should not be rendered using GDI+ only.</returns>
    private static bool GetMustBeDrawnUsingGdiPlus(ZenbeMex.Drawing.ShapeBase d)
    {
        return d.ShapeType == ShapeType.Group || d.fepn() || d.fepo() || IsExtrudedOrShadow(d) ||
               d.IsWordArt || (d.IsTopLevel && d.Rotation != 0);
    }

    private static bool IsExtrudedOrShadow(ZenbeMex.Drawing.ShapeBase d)
    {
        ZenbeMex.Drawing.Shape s = d as ZenbeMex.Drawing.Shape;
        if (s == null)
            return false;

        return (s.ExtrusionEnabled || s.ShadowEnabled || (s.Stroked && ArrowheadBuilder.HasVisibleArrow(s.Stroke.feso())));
    }

    /// <summary>
    /// Gets the drawn bounds of a shape group.
    /// </summary>
    /// <param name="d">An entity to use.</param>
    /// <returns>The bounds of the shape group.</returns>
    private static RectangleF CalculateTextBounds(ShapeGroup d)
    {
        BoundsCalculator builder = new BoundsCalculator();

        return ShapeLayoutBase2.bpgn(builder.dtwu((Drawable)d));
    }

    /// <summary>
    /// Gets the base bounds of the shape.
    /// </summary>
    /// <param name="wpShape">A wp shape.</param>
    /// <returns>Base bounds.</returns>
    private static RectangleF GetBoundsBase(FillSource wpShape)
    {
        PointF[] p;

        // Take a rectangle that doesn't have shape rotation
        RectangleF bounds = GetRectangle(wpShape, true);

        // Add the border for lines:
        ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)wpShape.bxfz();

        bool isImage = ImageHelper.ahun(shape);
        float leftWidth, topWidth, rightWidth, bottomWidth;
        // Stroked shapes and non-images get the same width on all four sides. A non-image uses
        // half the width, a stroked image the full width.
        if (shape.Stroked || !isImage)
        {
            float width = GetBorderWidth(shape, bounds);
            float scale = isImage ? 1f : 1f/2f;
            leftWidth = topWidth = rightWidth = bottomWidth = width*scale;
        }
        else
        {
            // Use borders for images
            ZenbeMex.BorderCollection borders = shape.ImageData.Borders;
            topWidth = GetBorderWidth(borders[BorderType.Top]);
            bottomWidth = GetBorderWidth(borders[BorderType.Bottom]);
            leftWidth = GetBorderWidth(borders[BorderType.Left]);
            rightWidth = GetBorderWidth(borders[BorderType.Right]);
        }

        float l = bounds.Left - leftWidth;
        float t = bounds.Top - topWidth;
        float r = bounds.Right + rightWidth;
        float b = bounds.Bottom + bottomWidth;

        float x, y, w, h;
        if (MathUtil.efpj(wpShape.bxfz().feoy()) == 0)
        {
            // If the rotation is zero, then just copy the rectangle as this is faster and
            // more straightforward.
            x = l;
            y = t;
            w = r - l;
            h = b - t;
            if (w < 0) w = 0f; // guard against negative sizes.
            if (h < 0) h = 0f;
            return new RectangleF(x, y, w, h);
        }

        // We will proceed in terms of outlines here.

        p = new[]
                {
                    new PointF(l, t),
                    new PointF(r, t),
                    new PointF(r, b),
                    new PointF(l, b)
                };

        // Take shape rotation into account taking shape center as center of rotation.
        TransformPointsInternal(wpShape, p);
        // The four rotated corners reduce to two points: p[0] is the minimum and p[1] the maximum
        // of the enclosing box.
        p = GetNormalizedRectangle(p);

        // The encompassing polygon to it.
        x = p[1].X - p[0].X;
        y = p[1].Y - p[0].Y;

        return new RectangleF(p[0].X, p[0].Y, x, y);
    }

    /// <summary>
    /// Helper function: Returns thickness of border.
    /// </summary>
    /// <param name="border">A border to use.</param>
    /// <returns>The border thickness.</returns>
    private static float GetBorderWidth(ZenbeMex.Border border)
    {
        return border.IsVisible ? border.fcjj() : 0;
    }

    /// <summary>
    /// Gets the border width of the shape.
    /// </summary>
    /// <param name="shape">A shape to use.</param>
    /// <param name="bounds">Bounding box to use.</param>
    /// <returns>The border width of the shape.</returns>
    private static float GetBorderWidth(ZenbeMex.Drawing.Shape shape, RectangleF bounds)
    {
        float w;
        if (shape.Stroked)
        {
            bool ws = shape.Document.fcyf().bydq.ShapeLayoutLikeWW8;
            // With WW8-like layout, a square-wrapped stroked shape reserves no stroke width.
            w = (shape.WrapType == WrapType.Square & ws) ? 0 : (float)shape.Stroke.Weight;
        }
        else
        {
            bool absWidth = MathUtil.efpi(bounds.Width);
            bool absHeight = MathUtil.efpi(bounds.Height);

            // 0.75 pt applies only when exactly one of the two efpi checks holds; both or neither
            // gives zero.
            w = absWidth ^ absHeight ? 0.75f : 0;
        }

        return w;
    }

    /// <summary>
    /// The rectangle always starts at the origin. Position comes from the caller or from the later
    /// transform.
    /// </summary>
    private static RectangleF GetRectangle(FillSource data, bool useAbsolute)
    {
        // Size in points is calculated by corresponding Shape function
        // using either shape width and height or content scale and
        // non-scaled content size.
        SizeF size = !useAbsolute || data.bxga().IsEmpty
                         ? data.bxfz().SizeInPoints
                         : data.bxgb();

        return new RectangleF(0, 0, size.Width, size.Height);
    }

    private static void TransformPointsInternal(FillSource data, PointF[] points)
    {
        double rotation = data.bxfz().feoy();

        TransformMatrix m = new TransformMatrix();
        PointF l0 = points[0];
        PointF l2 = points[2];
        // For images, the rotation used is feoy() minus Rotation, applied after translating to the
        // first corner.
        if (data.bxfz().IsImage)
        {
            m = ShapeTransformer.CreateShapeTransform(
                data.bxfz(),
                new IShapeOptions(
                    new TransformMatrix(1f, 0, 0, 1f, l0.X, l0.Y),
                    1f,
                    1f,
                    (float)(rotation - data.bxfz().Rotation)));
        }
        else if (rotation != 0)
        {
            // Other shapes rotate about the midpoint of corners 0 and 2, which is the rectangle
            // centre. With zero rotation the matrix stays identity.
            m.elfp(
                (float)rotation,
                new PointF(l0.X + (float)((l2.X - l0.X) * 0.5f), l0.Y + (float)((l2.Y - l0.Y) * 0.5f)),
                MatrixOrder.Prepend);
        }

        m.elfp(points);
    }

    /// <summary>
    /// Returns normalized rectangle based on 4 points.
    /// </summary>
    /// <param name="p">An array of size 4 representing rectangle.</param>
    /// <returns>An array of size 2 that contains smallest and biggest points.</returns>
    private static PointF[] GetNormalizedRectangle(PointF[] p)
    {
        // An empty array is returned as is, so callers indexing p[0] and p[1] need four input
        // points.
        if (p.Length == 0)
            return p;

        float minx = p[0].X;
        float miny = p[0].Y;

        // maxx and maxy should be set right away, not as float.MinValue.
        float maxx = minx;
        float maxy = miny;

        for (int i = 0; i < p.Length; i++)
        {
            PointF q = p[i];
            if (q.X < minx)
                minx = q.X;
            else if (q.X > maxx)
                maxx = q.X;

            if (q.Y < miny)
                miny = q.Y;
            else if (q.Y > maxy)
                maxy = q.Y;
        }

        return new[]
                   {
                       new PointF(minx, miny), new PointF(maxx, maxy)
                   };
    }
}
