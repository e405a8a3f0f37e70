/// <summary>
/// Computes a shape's horizontal and vertical offsets in points from its alignment, its Left or Top
/// value and its section's page setup. When a position is relative to the page, the page margin is
/// taken off and the result is never below zero. Each page-based case finds the shape's enclosing
/// Section through GetAncestor.
/// </summary>
internal static class B6a
{
    internal static double a(ZenbeMex.Drawing.ShapeBase shape)
    {
        double offset;

        ZenbeMex.Drawing.HorizontalAlignment alignment = shape.HorizontalAlignment;
        switch (alignment)
        {
            case ZenbeMex.Drawing.HorizontalAlignment.Center:
                ZenbeMex.Section centerSection = (ZenbeMex.Section)shape.GetAncestor(ZenbeMex.NodeType.Section);
                // Centers the shape in the width from PageSetup.E(). For example, 400 and a width
                // of 100 give (400 - 100) / 2 = 150.
                offset = (centerSection.PageSetup.E() - shape.Width) / 2;
                break;

            case ZenbeMex.Drawing.HorizontalAlignment.Left:
            case ZenbeMex.Drawing.HorizontalAlignment.Inside:
                offset = 0;
                break;

            case ZenbeMex.Drawing.HorizontalAlignment.Right:
            case ZenbeMex.Drawing.HorizontalAlignment.Outside:
                ZenbeMex.Section rightSection = (ZenbeMex.Section)shape.GetAncestor(ZenbeMex.NodeType.Section);
                // Puts the shape's right edge at the E() width. For example, 400 - 100 gives 300.
                offset = (rightSection.PageSetup.E() - shape.Width);
                break;

            case ZenbeMex.Drawing.HorizontalAlignment.None:
            default:
                offset = shape.Left;
                // For example, Left = 100 with a left margin of 72 gives 28, while a Left of 72 or
                // less gives 0. Positions relative to anything else keep Left unchanged.
                if (shape.RelativeHorizontalPosition == ZenbeMex.Drawing.RelativeHorizontalPosition.Page)
                {
                    ZenbeMex.Section section = (ZenbeMex.Section)shape.GetAncestor(ZenbeMex.NodeType.Section);
                    if (offset > section.PageSetup.LeftMargin)
                    {
                        offset -= section.PageSetup.LeftMargin;
                    }
                    else
                    {
                        offset = 0;
                    }
                }
                break;
        }
        return offset;
    }

    internal static double b(ZenbeMex.Drawing.ShapeBase shape)
    {
        double offset = shape.Top;
        // Uses the same margin subtraction and zero clamp as the horizontal default case, with
        // TopMargin in place of LeftMargin.
        if (shape.RelativeVerticalPosition == ZenbeMex.Drawing.RelativeVerticalPosition.Page)
        {
            ZenbeMex.Section section = (ZenbeMex.Section)shape.GetAncestor(ZenbeMex.NodeType.Section);
            if (offset > section.PageSetup.TopMargin)
            {
                offset -= section.PageSetup.TopMargin;
            }
            else
            {
                offset = 0;
            }
        }
        return offset;
    }
}
