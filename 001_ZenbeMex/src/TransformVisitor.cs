/*
 * Flattens a layout tree into a copy whose shapes, images and text carry their fully combined
 * transforms. Two stacks move together: m_matrixList holds the accumulated matrix for the current
 * depth, and m_groups holds the output group that receives new children. Each group, and each
 * clipped text run, pushes both stacks and pops both. ApplyTransform builds a visitor, walks the
 * node, and returns the root group that remains after every push has been popped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TransformVisitor : NodeVisitor2
{
    private readonly GraphicsRenderer renderer;
    private readonly Stack<GroupShape4> m_groups = new Stack<GroupShape4>();
    private readonly Stack<AffineMatrix> m_matrixList = new Stack<AffineMatrix>();

    private TransformVisitor(GraphicsSource source)
    {
        // These base entries sit below every push, and the root group is what ApplyTransform
        // returns.
        m_matrixList.Push(new AffineMatrix());
        m_groups.Push(new GroupShape4(null));

        // The high-quality setting goes on a clone, not on the passed source.
        GraphicsSource copy = source.Clone();
        copy.SetQuality(RenderQuality.High);
        renderer = new GraphicsRenderer(copy);
    }

    internal static LayoutNode2 ApplyTransform(LayoutNode2 node, GraphicsSource source)
    {
        TransformVisitor transformer = new TransformVisitor(source);
        node.Accept(transformer);
        return transformer.GetCurrentGroup();
    }

    public override void VisitGroup(GroupShape4 group)
    {
        PushGroup(group);
    }

    public override void VisitGroupEnd(GroupShape4 group)
    {
        PopGroup();
    }

    public override void VisitShape(DrawingShape shape)
    {
        PushMatrix(shape.GetFirst());
        DrawingShape copy = shape.CloneShape();
        // The copy's own transform is cleared because its matrix is already folded into the pushed
        // current matrix, which is applied next.
        copy.Transform(null);
        copy.SecondaryPath(TransformBrush(copy.GetSecond()));
        copy.ApplyTransform(CurrentMatrix());

        RectangleF rect;
        if (copy.GetFill() != null)
        {
            // The fill width is mapped as a square through the current matrix and the smaller side
            // is kept. Width 2 under a scale of 3 across and 1 down becomes 6 by 2, giving 2.
            rect = new RectangleF(0f, 0f, copy.GetFill().GetWidth(), copy.GetFill().GetWidth());
            rect = CurrentMatrix().TransformRectangle(rect);
            copy.GetFill().SetWidth(Math.Min(rect.Width, rect.Height));
        }

        TransformableShape stroke = copy.GetStroke() as TransformableShape;
        if (stroke != null)
        {
            if (stroke.GetMatrix() == null)
                stroke.SetMatrix(new AffineMatrix());

            stroke.GetMatrix().Multiply(CurrentMatrix(), MatrixOrder.Append);
        }

        GetCurrentGroup().AddChild(copy);
        PopMatrix();
    }

    public override void VisitImage(ImageNode2 image)
    {
        // An image for which TryRender returns null adds nothing.
        if (ImageVisibility.TryRender(image, this, renderer, CurrentMatrix()) == null)
            return;

        AffineMatrix matrix;
        DrawingShape shape = DrawingShape.FromRectangle(image.GetBounds());
        shape.ApplyTransform(CurrentMatrix());
        TextureBrush brush = new TextureBrush(image.GetImageBytes(), WrapMode.Clamp);
        shape.SetStroke(brush);

        ImageData3 imageData = ByteTransform.ReadImageInfo(image.GetImageBytes());
        float scale;
        float width = (float)UnitConverter4.PixelsToPoints(imageData.GetWidthPixels(), 96d);
        float height = (float)UnitConverter4.PixelsToPoints(imageData.GetHeightPixels(), 96d);
        // The brush matrix maps the image's pixel size, converted at 96 dpi, onto the bounds size,
        // and then the current matrix is appended. Only the offsets are multiplied by 1.3333334,
        // so an offset of 30 becomes 40.
        matrix = AffineMatrix.CreateRectMapping(new RectangleF(0f, 0f, width, height), new RectangleF(0f, 0f, image.GetBounds().Width, image.GetBounds().Height));
        matrix.Multiply(CurrentMatrix(), MatrixOrder.Append);
        scale = 1.3333334f;
        brush.SetMatrix(new AffineMatrix(matrix.GetM11(), matrix.GetM12(), matrix.GetM21(), matrix.GetM22(), matrix.GetOffsetX() * scale, matrix.GetOffsetY() * scale));
        GetCurrentGroup().AddChild(shape);
    }

    public override void VisitText(ClusterRun text)
    {
        if (text.IsEmpty())
            return;

        PushMatrix(text.GetFirst());
        // current is the clone that PushMatrix just pushed, so the translate and scale change only
        // this text's matrix, not its parent's. Because the origin moves into the matrix, the
        // copy's origin is reset to empty below.
        AffineMatrix current = CurrentMatrix();
        PointF origin = text.GetOrigin();
        float originX = origin.X;
        origin = text.GetOrigin();
        current.Translate(originX, origin.Y, MatrixOrder.Prepend);
        CurrentMatrix().Scale(1.3333334f, 1.3333334f, MatrixOrder.Append);

        ClusterRun copy = (ClusterRun)text.Clone();
        copy.Transform(CurrentMatrix());
        copy.SetOrigin(PointF.Empty);

        // The font scale is 0.75, or 0.6 for the one font name that is matched case-insensitively.
        float fontScale = 0.75f;
        if (string.Equals(text.GetFont().GetFontName(), StringTable.GetString(1247106355), StringComparison.OrdinalIgnoreCase))
            fontScale *= 0.8f;

        ClipHelper.ScaleFont(copy, fontScale, (Dictionary<FontRun, FontRun>)null);
        ClipHelper.ScaleFont(copy, fontScale);

        // Clipped text is wrapped in its own group that carries the copy's clip, transformed by
        // PushGroup. The copy's own clip is then cleared, so the clip lives only on the group.
        bool hasClip = text.GetSecond() != null;
        if (hasClip)
        {
            GroupShape4 clipGroup = new GroupShape4(null);
            clipGroup.SecondaryPath(copy.GetSecond());
            PushGroup(clipGroup);
            copy.SecondaryPath(null);
        }

        GetCurrentGroup().AddChild(copy);

        if (hasClip)
            PopGroup();

        PopMatrix();
    }

    private void PushMatrix(AffineMatrix matrix)
    {
        AffineMatrix combined = CurrentMatrix().Clone();
        // A null matrix leaves the clone unchanged. Otherwise the child matrix is prepended, so it
        // applies before the accumulated parent transforms.
        if (matrix != null)
            combined.Multiply(matrix, MatrixOrder.Prepend);

        m_matrixList.Push(combined);
    }

    private void PopMatrix()
    {
        m_matrixList.Pop();
    }

    private AffineMatrix CurrentMatrix()
    {
        return m_matrixList.Peek();
    }

    private void PushGroup(GroupShape4 group)
    {
        PushMatrix(group.GetFirst());
        GroupShape4 newGroup = new GroupShape4(null);
        newGroup.SecondaryPath(TransformBrush(group.GetSecond()));
        GetCurrentGroup().AddChild(newGroup);
        m_groups.Push(newGroup);
    }

    private void PopGroup()
    {
        m_groups.Pop();
        m_matrixList.Pop();
    }

    private Brush4 TransformBrush(Brush4 brush)
    {
        if (brush == null)
            return null;

        Brush4 copy = brush.Clone();
        copy.Transform(CurrentMatrix());
        RectangleF bounds = BrushBounds.GetBounds(copy);
        // A transformed brush whose bounds area times 4 exceeds 8388608 is dropped. For example,
        // 2048 by 1024 gives exactly 8388608 and is kept, while 2049 by 1024 is dropped.
        if (bounds.Width * bounds.Height * 4f > 8388608f)
            return null;

        return copy;
    }

    private GroupShape4 GetCurrentGroup()
    {
        return m_groups.Peek();
    }
}
