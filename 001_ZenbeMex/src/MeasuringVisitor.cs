/*
 * Walks a drawable tree and records the largest absolute number met among bounds, matrix entries,
 * sizes, fill geometry and path points, plus counts of visited nodes. Measure(Drawable) clears the
 * state and hands the visitor to the tree; each Visit overload counts its node and passes its
 * geometry to private Measure overloads that end in the float one. Path points arrive through the
 * IAcceptanceRule callbacks, which the visitor implements so it can pass itself to AcceptRule. A
 * second maximum for path points is kept only while Measure(PathData) raises mInsidePath.
 */
using System;
using System.Drawing;

/// <summary>
/// Collects the largest coordinates, widths and element counts of a drawable tree.
/// </summary>
internal sealed class MeasuringVisitor : INodeVisitor2, IAcceptanceRule
{
    /// <summary>
    /// Set only for the duration of Measure(PathData); the path callbacks read it to decide whether
    /// points also feed mMaxY.
    /// </summary>
    private bool mInsidePath;
    /// <summary>
    /// Largest absolute value among every measured number, not only x coordinates; values 3, -12
    /// and 5 leave it at 12.
    /// </summary>
    private float mMaxX;
    /// <summary>
    /// Largest absolute x or y of path points met while mInsidePath is set.
    /// </summary>
    private float mMaxY;
    private float mMaxStrokeWidth;
    /// <summary>
    /// Raised once per visited node of the handled kinds except DrawingShape; hidden ShapeNode2
    /// nodes are not counted.
    /// </summary>
    private int mElementCount;
    private int mSecondaryCount;
    private int mShapeCount;

    public MeasuringVisitor()
    {
    }

    /// <summary>
    /// Resets the collected values and walks the given drawable.
    /// </summary>
    public void Measure(Drawable drawable)
    {
        // Reset leaves mInsidePath alone, so it is cleared here too; a flag left raised by a walk
        // that threw inside Measure(PathData) would otherwise carry into this one.
        Reset();
        mInsidePath = false;
        drawable.Accept(this);
    }

    private void Reset()
    {
        mMaxX = 0f;
        mMaxY = 0f;
        mMaxStrokeWidth = 0f;
        mElementCount = 0;
        mSecondaryCount = 0;
        mShapeCount = 0;
    }

    public override void Visit(ShapeGroup group)
    {
        mElementCount++;
        Measure(group.GetBounds());
        Measure(group.GetTransform());
        Measure(group.GetClip());
    }

    private void Measure(DisplayInfo info)
    {
        // Null display info, like null matrices, paths, fills and writers, adds nothing.
        if (info == null)
        {
            return;
        }
        Measure(info.GetBounds());
    }

    private void Measure(float value)
    {
        if (Math.Abs(value) > mMaxX)
        {
            mMaxX = Math.Abs(value);
        }
    }

    private void MeasureY(float value)
    {
        if (Math.Abs(value) > mMaxY)
        {
            mMaxY = Math.Abs(value);
        }
    }

    private void Measure(RectangleF rect)
    {
        Measure(rect.Top);
        Measure(rect.Left);
        Measure(rect.Right);
        Measure(rect.Bottom);
    }

    private void Measure(TransformMatrix matrix)
    {
        if (matrix == null)
        {
            return;
        }
        Measure(matrix.GetM11());
        Measure(matrix.GetM12());
        Measure(matrix.GetM21());
        Measure(matrix.GetM22());
        Measure(matrix.GetDx());
        Measure(matrix.GetDy());
    }

    private void Measure(PathData path)
    {
        if (path == null)
        {
            return;
        }
        // Raising the flag makes CanHandle and CanProcess also update mMaxY; lowering it
        // afterwards keeps later shape paths feeding only mMaxX.
        mInsidePath = true;
        path.AcceptRule(this);
        mInsidePath = false;
    }

    public override void Visit(ShapeNode2 node)
    {
        // Hidden nodes are neither counted nor measured.
        if (node.IsHidden())
        {
            return;
        }
        mElementCount++;
        Measure(node.GetPosition());
        Measure(node.GetTransform());
        Measure(node.GetClip());
        Measure(node.GetFont());
        Measure(node.GetSize());
    }

    private void Measure(FontBase font)
    {
        // Font width feeds its own maximum rather than mMaxX.
        mMaxStrokeWidth = Math.Max(mMaxStrokeWidth, font.GetWidth());
    }

    public override void Visit(DrawingShape shape)
    {
        RectangleF bounds = RectangleF.Empty;
        // The shape's path bounds are computed only for texture fills, which need them to resolve
        // the brush; other fills get an empty rectangle that is never read.
        if (shape.GetFill() != null && shape.GetFill().GetKind() == ShapeKind2.Texture)
        {
            bounds = BoundsMeasurer.Measure(shape.GetPath());
        }
        Measure(shape.GetStroke());
        Measure(shape.GetFill(), bounds);
        Measure(shape.GetTransform());
        Measure(shape.GetClip());
        // Walked directly rather than through Measure(PathData), so these points reach mMaxY only
        // if mInsidePath is already set.
        shape.GetPath().AcceptRule(this);
    }

