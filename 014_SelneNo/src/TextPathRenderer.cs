/*
 * Measures and fills text as a GraphicsPath built from RenderFont, RenderBounds and RenderFormat.
 * Both methods fill bounds and format from the layout rectangle and string format when either is
 * missing, and fall back to a typographic format with FitBlackBox and MeasureTrailingSpaces.
 * DrawTo disposes and clears RenderFont after each draw, so the font is rebuilt from the font
 * cache every time.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using SelneNo.Extensions;

internal sealed class TextPathRenderer : TextDrawing
{
    public override SelneNo.Rectangle MeasureBounds(Graphics graphics)
    {
        // Bounds and format are computed once and then reused; clearing RenderBounds or nulling
        // RenderFormat makes the next call recompute them.
        if (RenderBounds.IsEmpty || RenderFormat == null)
        {
            RenderBounds = GetLayoutRect().ToGdiRectangle();
            RenderFormat = (StringFormat)GetStringFormat()
                .ToGdiStringFormat();
            if (RenderFormat == null)
            {
                RenderFormat = new StringFormat(StringFormat.GenericTypographic);
                RenderFormat.FormatFlags |= StringFormatFlags.FitBlackBox |
                                            StringFormatFlags.MeasureTrailingSpaces;
            }
        }

        // The caller's page unit, smoothing and pixel offset are saved here and restored in the
        // finally block.
        var pageUnit = graphics.PageUnit;
        var smoothingMode = graphics.SmoothingMode;
        var pixelOffsetMode = graphics.PixelOffsetMode;
        graphics.PageUnit = GraphicsUnit.Pixel;
        graphics.SmoothingMode = SmoothingMode.HighQuality;
        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
        var graphicsPath = new GraphicsPath();
        try
        {
            // RenderFont is not created here, so it must already be set when this method runs.
            graphicsPath.AddString(GetText(), RenderFont.FontFamily,
                (int)RenderFont.Style, RenderFont.Size, RenderBounds, RenderFormat);
            // The bounds are taken with an identity matrix and converted using this object's
            // PageUnit, not graphics.PageUnit, which was forced to Pixel above.
            return RenderSurfaceBase.ToDeviceRectangle(graphics, PageUnit, GeometryConverter2.FromDrawing(graphicsPath.GetBounds(new Matrix())));
        }
        finally
        {
            graphicsPath.Dispose();
            graphics.PageUnit = pageUnit;
            graphics.SmoothingMode = smoothingMode;
            graphics.PixelOffsetMode = pixelOffsetMode;
        }
    }

    protected override void DrawTo(SelneNo.RasterImage cairoBitmap, Bitmap drawingBitmap, Graphics graphics, Brush brush)
    {
        if (RenderFont == null)
        {
            // The font is built from the cache using a CurveFactory over the bitmap's rendering
            // context.
            RenderFont = FontCacheManager.GetGdiFont(GetFont(), new CurveFactory(cairoBitmap.RenderingContext));
        }

        try
        {
            if (RenderBounds.IsEmpty || RenderFormat == null)
            {
                RenderBounds = GetLayoutRect().ToGdiRectangle();
                RenderFormat = GetStringFormat().ToGdiStringFormat();
                if (RenderFormat == null)
                {
                    RenderFormat = new StringFormat(StringFormat.GenericTypographic);
                    RenderFormat.FormatFlags |= StringFormatFlags.FitBlackBox |
                                                StringFormatFlags.MeasureTrailingSpaces;
                }
            }

            // Unlike MeasureBounds, these settings are not restored and stay on the caller's
            // Graphics after the draw.
            graphics.PageUnit = GraphicsUnit.Pixel;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            var graphicsPath = new GraphicsPath();
            try
            {
                graphicsPath.AddString(GetText(), RenderFont.FontFamily,
                    (int)RenderFont.Style, RenderFont.Size,  RenderBounds, RenderFormat);

                graphics.FillPath(brush, graphicsPath);
            }
            finally
            {
                graphicsPath.Dispose();
            }
        }
        finally
        {
            // Runs even when drawing fails; because RenderFont ends up null, a later MeasureBounds
            // call fails until RenderFont is set again.
            RenderFont.Dispose();
            RenderFont = null;
        }
    }
}
