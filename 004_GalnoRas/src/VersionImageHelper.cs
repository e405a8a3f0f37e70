/*
 * Renders a document's versions to an image and chooses image save options from a stream's
 * detected format. LoadVersionImage rewinds the document stream, rasterizes it with the version
 * list through ImageVersionExporter, rewinds the output and loads it with ImageLoader9.bvea. The
 * other members detect a stream's format through DocumentTypeDetector to pick save options or to
 * classify the stream as TIFF or CAD, and map a file format to a System.Drawing ImageFormat.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GalnoRas.Annotation.Models;

internal sealed class VersionImageHelper
{
	internal static SelneNo.Image LoadVersionImage(GalnoRas.Annotation.Document document, VersionsList versions)
	{
		Stream stream = RenderVersion(document.Stream, versions);
		// Loading starts from position 0 of the rendered stream, wherever the exporter left it.
		stream.Position = 0L;
		return ImageLoader9.bvea(stream);
	}

	private static Stream RenderVersion(Stream source, VersionsList versions)
	{
		source.Position = 0L;
		return ImageVersionExporter.RasterizeImageStream(source, versions, false, null);
	}

	internal static SelneNo.ImageOptionsBase GetImageOptions(Stream stream)
	{
		// Truecolor-with-alpha PNG is the fallback for formats not in the table. Bmp, Jpg and Jpeg
		// also map to PNG but with default options, Tiff and Tif map to LZW RGB TIFF, and Gif maps
		// to GIF.
		SelneNo.ImageOptionsBase imageOptionsBase = new SelneNo.ImageOptions.PngOptions
		{
			ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha
		};
		Dictionary<DocumentFormat2, SelneNo.ImageOptionsBase> formats = new Dictionary<DocumentFormat2, SelneNo.ImageOptionsBase>
		{
			{
				DocumentFormat2.Bmp,
				new SelneNo.ImageOptions.PngOptions()
			},
			{
				DocumentFormat2.Jpg,
				new SelneNo.ImageOptions.PngOptions()
			},
			{
				DocumentFormat2.Jpeg,
				new SelneNo.ImageOptions.PngOptions()
			},
			{
				DocumentFormat2.Tiff,
				new SelneNo.ImageOptions.TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffLzwRgb)
			},
			{
				DocumentFormat2.Tif,
				new SelneNo.ImageOptions.TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffLzwRgb)
			},
			{
				DocumentFormat2.Gif,
				new SelneNo.ImageOptions.GifOptions()
			}
		};
		DocumentFormat2 key = DocumentTypeDetector.DetectFormat(stream, string.Empty);
		if (formats.ContainsKey(key))
		{
			imageOptionsBase = formats[key];
		}
		return imageOptionsBase;
	}

	/// <summary>
	/// Looks up the static ImageFormat property whose name equals the enum member's name, so a
	/// member named Gif gives ImageFormat.Gif. Any failure, such as no property of that name, falls
	/// back to Png.
	/// </summary>
	internal static System.Drawing.Imaging.ImageFormat ToImageFormat(SelneNo.FileFormat fileFormat)
	{
		System.Drawing.Imaging.ImageFormat result = default(System.Drawing.Imaging.ImageFormat);
		try
		{
			System.Drawing.Imaging.ImageFormat format = (System.Drawing.Imaging.ImageFormat)((PropertyInfo)typeof(System.Drawing.Imaging.ImageFormat).GetMember(fileFormat.ToString())[0]).GetValue(typeof(System.Drawing.Imaging.ImageFormat), null);
			result = format;
		}
		catch
		{
			System.Drawing.Imaging.ImageFormat png = System.Drawing.Imaging.ImageFormat.Png;
			result = png;
		}
		return result;
	}

	internal static bool IsTiffFamily(Stream stream)
	{
		// Each comparison runs format detection on the stream again.
		if (DocumentTypeDetector.DetectFormat(stream, string.Empty) == DocumentFormat2.Tiff)
		{
			return true;
		}
		return DocumentTypeDetector.DetectFormat(stream, string.Empty) == DocumentFormat2.Tif;
	}

	internal static bool IsCadFormat(Stream stream)
	{
		// Dwg, Dwf, Dxf and Dwt count as CAD, and detection runs once per comparison.
		if (DocumentTypeDetector.DetectFormat(stream, string.Empty) == DocumentFormat2.Dwg)
		{
			return true;
		}
		if (DocumentTypeDetector.DetectFormat(stream, string.Empty) == DocumentFormat2.Dwf)
		{
			return true;
		}
		if (DocumentTypeDetector.DetectFormat(stream, string.Empty) == DocumentFormat2.Dxf)
		{
			return true;
		}
		return DocumentTypeDetector.DetectFormat(stream, string.Empty) == DocumentFormat2.Dwt;
	}
}
