/*
 * Chooses how a signed image is written out. An ImageSaveOptions instance carries the requested
 * output format, and static helpers combine it with the format the document was loaded from to
 * pick export options and a file extension. The load format from LoadOptions.GetResourceContext
 * gives the starting export options and extension. A FileFormat of Default keeps them, and any
 * other format replaces them through BuildImageOptions or GetFormatName. A System.Drawing
 * ImageFormat is picked separately, from the save options alone, and falls back to Jpeg.
 */
namespace GalnoRas.Signature.Options
{
	using System.Drawing.Imaging;
	using GalnoRas.Signature.Domain;
	using SelneNo;
	using SelneNo.ImageOptions;
	using SelneNo.FileFormats.Tiff.Enums;
	using SelneNo.FileFormats.Svg;
	using Image = SelneNo.Image;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Image signature save options
	/// </summary>
	[ComVisible(false)]
	public class ImageSaveOptions : SaveOptions
	{
		/// <summary>
		/// Both option builders pass this fixed value when they create TiffOptions, so TIFF output
		/// is set up the same way whichever path creates it.
		/// </summary>
		private const TiffExpectedFormat TiffExportFormat = (TiffExpectedFormat)18;

		#region Properties

		/// <summary>
		/// Gets or sets image format
		/// </summary>
		public ImageSaveFileFormat FileFormat { get; set; }

		#endregion

		public ImageSaveOptions() : base()
		{
			ResetDefaults();
		}
		public ImageSaveOptions(bool overwriteExistingFile) : base(overwriteExistingFile)
		{
			ResetDefaults();
		}

		/// <summary>
		/// ResetDefaults runs before the format is assigned, so the reset cannot put FileFormat
		/// back to Default.
		/// </summary>
		public ImageSaveOptions(ImageSaveFileFormat fileFormat, bool overwriteExistingFile) : base(overwriteExistingFile)
		{
			ResetDefaults();
			FileFormat = fileFormat;
		}

		internal void ResetDefaults()
		{
			// Clears the inherited Password along with the format, so every constructor starts
			// from the same state.
			Password = string.Empty;
			FileFormat = ImageSaveFileFormat.Default;
		}

		/// <summary>
		/// Turns FileFormat into library export options. Default, and any format not listed,
		/// returns defaultExportOptions unchanged, which is how the format taken from the load
		/// format survives.
		/// </summary>
		internal virtual ImageOptionsBase BuildImageOptions(ImageOptionsBase defaultExportOptions, Image image)
		{
			ImageOptionsBase options;

			switch (FileFormat)
			{
				case ImageSaveFileFormat.Bmp:
					options = new BmpOptions();
					break;
				case ImageSaveFileFormat.Gif:
					options = new GifOptions();
					break;
				case ImageSaveFileFormat.Jpg:
					options = new JpegOptions();
					break;
				case ImageSaveFileFormat.Png:
					options = new PngOptions();
					break;
				case ImageSaveFileFormat.Psd:
					options = new PsdOptions();
					break;
				case ImageSaveFileFormat.Svg:
					options = new SvgOptions();
					// For SVG the page size comes from the image's size when an image is given;
					// without one the SVG options have no rasterization settings.
					if (image != null)
					{
						options.VectorRasterizationOptions = new SvgRasterizationOptions { PageSize = image.Size };
					}
					break;
				case ImageSaveFileFormat.Tiff:
					options = new TiffOptions(TiffExportFormat);
					break;
				case ImageSaveFileFormat.Webp:
					options = new WebPOptions();
					break;
				case ImageSaveFileFormat.Pdf:
					options = new PdfOptions();
					break;
				default:
					options = defaultExportOptions;
					break;
			}

			return options;
		}

		/// <summary>
		/// Returns Jpeg for Default and for formats that are not matched, because Jpeg is the
		/// starting value. Psd, Svg, Webp and Pdf are sent to Jpeg on purpose.
		/// </summary>
		internal virtual ImageFormat GetImageFormatSaveOptions()
		{
			var imageFormat = ImageFormat.Jpeg;
			switch (FileFormat)
			{
				case ImageSaveFileFormat.Bmp:
					imageFormat = ImageFormat.Bmp;
					break;
				case ImageSaveFileFormat.Gif:
					imageFormat = ImageFormat.Gif;
					break;
				case ImageSaveFileFormat.Jpg:
					imageFormat = ImageFormat.Jpeg;
					break;
				case ImageSaveFileFormat.Png:
					imageFormat = ImageFormat.Png;
					break;
				case ImageSaveFileFormat.Psd:
				case ImageSaveFileFormat.Svg:
				case ImageSaveFileFormat.Webp:
				case ImageSaveFileFormat.Pdf:
					imageFormat = ImageFormat.Jpeg;
					break;
				case ImageSaveFileFormat.Tiff:
					imageFormat = ImageFormat.Tiff;
					break;
			}

			return imageFormat;
		}

		/// <summary>
		/// Example: a save format of Default with loadFormat "png" returns "png", while Tiff
		/// returns "tiff" whatever was loaded.
		/// </summary>
		internal static string GetFormatName(ImageSaveFileFormat saveFormat, string loadFormat)
		{
			var format = loadFormat;
			if (saveFormat != ImageSaveFileFormat.Default)
			{
				format = saveFormat.ToString().ToLower();
			}

			return format;
		}

