/*
 * Resizes a shape group in place and stores its current width and height as the base for the next
 * ratio. The rtlStart and leftEnd modes stretch the first child horizontally and shift the second
 * child by half the width change. Other modes scale the group's transform in both axes and divide
 * a value on the first child's writer by the horizontal factor.
 */
using System.Drawing.Drawing2D;

internal sealed class ShapeResizer
{
    private float offset;
    private readonly ShapeGroup shapes;
    private readonly LayoutMode mode;
    private float width;
    private float height;

    internal ShapeResizer(ShapeGroup shapes, float width, float height, LayoutMode mode)
    {
        this.shapes = shapes;
        this.width = width;
        this.height = height;
        this.mode = mode;
        SetOffset(0f);
    }

    internal ShapeResizer(ShapeGroup shapes, float width, float height, LayoutMode mode, float offset)
        : this(shapes, width, height, mode)
    {
        SetOffset(offset);
    }

    internal void SetWidth(float newWidth)
    {
        SetDimensions(newWidth, height);
    }

    internal void SetSize(System.Drawing.SizeF size)
    {
        SetDimensions(size.Width, size.Height);
    }

    /// <summary>
    /// The early return compares the width, and also the height in the modes that scale the whole
    /// group, so a call there that changes just the height is applied.
    /// </summary>
    internal void SetDimensions(float newWidth, float newHeight)
    {
        if (MathUtil.efpg(width, newWidth) && (MathUtil.efpg(height, newHeight) || mode == LayoutMode.rtlStart || mode == LayoutMode.leftEnd))
        {
            return;
        }
        // The group transform is created here for every mode, although only the default branch
        // scales it.
        if (shapes.bcgj() == null)
        {
            shapes.bcgj(new TransformMatrix());
        }
        switch (mode)
        {
            case LayoutMode.rtlStart:
            case LayoutMode.leftEnd:
                {
                    StretchFirstShape(newWidth);
                    CenterSecondShape(newWidth);
                    break;
                }
            default:
                ScaleFirstShape(newWidth, newHeight);
                break;
        }
        // Width is stored in every mode, but height is stored only in ScaleFirstShape, so the
        // stretch modes keep the old height. The helpers above read the old width, so this
        // assignment must come last.
        width = newWidth;
    }

    internal float Width()
    {
        return width;
    }

    internal float Height()
    {
        return height;
    }

    internal ShapeGroup Shapes()
    {
        return shapes;
    }

    private void ScaleFirstShape(float newWidth, float newHeight)
    {
        DrawingShape shape = shapes[0] as DrawingShape;
        if (shape == null)
        {
            return;
        }
        // Stored width and height must be nonzero. Going from 100 to 150 wide gives scaleX 1.5,
        // and a writer value of 30 becomes 20.
        float scaleX = newWidth / width;
        shapes.bcgj().elfq(scaleX, newHeight / height, MatrixOrder.Prepend);
        height = newHeight;
        if (shape.dbyc() != null)
        {
            NodeWriter2 writer = shape.dbyc();
            writer.cedw(writer.ceea() / scaleX);
        }
    }

    private void StretchFirstShape(float newWidth)
    {
        DrawingShape shape = shapes[0] as DrawingShape;
        if (shape == null)
        {
            return;
        }
        if (shape.bcgj() == null)
        {
            shape.bcgj(new TransformMatrix());
        }
        // Width 100 resized to 150 with offset 10 gives a horizontal factor of 1.6 and a vertical
        // factor of 1.
        shape.bcgj().elfq((newWidth + Offset()) / width, 1f, MatrixOrder.Prepend);
    }

    private void CenterSecondShape(float newWidth)
    {
        if (shapes.ahss() < 2)
        {
            return;
        }
        DrawingShape shape = shapes[1] as DrawingShape;
        if (shape == null)
        {
            return;
        }
        if (shape.bcgj() == null)
        {
            shape.bcgj(new TransformMatrix());
        }
        // Width 100 resized to 150 moves the second shape 25 along x.
        shape.bcgj().elfp((newWidth - width) / 2f, 0f, MatrixOrder.Prepend);
    }

    internal float Offset()
    {
        return offset;
    }

    internal void SetOffset(float value)
    {
        offset = value;
    }
}
