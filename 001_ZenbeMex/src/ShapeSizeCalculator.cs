using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Measures each text box layout. Dml layouts are measured by hah.bpmq, and other shapes are laid
/// out with a transform built from their enclosing groups and measured by their bounds.
/// GetGroupTransform climbs from a shape to its parent. It then recursively joins each group's
/// matrix, scaled size and rotation onto the transform of the group that contains it.
/// </summary>
internal static class ShapeSizeCalculator
{
    internal static SizeF[] MeasureSizes(ITextBoxLayout[] layouts)
    {
        SizeF[] sizes = new SizeF[layouts.Length];
        for (int i = 0; i < sizes.Length; i++)
        {
            sizes[i] = MeasureSize(layouts[i]);
        }
        return sizes;
    }

    private static RectangleF GetBounds(Shape shape)
    {
        omc transform = GetGroupTransform(shape);
        ieu layout = new ieu(new taf(shape), transform, null);
        return layout.bybz().azks();
    }

    private static SizeF MeasureSize(ITextBoxLayout layout)
    {
        if (layout.MarkupLanguage() == ShapeMarkupLanguage.Dml)
        {
            return hah.bpmq((Shape)layout);
        }
        return GetShapeSize((Shape)layout);
    }

    private static SizeF GetShapeSize(Shape shape)
    {
        return GetBounds(shape).Size;
    }

    private static omc GetGroupTransform(Node node)
    {
        // A shape with a parent hands off to that parent. A node that is neither a shape with a
        // parent nor a group gets omc.ddmm().
        if (node.NodeType == NodeType.Shape && node.ParentNode != null)
        {
            return GetGroupTransform(node.ParentNode);
        }
        GroupShape groupShape = ((node.NodeType == NodeType.GroupShape) ? ((GroupShape)node) : null);
        if (groupShape == null)
        {
            return omc.ddmm();
        }
        CompositeNode parentNode = groupShape.ParentNode;
        omc parentTransform = omc.ddmm();
        // Only a group parent contributes, so the outermost group's transform is computed first.
        if (parentNode != null && parentNode.NodeType == NodeType.GroupShape)
        {
            parentTransform = GetGroupTransform(parentNode);
        }
        SizeF childSize = groupShape.fevp();
        AffineMatrix matrix = wns.euvj(groupShape, childSize, false);
        matrix.Multiply(parentTransform.ddmn(), MatrixOrder.Append);
        wns.euvj(groupShape, childSize, true).Multiply(parentTransform.ddmn(), MatrixOrder.Append);
        SizeF size = wns.euvj(groupShape, parentTransform.ddmo(), parentTransform.ddmp());
        float width = size.Width;
        float height = size.Height;
        // Scales the drawn width by the child width divided by feub(). A child width of 200,
        // feub() of 100 and a width of 50 give 100.
        float scaledWidth = (float)(childSize.Width / groupShape.feub()) * width;
        float scaledHeight = (float)(childSize.Height / groupShape.feuc()) * height;
        // Rotation adds this group's rotation to the total already carried by the parent
        // transform.
        float rotation = (float)(groupShape.Rotation + parentTransform.ddmq());
        return new omc(matrix, scaledWidth, scaledHeight, rotation);
    }
}
