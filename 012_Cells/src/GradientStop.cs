/*
 * Carries a line width, default 1, and a fill color, default transparent.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GradientStop
{
    internal float lineWidth = 1f;
    internal Color fillColor = Color.Transparent;

    public GradientStop()
    {
    }
}
