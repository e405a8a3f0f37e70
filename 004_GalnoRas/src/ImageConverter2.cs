/*
 * Decides whether an image document needs a conversion pass. Common raster formats, and documents
 * with neither OCR nor vectorization requested, are returned as they are. Any other document goes
 * through a new ConversionSettingsHolder built from the stored settings, together with the options
 * and cancellation token.
 */
using System.Threading;

using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class ImageConverter2 : IConvertProcessor
{
	#region Properties

	private readonly ConverterSettings
		settings;

	#endregion

	#region Constructors

	public ImageConverter2(
		ConverterSettings a)
	{
		settings = a;
	}

	#endregion

	#region Methods

	public IConvertibleDocument
		Process(
			IConvertibleDocument a,
			QuavaLioptions b,
			CancellationToken c = default)
	{
		var document = a;
		// No visible modification for original JPG, JPEG, PNG, BMP, TIFF, and GIF images.
		if (document.FileType() == ImageFileType.Jpeg ||
			document.FileType() == ImageFileType.Jpg ||
			document.FileType() == ImageFileType.Png ||
			document.FileType() == ImageFileType.Bmp ||
			document.FileType() == ImageFileType.Tiff ||
			document.FileType() == ImageFileType.Tif ||
			document.FileType() == ImageFileType.Gif)
			return a;

		// Other image types also stay unchanged unless their load options ask for OCR or
		// vectorization.
		if (!IsConversionRequired(a))
			return a;

		ConversionSettingsHolder converter = new ConversionSettingsHolder(settings);
		return converter.Process(
			a,
			b,
			c
		);
	}

	private bool
		IsConversionRequired(
			IConvertibleDocument a)
	{
		// Both casts are tried because OCR can be switched on through either options type. A cast
		// that does not match yields null, and its check is then skipped.
		var imageLoadOptions = a.LoadOptions() as ImageLoadOptions;
		var rasterImageLoadOptions = a.LoadOptions() as RasterImageLoadOptions;
		if (imageLoadOptions != null &&
			imageLoadOptions.GetOcrEnabled())
		{
			return true;
		}
		if (rasterImageLoadOptions != null &&
			rasterImageLoadOptions.GetOcrEnabled())
		{
			return true;
		}
		// Vectorization is checked only on RasterImageLoadOptions.
		if (rasterImageLoadOptions != null)
		{
			var vectorizationOptions = rasterImageLoadOptions.VectorizationOptions;
			if (vectorizationOptions.EnableVectorization)
			{
				return true;
			}
		}

		return false;
	}

	#endregion
}
