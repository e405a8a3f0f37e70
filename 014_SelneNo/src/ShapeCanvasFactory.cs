/*
 * Builds a canvas for a raster image node by rendering its source once into a 21600 by 21600
 * canvas, caching it under a key computed from the source, and wrapping it in a new canvas on each
 * call. Each wrapper gets an optional crop clip, a transform that maps the crop bounds onto the
 * node's origin and extent, and the node's profile.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

/// <summary>
/// Creates canvases for shapes, caching the rendered source per content.
/// </summary>
internal sealed class ShapeCanvasFactory
{
    private readonly Hashtable canvasCache = new Hashtable();

    public ShapeCanvasFactory()
    {
    }

    public GarmenixCanvas GetOrCreateCanvas(RasterImageNode node, FlagHolder flags)
    {
        // Nodes whose sources yield the same key reuse one rendered canvas, and the same cached
        // object is added to every wrapper.
        int key = CropRegion.ComputeCacheKey(node.GetSource(), null);
        GarmenixCanvas sourceCanvas = (GarmenixCanvas)canvasCache[key];
        if (sourceCanvas == null)
        {
            sourceCanvas = PageCanvasRenderer.Render(node.GetSource(), new SizeF(21600f, 21600f), flags);
            canvasCache[key] = sourceCanvas;
        }

        GarmenixCanvas canvas = new GarmenixCanvas();
        canvas.Add(sourceCanvas);
        RectangleF bounds = new RectangleF(0f, 0f, 21600f, 21600f);
        if (!CropRegion.IsNullOrZero(node.GetOptions()))
        {
            bounds = node.GetOptions().CropRectangleF(bounds);
            canvas.SetClip(GarmenixPath.FromRectangle(bounds));
        }

        canvas.SetTransform(new Transform2D());
        // With Prepend, a point is first shifted by -bounds, then scaled, then moved to the
        // origin. Without cropping, an extent of 216 by 108 gives scales of 0.01 and 0.005.
        canvas.GetTransform().Translate(node.GetOrigin().X, node.GetOrigin().Y, MatrixOrder.Prepend);
        canvas.GetTransform().Scale(node.GetExtent().Width / bounds.Width, node.GetExtent().Height / bounds.Height, MatrixOrder.Prepend);
        canvas.GetTransform().Translate(-bounds.X, -bounds.Y, MatrixOrder.Prepend);
        canvas.SetProfile(node.GetProfile());
        return canvas;
    }
}
