/*
 * Layout rules that swap axes. GetWidth and GetHeight swap an image's axes, CreateSize puts its
 * first argument into Height, and ArrangeWithWidth writes its value through WriteHeight. Frame
 * origin and extent are read as points from the layout source.
 */
using System;
using System.Drawing;

internal abstract class VerticalTextLayout : LayoutEngine3
{
    protected VerticalTextLayout()
    {
    }

    public override float GetWidth(SizeF imageSize)
    {
        return imageSize.Height;
    }

    public override float GetHeight(SizeF imageSize)
    {
        return imageSize.Width;
    }

    public override void ArrangeWithSize(ILayoutInfo source, SizeF sz, Canvas2 writer)
    {
        writer.WriteWidth(sz.Width, source);
    }

    public override void ArrangeWithWidth(ILayoutInfo source, float sz, Canvas2 writer)
    {
        writer.WriteHeight(sz, source);
    }

    public override IPoint GetFrame(ILayoutInfo source)
    {
        return source.GetPoint(FormatCode.FrameOrigin);
    }

    public override IPoint GetBounds(ILayoutInfo source)
    {
        return source.GetPoint(FormatCode.FrameExtent);
    }

    public override SizeF CreateSize(float height, float width)
    {
        // Example: CreateSize(5, 8) gives width 8 and height 5.
        return new SizeF(width, height);
    }

    public override float ComputeExtent(float imageWidth, SizeF imageSize, HorizontalAlignment2 swAlign, AlignmentContext imageOrientation)
    {
        // Places an item of width imageWidth within imageSize.Width. With 100 and 40, Left gives
        // 0, Right gives 60 and Center gives 30; any other alignment throws.
        switch (swAlign)
        {
            case HorizontalAlignment2.Left:
                {
                    return 0;
                }
            case HorizontalAlignment2.Right:
                {
                    return (imageSize.Width - imageWidth);
                }
            case HorizontalAlignment2.Center:
                {
                    return (imageSize.Width - imageWidth) / 2;
                }

            default:
                throw new InvalidOperationException(StringTable.GetString(1247160692));
        }
    }
}