		/// <summary>
		/// Wmf maps to "png", and Cdr and Cmx map to "tiff". Any other value uses its lower-cased
		/// enum name, so Jpg gives "jpg".
		/// </summary>
		internal static string GetLoadExtension(DocumentFormat2 loadFormat)
		{
			string format;

			switch (loadFormat)
			{
				case DocumentFormat2.Wmf:
					{
						format = "png";
						break;
					}
				case DocumentFormat2.Cdr:
					{
						format = "tiff";
						break;
					}
				case DocumentFormat2.Cmx:
					format = "tiff";
					break;
				default:
					format = loadFormat.ToString().ToLower();
					break;
			}
			return format;
		}

		/// <summary>
		/// The extension comes from the load format unless the save options are ImageSaveOptions
		/// with a format other than Default.
		/// </summary>
		internal static string ResolveOutputExtension(LoadOptions loadOptions, SaveOptions saveOptions)
		{
			var format = GetLoadExtension(loadOptions.GetResourceContext());
			if (saveOptions is ImageSaveOptions)
			{
				format = GetFormatName((saveOptions as ImageSaveOptions).FileFormat, format);
			}

			return format;
		}

		/// <summary>
		/// Tif, Tiff, Cdr and Cmx are all written as TIFF, and a load format that is not listed
		/// falls back to PNG. This keeps the export choice in line with GetLoadExtension, which
		/// gives "tiff" for Cdr and Cmx.
		/// </summary>
		internal static ImageOptionsBase CreateImageOptionsFor(LoadOptions loadOptions, Image image)
		{
			var defaultImageOptions = BuildOptionsForFormat(image, ImageSaveFileFormat.Png);
			var format = loadOptions.GetResourceContext();
			switch (format)
			{
				case DocumentFormat2.Tif:
				case DocumentFormat2.Tiff:
				case DocumentFormat2.Cdr:
				case DocumentFormat2.Cmx:
					defaultImageOptions = BuildOptionsForFormat(image, ImageSaveFileFormat.Tiff, defaultImageOptions);
					break;
				case DocumentFormat2.Jpg:
					defaultImageOptions = BuildOptionsForFormat(image, ImageSaveFileFormat.Jpg, defaultImageOptions);
					break;
				case DocumentFormat2.Png:
					defaultImageOptions = BuildOptionsForFormat(image, ImageSaveFileFormat.Png, defaultImageOptions);
					break;
				case DocumentFormat2.Gif:
					defaultImageOptions = BuildOptionsForFormat(image, ImageSaveFileFormat.Gif, defaultImageOptions);
					break;
				case DocumentFormat2.Bmp:
					defaultImageOptions = BuildOptionsForFormat(image, ImageSaveFileFormat.Bmp, defaultImageOptions);
					break;
				case DocumentFormat2.Psd:
					defaultImageOptions = BuildOptionsForFormat(image, ImageSaveFileFormat.Psd, defaultImageOptions);
					break;
				case DocumentFormat2.Svg:
					defaultImageOptions = BuildOptionsForFormat(image, ImageSaveFileFormat.Svg, defaultImageOptions);
					break;
				case DocumentFormat2.Webp:
					defaultImageOptions = BuildOptionsForFormat(image, ImageSaveFileFormat.Webp, defaultImageOptions);
					break;
				default:
					defaultImageOptions = BuildOptionsForFormat(image, ImageSaveFileFormat.Png);
					break;
			}

			return defaultImageOptions;
		}

		/// <summary>
		/// The options derived from the load format are the fallback. An ImageSaveOptions with a
		/// specific FileFormat then overrides them through the virtual BuildImageOptions.
		/// </summary>
		internal static ImageOptionsBase ResolveImageOptions(LoadOptions loadOptions, SaveOptions saveOptions, Image image)
		{
			var exportOptions = CreateImageOptionsFor(loadOptions, image);

			if (saveOptions is ImageSaveOptions imageOptions)
			{
				exportOptions = imageOptions.BuildImageOptions(exportOptions, image);
			}

			return exportOptions;
		}

		/// <summary>
		/// The result depends only on saveOptions. Save options that are not ImageSaveOptions
		/// always give Jpeg.
		/// </summary>
		internal static ImageFormat ResolveDrawingFormat(LoadOptions loadOptions, SaveOptions saveOptions)
		{
			var imageFormat = ImageFormat.Jpeg;
			if (saveOptions is ImageSaveOptions imageOptions)
			{
				imageFormat = imageOptions.GetImageFormatSaveOptions();
			}

			return imageFormat;
		}

		/// <summary>
		/// This mirrors BuildImageOptions, but here the SVG page size is read from image.Size. Pdf
		/// and Default both return defaultExportOptions, which is null when no fallback is passed.
		/// </summary>
		internal static ImageOptionsBase BuildOptionsForFormat(Image image, ImageSaveFileFormat saveFormat, ImageOptionsBase defaultExportOptions = null)
		{
			ImageOptionsBase options = defaultExportOptions;
			switch (saveFormat)
			{
				case ImageSaveFileFormat.Bmp:
					options = new BmpOptions();
					break;
				case ImageSaveFileFormat.Gif:
					options = new GifOptions();
					break;
				case ImageSaveFileFormat.Jpg:
					options = new JpegOptions();
					break;
				case ImageSaveFileFormat.Png:
					options = new PngOptions();
					break;
				case ImageSaveFileFormat.Psd:
					options = new PsdOptions();
					break;
				case ImageSaveFileFormat.Svg:
					var svgOptions = new SvgOptions();
					svgOptions.VectorRasterizationOptions = new SvgRasterizationOptions()
					{
						PageSize = image.Size
					};
					options = svgOptions;
					break;
				case ImageSaveFileFormat.Tiff:
					options = new TiffOptions(TiffExportFormat);
					break;
				case ImageSaveFileFormat.Webp:
					options = new WebPOptions();
					break;
				default:
					options = defaultExportOptions;
					break;
			}

			return options;
		}
	}
}
