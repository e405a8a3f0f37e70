/*
 * Positions a layout element against a page rectangle and a column rectangle according to its
 * alignment. Arrange sets the aligned axis from the page and centres the other axis in the column,
 * then passes both values to SetPosition. When IsOutside is true, the edge helpers put the element
 * just past the page edge; otherwise they put it flush with its own bounds. They clamp the result
 * so it stays between zero and the owner's size.
 */
using System;
using System.Drawing;

internal sealed class AlignedPlacement : LayoutElementBase
{
    internal AlignedPlacement(IShapeProps shape, ChartContext4 context, RectangleF rect)
        : base(shape, context, rect)
    {
    }

    internal override void Arrange(RectangleF pageRectangle, RectangleF columnRectangle)
    {
        ElementAlignment alignment = GetAlignment();
        float x;
        float y;
        switch (alignment)
        {
            case ElementAlignment.Bottom:
                x = CenterHorizontally(columnRectangle);
                y = AlignBottom(pageRectangle);
                break;
            case ElementAlignment.Left:
                x = AlignLeft(pageRectangle);
                y = CenterVertically(columnRectangle);
                break;
            case ElementAlignment.Right:
                x = AlignRight(pageRectangle);
                y = CenterVertically(columnRectangle);
                break;
            // Top and any alignment value not listed above share this branch.
            default:
                x = CenterHorizontally(columnRectangle);
                y = AlignTop(pageRectangle);
                break;
        }
        SetPosition(x, y);
    }

    private float CenterHorizontally(RectangleF rectangle)
    {
        return rectangle.X + rectangle.Width / 2f - GetWidth() / 2f;
    }

    private float CenterVertically(RectangleF rectangle)
    {
        float num = rectangle.Y;
        float val = num + (rectangle.Height - GetHeight()) / 2f;
        // Stops an element taller than the rectangle from starting above its top. For example,
        // with Y 10 and height 100, an element 40 high gives 40, and one 140 high gives -10, which
        // is raised to 10.
        return Math.Max(num, val);
    }

    private float AlignRight(RectangleF rectangle)
    {
        SizeF sizeF = this.GetOwner().GetSize();
        float val = sizeF.Width - GetWidth();
        return Math.Min(IsOutside() ? rectangle.Right : (this.GetBounds().Right - GetWidth()), val);
    }

    private float AlignLeft(RectangleF rectangle)
    {
        return Math.Max(IsOutside() ? (rectangle.Left - GetWidth()) : this.GetBounds().X, 0f);
    }

    private float AlignBottom(RectangleF rectangle)
    {
        SizeF sizeF = this.GetOwner().GetSize();
        float val = sizeF.Height - GetHeight();
        return Math.Min(IsOutside() ? rectangle.Bottom : (this.GetBounds().Bottom - GetHeight()), val);
    }

    private float AlignTop(RectangleF rectangle)
    {
        return Math.Max(IsOutside() ? (rectangle.Top - GetHeight()) : this.GetBounds().Top, 0f);
    }
}
