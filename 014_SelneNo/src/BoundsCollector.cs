using System.Drawing;
using Aspose.Rendering;
/// <summary>
/// Collects a single one-dimensional range: X and Y coordinates, widths and heights all feed the
/// same minimum and maximum, so the result is one span of values, not a rectangle.
/// </summary>
internal sealed class BoundsCollector : RenderVisitor
{
    /// <summary>
    /// Whether any value has been collected
    /// </summary>
    private bool hasBounds;
    /// <summary>
    /// The maximum
    /// </summary>
    private float maxBound;
    /// <summary>
    /// The minimum
    /// </summary>
    private float minBound;
    /// <summary>
    /// Initializes a new instance of the <see cref="BoundsCollector"/> class.
    /// </summary>
    public BoundsCollector() : base()
    {
    }

    /// <summary>
    /// Clears the collected bounds and visits the specified node.
    /// </summary>
    /// <param name="node">The node.</param>
    public void Reset(Aspose.Rendering.GarmenixNode node)
    {
        // Zeroes are placeholders only; HasBounds stays false until the first value arrives, so
        // callers should check it before reading the bounds.
        this.minBound = 0;
        this.maxBound = 0;
        this.hasBounds = false;
        // Collection happens during the visit, so the bounds are complete only once Accept
        // returns.
        node.Accept(this);
    }

    /// <summary>
    /// Visits the specified canvas.
    /// </summary>
    /// <param name="canvas">The canvas.</param>
    public override void BeginCanvas(Aspose.Rendering.GarmenixCanvas canvas)
    {
        if (canvas.akwu() != null)
        {
            IncludeTransform(canvas.akwu());
        }

        if (canvas.sgi() != null)
        {
            this.IncludeLink(canvas.sgi());
        }

        if (canvas.akww() != null)
        {
            canvas.akww().Accept(this);
        }
    }

    /// <summary>
    /// Includes the bounds of the specified link.
    /// </summary>
    /// <param name="link">The link.</param>
    private void IncludeLink(PageLink link)
    {
        this.IncludeRectangle(link.ReadBounds());
    }

    /// <summary>
    /// Includes the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    private void IncludeValue(float value)
    {
        // The first value seeds both ends; without this a range that never reaches zero would
        // still be widened to include the initial zeroes.
        if (!this.HasBounds())
        {
            this.hasBounds = true;
            this.minBound = value;
            this.maxBound = value;
            return;
        }

        if (value < this.GetMinBound())
        {
            this.minBound = value;
        }

        if (value > this.GetMaxBound())
        {
            this.maxBound = value;
        }
    }

    /// <summary>
    /// Includes the edges of the specified rectangle.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    public void IncludeRectangle(System.Drawing.RectangleF rectangle)
    {
        // Order does not matter because each edge only widens the range; a rectangle adds four
        // values, e.g. (10, 20, 5, 5) adds 20, 10, 15 and 25.
        this.IncludeValue(rectangle.Top);
        this.IncludeValue(rectangle.Left);
        this.IncludeValue(rectangle.Right);
        this.IncludeValue(rectangle.Bottom);
    }

    /// <summary>
    /// Takes the specified transform into account.
    /// </summary>
    /// <param name="transform">The transform.</param>
    private static void IncludeTransform(Transform2D transform)
    {
    }

    /// <summary>
    /// Visits the specified glyphs.
    /// </summary>
    /// <param name="glyphs">The glyphs.</param>
    public override void DrawGlyphs(Aspose.Rendering.GarmenixGlyphs glyphs)
    {
        if (glyphs.akww() != null)
        {
            glyphs.akww().Accept(this);
        }

        if (glyphs.akwu() != null)
        {
            IncludeTransform(glyphs.akwu());
        }

        if (glyphs.dpqv() != null)
        {
            IncludeFont(glyphs.dpqv());
        }

        // Position and size are added as plain values, so a size of 40 x 12 widens the range to 40
        // even if no coordinate gets that far.
        this.IncludePoint(glyphs.dprf());
        this.IncludeSize(glyphs.dprk());
    }

    /// <summary>
    /// Takes the specified font into account.
    /// </summary>
    /// <param name="font">The font.</param>
    private static void IncludeFont(TextFont font)
    {
    }

    /// <summary>
    /// Visits the specified path.
    /// </summary>
    /// <param name="path">The path.</param>
    public override void BeginPath(Aspose.Rendering.GarmenixPath path)
    {
        if (path.akwu() != null)
        {
            IncludeTransform(path.akwu());
        }

        if (path.ayje() != null)
        {
            this.IncludePen(path.ayje());
        }

        if (path.ayjg() != null)
        {
            this.IncludeBrush(path.ayjg());
        }

        if (path.akww() != null)
        {
            path.akww().Accept(this);
        }
    }

