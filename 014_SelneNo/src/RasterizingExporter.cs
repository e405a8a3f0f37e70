/*
 * Base exporter that turns any image into a raster before passing it to the subclass's raster
 * ExportRaster. Vector images are rasterized by VectorRasterizationHelper; default rasterization
 * options are first filled in when none, or only the base options type, were supplied. With
 * FullFrame set, an animation frame is replaced by its full frame, and any other image is cast to
 * RasterImage. While an image is processed it sits on the image stack, keyed by the export
 * context's id. A raster created here is disposed at the end, and the caller's own image is left
 * open.
 */
using System;

internal abstract class RasterizingExporter : RenderHost
{
	protected RasterizingExporter()
	{
	}

	protected override void ExportRaster(RenderHost.ExportContext context, SelneNo.Image image, System.IO.Stream stream, SelneNo.ImageOptionsBase imageOptionsBase, SelneNo.Rectangle sourceBounds, SelneNo.Rectangle destBounds)
	{
		SelneNo.RasterImage rasterImage;
		if (image is SelneNo.VectorImage)
		{
			// Only a null value or exactly the base options type is rebuilt; derived option types
			// pass through unchanged.
			if (imageOptionsBase.VectorRasterizationOptions == null || imageOptionsBase.VectorRasterizationOptions.GetType() == typeof(SelneNo.ImageOptions.VectorRasterizationOptions))
			{
				// Cloning first keeps the assignment below from altering the caller's options
				// object.
				imageOptionsBase = imageOptionsBase.Clone();
				object[] array2 = new object[3]
				{
					SelneNo.Color.White,
					image.Width,
					image.Height
				};
				// Defaults come from the target format first, then from the image, then from a new
				// options object; the caller's settings are then copied onto them with CopyTo.
				SelneNo.ImageOptions.VectorRasterizationOptions vectorRasterizationOptions = GetFormatImage().GetDefaultOptions(array2)?.VectorRasterizationOptions;
				if (vectorRasterizationOptions == null)
				{
					vectorRasterizationOptions = (image.GetDefaultOptions(array2)?.VectorRasterizationOptions ?? new SelneNo.ImageOptions.VectorRasterizationOptions());
				}
				SelneNo.ImageOptions.VectorRasterizationOptions vectorRasterizationOptions2 = vectorRasterizationOptions;
				imageOptionsBase.VectorRasterizationOptions?.CopyTo(vectorRasterizationOptions2);
				imageOptionsBase.VectorRasterizationOptions = vectorRasterizationOptions2;
			}
			SelneNo.VectorImage vectorImage = (SelneNo.VectorImage)image;
			PushImage(context, vectorImage);
			rasterImage = RasterizeVector(imageOptionsBase, destBounds, vectorImage);
			PopImage(context, vectorImage);
		}
		else if (imageOptionsBase.FullFrame && image is SelneNo.IAnimationFrame)
		{
			rasterImage = ((SelneNo.IAnimationFrame)image).GetFullFrame();
		}
		else
		{
			rasterImage = (SelneNo.RasterImage)image;
		}
		try
		{
			PushImage(context, rasterImage);
			// The empty-bounds marker stands for the whole raster.
			if (sourceBounds == GetEmptyBounds())
			{
				sourceBounds = rasterImage.Bounds;
			}
			ExportRaster(context, rasterImage, stream, imageOptionsBase, sourceBounds);
			PopImage(context, rasterImage);
		}
		finally
		{
			// Disposes only a raster made here by rasterizing or by taking a full frame; a plain
			// raster input is the same object as image.
			if (rasterImage != image)
			{
				rasterImage.Dispose();
			}
		}
	}

	protected virtual SelneNo.RasterImage RasterizeVector(SelneNo.ImageOptionsBase imageOptionsBase, SelneNo.Rectangle rectangle, SelneNo.VectorImage vectorImage)
	{
		return VectorRasterizationHelper.RasterizeVectorImage(vectorImage, imageOptionsBase, rectangle);
	}

	private void PushImage(RenderHost.ExportContext context, SelneNo.Image image)
	{
		GetImageStack().Push(context.GetId(), image);
	}

	private void PopImage(RenderHost.ExportContext context, SelneNo.Image image)
	{
		GetImageStack().Pop();
	}

	protected abstract void ExportRaster(RenderHost.ExportContext context, SelneNo.RasterImage rasterImage, System.IO.Stream stream, SelneNo.ImageOptionsBase imageOptionsBase, SelneNo.Rectangle rectangle);
}
