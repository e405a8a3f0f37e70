/*
 * Exports raster pages as a CAD image stream: BeginExport takes the format options, the first page
 * slot creates a record writer and writes a header, each page's pixels are appended, and EndExport
 * rewrites the header if pages grew the bounds, then finalizes the length. The writer, options and
 * both rectangles are shared across these calls.
 */
using System;
using System.IO;
using ZenviNor;

internal sealed class RasterizedImageExporter : ImageExporter2
{
	private RecordWriter24 writer;

	private PixelRecord image;

	private Rectangle initialBounds;

	private Rectangle totalBounds;

	protected override string GetFormatName()
	{
		return "application/x-cad";
	}

	protected override bool CanExportDirectly(CadRasterImage2 source, ImageBase options)
	{
		return false;
	}

	protected override bool IsMergedExport()
	{
		return false;
	}

	protected override void ExportFullImage(CadRasterImage2 source, Stream stream, ImageBase options, Rectangle bounds)
	{
		throw new NotSupportedException();
	}

	protected override void BeginExport(CadRasterImage2 source, Stream stream, ImageBase options, ImageExporter4.PageInfo page, Rectangle bounds, bool last)
	{
		image = options as PixelRecord;
		if (image == null)
		{
			throw new ArgumentException("Cad image required", "eldeTix");
		}
	}

	protected override void EndExport(bool success, ImageExporter4.PageInfo page)
	{
		if (writer != null)
		{
			if (totalBounds.Width > initialBounds.Width || totalBounds.Height > initialBounds.Height)
			{
				writer.SetSettings(CreateHeader(totalBounds, page));
				writer.WriteFile();
			}
			writer.FinalizeLength();
		}
	}

	protected override void ExportImage(ImageExporter4.PageInfo page, RasterCanvas canvas, Stream stream, ImageBase options, Rectangle bounds)
	{
		// A single-depth multipage canvas from a non-multipage source is saved whole at the stream
		// start; clearing writer makes EndExport do nothing.
		if (page.GetDepth() == 1 && canvas is MultiPageImage && !(GetSource() is MultiPageImage))
		{
			stream.Seek(0L, SeekOrigin.Begin);
			canvas.Save(stream);
			writer = null;
			return;
		}
		if (page.GetSlot() == 0)
		{
			writer = new RecordWriter24(stream, CreateHeader(bounds, page), GetSource().GetMemoryStrategy());
			writer.WriteFile();
			initialBounds = bounds;
			totalBounds = bounds;
		}
		ITextStyleProvider styleProvider = canvas as ITextStyleProvider;
		using (BitmapDataReader reader = new BitmapDataReader(writer.GetOptions()))
		{
			reader.Load(canvas, page.GetDepth() == 1);
			// True color is used unless the canvas provides a style other than Rgb.
			reader.SetTrueColor(styleProvider == null || styleProvider.GetStyle() == ColorMode2.Rgb);
			RasterCheck.RenderPattern(canvas, reader.GetBuffer(), bounds);
			writer.WriteImageData(reader);
		}
		int width = bounds.Width;
		int height = bounds.Height;
		if (styleProvider != null)
		{
			width += styleProvider.GetWidth();
			height += styleProvider.GetY();
		}
		// Bounds of 100×50 with provider width 20 and Y 10 give 120×60, larger than the initial
		// 100×50, so EndExport writes the header again.
		totalBounds = new Rectangle(totalBounds.X, totalBounds.Y, Math.Max(totalBounds.Width, width), Math.Max(totalBounds.Height, height));
	}

	private FileHeader8 CreateHeader(Rectangle bounds, ImageExporter4.PageInfo page)
	{
		FileHeader8 header = new FileHeader8();
		header.SetCompressed(image.GetEnabled());
		header.SetHidden(page.GetDepth() > 1);
		// The header keeps the width and height in the fields set by SetMajorVersion and
		// SetMinorVersion.
		header.SetMajorVersion(bounds.Width);
		header.SetMinorVersion(bounds.Height);
		header.SetPlaneCount((int)image.GetStamp());
		header.SetBitsPerPixel((short)image.GetCode());
		header.SetCompression(ImageChunkKind.Extended);
		header.SetGamma(image.GetScale());
		header.SetPaletteSize(image.GetCount());
		header.SetHeaderBytes(image.GetPayload());
		// A preview is flagged only when the options report a positive count.
		header.SetPreviewPresent(image.GetCount() > 0);
		return header;
	}
}
