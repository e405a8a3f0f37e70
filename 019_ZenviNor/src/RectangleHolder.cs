/*
 * Holds one Rectangle area through a plain get and set pair.
 */
using System.Drawing.Imaging;
using ZenviNor;

internal class RectangleHolder : Element5
{
    private Rectangle area;

    public Rectangle GetArea() {
        return area;
    }

    public void SetArea(Rectangle value) {
        area = value;
    }
}
