/*
 * Draws a text box's text as a filled GDI+ path and measures that path's bounds. Both methods
 * lazily cache gdiBounds and gdiFormat from the element's bounds and format. When there is no
 * format, they fall back to a typographic one that keeps trailing spaces and fits glyph black
 * boxes. RenderRaster fetches a GDI font for each call and disposes it afterwards, while
 * GetClipBounds uses gdiFont as it already stands.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Rectangle = SelneNo.Rectangle;
using RasterImage = SelneNo.RasterImage;

using SelneNo.Extensions;

internal sealed class TextPathRenderer : TextBoxElement
{
    public TextPathRenderer()
    {
    }
    public override Rectangle GetClipBounds(Graphics a)
    {
        // The cache is rebuilt when either part is missing, so an empty bounds rectangle is
        // recomputed on every call.
        if (gdiBounds.IsEmpty || gdiFormat == null)
        {
            gdiBounds = GetBounds2().ToGdiRectangle();
            gdiFormat = GetFormat().ToGdiStringFormat();
            if (gdiFormat == null)
            {
                gdiFormat = new StringFormat(StringFormat.GenericTypographic);
                gdiFormat.FormatFlags |= StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces;
            }
        }
        // The caller's unit and quality modes are saved here and restored in the finally block, so
        // measuring leaves the Graphics as it was.
        GraphicsUnit pageUnit = a.PageUnit;
        SmoothingMode smoothingMode = a.SmoothingMode;
        PixelOffsetMode pixelOffsetMode = a.PixelOffsetMode;
        a.PageUnit = GraphicsUnit.Pixel;
        a.SmoothingMode = SmoothingMode.HighQuality;
        a.PixelOffsetMode = PixelOffsetMode.HighQuality;
        GraphicsPath graphicsPath = new GraphicsPath();
        try
        {
            graphicsPath.AddString(GetText(), gdiFont.FontFamily, (int)gdiFont.Style, gdiFont.Size, gdiBounds, gdiFormat);
            return RasterRenderer.GetBoundsInflated(a, (GraphicsUnit)GetUnit(), GraphicsConversions.ToAspose(graphicsPath.GetBounds(new Matrix())));
        }
        finally
        {
            graphicsPath.Dispose();
            a.PageUnit = pageUnit;
            a.SmoothingMode = smoothingMode;
            a.PixelOffsetMode = pixelOffsetMode;
        }
    }
    protected override void RenderRaster(RasterImage a, Bitmap b, Graphics c, Brush g)
    {
        if (gdiFont == null)
        {
            gdiFont = FontCache2.GetGdiFont(GetFont(), new DocumentContext(a.docb));
        }
        try
        {
            if (gdiBounds.IsEmpty || gdiFormat == null)
            {
                gdiBounds = GetBounds2().ToGdiRectangle();
                gdiFormat = GetFormat().ToGdiStringFormat();
                if (gdiFormat == null)
                {
                    gdiFormat = new StringFormat(StringFormat.GenericTypographic);
                    gdiFormat.FormatFlags |= StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces;
                }
            }
            // Unlike in GetClipBounds, these settings are not restored, so c keeps pixel units and
            // high-quality modes after rendering.
            c.PageUnit = GraphicsUnit.Pixel;
            c.SmoothingMode = SmoothingMode.HighQuality;
            c.PixelOffsetMode = PixelOffsetMode.HighQuality;
            GraphicsPath graphicsPath = new GraphicsPath();
            try
            {
                graphicsPath.AddString(GetText(), gdiFont.FontFamily, (int)gdiFont.Style, gdiFont.Size, gdiBounds, gdiFormat);
                c.FillPath(g, graphicsPath);
            }
            finally
            {
                ((IDisposable)graphicsPath).Dispose();
            }
        }
        finally
        {
            // The font is disposed and the field cleared in the finally block, so the next call
            // fetches a fresh font even if drawing failed.
            gdiFont.Dispose();
            gdiFont = null;
        }
    }
}
