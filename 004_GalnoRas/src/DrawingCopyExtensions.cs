/*
 * Color and Rectangle are structs, so returning the argument hands the caller a copy.
 */
using System.Drawing;
internal static class DrawingCopyExtensions
{
    public static Color CopyColor(this Color color)
    {
        return color;
    }
    public static Rectangle CopyRectangle(this Rectangle rectangle)
    {
        return rectangle;
    }
}
