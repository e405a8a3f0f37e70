/*
 * Holds a fixed label table mapping 0 to Yes and 1 to No, plus a loader that builds ImageContent
 * for watermarking. SetSource detects the image format from the new stream and marks the content
 * as not loaded. LoadContent2 then resolves the load options, rewinds the source and wires text
 * and image watermark strategies into a registry passed to ImageContent.
 */
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Image;
using GalnoRas.Watermark.Watermarks;

internal sealed class YesNoLabels : EnumValueInterpreter3<int>
{
	#region Fields

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> labels = new Dictionary<int, string>()
	{
		{ 0, "Yes" },
		{ 1, "No" },
	};

	#endregion
}

/// <summary>
/// This class loads image content.
/// </summary>
internal sealed class ImageContentFactory : WatermarkLoader<ImageContent>
{
	#region Methods

	public override IContentLoader Clone()
	{
		return new ImageContentFactory();
	}

	protected override ImageContent LoadContent2(LoadOptions loadOptions, WatermarkerSettings settings)
	{
		// Resolved before the source is rewound, so an unsupported options type throws without
		// touching the stream.
		ImageLoadOptions imageLoadOptions = GetLoadOptions(loadOptions, settings);
		GetCurrentSource().SeekToStart();
		WatermarkStrategyRegistry<ContentSource2> registry = new WatermarkStrategyRegistry<ContentSource2>()
			.RegisterDefaultStrategy<TextWatermark, ImageFrame>(default(ContentSource2), new TextWatermarkRenderer3(), true)
			.RegisterDefaultStrategy<ImageWatermark, ImageFrame>(default(ContentSource2), new ImageWatermarkHandler2(), true);
		return new ImageContent(GetCurrentSource(), registry, GetFileType(), imageLoadOptions, settings);
	}

	private static ImageLoadOptions GetLoadOptions(LoadOptions source, WatermarkerSettings settings)
	{
		// Exact type test: a plain LoadOptions gets default image options, an ImageLoadOptions or
		// subclass is used as given, and any other subclass is logged and rejected.
		if (source.GetType() == typeof(LoadOptions))
		{
			return new ImageLoadOptions();
		}
		if (source is ImageLoadOptions result)
		{
			return result;
		}
		UnknownLoadOptionsTypeException ex = new UnknownLoadOptionsTypeException();
		settings.LogError((WatermarkException)ex, "{0} is invalid as LoadOptions for ImageContent.", new object[] { source.GetType().Name });
		throw ex;
	}

	public override void SetSource(StreamSlice source)
	{
		base.SetSource(source);
		// Format detection reads the base stream, so the file type is known before any load.
		SetFileType(ToFileType(SelneNo.Image.GetFileFormat(GetCurrentSource().GetBaseStream())));
		SetLoaded(false);
	}

	private static FileType ToFileType(SelneNo.FileFormat source)
	{
		// Jpeg2000 maps to FileType.JPF, and formats outside these five map to Unknown.
		switch (source)
		{
		case SelneNo.FileFormat.Bmp:
			return FileType.BMP;
		case SelneNo.FileFormat.Jpeg:
			return FileType.JPEG;
		case SelneNo.FileFormat.Png:
			return FileType.PNG;
		case SelneNo.FileFormat.Jpeg2000:
			return FileType.JPF;
		case SelneNo.FileFormat.Webp:
			return FileType.WEBP;
		default:
			return FileType.Unknown;
		}
	}

	#endregion
}
