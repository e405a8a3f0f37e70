/*
 * Computes the bounding rectangle of a render node tree by visiting it. Measure resets the
 * accumulated bounds and calls Accept on the node. Each Enter callback passes rectangles or points
 * to Include, which inflates them by the current stroke half-width, maps them through the current
 * combined transform and unions them into the result. Canvases, paths and glyph runs push a
 * transform composed with the enclosing one and pop it again, and paths also push half their pen
 * width. The transform and stroke stacks are not cleared by Measure, so every push must be matched
 * by its pop for later measurements to start from empty stacks.
 */
using System.Collections;
using Aspose.Rendering;
using System.Drawing;
internal sealed class BoundsCalculator : GarmenixRenderVisitor
{
    /// <summary>
    /// Created on first use by GetBezierCalculator and reused for every Bezier segment afterwards.
    /// </summary>
    private BezierBoundsCalculator bezierCalculator;

    private RectangleF bounds;

    /// <summary>
    /// Tells "nothing included yet" apart from a real rectangle, so the first rectangle replaces
    /// bounds instead of being unioned with RectangleF.Empty, which would drag the result out to
    /// the origin.
    /// </summary>
    private bool hasBounds;

    /// <summary>
    /// Boxed float half pen widths, one per open path; the top entry applies to the geometry being
    /// visited.
    /// </summary>
    private System.Collections.Stack strokeInsets = new System.Collections.Stack();

    /// <summary>
    /// The top entry is the product of all enclosing transforms, so a single lookup maps local
    /// coordinates to the outermost space.
    /// </summary>
    private Stack transforms = new Stack();
    public BoundsCalculator()
    {
    }

    public override void EnterPage(GarmenixPage page)
    {
    }

    public override void LeavePage(GarmenixPage page)
    {
    }

    public override void EnterCanvas(GarmenixCanvas canvas)
    {
        PushTransform(canvas);
    }

    /// <summary>
    /// A node without a transform gets a new default matrix, so every push has a matching entry for
    /// PopTransform.
    /// </summary>
    private void PushTransform(ClipSource source)
    {
        AffineMatrix2 matrix = source.GetTransform();
        if (matrix == null)
        {
            matrix = new AffineMatrix2();
        }

        if (transforms.Count > 0)
        {
            AffineMatrix2 parent = (AffineMatrix2)transforms.Peek();
            // Multiply works on the clone so the node's own matrix is left unchanged; Append
            // applies the node's transform first and the parent's after it.
            AffineMatrix2 combined = matrix.Clone();
            combined.Multiply(parent, System.Drawing.Drawing2D.MatrixOrder.Append);
            transforms.Push(combined);
            return;
        }

        transforms.Push(matrix);
    }

    public override void LeaveCanvas(GarmenixCanvas canvas)
    {
        PopTransform();
    }

    private void PopTransform()
    {
        transforms.Pop();
    }

    public override void EnterGlyphs(GarmenixGlyphs glyphs)
    {
        // Glyph runs are fully handled on entry, so the transform is pushed and popped around the
        // single Include call.
        PushTransform(glyphs);
        Include(glyphs.GetBounds());
        PopTransform();
    }

    public override void EnterPath(GarmenixPath path)
    {
        PushTransform(path);
        if (path.GetPen() != null)
        {
            // A stroke extends half its width on each side of the outline, e.g. a 4-unit pen grows
            // each side of the box by 2.
            strokeInsets.Push(path.GetPen().GetWidth() / 2f);
        }
        else
        {
            // Pushing 0 for unstroked paths keeps the stack balanced with the unconditional pop in
            // LeavePath.
            strokeInsets.Push(0f);
        }
    }

    public override void LeavePath(GarmenixPath path)
    {
        strokeInsets.Pop();
        PopTransform();
    }

    public override void EnterPathFigure(GarmenixPathFigure figure)
    {
    }

    public override void LeavePathFigure(GarmenixPathFigure figure)
    {
    }

    public override void EnterPolyLineSegment(GarmenixPolyLineSegment segment)
    {
        foreach (PointF point in segment.GetPoints())
        {
            Include(point);
        }
    }

    public override void EnterBlock(BezierSegment2 segment)
    {
        RectangleF box = GetBezierCalculator().GetBounds(segment);
        Include(box);
    }

    public override void EnterItem(RasterNode item)
    {
        Include(item.Bounds);
    }

    public override void EnterBookmark(GarmenixBookmark bookmark)
    {
        Include(bookmark.GetLocation());
    }

    public override void EnterOutlineItem(GarmenixOutlineItem item)
    {
        Include(item.Origin);
    }

    public override void EnterTextField(GarmenixTextField field)
    {
        Include(field.Bounds);
    }

    public override void EnterCheckBox(GarmenixCheckBox checkBox)
    {
        Include(checkBox.Bounds);
    }

    public override void EnterComboBox(GarmenixComboBox comboBox)
    {
        Include(comboBox.Bounds);
    }

    public override void EnterRadioButton(GarmenixRadioButton radioButton)
    {
        Include(radioButton.Bounds);
    }

    public override void EnterButton(GarmenixButton button)
    {
        Include(button.Bounds);
    }

    public override bool EnterGroup(GarmenixGroup group)
    {
        return true;
    }

    public RectangleF Measure(GarmenixNode node)
    {
        bounds = RectangleF.Empty;
        hasBounds = false;
        // A null node yields an empty rectangle without visiting anything.
        if (node == null)
        {
            return RectangleF.Empty;
        }

        node.Accept(this);
        return bounds;
    }

    private void Include(RectangleF rect)
    {
        // Inflation happens before the transform, so a scaled path also scales its stroke; e.g.
        // (10,10,20,20) with inset 2 becomes (8,8,24,24) before mapping.
        if (strokeInsets.Count > 0)
        {
            float inset = (float)strokeInsets.Peek();
            rect = RectangleF.Inflate(rect, inset, inset);
        }

        if (transforms.Count > 0)
        {
            AffineMatrix2 current = (AffineMatrix2)transforms.Peek();
            rect = current.TransformRectangle(rect);
        }

        if (hasBounds)
        {
            bounds = System.Drawing.RectangleF.Union(bounds, rect);
        }
        else
        {
            bounds = rect;
            hasBounds = true;
        }
    }

    private void Include(PointF point)
    {
        // A point becomes a zero-size rectangle, so it still extends the bounds and picks up the
        // stroke inset.
        Include(new RectangleF(point, System.Drawing.SizeF.Empty));
    }

    private BezierBoundsCalculator GetBezierCalculator()
    {
        if (bezierCalculator == null)
        {
            bezierCalculator = new BezierBoundsCalculator();
        }

        return bezierCalculator;
    }
}