    /// <summary>
    /// Includes the geometry of the specified brush.
    /// </summary>
    /// <param name="brush">The brush.</param>
    private void IncludeBrush(BrushBase brush)
    {
        // Only wrapped brushes carry geometry; any other brush adds nothing.
        WrappedBrushBase wrapped = brush as WrappedBrushBase;
        if (wrapped == null)
        {
            return;
        }

        IncludeTransform(wrapped.GetTransform());
        var brushType = brush.GetBrushType();
        // Brush types other than the two gradients contribute only their transform, which
        // currently adds nothing.
        switch (brushType)
        {
            case Aspose.Drawing.DrBrushType.LinearGradient:
            var linear = (LinearGradientBrush2)brush;
            this.IncludeRectangle(linear.GetRectangle());
            break;
            case Aspose.Drawing.DrBrushType.PathGradient:
            var pathGradient = (PathGradientBrush2)brush;
            this.IncludePoint(pathGradient.dqsz);
            pathGradient.dqsx.Accept(this);
            break;
        }
    }

    /// <summary>
    /// Includes the width of the specified pen.
    /// </summary>
    /// <param name="pen">The pen.</param>
    private void IncludePen(PenStyle2 pen)
    {
        // The pen width is added as a value of its own, not as an offset around the path.
        this.IncludeValue(pen.GetWidth());
    }

    /// <summary>
    /// Visits the specified polyline segment.
    /// </summary>
    /// <param name="polylineSegment">The polyline segment.</param>
    public override void DrawSegment(Aspose.Rendering.GarmenixPolyLineSegment polylineSegment)
    {
        for (int i = 0; i < polylineSegment.dput().Count; i++)
        {
            this.IncludePoint(polylineSegment.dput()[i]);
        }
    }

    /// <summary>
    /// Includes the coordinates of the specified point.
    /// </summary>
    /// <param name="point">The point.</param>
    private void IncludePoint(System.Drawing.PointF point)
    {
        this.IncludeValue(point.X);
        this.IncludeValue(point.Y);
    }

    /// <summary>
    /// Visits the specified curve node.
    /// </summary>
    /// <param name="curve">The curve node.</param>
    public override void DrawItem(BezierNode curve)
    {
        // All four curve points are added, including control points, so the range can reach beyond
        // the drawn curve.
        this.IncludePoint(curve.GetCurve().ckvl());
        this.IncludePoint(curve.GetCurve().ckvn());
        this.IncludePoint(curve.GetCurve().ckvp());
        this.IncludePoint(curve.GetCurve().ckvj());
    }

    /// <summary>
    /// Visits the specified image.
    /// </summary>
    /// <param name="image">The image.</param>
    public override void DrawShape(RasterImageNode image)
    {
        if (image.GetProfile() != null)
        {
            this.IncludeLink(image.GetProfile());
        }

        this.IncludePoint(image.GetOrigin());
        this.IncludeSize(image.GetExtent());
    }

    /// <summary>
    /// Includes the dimensions of the specified size.
    /// </summary>
    /// <param name="size">The size.</param>
    private void IncludeSize(System.Drawing.SizeF size)
    {
        this.IncludeValue(size.Width);
        this.IncludeValue(size.Height);
    }

    /// <summary>
    /// Visits the specified bookmark.
    /// </summary>
    /// <param name="bookmark">The bookmark.</param>
    public override void VisitBookmark(Aspose.Rendering.GarmenixBookmark bookmark)
    {
        this.IncludePoint(bookmark.GetOrigin());
    }

    /// <summary>
    /// Visits the specified outline item.
    /// </summary>
    /// <param name="outlineItem">The outline item.</param>
    public override void VisitOutlineItem(Aspose.Rendering.GarmenixOutlineItem outlineItem)
    {
        this.IncludePoint(outlineItem.GetOrigin());
    }

    /// <summary>
    /// Visits the specified text field.
    /// </summary>
    /// <param name="textField">The text field.</param>
    public override void VisitTextField(Aspose.Rendering.GarmenixTextField textField)
    {
        this.IncludePoint(textField.dpqf());
        this.IncludeSize(textField.dpvh());
    }

    /// <summary>
    /// Visits the specified check box.
    /// </summary>
    /// <param name="checkBox">The check box.</param>
    public override void VisitCheckBox(Aspose.Rendering.GarmenixCheckBox checkBox)
    {
        this.IncludePoint(checkBox.dpqf());
        // A check box has a single size value, added once rather than as a width and a height.
        this.IncludeValue(checkBox.GetSize());
    }

    /// <summary>
    /// Visits the specified combo box.
    /// </summary>
    /// <param name="comboBox">The combo box.</param>
    public override void VisitComboBox(Aspose.Rendering.GarmenixComboBox comboBox)
    {
        this.IncludePoint(comboBox.dpqf());
    }

    /// <summary>
    /// Visits the specified group.
    /// </summary>
    /// <param name="group">The group.</param>
    public override bool EnterGroup(Aspose.Rendering.GarmenixGroup group)
    {
        // Returning true lets the visitor go on into the group's children, so nested elements are
        // counted too.
        return true;
    }

    /// <summary>
    /// Gets the maximum collected value.
    /// </summary>
    /// <returns>A float</returns>
    public float GetMaxBound()
    {
        return this.maxBound;
    }

    /// <summary>
    /// Gets the minimum collected value.
    /// </summary>
    /// <returns>A float</returns>
    public float GetMinBound()
    {
        return this.minBound;
    }

    /// <summary>
    /// Gets whether any value has been collected.
    /// </summary>
    /// <returns>A bool</returns>
    public bool HasBounds()
    {
        return this.hasBounds;
    }
}
