/*
 * Creates a canvas for a raster node in a fixed 21600 by 21600 space. The inner canvas is built
 * once per hash of the node's image data and reused from a cache on later calls.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

internal sealed class MetafileCanvasFactory
{
    private readonly Hashtable canvasCache = new Hashtable();

    public MetafileCanvasFactory()
    {
    }
    public GarmenixCanvas CreateCanvas(RasterNode context, FlagHolder2 imageData)
    {
        int hash = RelativeBounds.ComputeCacheHash(context.ImageData(), null);
        GarmenixCanvas garmenixCanvas = (GarmenixCanvas)this.canvasCache[hash];
        if (garmenixCanvas == null)
        {
            garmenixCanvas = CanvcyreTra.CreateCanvas(context.ImageData(), new SizeF(21600f, 21600f), imageData);
            this.canvasCache[hash] = garmenixCanvas;
        }
        // Each call wraps the shared cached canvas in a new outer canvas.
        GarmenixCanvas canvas = new GarmenixCanvas();
        ((GarmenixCompositeNode)canvas).jpy(garmenixCanvas);
        RectangleF rectangleF = new RectangleF(0f, 0f, 21600f, 21600f);
        if (!RelativeBounds.IsNullOrZero(context.ColorProfile()))
        {
            rectangleF = context.ColorProfile().ApplyToRectangleF(rectangleF);
            canvas.SetClipPath(GarmenixPath.aoqx(rectangleF));
        }
        // Prepended steps apply last-first: points shift by the rectangle's negative origin, scale
        // to the node size (a width of 216 over 21600 gives 0.01), then move by context.tgc().
        canvas.SetTransform(new AffineMatrix2());
        ((CompositeNodeBase)canvas).nuh().alrz(context.tgc().X, context.tgc().Y, MatrixOrder.Prepend);
        ((CompositeNodeBase)canvas).nuh().alry(context.Size().Width / rectangleF.Width, context.Size().Height / rectangleF.Height, MatrixOrder.Prepend);
        ((CompositeNodeBase)canvas).nuh().alrz(-rectangleF.X, -rectangleF.Y, MatrixOrder.Prepend);
        canvas.afpb(context.Mask());
        return canvas;
    }
}
