/*
 * Computes a shape's horizontal and vertical offsets from its alignment or position, turning
 * page-relative positions into distances from the section's margin and clamping them at zero. Both
 * methods need the shape to sit inside a Section, since they cast its Section ancestor to read
 * PageSetup.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class ShapePositionCalculator
{
    internal static double GetHorizontalOffset(ShapeBase shape)
    {
        switch (shape.HorizontalAlignment)
        {
            case HorizontalAlignment.Center:
                // Centers the shape in the width from PageSetup.fhdo(); for example, 400 and a
                // shape 100 wide give 150.
                return (((Section)shape.GetAncestor(NodeType.Section)).PageSetup.fhdo() - shape.Width) / 2.0;

            case HorizontalAlignment.Left:
            case HorizontalAlignment.Inside:
                return 0;

            case HorizontalAlignment.Right:
            case HorizontalAlignment.Outside:
                return ((Section)shape.GetAncestor(NodeType.Section)).PageSetup.fhdo() - shape.Width;

            default:
                var left = shape.Left;
                // Only page-relative positions are shifted: Left 100 with a 72 left margin gives
                // 28, while Left 50 gives 0 because it does not exceed the margin.
                if (shape.RelativeHorizontalPosition == RelativeHorizontalPosition.Page)
                {
                    var sec = (Section)shape.GetAncestor(NodeType.Section);
                    if (left > sec.PageSetup.LeftMargin)
                    {
                        left -= sec.PageSetup.LeftMargin;
                    }
                    else
                        left = 0;
                }

                return left;
        }
    }

    internal static double GetVerticalOffset(ShapeBase shape)
    {
        double yPosition = shape.Top;
        // Same rule as the horizontal default case, using Top and the top margin.
        if (shape.RelativeVerticalPosition == RelativeVerticalPosition.Page)
        {
            var sec = (Section)shape.GetAncestor(NodeType.Section);
            if (yPosition > sec.PageSetup.TopMargin)
            {
                yPosition -= sec.PageSetup.TopMargin;
            }
            else
                yPosition = 0;
        }

        return yPosition;
    }
}
