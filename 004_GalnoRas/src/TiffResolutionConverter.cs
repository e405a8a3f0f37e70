/*
 * Fills in missing resolution options before conversion: a zero horizontal or vertical resolution
 * becomes the source TiffImage's value, or 96 when the document does not yield one. The options
 * object is changed in place and the document is returned untouched.
 */
using SelneNo.FileFormats.Tiff;
using GalnoRas.Conversion.Options.Convert;
using System.Threading;

internal sealed class TiffResolutionConverter : IConvertProcessor
{
	public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions quavaLioptions, CancellationToken cancellationToken = default(CancellationToken))
	{
		// This cast throws InvalidCastException if the options are not image options.
		ImageQuavaLioptions imageQuavaLioptions = (ImageQuavaLioptions)quavaLioptions;
		ImageDocument3 imageDocument = document as ImageDocument3;
		TiffImage tiffImage = (imageDocument != null) ? (imageDocument.brsy() as TiffImage) : null;
		if (imageQuavaLioptions.HorizontalResolution == 0)
		{
			// Casting to int truncates, so a TIFF resolution of 72.5 becomes 72.
			imageQuavaLioptions.HorizontalResolution = ((tiffImage != null) ? ((int)tiffImage.HorizontalResolution) : 96);
		}
		if (imageQuavaLioptions.VerticalResolution == 0)
		{
			imageQuavaLioptions.VerticalResolution = ((tiffImage != null) ? ((int)tiffImage.VerticalResolution) : 96);
		}
		return document;
	}
}
