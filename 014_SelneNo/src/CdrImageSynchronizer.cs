/*
 * Draws embedded raster images of a CDR drawing onto the rasterizer's output. UpdateBounds records
 * the rasterizer's current translation and extent on each LayerIndexedObject as BoundsInPixels.
 * BeginObject later reads that rectangle, picks the document's dkij entry by the object's
 * LayerIndex, decodes its dpya data with Image.Load and draws it. Both methods ignore objects of
 * any other type, and EndObject does nothing.
 */
using System;

using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.Shapes;

/// <summary>
/// Bitmap renderer for CDR images
/// </summary>
internal sealed class CdrImageSynchronizer : CdrTreeRenderer
{
	public CdrImageSynchronizer()
	{
	}

	internal override void UpdateBounds(CdrGraphicObject owner, CdrRasterizer rasterizationOptions)
	{
		var layerObject = owner as LayerIndexedObject;
		if (layerObject == null)
		{
			return;
		}
		layerObject.BoundsInPixels = new RectangleF(rasterizationOptions.GetTranslateX(), rasterizationOptions.GetTranslateY(), rasterizationOptions.GetExtentX(), rasterizationOptions.GetExtentY());
	}

	internal override void BeginObject(CdrRasterizer rasterizationOptions, CdrObject obj)
	{
		var cdrBitmap = obj as LayerIndexedObject;
		if (cdrBitmap == null)
		{
			return;
		}
        var currentPoints = cdrBitmap.BoundsInPixels;
        var index = cdrBitmap.LayerIndex;
        // With no entries or a negative index, nothing is drawn for this object.
        if (rasterizationOptions.GetDocument().dkij().Count == 0 || index < 0)
        {
            return;
        }
        // With exactly one entry, any out-of-range index falls back to it; with several, an
        // out-of-range index is skipped.
        if (index >= rasterizationOptions.GetDocument().dkij().Count && rasterizationOptions.GetDocument().dkij().Count == 1)
        {
            index = 0;
        }
        if (index >= rasterizationOptions.GetDocument().dkij().Count)
        {
            return;
        }
		var cep = rasterizationOptions.GetDocument().dkij()[index];
		var bitstream = cep.dpya;
		// An entry without data is skipped.
		if (bitstream == null)
		{
			return;
		}
        RasterImage image = null;
        try
        {
            // A stream that fails to load, or that loads as something other than a RasterImage
            // (the failed cast is caught too), is skipped silently and does not stop the render.
            image = (RasterImage)Image.Load(CdrConversion.GetStream(bitstream));
        }
        catch
        {
            return;
        }
		var location = currentPoints.Location;
		// A zero width or height counts as no usable bounds, so the image's own pixel size is
		// used. Otherwise absolute values are taken, so bounds of -200 by 100 give a 200 by 100
		// size.
		var imgSize = currentPoints.Width == 0 || currentPoints.Height == 0 ? new SizeF(image.Width, image.Height) : new SizeF(Math.Abs(currentPoints.Width), Math.Abs(currentPoints.Height));
		rasterizationOptions.SetBoundsSize(imgSize);
		if (rasterizationOptions.GetDocument().Version >= 600)
		{
			location = currentPoints.Location;
		}
		var state = rasterizationOptions.GetOptions().dgdq();
        var bounds = new RectangleF(location, imgSize);
        // The value from dgdq is handed to dgdv before the draw, and dgdw follows it. The SrcCopy
        // draw, which replaces destination pixels with the image, must stay between them.
        rasterizationOptions.GetOptions().dgdv(state);
        rasterizationOptions.GetOptions().czun(bounds, image, RasterOperation.SrcCopy);
		rasterizationOptions.GetOptions().dgdw();
	}

	internal override void EndObject(CdrRasterizer rasterizationOptions, CdrObject owner)
	{
	}
}
