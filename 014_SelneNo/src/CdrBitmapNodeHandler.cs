/*
 * Records an item's pixel bounds from the render context and later draws the bitmap that the
 * item's Index selects from the document's ctce list. DrawObject reads the BoundsInPixels that
 * UpdateBoundsPixels writes: it uses them for the image's size and location, decodes the selected
 * entry's buffer into a raster image, and draws it through the rasterization object.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// BitmapObjectQuavalior 
/// </summary>
internal sealed class CdrBitmapNodeHandler : CdrObjectRenderer
{
    
    /// <summary>
    /// Sets the pixel bounds of the item from the context.
    /// </summary>
    /// <param name="value">The document object.</param><param name="source">The source.</param>
    internal override void UpdateBoundsPixels(CdrGraphicObject value, CdrRenderContext source)
    {
        CdrGraphicItem item;
        if ((item = value as CdrGraphicItem) != null)
            item.BoundsInPixels = new RectangleF(source.GetLeft(), source.GetTop(), source.GetRight(), source.GetBottom());
    }

    /// <summary>
    /// Draws the bitmap of the item.
    /// </summary>
    /// <param name="output">The graphics output.</param><param name="baseObj">The source base object.</param>
    internal override void DrawObject(CdrRenderContext output, CdrObject baseObj)
    {
        CdrGraphicItem item;
        if ((item = baseObj as CdrGraphicItem) == null)
            return;
        RectangleF rectangleF;
        int index = item.Index;
        if (output.GetDocument().ctce().Count == 0 || index < 0)
            return;
        // A list with exactly one entry is reused for any index past its end: Index 3 with Count 1
        // draws entry 0, but Index 3 with Count 2 returns at the next check.
        if (index >= output.GetDocument().ctce().Count && output.GetDocument().ctce().Count == 1)
            index = 0;
        if (index >= output.GetDocument().ctce().Count)
            return;
        RasterImage image;
        ImageBufferHolder buffer = output.GetDocument().ctce()[index].cysp;
        if (buffer == null)
            return;
        image = (RasterImage) null;
        // A buffer that fails to decode draws nothing, and the exception is not passed on.
        try
        {
            image = (RasterImage) Image.Load(CdrConversion.GetStream(buffer));
        }
        catch
        {
            return;
        }
        rectangleF = item.BoundsInPixels;
        PointF location = rectangleF.Location;
        rectangleF = item.BoundsInPixels;
        SizeF size = new SizeF((float) image.Width, (float) image.Height);
        // If either bound is zero, the decoded image's own width and height are kept; otherwise
        // the absolute bound sizes are used, so a negative extent still gives a positive size.
        if (rectangleF.Width != 0.0 && item.BoundsInPixels.Height != 0.0)
        {
            rectangleF = item.BoundsInPixels;
            float width = Math.Abs(rectangleF.Width);
            rectangleF = item.BoundsInPixels;
            float height = Math.Abs(rectangleF.Height);
            size = new SizeF(width, height);
        }
        output.SetPageSize(size);
        if (output.GetDocument().Version >= 600)
        {
            rectangleF = item.BoundsInPixels;
            location = rectangleF.Location;
        }
        // The image is drawn with SourceCopy between the bmhn and bmho calls, and bmhn receives
        // the matrix returned by bmhi.
        TransformMatrix graphicsState = output.GetRasterization().bmhi();
        RectangleF bounds = new RectangleF(location, size);
        output.GetRasterization().bmhn(graphicsState);
        output.GetRasterization().bpnk(bounds, image, RasterOperation.SourceCopy);
        output.GetRasterization().bmho();
    }

    /// <summary>
    /// Finishes drawing the object.
    /// </summary>
    /// <param name="output">The output.</param><param name="baseObj">The base object.</param>
    internal override void EndDrawObject(CdrRenderContext output, CdrObject baseObj)
    {
    }
}
