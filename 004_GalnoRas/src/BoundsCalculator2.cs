/*
 * Computes the bounding rectangle of a drawing element tree by visiting its nodes and uniting the
 * rectangles they report, each mapped into outer coordinates. Nodes that carry a clip target and a
 * transform push a level onto two parallel lists indexed by depth, and pop it on exit. Include
 * then clips and transforms a rectangle level by level, from the innermost level outward. Measure
 * resets the accumulator before each walk, and MeasureAll unites the results of several walks.
 */
using System.Collections.Generic;
using System.Drawing;

internal class BoundsCalculator2 : NodeVisitor
{
    /// <summary>
    /// False until the first Include of a walk; that first rectangle is taken as is, even when it
    /// is Empty.
    /// </summary>
    bool hasBounds;
    int depth;

    RectangleF bounds = RectangleF.Empty;
    /// <summary>
    /// Kept in step with clips: entry i of each list belongs to level i, so Push and Pop always add
    /// or remove one entry in both.
    /// </summary>
    readonly List<TransformMatrix> transforms = new List<TransformMatrix>();
    readonly RectangleList clips = new RectangleList();

    public BoundsCalculator2()
    {
    }

    public override void Visit(CloneableNode node)
    {
        Push(node);
    }

    public override void Leave(CloneableNode node)
    {
        Pop();
    }

    void PopTransform()
    {
        if (depth > 0)
        {
            transforms.RemoveAt(depth - 1);
        }
    }

    void PopClip()
    {
        if (depth > 0)
        {
            clips.RemoveAt(depth - 1);
        }
    }

    public override void Visit(StyledText text)
    {
        Push(text);
        Include(text.GetBounds());
        Pop();
    }

    public override void Visit(AnnotationShape shape)
    {
        Push(shape);

        // Pads by half of the style's bsvj() value, or not at all when the shape has no style.
        var strokeSize = (shape.GetStyle() != null ? shape.GetStyle().bsvj() / 2f : 0.0f);
        Include(ComputeBounds(shape.GetGeometry(), strokeSize));
        Pop();
    }

    /// <summary>
    /// Overridable hook that turns a shape's geometry and half stroke width into a rectangle.
    /// </summary>
    protected virtual RectangleF ComputeBounds(PathBuilder geometry, float strokeSize)
    {
        return BoundsCalculator.GetPaddedBounds(geometry, strokeSize);
    }

    public override void Visit(DrawingShape shape)
    {
        // Leaf nodes from here on add their rectangle without pushing a level, so only enclosing
        // levels are applied to it.
        Include(shape.Bounds());
    }

    public override void Visit(BookmarkAnchor anchor)
    {
        Include(anchor.Location());
    }

    public override void Visit(FieldNode field)
    {
        Include(field.afcb());
    }

    public override void Visit(TextElement2 element)
    {
        Include(element.Bounds());
    }

    public override void Visit(TextLayoutItem item)
    {
        Include(item.Bounds());
    }

    public override void Visit(PositionedItem item)
    {
        Include(item.Bounds());
    }

    public override void Visit(PositionedLayoutElement element)
    {
        Include(element.Bounds());
    }

    public override bool Continue(TaggedNode node)
    {
        return true;
    }

    /// <summary>
    /// Resets the accumulator first, so a null element yields Empty and no result from an earlier
    /// walk remains.
    /// </summary>
    public RectangleF Measure(DrawingElement2 element)
    {
        bounds = RectangleF.Empty;
        hasBounds = false;

        if (element == null)
        {
            return RectangleF.Empty;
        }

        element.Accept(this);
        return bounds;
    }

    /// <summary>
    /// Empty results are skipped in the union, and an Empty running result is replaced, so elements
    /// that measure Empty never shrink or shift the union.
    /// </summary>
    public RectangleF MeasureAll(DrawingElement2[] elements)
    {
        RectangleF result = RectangleF.Empty;

        for (int i = 0; i < elements.Length; i++)
        {
            RectangleF current = Measure(elements[i]);
            if (result == RectangleF.Empty)
            {
                result = current;
            }
            else if (current != RectangleF.Empty)
            {
                result = RectangleF.Union(result, current);
            }
        }

        bounds = result;
        return bounds;
    }

    void Push(IAxcProvider provider)
    {
        PushClip(provider);
        PushTransform(provider);
        depth++;
    }

    void PushTransform(IAxcProvider provider)
    {
        TransformMatrix format = provider.Format();
        if (format == null)
        {
            // A missing transform still gets an entry, keeping both lists the same length as
            // depth.
            format = new TransformMatrix();
        }

        transforms.Add(format);
    }

    void PushClip(IAxcProvider provider)
    {
        // A node without a target gets an Empty clip, which ApplyLevel treats as no clipping.
        var rect = provider.Target() == null ? RectangleF.Empty : BoundsCalculator.GetBounds(provider.Target());
        clips.Add(rect);
    }

    void Pop()
    {
        PopClip();
        PopTransform();
        depth--;
    }

    void Include(RectangleF rect)
    {
        // Example: at depth 2 the rectangle is clipped and transformed by level 1 first, then by
        // level 0.
        for (int i = depth - 1; i >= 0; i--)
        {
            rect = ApplyLevel(rect, i);
        }

        if (hasBounds)
        {
            // Once bounds exist, an Empty bounds is replaced outright and an Empty rect is ignored
            // rather than united.
            if (bounds == RectangleF.Empty)
            {
                bounds = rect;
            }
            else if (rect != RectangleF.Empty)
            {
                bounds = RectangleF.Union(bounds, rect);
            }
        }
        else
        {
            bounds = rect;
            hasBounds = true;
        }
    }

    RectangleF ApplyLevel(RectangleF rect, int level)
    {
        RectangleF clip = clips[level];
        if (clip != RectangleF.Empty)
        {
            // Clipping happens before this level's transform, so the clip is in the same
            // coordinates as the incoming rectangle.
            rect = RectangleF.Intersect(rect, clip);
        }

        TransformMatrix transform = transforms[level];
        rect = GeometryHelpers.TransformRectangle(rect, transform);
        return rect;
    }

    void Include(PointF point)
    {
        // A point counts as a zero-size rectangle, so it can widen the union without adding area.
        Include(new RectangleF(point, SizeF.Empty));
    }
}
