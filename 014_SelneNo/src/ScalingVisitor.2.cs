/*
 * Multiplies the geometry of a render tree in place by one factor. SetScale stores the factor and
 * then starts the walk with node.Accept(this). Each visit method rewrites the points, sizes,
 * rectangles, link bounds, pen widths and transforms of its node, and hands child collections back
 * to this visitor. Font sizes change only if SetScalesStrokes(true) was called before the walk.
 * Each font object is handled at most once per visitor, because scaledFonts keeps every font seen
 * and is never cleared.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

/// <summary>
/// Visits a render tree and scales coordinates, sizes, transforms, pens and brushes.
/// </summary>
internal sealed class ScalingVisitor : RenderVisitor
{
    private float scale;
    private bool scalesStrokes;
    /// <summary>
    /// Keyed by the font object itself. It keeps fonts from earlier SetScale calls too, so a reused
    /// visitor skips them.
    /// </summary>
    private Hashtable scaledFonts = new Hashtable();

    public ScalingVisitor()
    {
    }

    public override void BeginPage(GarmenixPage page)
    {
    }

    public override void BeginFigure(GarmenixPathFigure figure)
    {
    }

    public void SetScale(GarmenixNode node, Resolution source, Resolution target)
    {
        // Both resolutions are converted to int and the division is done in double. For example,
        // going from 96 to 300 gives 300 / 96 = 3.125.
        SetScale(node, (double)(int)target / (int)source);
    }

    public void SetScale(GarmenixNode node, double factor)
    {
        // The factor must be stored before Accept, because every scaling helper reads it during
        // the walk.
        SetScaleFactor((float)factor);
        node.Accept(this);
    }

    public override void BeginCanvas(GarmenixCanvas canvas)
    {
        if (canvas.GetTransform() != null)
        {
            ScaleTransform(canvas.GetTransform());
        }

        if (canvas.GetLink() != null)
        {
            canvas.SetLink(ScaleLink(canvas.GetLink()));
        }

        if (canvas.GetChildren() != null)
        {
            canvas.GetChildren().Accept(this);
        }
    }

    public RectangleF ScaleRectangle(RectangleF rectangle)
    {
        // Position and size are both multiplied. For example, (10, 20, 30, 40) at 1.5 becomes (15,
        // 30, 45, 60).
        return new RectangleF(rectangle.X * GetScale(), rectangle.Y * GetScale(), rectangle.Width * GetScale(), rectangle.Height * GetScale());
    }

    public override void DrawGlyphs(GarmenixGlyphs glyphs)
    {
        if (glyphs.GetChildren() != null)
        {
            // Children are visited before the glyph run's own transform, font, origin and size are
            // scaled.
            glyphs.GetChildren().Accept(this);
        }

        if (glyphs.GetTransform() != null)
        {
            ScaleTransform(glyphs.GetTransform());
        }

        if (glyphs.GetFont() != null)
        {
            ScaleFont(glyphs.GetFont());
        }

        glyphs.SetOrigin(ScalePoint(glyphs.GetOrigin()));
        glyphs.SetSize(ScaleSize(glyphs.GetSize()));
    }

    public override void BeginPath(GarmenixPath path)
    {
        if (path.GetTransform() != null)
        {
            ScaleTransform(path.GetTransform());
        }

        if (path.GetPen() != null)
        {
            ScalePen(path.GetPen());
        }

        if (path.GetBrush() != null)
        {
            ScaleBrush(path.GetBrush());
        }

        if (path.GetChildren() != null)
        {
            path.GetChildren().Accept(this);
        }
    }

    public override void DrawSegment(GarmenixPolyLineSegment segment)
    {
        for (int i = 0; i < segment.GetPoints().Count; i++)
        {
            segment.GetPoints()[i] = ScalePoint(segment.GetPoints()[i]);
        }
    }

    public override void DrawItem(BezierNode node)
    {
        // Builds a new curve from the four scaled points and stores it back on the node.
        BezierSegment3 curve = default(BezierSegment3);
        curve.SetControl1(ScalePoint(node.GetCurve().GetControl1()));
        curve.SetControl2(ScalePoint(node.GetCurve().GetControl2()));
        curve.SetEnd(ScalePoint(node.GetCurve().GetEnd()));
        curve.SetStart(ScalePoint(node.GetCurve().GetStart()));
        node.SetCurve(curve);
    }

    public override void DrawShape(RasterImageNode node)
    {
        if (node.GetProfile() != null)
        {
            node.SetProfile(ScaleLink(node.GetProfile()));
        }

        node.SetOrigin(ScalePoint(node.GetOrigin()));
        node.SetExtent(ScaleSize(node.GetExtent()));
    }

    public override void VisitBookmark(GarmenixBookmark bookmark)
    {
        bookmark.SetOrigin(ScalePoint(bookmark.GetOrigin()));
    }

    public override void VisitOutlineItem(GarmenixOutlineItem item)
    {
        item.SetOrigin(ScalePoint(item.GetOrigin()));
    }

    public override void VisitTextField(GarmenixTextField field)
    {
        field.SetLocation(ScalePoint(field.GetLocation()));
        field.SetSize(ScaleSize(field.GetSize()));
    }

    public override void VisitCheckBox(GarmenixCheckBox checkBox)
    {
        checkBox.SetLocation(ScalePoint(checkBox.GetLocation()));
        // The check box size is a single value, so it is multiplied directly rather than going
        // through ScaleSize.
        checkBox.SetSize(checkBox.GetSize() * GetScale());
    }

    public override void VisitComboBox(GarmenixComboBox comboBox)
    {
        // Only the location is scaled; the combo box size is left as it is.
        comboBox.SetLocation(ScalePoint(comboBox.GetLocation()));
    }

    public override bool EnterGroup(GarmenixGroup group)
    {
        return true;
    }

    private PageLink ScaleLink(PageLink link)
    {
        return new PageLink(ScaleRectangle(link.ReadBounds()), link.ReadTarget());
    }

    private void ScaleTransform(Transform2D transform)
    {
        // The scale is appended and its inverse prepended, so the transform maps scaled
        // coordinates to scaled coordinates. For example, at factor 2 a translation by (10, 5)
        // becomes (20, 10), while the rotation and scale part stays the same.
        transform.Scale(GetScale(), GetScale(), MatrixOrder.Append);
        transform.Scale((float)(1d / GetScale()), (float)(1d / GetScale()), MatrixOrder.Prepend);
    }

    private void ScaleFont(TextFont font)
    {
        if (scaledFonts.Contains(font))
        {
            return;
        }

        // The font is recorded even when scalesStrokes is false, so turning the flag on later does
        // not resize that font with this visitor.
        scaledFonts.Add(font, font);
        if (scalesStrokes)
        {
            font.SetSize(font.GetSize() * GetScale());
        }
    }

    private void ScaleBrush(BrushBase brush)
    {
        WrappedBrushBase wrapped = brush as WrappedBrushBase;
        // Brushes that are not WrappedBrushBase are left as they are. The others get their
        // transform scaled, then by type either the gradient rectangle, or the centre point and
        // boundary path. Any other type gets only the transform.
        if (wrapped == null)
        {
            return;
        }

        ScaleTransform(wrapped.GetTransform());
        Aspose.Drawing.DrBrushType brushType = brush.GetBrushType();
        switch (brushType)
        {
            case Aspose.Drawing.DrBrushType.LinearGradient:
                LinearGradientBrush2 linear = (LinearGradientBrush2)brush;
                linear.SetRectangle(ScaleRectangle(linear.GetRectangle()));
                return;
            case Aspose.Drawing.DrBrushType.PathGradient:
                PathGradientBrush2 pathGradient = (PathGradientBrush2)brush;
                pathGradient.CenterPoint = ScalePoint(pathGradient.CenterPoint);
                // The boundary path is walked by this visitor, so its points are scaled like those
                // of any other path.
                pathGradient.BoundaryPath.Accept(this);
                return;
        }
    }

    private void ScalePen(PenStyle2 pen)
    {
        // Pen widths are scaled whatever scalesStrokes says, unlike font sizes.
        pen.SetWidth(pen.GetWidth() * GetScale());
    }

    private PointF ScalePoint(PointF point)
    {
        return new PointF(point.X * GetScale(), point.Y * GetScale());
    }

    private SizeF ScaleSize(SizeF size)
    {
        return new SizeF(size.Width * GetScale(), size.Height * GetScale());
    }

    public bool ScalesStrokes()
    {
        return scalesStrokes;
    }

    public void SetScalesStrokes(bool value)
    {
        scalesStrokes = value;
    }

    private float GetScale()
    {
        return scale;
    }

    private void SetScaleFactor(float value)
    {
        scale = value;
    }
}
