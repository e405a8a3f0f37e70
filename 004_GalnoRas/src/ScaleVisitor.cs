/*
 * Walks a drawing element tree and multiplies positions, sizes, bounds, path points, pen widths,
 * font sizes and brush geometry by one factor. ScaleBy and ScaleTo set the factor and mode, clear
 * the visited set, then start the walk through Accept. Each Visit and helper checks the visited
 * set first, so an object reached along several paths is scaled once per run. The mode flag
 * affects only texture brushes. State lives on the instance, so runs on the same instance must not
 * overlap.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Scales the geometry, transforms, fonts, pens and brushes of a drawing element tree.
/// </summary>
internal sealed class ScaleVisitor : NodeVisitor, IAnnotationSink
{
    /// <summary>
    /// The single factor for the current run, used for both axes.
    /// </summary>
    private float _scale;
    private bool _relative;
    /// <summary>
    /// Cleared at the start of every run so objects scaled in an earlier run are scaled again.
    /// </summary>
    private readonly ChangeList<object> _visited = new ChangeList<object>();
    /// <summary>
    /// Readonly and set to true, so fonts are scaled on every run.
    /// </summary>
    private readonly bool _scaleFonts = true;

    public void ScaleBy(DrawingElement2 element, Quantity source, Quantity target)
    {
        // Each quantity is cast to int before the division, so a source of 72 and a target of 96
        // give a factor of about 1.333.
        Apply(element, (float)(int)target / (float)(int)source, true);
    }

    public void ScaleTo(DrawingElement2 element, double scale)
    {
        Apply(element, (float)scale, false);
    }

    private void Apply(DrawingElement2 element, float scale, bool relative)
    {
        // A factor of 1 returns before Reset, so nothing changes and the visited set keeps its
        // contents.
        if (FloatComparer.AreEqual(scale, 1f))
        {
            return;
        }

        Reset();
        _scale = scale;
        _relative = relative;
        element.Accept(this);
    }

    private void Reset()
    {
        _visited.Clear();
    }

    public override void Visit(CloneableNode node)
    {
        if (WasVisited(node))
        {
            return;
        }

        node.SetFormat(ScaleMatrix(node.Format()));
        node.Style(ScaleElement(node.Style()));
        if (node.Target() != null)
        {
            // The cast selects the IAnnotationSink overload of Accept for the target subtree.
            node.Target().Accept((IAnnotationSink)this);
        }
    }

    public static RectangleF ScaleRectangleByRatio(RectangleF rectangle, Quantity source, Quantity target)
    {
        // Static and independent of _scale, but it uses the same int casts as ScaleBy.
        return ScaleRectangleByFactor(rectangle, (float)(int)target / (int)source);
    }

    public static RectangleF ScaleRectangleByFactor(RectangleF rectangle, float factor)
    {
        return new RectangleF(rectangle.X * factor, rectangle.Y * factor, rectangle.Width * factor, rectangle.Height * factor);
    }

    private RectangleF ScaleRectangle(RectangleF rectangle)
    {
        return ScaleRectangleByFactor(rectangle, _scale);
    }

    public override void Visit(StyledText text)
    {
        if (WasVisited(text))
        {
            return;
        }

        if (text.Target() != null)
        {
            text.Target().Accept((IAnnotationSink)this);
        }
        text.SetFormat(ScaleMatrix(text.Format()));
        if (text.GetFont() != null)
        {
            ScaleFont(text.GetFont());
        }
        text.SetLocation(ScalePoint(text.GetLocation()));
        text.SetSize(ScaleSize(text.GetSize()));
    }

    public override void Visit(AnnotationShape shape)
    {
        if (WasVisited(shape))
        {
            return;
        }

        shape.SetFormat(ScaleMatrix(shape.Format()));
        // The pen and fill objects are changed in place, and the geometry is visited last.
        if (shape.GetStyle() != null)
        {
            ScalePen(shape.GetStyle());
        }
        if (shape.GetFill() != null)
        {
            ScaleBrush(shape.GetFill());
        }
        if (shape.Target() != null)
        {
            shape.Target().Accept((IAnnotationSink)this);
        }
        shape.GetGeometry().Accept((IAnnotationSink)this);
    }

    /// <summary>
    /// Nothing is scaled at the figure level.
    /// </summary>
    void IAnnotationSink.Visit(PathFigure figure)
    {
    }

    void IAnnotationSink.RebuildAfterChange(PathFigure figure)
    {
    }

    void IAnnotationSink.Visit(PointPath path)
    {
        if (WasVisited(path))
        {
            return;
        }

        // Each point is replaced by index in the list returned by GetPoints.
        for (int i = 0; i < path.GetPoints().GetCount(); i++)
        {
            path.GetPoints()[i] = ScalePoint(path.GetPoints()[i]);
        }
    }

    void IAnnotationSink.Visit(BezierSegment segment)
    {
        if (WasVisited(segment))
        {
            return;
        }

        // All four points are scaled and set together in one call.
        segment.SetPoints(ScalePoint(segment.StartPoint2()), ScalePoint(segment.Control1()), ScalePoint(segment.Control2()), ScalePoint(segment.EndPoint2()));
    }

    public override void Visit(DrawingShape shape)
    {
        if (WasVisited(shape))
        {
            return;
        }

        shape.SetLocation(ScalePoint(shape.Location()));
        shape.SetSize(ScaleSize(shape.Size()));
    }

    public override void Visit(BookmarkAnchor anchor)
    {
        if (WasVisited(anchor))
        {
            return;
        }

        anchor.Location(ScalePoint(anchor.Location()));
    }

    public override void Visit(FieldNode field)
    {
        if (WasVisited(field))
        {
            return;
        }

        field.Bounds(ScaleRectangle(field.Bounds()));
    }

    public override void Visit(TextElement2 element)
    {
        if (WasVisited(element))
        {
            return;
        }

        element.SetBounds(ScaleRectangle(element.Bounds()));
    }

    public override void Visit(TextLayoutItem item)
    {
        if (WasVisited(item))
        {
            return;
        }

        item.SetBounds(ScaleRectangle(item.Bounds()));
    }

    public override void Visit(PositionedItem item)
    {
        if (WasVisited(item))
        {
            return;
        }

        item.SetBounds(ScaleRectangle(item.Bounds()));
    }

    public override void Visit(PositionedLayoutElement element)
    {
        if (WasVisited(element))
        {
            return;
        }

        element.SetBounds(ScaleRectangle(element.Bounds()));
    }

    /// <summary>
    /// Scales a copy of the style, so the original object keeps its bounds. Null passes through as
    /// null.
    /// </summary>
    private BoundedElement ScaleElement(BoundedElement element)
    {
        if (element == null)
        {
            return null;
        }

        BoundedElement copy = element.CreateCopy();
        copy.SetBounds(ScaleRectangle(element.GetBounds()));
        return copy;
    }

    /// <summary>
    /// Appending s and prepending 1/s rescales the matrix to the scaled space, dividing a point by
    /// s, transforming it, then multiplying by s. A translation of (10, 0) at s = 2 becomes (20,
    /// 0), while rotation and scale parts are unchanged. The clone leaves the caller's matrix
    /// untouched.
    /// </summary>
    private TransformMatrix ScaleMatrix(TransformMatrix matrix)
    {
        if (matrix == null)
        {
            return null;
        }

        TransformMatrix scaled = matrix.Clone();
        scaled.Scale(GetScaleX(), GetScaleY(), MatrixOrder.Append);
        scaled.Scale(1f / GetScaleX(), 1f / GetScaleY(), MatrixOrder.Prepend);
        return scaled;
    }

    private void ScaleFont(SizedFont font)
    {
        // The font is changed in place, so the visited check keeps a shared font from being scaled
        // twice.
        if (WasVisited(font))
        {
            return;
        }

        if (_scaleFonts)
        {
            font.Scale(_scale);
        }
    }

    private void ScaleBrush(Brush2 brush)
    {
        // Only BrushTileBase brushes are handled. Brushes skipped here are never recorded as
        // visited.
        if (brush == null || !(brush is BrushTileBase))
        {
            return;
        }

        if (WasVisited(brush))
        {
            return;
        }

        switch (brush.GetKind())
        {
            case BrushKind.LinearGradient:
                BoundedElement2 gradient = (BoundedElement2)(object)brush;
                // The gradient transform is rescaled and its bounds multiplied by the factor.
                gradient.SetBrush(ScaleMatrix(gradient.GetBrush()));
                gradient.SetBounds(ScaleRectangle(gradient.GetBounds()));
                return;
            case BrushKind.PathGradient:
                PatternBrush pattern = (PatternBrush)(object)brush;
                pattern.SetBrush(ScaleMatrix(pattern.GetBrush()));
                // The centre is scaled here, and the gradient's path points are scaled through the
                // sink visit on the next line.
                pattern.SetCenter(ScalePoint(pattern.GetCenter()));
                pattern.GetPath().Accept((IAnnotationSink)this);
                return;
            case BrushKind.Texture:
                ElementNode5 texture = (ElementNode5)(object)brush;
                // In relative mode the texture matrix is rescaled like other matrices.
                if (_relative)
                {
                    texture.SetBrush(ScaleMatrix(texture.GetBrush()));
                    return;
                }
                // Otherwise a clone gets an appended scale, so the texture and its offset grow by
                // the factor without changing a shared matrix.
                texture.SetBrush(texture.GetBrush().Clone());
                texture.GetBrush().Scale(GetScaleX(), GetScaleY(), MatrixOrder.Append);
                return;
            default:
                return;
        }
    }

    private void ScalePen(Pen2 pen)
    {
        if (WasVisited(pen))
        {
            return;
        }

        // A width of 1.5 at factor 2 becomes 3, and the pen's brush is then scaled as well.
        pen.Width(pen.Width() * _scale);
        ScaleBrush(pen.Brush());
    }

    private PointF ScalePoint(PointF point)
    {
        return new PointF(point.X * _scale, point.Y * _scale);
    }

    private SizeF ScaleSize(SizeF size)
    {
        return new SizeF(size.Width * _scale, size.Height * _scale);
    }

    /// <summary>
    /// Calling this marks the item as seen, so each visit calls it once before changing anything.
    /// </summary>
    private bool WasVisited(object item)
    {
        if (_visited.Contains(item))
        {
            return true;
        }

        _visited.Add(item);
        return false;
    }

    /// <summary>
    /// X and Y return the same factor, so scaling is always uniform.
    /// </summary>
    private float GetScaleX()
    {
        return _scale;
    }

    private float GetScaleY()
    {
        return _scale;
    }
}
