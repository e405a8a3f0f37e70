/*
 * Exports images as TIFF. BeginExport opens a TIFF stream writer, each raster page is rendered
 * through that writer, and EndExport disposes the wrapping stream container. The writer and
 * container are kept in fields between these calls, so BeginExport must run before RenderRaster.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageOptions;
using ExportPageContext = ExporterBase.PageContext;

internal class TiffExporter : ImageExporterBase
{
	protected override string GetFormatName()
	{
		return StringDecoder.DecodeString(312536923);
	}

	protected override bool CanExport(Image image, SelneNo.ImageOptionsBase options)
	{
		return false;
	}

	protected override bool ShouldStopExport()
	{
		return false;
	}

	private StreamContainer streamContainer;
	private TiffStreamWriter tiffWriter;

	protected override void RenderRaster(ExportPageContext context, RasterImage image, Stream stream, SelneNo.ImageOptionsBase options, Rectangle bounds)
	{
		// The flag is true only when the frame index equals the exported count minus one; e.g.
		// with 3 pages, only frame 2.
		TiffFrame.cvqm(image, tiffWriter, context.GetFrameIndex() == context.GetExportedCount() - 1,
			(TiffOptions) options, bounds);
	}

	protected override void BeginExport(Image image, Stream stream, SelneNo.ImageOptionsBase options, ExportPageContext context, Rectangle bounds, bool flag)
	{
		// Options of any other type are rejected before the output stream is wrapped.
		if (!(options is TiffOptions tiffOptions))
		{
			throw new ArgumentException(StringDecoder.DecodeString(312536942), StringDecoder.DecodeString(312536946));
		}

		tiffOptions.cwop(image.BackgroundColor);

		streamContainer = new StreamContainer(stream);
		// Any subclass of TiffOptions, rather than TiffOptions itself, requests the BigTIFF
		// writer.
		bool isBigTiff = tiffOptions.GetType() != typeof (TiffOptions) ;
		tiffWriter = TiffStreamFactory.GetTiffWriter(streamContainer, tiffOptions.ByteOrder, isBigTiff);
		// The header is written once here, before any page is rendered.
		tiffWriter.WriteHeader();
	}

	protected override void EndExport(bool flag, ExportPageContext context)
	{
		streamContainer.Dispose();
	}
}
