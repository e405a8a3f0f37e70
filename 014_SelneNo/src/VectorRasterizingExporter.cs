/*
 * Exports a page by rasterizing it. For vector input it may substitute default vector
 * rasterization options, then attaches the page to the render state, creates a raster source, and
 * commits the page. It then clips the target bounds to the image and hands everything to SaveCore,
 * disposing the source afterwards.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal abstract class VectorRasterizingExporter : ExporterBase
{
	protected abstract void SaveCore(PageContext process, PaperSettings imageInputStream, Stream output, ImageOptionsBase options, Rectangle rectangle);

	protected virtual RasterMode GetRasterFormat()
	{
		return RasterMode.RgbaPm;
	}

	protected override void ExportPage(PageContext context, Image image, Stream output, ImageOptionsBase options, Rectangle bounds, Rectangle sourceBounds)
	{
		if (GetExportImage() is VectorImage || image is VectorImage)
		{
			// Only null options, or options of exactly the base VectorRasterizationOptions type,
			// are replaced; subclasses pass through. Cloning keeps the caller's options object
			// unchanged.
			if (options.VectorRasterizationOptions == null || options.VectorRasterizationOptions.GetType() == typeof(VectorRasterizationOptions))
			{
				options = options.Clone();
				object[] args = new object[3]
				{
					Color.White,
					image.Width,
					image.Height
				};
				ImageOptionsBase defaultOptions = GetExportImage().GetDefaultOptions(args);
				VectorRasterizationOptions vector = null;
				if (defaultOptions != null)
				{
					vector = defaultOptions.VectorRasterizationOptions;
				}
				if (vector == null)
				{
					// Defaults come from the export image, then from the page image, then a new
					// instance; both calls pass white, width and height.
					vector = image.GetDefaultOptions(args)?.VectorRasterizationOptions ?? new VectorRasterizationOptions();
				}
				VectorRasterizationOptions current = options.VectorRasterizationOptions;
				if (current != null)
				{
					current.CopyTo(vector);
				}
				options.VectorRasterizationOptions = vector;
			}
		}
		PrepareSource(context, image);
		PaperSettings source = image.CreateRasterSource(options, GetRasterFormat(), sourceBounds);
		try
		{
			FinalizeSource(context, image);
			// Example: an image right edge of 100 and a bounds right edge of 120 give -20,
			// shrinking bounds.Width by 20; bounds inside the image stay unchanged.
			int num2 = image.Bounds.Right - bounds.Right;
			int num3 = image.Bounds.Bottom - bounds.Bottom;
			if (num2 < 0)
			{
				bounds.Width += num2;
			}
			if (num3 < 0)
			{
				bounds.Height += num3;
			}
			SaveCore(context, source, output, options, bounds);
		}
		finally
		{
			if (source != null)
			{
				((IDisposable)source).Dispose();
			}
		}
	}

	protected virtual void PrepareSource(PageContext context, Image image)
	{
		PdfPageState state = GetRenderState();
		int index = context.GetPageIndex();
		state.AttachPage(index, image);
	}

	protected void FinalizeSource(PageContext context, Image image)
	{
		GetRenderState().CommitPage();
	}
}
