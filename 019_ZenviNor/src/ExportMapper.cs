/*
 * Turns a public image-options object into the matching internal export settings object.
 * ConverterFor looks up a converter by the argument's exact runtime type in a static table and
 * invokes it. Most entries are methods of a singleton ConverterRegistry that downcast and forward
 * to a Convert method, while the JPEG 2000 and WMF entries are inline lambdas doing the same. Each
 * Convert method builds a fresh target, copies the settings shared by all formats through
 * CopyCommonOptions, then copies format-specific ones; ConvertTiff copies its shared settings
 * itself.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using ZenviNor.CadExceptions;

internal static class ExportMapper
{
	/// <summary>
	/// Keyed by exact type, so a subclass of a listed options type is not found; twelve options
	/// types are listed.
	/// </summary>
	private static readonly Dictionary<Type, ExportConverter> converters = 
		new Dictionary<Type, ExportConverter>()
		{
			{typeof(ZenviNor.ImageOptions.BmpOptions), ConverterRegistry.Instance.BmpConverter},
			{typeof(ZenviNor.ImageOptions.Jpeg2000Options),
				source => { var options = (ZenviNor.ImageOptions.Jpeg2000Options)source; return ConvertJpeg2000(options); }},
			{typeof(ZenviNor.ImageOptions.JpegOptions), ConverterRegistry.Instance.JpegConverter},
			{typeof(ZenviNor.ImageOptions.PngOptions), ConverterRegistry.Instance.PngConverter},
			{typeof(ZenviNor.ImageOptions.GifOptions), ConverterRegistry.Instance.GifConverter},
			{typeof(ZenviNor.ImageOptions.PsdOptions), ConverterRegistry.Instance.PsdConverter},
			{typeof(ZenviNor.ImageOptions.TiffOptions), ConverterRegistry.Instance.TiffConverter},
			{typeof(ZenviNor.ImageOptions.WmfOptions), 
				source => { var options = (ZenviNor.ImageOptions.WmfOptions)source; return ConvertWmf(options); }},
			{typeof(ZenviNor.ImageOptions.SvgOptions), ConverterRegistry.Instance.SvgConverter},
			{typeof(ZenviNor.ImageOptions.DicomOptions), ConverterRegistry.Instance.DicomConverter},
			{typeof(ZenviNor.ImageOptions.EmfOptions), ConverterRegistry.Instance.EmfConverter},
			{typeof(ZenviNor.ImageOptions.WebPOptions), ConverterRegistry.Instance.WebPConverter},
		};

	/// <summary>
	/// Common signature of every table entry: takes the base options type and returns the built
	/// settings as ImageBase.
	/// </summary>
	private delegate ImageBase ExportConverter(ZenviNor.ImageOptions.ImageOptionsBase options);

	public static ImageBase ConverterFor(ZenviNor.ImageOptions.ImageOptionsBase source)
	{
		if (source == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923321667));

		// The Dictionary indexer throws KeyNotFoundException for any unlisted type, since there is
		// no fallback converter.
		ExportConverter converter = converters[source.GetType()];
		return converter(source);
	}

	public static BitmapSaveOptions ConvertBmp(ZenviNor.ImageOptions.BmpOptions source)
	{
		if (source == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923321708));

		var result = new BitmapSaveOptions();
		CopyCommonOptions(source, result);

		result.SetBitsPerPixel(source.BitsPerPixel);
		result.SetCompression(source.Compression);
		// Both resolutions are written into the header object returned by GetHeader rather than
		// through setters on the result.
		result.GetHeader().HorizontalResolution = source.HorizontalResolution;
		result.GetHeader().VerticalResolution = source.VerticalResolution;

		return result;
	}

	public static DicomExport ConvertDicom(ZenviNor.ImageOptions.DicomOptions source)
	{
		if (source == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923321749));

		var result = new DicomExport();
		CopyCommonOptions(source, result);

		result.SetColorType(source.ColorType);
		result.SetCompression(source.Compression);

		return result;
	}

	public static PixelRecord ConvertWebP(ZenviNor.ImageOptions.WebPOptions source)
	{
		if (source == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923321792));

		var result = new PixelRecord();
		CopyCommonOptions(source, result);

		// WebP values map onto generically named setters, for example AnimBackgroundColor to
		// SetStamp and Quality to SetScale; keep these pairings when adding fields.
		result.SetStamp(source.AnimBackgroundColor);
		result.SetCode(source.AnimLoopCount);
		result.SetPayload(source.GetPresetData());
		result.SetCount(source.GetMethod());
		result.SetEnabled(source.Lossless);
		result.SetScale(source.Quality);

		return result;
	}

	public static Jpeg2000Options ConvertJpeg2000(ZenviNor.ImageOptions.Jpeg2000Options source)
	{
		if (source == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923321818));

		var result = new Jpeg2000Options();
		CopyCommonOptions(source, result);

		result.SetCodec(source.Codec);
		result.SetLabels(source.Comments);

		return result;
	}

	public static JpegSettings ConvertJpeg(ZenviNor.ImageOptions.JpegOptions source)
	{
		if (source == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923321800));

		var result = new JpegSettings();
		CopyCommonOptions(source, result);

		// The JFIF and EXIF blocks pass through their own converters before being stored; the
		// other values are copied as they are.
		result.SetOutputFilter(JfifInfoConverter.FromJfif(source.Jfif));
		result.SetLabel(source.Comment);
		result.SetProgressHandler(ExifConverter.FromJpegExif(source.ExifData));
		result.SetCompressionMode(source.CompressionType);
		result.SetColorMode(source.ColorType);
		result.SetQuality(source.Quality);
		result.SetOptimizerSettings(source.RdOptSettings);
		result.SetPrimarySource(source.RgbColorProfile);
		result.SetSecondarySource(source.CmykColorProfile);

		return result;
	}

	public static PngOptions ConvertPng(ZenviNor.ImageOptions.PngOptions source)
	{
		if (source == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923321826));

		var result = new PngOptions();
		CopyCommonOptions(source, result);

		result.SetColorType(source.ColorType);
		result.SetInterlaced(source.Progressive);
		result.SetFilterType(source.FilterType);
		result.SetCompressionLevel(source.CompressionLevel);
		result.SetBitDepth(source.BitDepth);

		return result;
	}

	public static RenderSettings8 ConvertGif(ZenviNor.ImageOptions.GifOptions source)
	{
		if (source == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923321355));

		var result = new RenderSettings8();
		CopyCommonOptions(source, result);
		// GIF values also map onto generic setters, for example DoPaletteCorrection to SetIsStrict
		// and ColorResolution to SetQuality.
		result.SetIsStrict(source.DoPaletteCorrection);
		result.SetQuality(source.ColorResolution);
		result.SetIsEnabled(source.IsPaletteSorted);
		result.SetCompression(source.PixelAspectRatio);
		result.SetFormat(source.BackgroundColorIndex);
		result.SetIsActive(source.HasTrailer);
		result.SetIsVisible(source.Interlaced);
		return result;
	}

	public static PsdImageOptions ConvertPsd(ZenviNor.ImageOptions.PsdOptions source)
	{
		if (source == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923321396));

		var result = new PsdImageOptions();
		CopyCommonOptions(source, result);

		result.SetRowAlignment(source.Version);
		// The cast keeps the underlying number, so both compression enums need matching numeric
		// values for the meaning to carry over.
		result.SetCompressionMethod((CompressionType3)source.CompressionMethod);
		result.SetColorMode(source.ColorMode);
		result.SetBitsPerChannel(source.ChannelBitsCount);
		result.SetChannelCount(source.ChannelsCount);

		return result;
	}

	public static TiffImageOptions ConvertTiff(ZenviNor.ImageOptions.TiffOptions source)
	{
		if (source == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923321437));
		// Tags go to the constructor; this method does not call CopyCommonOptions and instead
		// copies the XMP packet, source, resolution and rasterization options on its own.
		var result = new TiffImageOptions(source.Tags);

		result.SetXmpPacket(source.XmpData);
		result.SetSource(source.Source);

		// Explicit ResolutionSettings take precedence; otherwise a setting is built only when both
		// X and Y resolutions exist, so with just one of them no resolution is set.
		if (source.ResolutionSettings != null)
			result.SetResolutionSetting(source.ResolutionSettings);
		else if (source.Xresolution != null && source.Yresolution != null)
			result.SetResolutionSetting(new ZenviNor.ResolutionSetting(source.Xresolution.ValueD, source.Yresolution.ValueD));

		// Vector Rasterization Options.
		if (source.VectorRasterizationOptions != null)
			result.SetLoader(new RasterizationOptionsState(source.VectorRasterizationOptions));

		result.SetByteOrder(source.ByteOrder);
		return result;
	}

	public static FormatHandler2 ConvertWmf(ZenviNor.ImageOptions.WmfOptions source)
	{
		var result = new FormatHandler2();
		CopyCommonOptions(source, result);

		return result;
	}

	public static ObjectSceneState ConvertSvg(ZenviNor.ImageOptions.SvgOptions source)
	{
		var result = new ObjectSceneState();
		// SVG output is always set to vector render mode, and a resource keeper is created only
		// when a callback is supplied.
		result.SetIsActive(source.TextAsShapes);
		result.SetMode(RenderMode3.Vector);

		if (source.Callback != null)
		{
			result.SetSource(SvgResourceFactory.CreateSvgResourceKeeper(source.Callback));
		}

		CopyCommonOptions(source, result);

		return result;
	}

	public static DefaultEntry ConvertEmf(ZenviNor.ImageOptions.EmfOptions source)
	{
		var result = new DefaultEntry();
		CopyCommonOptions(source, result);

		result.SetEnabled(source.Compress);
		return result;
	}

	/// <summary>
	/// Copies the settings every format shares; resolution is copied even when null, while the
	/// rasterization loader is set only when rasterization options exist.
	/// </summary>
	private static void CopyCommonOptions(ZenviNor.ImageOptions.ImageOptionsBase source, ImageBase target)
	{
		target.SetXmpPacket(source.XmpData);
		target.SetSource(source.Source);
		target.SetColorPalette(source.Palette);
		target.SetResolutionSetting(source.ResolutionSettings);
		if (source.VectorRasterizationOptions != null)
			target.SetLoader(new RasterizationOptionsState(source.VectorRasterizationOptions));
	}

	/// <summary>
	/// Singleton whose methods match ExportConverter so the table can hold them as delegates. Each
	/// method downcasts and throws InvalidCastException for another options type; ConverterFor
	/// avoids that because the table pairs each method with its own key type.
	/// </summary>
	[Serializable]
	private sealed class ConverterRegistry
	{
		public static readonly ConverterRegistry Instance = new ConverterRegistry();

		internal ImageBase BmpConverter(ZenviNor.ImageOptions.ImageOptionsBase options)
		{
			var bmpOptions = (ZenviNor.ImageOptions.BmpOptions)options;

			return ExportMapper.ConvertBmp(bmpOptions);
		}

		internal ImageBase JpegConverter(ZenviNor.ImageOptions.ImageOptionsBase options)
		{
			var jpegOptions = (ZenviNor.ImageOptions.JpegOptions)options;

			return ExportMapper.ConvertJpeg(jpegOptions);
		}

		internal ImageBase PngConverter(ZenviNor.ImageOptions.ImageOptionsBase options)
		{
			var pngOptions = (ZenviNor.ImageOptions.PngOptions)options;

			return ExportMapper.ConvertPng(pngOptions);
		}

		internal ImageBase GifConverter(ZenviNor.ImageOptions.ImageOptionsBase options)
		{
			var gifOptions = (ZenviNor.ImageOptions.GifOptions)options;

			return ExportMapper.ConvertGif(gifOptions);
		}

		internal ImageBase PsdConverter(ZenviNor.ImageOptions.ImageOptionsBase options)
		{
			var psdOptions = (ZenviNor.ImageOptions.PsdOptions)options;

			return ExportMapper.ConvertPsd(psdOptions);
		}

		internal ImageBase TiffConverter(ZenviNor.ImageOptions.ImageOptionsBase options)
		{
			var tiffOptions = (ZenviNor.ImageOptions.TiffOptions)options;

			return ExportMapper.ConvertTiff(tiffOptions);
		}

		internal ImageBase SvgConverter(ZenviNor.ImageOptions.ImageOptionsBase options)
		{
			var svgOptions = (ZenviNor.ImageOptions.SvgOptions)options;

			return ExportMapper.ConvertSvg(svgOptions);
		}

		internal ImageBase DicomConverter(ZenviNor.ImageOptions.ImageOptionsBase options)
		{
			var dicomOptions = (ZenviNor.ImageOptions.DicomOptions)options;

			return ExportMapper.ConvertDicom(dicomOptions);
		}

		internal ImageBase EmfConverter(ZenviNor.ImageOptions.ImageOptionsBase options)
		{
			var emfOptions = (ZenviNor.ImageOptions.EmfOptions)options;

			return ExportMapper.ConvertEmf(emfOptions);
		}

		internal ImageBase WebPConverter(ZenviNor.ImageOptions.ImageOptionsBase options)
		{
			var webPOptions = (ZenviNor.ImageOptions.WebPOptions)options;

			return ExportMapper.ConvertWebP(webPOptions);
		}
	}
}
