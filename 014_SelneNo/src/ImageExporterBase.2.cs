/*
 * Base for exporters that write one image page to a stream: WritePage prepares rasterization
 * options when vector content is involved, turns the image into a page object, clips the source
 * rectangle to the image and passes both to the subclass's Render. NotifyRenderStart and
 * NotifyRenderEnd bracket the page creation on the export context, and the page is disposed even
 * if Render throws.
 */
using System;
using SelneNo;
using Aspose.Rendering;

abstract internal class ImageExporterBase : RenderHost
{
	protected abstract void Render(RenderHost.ExportContext context, GarmenixPage page, System.IO.Stream stream, ImageOptionsBase imageOptions, Rectangle source);

	protected ImageExporterBase()
	{
	}

	protected virtual ExportMode GetPageMode()
	{
		return ExportMode.Raster;
	}

	protected override void WritePage(RenderHost.ExportContext context, Image image, System.IO.Stream stream, ImageOptionsBase imageOptions, Rectangle source, Rectangle destination)
	{
		if (this.GetSourceImage() is VectorImage || image is VectorImage)
		{
			// Only missing options or options of exactly the base rasterization type are replaced;
			// a derived options type supplied by the caller is kept as it is.
			if (imageOptions.VectorRasterizationOptions == null || imageOptions.VectorRasterizationOptions.GetType() == typeof(ImageOptions.VectorRasterizationOptions))
			{
				imageOptions = imageOptions.Clone();
				object[] defaultArguments = new object[]
				{
					Color.White,
					image.Width,
					image.Height
				};
				// Defaults come from the source image first, then from this image, then from a
				// fresh instance, and the caller's existing settings are copied onto them.
				ImageOptions.VectorRasterizationOptions vectorRasterizationOptions = this.GetSourceImage().GetDefaultOptions(defaultArguments)?.VectorRasterizationOptions
					?? image.GetDefaultOptions(defaultArguments)?.VectorRasterizationOptions
					?? new ImageOptions.VectorRasterizationOptions();
				imageOptions.VectorRasterizationOptions?.CopyTo(vectorRasterizationOptions);
				imageOptions.VectorRasterizationOptions = vectorRasterizationOptions;
			}
		}
		this.NotifyRenderStart(context, image);
		GarmenixPage garmenixPage = image.docd(imageOptions, this.GetPageMode(), destination);
		try
		{
			this.NotifyRenderEnd(context, image);
			// A negative value means the source runs past the image's right or bottom edge; e.g.
			// bounds right 100 and source right 120 shrink the width by 20.
			int widthOverflow = image.Bounds.Right - source.Right;
			int heightOverflow = image.Bounds.Bottom - source.Bottom;
			if (widthOverflow < 0)
			{
				source.Width += widthOverflow;
			}
			if (heightOverflow < 0)
			{
				source.Height += heightOverflow;
			}
			this.Render(context, garmenixPage, stream, imageOptions, source);
		}
		finally
		{
			if (garmenixPage != null)
			{
				((System.IDisposable)garmenixPage).Dispose();
			}
		}
	}

	protected virtual void NotifyRenderStart(RenderHost.ExportContext context, Image image)
	{
		this.GetExportContext().chya(context.GetPageIndex(), image);
	}

	protected void NotifyRenderEnd(RenderHost.ExportContext context, Image image)
	{
		this.GetExportContext().chyb();
	}
}
