/*
 * Exports an OpenDocument image, over the whole image bounds or a given rectangle. An
 * OdRasterizationHandler turns the image's content XML into PaperSettings in grayscale raster
 * mode, and VectorRasterizer then writes those settings to the output stream with the save
 * options. Any image that is not an OdImage is rejected with an ArgumentException.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.Helpers;

internal sealed class OdImageExporter : IImageExporter
{
	public void Export(Image imageToExport, Stream streamToExportTo, ImageOptionsBase imageSaveOptions)
	{
		Export(imageToExport, streamToExportTo, imageSaveOptions, imageToExport.Bounds);
	}

	public void Export(Image imageToExport, Stream streamToExportTo, ImageOptionsBase imageSaveOptions, Rectangle rectangleToExport)
	{
		OdImage exportedImage = imageToExport as OdImage;
		if (exportedImage != null)
		{
			PaperSettings tracer = new OdRasterizationHandler(exportedImage, RasterMode.Grayscale).RasterizeImage(imageSaveOptions, rectangleToExport, exportedImage.ContentXml);
			VectorRasterizer.RasterizeToStream(imageToExport.RawData, imageToExport.Usage, tracer, streamToExportTo, imageSaveOptions, imageSaveOptions.VectorRasterizationOptions.BackgroundColor.IsEmpty, imageToExport.HasAlpha);
			return;
		}
		throw new ArgumentException(OpenDocumentExceptionTexts.ExportException);
	}
}
