/*
 * Builds Aspose.PSD save options for writing a loaded image in a requested file type. ConvertItem
 * looks up an options factory by the target format and falls back to truecolor-with-alpha PNG for
 * any format not in the table. ApplyQuavaLioptions then copies the source raster's resolution and,
 * for image conversion options only, applies TIFF or JPEG settings. Both Configure overloads
 * translate this library's enum values into Aspose values and fall back to a default for any value
 * they do not map.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.FileFormats.Png;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal class PsdImageConverter : LoadConverterBase<global::Aspose.PSD.Image, global::Aspose.PSD.ImageOptionsBase>
{
	/// <summary>
	/// The table stores factories rather than instances, so each conversion gets its own options
	/// object. Several file types share one options class: Jpeg, Jpg and Jfif give JpegOptions, Jp2
	/// and J2k give Jpeg2000Options, and Tif and Tiff give TiffOptions.
	/// </summary>
	private static readonly IDictionary<FileType, global::System.Func<global::Aspose.PSD.ImageOptionsBase>> ImageOptionsFactories = new Dictionary<FileType, global::System.Func<global::Aspose.PSD.ImageOptionsBase>>
	{
		{
			ImageFileType.Bmp,
			() => new global::Aspose.PSD.ImageOptions.BmpOptions()
		},
		{
			ImageFileType.Jpeg,
			() => new global::Aspose.PSD.ImageOptions.JpegOptions()
		},
		{
			ImageFileType.Jpg,
			() => new global::Aspose.PSD.ImageOptions.JpegOptions()
		},
		{
			ImageFileType.Jfif,
			() => new global::Aspose.PSD.ImageOptions.JpegOptions()
		},
		{
			ImageFileType.Jp2,
			() => new global::Aspose.PSD.ImageOptions.Jpeg2000Options()
		},
		{
			ImageFileType.J2k,
			() => new global::Aspose.PSD.ImageOptions.Jpeg2000Options()
		},
		{
			ImageFileType.Tif,
			() => new global::Aspose.PSD.ImageOptions.TiffOptions(TiffExpectedFormat.Default)
		},
		{
			ImageFileType.Tiff,
			() => new global::Aspose.PSD.ImageOptions.TiffOptions(TiffExpectedFormat.Default)
		},
		{
			ImageFileType.Gif,
			() => new global::Aspose.PSD.ImageOptions.GifOptions()
		},
		{
			ImageFileType.Psd,
			() => new global::Aspose.PSD.ImageOptions.PsdOptions()
		},
		{
			ImageFileType.Psb,
			() => new PsbOptions()
		},
		{
			PdfFileType.Pdf,
			() => new global::Aspose.PSD.ImageOptions.PdfOptions()
		}
	};

	public override global::Aspose.PSD.ImageOptionsBase ConvertItem(global::Aspose.PSD.Image type, global::GalnoRas.Conversion.Options.Convert.QuavaLioptions options)
	{
		global::Aspose.PSD.ImageOptionsBase imageOptionsBase = CreateImageOptions(options.Format);
		ApplyQuavaLioptions(imageOptionsBase, type, options);
		return imageOptionsBase;
	}

	protected static global::Aspose.PSD.ImageOptionsBase CreateImageOptions(FileType options)
	{
		if (!ImageOptionsFactories.ContainsKey(options))
		{
			return new global::Aspose.PSD.ImageOptions.PngOptions
			{
				ColorType = PngColorType.TruecolorWithAlpha
			};
		}
		return ImageOptionsFactories[options]();
	}

	/// <summary>
	/// Options other than ImageQuavaLioptions leave the target options at their defaults.
	/// </summary>
	protected static void ApplyQuavaLioptions(global::Aspose.PSD.ImageOptionsBase options, global::Aspose.PSD.Image imageOptionsValue, global::GalnoRas.Conversion.Options.Convert.QuavaLioptions imageOptions)
	{
		if (!(imageOptions is ImageQuavaLioptions imageQuavaLioptions))
		{
			return;
		}
		// Resolution stays at zero for images that are not raster images. The positive check below
		// then leaves ResolutionSettings at whatever the new options object holds.
		double num = 0.0;
		double num2 = 0.0;
		if (imageOptionsValue is global::Aspose.PSD.RasterImage rasterImage)
		{
			num = rasterImage.HorizontalResolution;
			num2 = rasterImage.VerticalResolution;
		}
		if (options is global::Aspose.PSD.ImageOptions.TiffOptions)
		{
			// The static type here is ImageOptionsBase, so this call binds to the TIFF overload,
			// not the JpegOptions one.
			Configure(options, imageQuavaLioptions);
		}
		if (num > 0.0 && num2 > 0.0)
		{
			options.ResolutionSettings = new global::Aspose.PSD.ResolutionSetting(num, num2);
		}
		// JPEG is configured after ResolutionSettings is assigned because Configure reads it to
		// fill the JFIF densities. Moving this above the resolution step would write densities
		// from the default settings.
		if (options is global::Aspose.PSD.ImageOptions.JpegOptions jpegOptions)
		{
			Configure(jpegOptions, imageQuavaLioptions);
		}
	}

	private static void Configure(global::Aspose.PSD.ImageOptions.JpegOptions imageOptions, ImageQuavaLioptions baseOptions)
	{
		// The mapping tables are rebuilt on every call. Enum values not listed here take the
		// fallbacks below.
		Dictionary<JpgColorModes, JpegCompressionColorMode> dictionary = new Dictionary<JpgColorModes, JpegCompressionColorMode>();
		dictionary.Add(JpgColorModes.Cmyk, JpegCompressionColorMode.Cmyk);
		dictionary.Add(JpgColorModes.Grayscale, JpegCompressionColorMode.Grayscale);
		dictionary.Add(JpgColorModes.Rgb, JpegCompressionColorMode.Rgb);
		dictionary.Add(JpgColorModes.Ycck, JpegCompressionColorMode.Ycck);
		dictionary.Add(JpgColorModes.YCbCr, JpegCompressionColorMode.YCbCr);
		Dictionary<JpgCompressionMethods, JpegCompressionMode> dictionary2 = new Dictionary<JpgCompressionMethods, JpegCompressionMode>();
		dictionary2.Add(JpgCompressionMethods.Baseline, JpegCompressionMode.Baseline);
		dictionary2.Add(JpgCompressionMethods.JpegLs, JpegCompressionMode.JpegLs);
		dictionary2.Add(JpgCompressionMethods.Progressive, JpegCompressionMode.Progressive);
		dictionary2.Add(JpgCompressionMethods.Lossless, JpegCompressionMode.Lossless);
		// JFIF data is written only when the requested format is Jfif. The densities are cast to
		// short, so a resolution of 299.7 dpi becomes 299.
		if (baseOptions.Format == ImageFileType.Jfif)
		{
			imageOptions.Jfif = new global::Aspose.PSD.FileFormats.Jpeg.JFIFData();
			imageOptions.Jfif.DensityUnits = JfifDensityUnits.PixelsPerInch;
			imageOptions.Jfif.XDensity = (short)imageOptions.ResolutionSettings.HorizontalResolution;
			imageOptions.Jfif.YDensity = (short)imageOptions.ResolutionSettings.VerticalResolution;
		}
		imageOptions.Quality = baseOptions.JpegOptions.Quality;
		// An unmapped color mode becomes YCbCr and an unmapped compression becomes Baseline.
		imageOptions.ColorType = (dictionary.ContainsKey(baseOptions.JpegOptions.ColorMode) ? dictionary[baseOptions.JpegOptions.ColorMode] : JpegCompressionColorMode.YCbCr);
		imageOptions.CompressionType = (dictionary2.ContainsKey(baseOptions.JpegOptions.Compression) ? dictionary2[baseOptions.JpegOptions.Compression] : JpegCompressionMode.Baseline);
	}

	private static void Configure(global::Aspose.PSD.ImageOptionsBase options, ImageQuavaLioptions baseOptions)
	{
		IDictionary<TiffCompressionMethods, TiffCompressions> dictionary = new Dictionary<TiffCompressionMethods, TiffCompressions>
		{
			{
				TiffCompressionMethods.Ccitt3,
				TiffCompressions.CcittFax3
			},
			{
				TiffCompressionMethods.Ccitt4,
				TiffCompressions.CcittFax4
			},
			{
				TiffCompressionMethods.Lzw,
				TiffCompressions.Lzw
			},
			{
				TiffCompressionMethods.Rle,
				TiffCompressions.Packbits
			},
			{
				TiffCompressionMethods.None,
				TiffCompressions.None
			}
		};
		// An unmapped compression falls back to Lzw. This lookup runs before the type check, so it
		// reads the TIFF settings even when the options are not TiffOptions.
		TiffCompressions compression = (dictionary.ContainsKey(baseOptions.TiffOptions.Compression) ? dictionary[baseOptions.TiffOptions.Compression] : TiffCompressions.Lzw);
		if (!(options is global::Aspose.PSD.ImageOptions.TiffOptions tiffOptions))
		{
			return;
		}
		tiffOptions.Compression = compression;
		tiffOptions.Photometric = TiffPhotometrics.Rgb;
		// The CCITT fax compressions get 1 bit per sample with MinIsBlack photometric. Every other
		// compression keeps Rgb with four 8-bit samples; for example, Rle maps to Packbits with
		// samples {8, 8, 8, 8}.
		if (tiffOptions.Compression == TiffCompressions.CcittFax3 || tiffOptions.Compression == TiffCompressions.CcittFax4)
		{
			tiffOptions.BitsPerSample = new ushort[1] { 1 };
			tiffOptions.Photometric = TiffPhotometrics.MinIsBlack;
		}
		else
		{
			tiffOptions.BitsPerSample = new ushort[4] { 8, 8, 8, 8 };
		}
	}
}
