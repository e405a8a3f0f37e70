/*
 * Supplies the JPEG export options for a DICOM export, built from the DICOM options' JPEG
 * compression settings with the colour type mapped to its JPEG form.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class DicomJpegConverter : DicomExportBase
{
	public DicomJpegConverter(Stream stream, RasterImage image, DicomOptions options) : base(stream, image, options)
	{
	}

	protected override ImageOptionsBase GetExportOptions()
	{
		return new JpegOptions(this.GetDicomOptions().Compression.Jpeg)
		{
			ColorType = DicomColorTypeConverter.ToJpegColorType(this.GetDicomOptions().ColorType)
		};
	}
}
