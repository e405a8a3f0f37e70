/*
 * Returns a ChartContext for GDIPLUS drawing and a ChartArea for any other method, each built from
 * the given font and colour.
 */
using System.Drawing;
using System.Drawing.Imaging;

internal sealed class TextStyleFactory
{
    public static DocumentHost CreateTextStyle(DrawingMethodType m, Font f, Color c)
    {
        if (m == DrawingMethodType.GDIPLUS)
        {
            return new ChartContext(f, c);
        }
        return new ChartArea(f, c);
    }
}
