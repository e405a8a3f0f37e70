/*
 * Computes a size for each text box shape. DrawingML shapes take their text size from
 * ShapeLayout3. Others take the size of the bounds from a ShapeRenderer6 painter. For those,
 * GetParentOptions supplies a transform, scale and rotation built up from every enclosing group
 * shape, with the outermost group applied last. Shapes outside any group get identity options.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenbeMex;
using ZenbeMex.Drawing;

internal static class ShapeBoundsCalculator3
{
    internal static SizeF[] GetSizes(ITextBoxFormat[] shapes)
    {
        SizeF[] sizes = new SizeF[shapes.Length];
        for (int i = 0; i < sizes.Length; i++)
        {
            // Every entry must be a Shape, because GetSize casts it in both branches.
            sizes[i] = GetSize(shapes[i]);
        }
        return sizes;
    }

    private static RectangleF GetBounds(Shape shape)
    {
        IShapeOptions np = GetParentOptions(shape);
        ShapeRenderer6 sei = new ShapeRenderer6(new FillSource(shape), np, null);
        return sei.GetPainter().GetBounds();
    }

    private static SizeF GetSize(ITextBoxFormat shape)
    {
        if (shape.MarkupLanguage() == ShapeMarkupLanguage.Dml)
        {
            Shape s = (Shape)shape;
            return ShapeLayout3.GetShapeTextSize(s);
        }
        return GetBoundsSize((Shape)shape);
    }

    private static SizeF GetBoundsSize(Shape shape)
    {
        return GetBounds(shape).Size;
    }

    private static IShapeOptions GetParentOptions(Node node)
    {
        // A shape adds nothing itself; the walk moves straight to its parent.
        if (node.NodeType == NodeType.Shape && node.ParentNode != null)
        {
            return GetParentOptions(node.ParentNode);
        }

        GroupShape grouped = (node.NodeType == NodeType.GroupShape) ? (GroupShape)node : null;
        if (grouped == null)
        {
            // Anything that is not a group, including a shape without a parent, gets identity
            // options.
            return IShapeOptions.Identity();
        }

        CompositeNode parentNode = grouped.ParentNode;
        IShapeOptions np = IShapeOptions.Identity();
        if (parentNode != null)
        {
            // Only an enclosing group contributes; a group inside other content starts from
            // identity.
            if (parentNode.NodeType == NodeType.GroupShape)
            {
                np = GetParentOptions(parentNode);
            }
        }

        SizeF oe = grouped.GetSizeInPoints();
        TransformMatrix mtx = ShapeTransformer.CreateScaledTransform(grouped, oe, false);
        // Append applies the group's own transform first and the enclosing groups' transforms
        // after it.
        mtx.Multiply(np.GetMatrix(), MatrixOrder.Append);

        ShapeTransformer.CreateScaledTransform(grouped, oe, true).Multiply(np.GetMatrix(), MatrixOrder.Append);
        SizeF xib = ShapeTransformer.GetRotatedSize(grouped, np.GetScaleX(), np.GetScaleY());

        // Scale is the rotated size times points per coordinate unit. For example, a group 100
        // points wide with coordinate width 200 gives xib.Width * 0.5.
        float scaleX = xib.Width * (float)(oe.Width / grouped.GetCoordWidth());
        float scaleY = xib.Height * (float)(oe.Height / grouped.GetCoordHeight());
        // Rotations of nested groups add up.
        float rotation = (float)(grouped.Rotation + np.GetRotation());

        return new IShapeOptions(mtx, scaleX, scaleY, rotation);
    }
}
