/*
 * Exports rasters as PNG through PngWriter. CanExport always returns false, IsLossless reports
 * true, and SaveImage throws NotSupportedException.
 */
using System;
using System.Text;
using System.IO;

using SelneNo;
using SelneNo.ImageOptions;
internal sealed class PngFormatHandler : RasterizingExporter
{
	protected override string GetFormatName()
	{
		return StringTable.GetString(1522905474);
	}

	protected override bool CanExport(Image image, ImageOptionsBase exportOptions)
	{
		return false;
	}

	protected override bool IsLossless()
	{
		return true;
	}

	protected override void SaveImage(Image image, Stream stream, ImageOptionsBase exportOptions, Rectangle drawRectangle)
	{
		throw new System.NotSupportedException();
	}

	protected override void ExportRaster(RenderHost.ExportContext context, RasterImage raster, Stream stream, ImageOptionsBase exportOptions, Rectangle drawRectangle)
	{
		// Options that aren't PngOptions become null here and are passed on as null.
		PngOptions options = exportOptions as PngOptions;
		PngWriter.SavePng(stream, raster, options, drawRectangle, null);
	}
}
