/*
 * Moves a region's ARGB pixels by minus shiftX and minus shiftY within the same image, then paints
 * the strips left behind in a solid fill color through RectangleTiler.
 */
using SelneNo;

internal sealed class PixelShiftFilter : IPixelSource
{
    private readonly RasterImage image;
    private readonly int fillColor;
    private readonly int shiftY;
    private readonly int shiftX;

    internal PixelShiftFilter(RasterImage image, int fillColor, int shiftY, int shiftX)
    {
        this.image = image;
        this.fillColor = fillColor;
        this.shiftY = shiftY;
        this.shiftX = shiftX;
    }

    public void ShiftRegion(Rectangle area)
    {
        // With no shift there is nothing to move or fill.
        if (shiftY == 0 && shiftX == 0)
        {
            return;
        }

        int y = area.Y - shiftY;
        int x = area.X - shiftX;
        Rectangle target = new Rectangle(x, y, area.Width, area.Height);
        int[] pixels = image.LoadArgb32Pixels(area);
        image.SaveArgb32Pixels(target, pixels);
        FillUncoveredArea(area);
    }

    private void FillUncoveredArea(Rectangle area)
    {
        Rectangle bottomArea = Rectangle.Empty;
        int fillHeight = area.Height;
        // The bottom strip is shiftY rows tall only for a positive shift no larger than the area,
        // with the area below the top edge. A zero shift fills nothing, and any other case fills
        // the whole height. For example, area (10,10,100,50) with shiftY 5 fills (10,55,100,5).
        if (shiftY > 0 && area.Top > 0 && shiftY <= area.Height)
        {
            fillHeight = shiftY;
        }
        else if (shiftY == 0)
        {
            fillHeight = 0;
        }

        int fillWidth = area.Width;
        if (shiftX > 0 && area.Left > 0 && shiftX <= area.Width)
        {
            fillWidth = shiftX;
        }
        else if (shiftX == 0)
        {
            fillWidth = 0;
        }

        SolidColorFill filler = new SolidColorFill(image, fillColor);
        if (fillHeight > 0)
        {
            bottomArea = new Rectangle(area.X, area.Bottom - fillHeight, area.Width, fillHeight);
            RectangleTiler.ProcessRegion(bottomArea, filler, image);
        }

        if (fillWidth > 0)
        {
            Rectangle rightArea = new Rectangle(area.Right - fillWidth, area.Y, fillWidth, area.Height);
            // When a bottom strip was filled and differs from the right strip, the right strip is
            // shortened by fillHeight so the shared corner is left to the bottom strip; with
            // shiftX 4 in that area it becomes (106,10,4,45).
            if (!bottomArea.IsEmpty && !rightArea.Equals(bottomArea))
            {
                rightArea = new Rectangle(area.Right - fillWidth, area.Y, fillWidth, area.Height - fillHeight);
            }

            RectangleTiler.ProcessRegion(rightArea, filler, image);
        }
    }
}
