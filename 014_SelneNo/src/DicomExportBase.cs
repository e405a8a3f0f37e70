/*
 * Writes a raster region as DICOM pixel data. The region is first encoded to memory by the first
 * exporter registered for the subclass's options. A header sized from that encoding is then
 * written, followed by the encoded bytes.
 */
using SelneNo;
using SelneNo.ImageOptions;
using System.IO;

internal abstract class DicomExportBase : DicomWriterBase
{
	protected abstract ImageOptionsBase GetExportOptions();

	protected DicomExportBase(Stream A_1, RasterImage A_2, DicomOptions A_3) : base(A_1, A_2, A_3)
	{
	}

	public override void WritePixels(Rectangle A_1)
	{
		MemoryStream memoryStream = ExportRegion(A_1);
		// The header needs the encoded length, so the region must be fully exported before
		// anything reaches the stream.
		WriteHeader((int)memoryStream.Length);
		// GetBuffer can hold unused capacity past the data, so only Length bytes are written.
		GetStream().Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
	}

	private MemoryStream ExportRegion(Rectangle A_1)
	{
		ImageOptionsBase imageOptionsBase = GetExportOptions();
		IImageExporter exporter = CreateExporter(imageOptionsBase);
		return RasterExportHelper.ExportToStream(GetRasterImage(), exporter, imageOptionsBase, A_1);
	}

	private IImageExporter CreateExporter(ImageOptionsBase A_1)
	{
		return ImageExportersRegistry.GetFirstSupportedDescriptor(GetRasterImage(), A_1).CreateInstance();
	}
}
