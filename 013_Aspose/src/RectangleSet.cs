/*
 * Holds four rectangles that cannot change after construction. The two-argument constructor fills
 * the first two with scanRect and the last two with origRect. The four-argument constructor stores
 * its arguments in order, so the second rectangle comes from the parameter named origRect.
 */
using Aspose.Drawing;

internal sealed class RectangleSet
{
    private Rectangle primary;

    private Rectangle secondary;

    private Rectangle tertiary;

    private Rectangle quaternary;

    internal RectangleSet(Rectangle scanRect, Rectangle origRect)
    {
        this.primary = scanRect;
        this.secondary = scanRect;
        this.tertiary = origRect;
        this.quaternary = origRect;
    }

    internal RectangleSet(Rectangle scanRect, Rectangle origRect, Rectangle third, Rectangle fourth)
    {
        this.primary = scanRect;
        this.secondary = origRect;
        this.tertiary = third;
        this.quaternary = fourth;
    }

    public Rectangle GetPrimary()
    {
        return primary;
    }

    public Rectangle GetSecondary()
    {
        return secondary;
    }

    public Rectangle GetTertiary()
    {
        return tertiary;
    }

    public Rectangle GetQuaternary()
    {
        return quaternary;
    }
}