    private void Measure(FillSource2 fill, RectangleF bounds)
    {
        if (fill == null)
        {
            return;
        }
        switch (fill.GetKind())
        {
            case ShapeKind2.Gradient:
                GradientSource gradient = (GradientSource)fill;
                Measure(gradient.GetTransform());
                return;
            case ShapeKind2.Bitmap:
                BitmapImage image = (BitmapImage)fill;
                Measure(image.GetTransform());
                image.GetPath().AcceptRule(this);
                return;
            case ShapeKind2.Texture:
                // The brush is resolved against the shape bounds first; the ends of both lines,
                // the center and the focus of the result are measured.
                TextureBrush2 brush = ((TextureBrush2)fill).Resolve(bounds);
                Measure(brush.GetStartLine().GetStart().GetPoint());
                Measure(brush.GetStartLine().GetEnd().GetPoint());
                Measure(brush.GetEndLine().GetStart().GetPoint());
                Measure(brush.GetEndLine().GetEnd().GetPoint());
                Measure(brush.GetCenter().GetPoint());
                Measure(brush.GetFocus().GetPoint());
                return;
            // Other fill kinds add nothing.
            default:
                return;
        }
    }

    private void Measure(NodeWriter2 writer)
    {
        if (writer == null)
        {
            return;
        }
        Measure(writer.GetBounds());
    }

    /// <summary>
    /// Both figure checks answer true unconditionally; the visitor only collects numbers.
    /// </summary>
    bool IAcceptanceRule.CanAccept(PathFigure figure)
    {
        return true;
    }

    bool IAcceptanceRule.CanDecline(PathFigure figure)
    {
        return true;
    }

    bool IAcceptanceRule.CanHandle(PathShape3 shape)
    {
        // Each point feeds mMaxX with both coordinates; (4, -9) raises it to 9 if it was lower,
        // and inside a path walk mMaxY as well.
        for (int i = 0; i < shape.GetPoints().GetCount(); i++)
        {
            PointF point = shape.GetPoints()[i];
            Measure(point);
            if (mInsidePath)
            {
                MeasureY(point);
            }
        }
        return true;
    }

    private void Measure(PointF point)
    {
        Measure(point.X);
        Measure(point.Y);
    }

    private void MeasureY(PointF point)
    {
        MeasureY(point.X);
        MeasureY(point.Y);
    }

    bool IAcceptanceRule.CanProcess(BezierSegment2 segment)
    {
        // Control points are measured along with the ends, so they can raise the maxima even where
        // the curve itself stays smaller.
        Measure(segment.GetStart());
        Measure(segment.GetControl1());
        Measure(segment.GetControl2());
        Measure(segment.GetEnd());
        if (mInsidePath)
        {
            MeasureY(segment.GetStart());
            MeasureY(segment.GetControl1());
            MeasureY(segment.GetEnd());
            MeasureY(segment.GetControl2());
        }
        return true;
    }

    public override void Visit(Border3 border)
    {
        mElementCount++;
        // Borders are the only nodes that raise mShapeCount.
        mShapeCount++;
        Measure(border.GetOffset());
        Measure(border.GetSize());
    }

    private void Measure(SizeF size)
    {
        Measure(size.Width);
        Measure(size.Height);
    }

    public override void Visit(TextAnchor2 anchor)
    {
        mElementCount++;
        Measure(anchor.Position());
    }

    public override void Visit(AnchoredPoint point)
    {
        mElementCount++;
        Measure(point.Location());
    }

    public override void Visit(PositionedTextNode node)
    {
        mElementCount++;
        Measure(node.GetBounds());
    }

    public override void Visit(Caption2 caption)
    {
        mElementCount++;
        Measure(caption.GetBounds());
    }

    public override void Visit(Hyperlink2 hyperlink)
    {
        mElementCount++;
        Measure(hyperlink.GetBounds());
    }

    public override void Visit(PlacedTextLine line)
    {
        mElementCount++;
        Measure(line.GetBounds());
    }

    public override bool Visit(HitTestElement element)
    {
        mElementCount++;
        return true;
    }

    public override void Visit(BlockData block)
    {
        mElementCount++;
    }

    public float GetMaxX()
    {
        return mMaxX;
    }

    public float GetMaxY()
    {
        return mMaxY;
    }

    public float GetMaxStrokeWidth()
    {
        return mMaxStrokeWidth;
    }

    public int GetElementCount()
    {
        return mElementCount;
    }

    public int GetSecondaryCount()
    {
        return mSecondaryCount;
    }

    public int GetShapeCount()
    {
        return mShapeCount;
    }
}
