/*
 * Builds a width-by-height K7 image drawn as a placeholder: a light grey fill, a red 3-pixel
 * outline and two red diagonals crossing corner to corner.
 */
using SkiaSharp;

internal static class LUt
{
    private static readonly float strokeWidth = 3f;

    private static readonly SKColor fillColor = new SKColor(200, 200, 200);

    private static readonly SKColor lineColor = new SKColor(byte.MaxValue, 0, 0);

    public static K7 t(int width, int height)
    {
        K7 image = new K7(width, height);
        IZ surface = new IZ(image);
        try
        {
            SKPaint fillPaintSetup = new SKPaint();
            fillPaintSetup.Color = fillColor;
            fillPaintSetup.IsStroke = false;
            using (SKPaint fillPaint = fillPaintSetup)
            {
                SKPaint linePaintSetup = new SKPaint();
                linePaintSetup.Color = lineColor;
                linePaintSetup.StrokeWidth = strokeWidth;
                linePaintSetup.IsStroke = true;
                using SKPaint linePaint = linePaintSetup;
                SKRect bounds = new SKRect(0f, 0f, width, height);
                SKCanvas canvas = surface.Q();
                // The fill comes first so the outline and diagonals drawn afterward sit on top of
                // it.
                canvas.DrawRect(bounds, fillPaint);
                canvas.DrawRect(bounds, linePaint);
                // For 100x50, the lines run (0,0) to (100,50), then (0,50) to (100,0).
                canvas.DrawLine(0f, 0f, width, height, linePaint);
                canvas.DrawLine(0f, height, width, 0f, linePaint);
                return image;
            }
        }
        finally
        {
            // The wrapper is disposed whether drawing succeeds or throws; the returned K7 is not.
            surface.Dispose();
        }
    }
}
