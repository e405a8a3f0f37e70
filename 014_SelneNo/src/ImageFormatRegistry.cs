using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

/// <summary>
/// The common static methods to work with format.
/// </summary>
[TagAttribute]
internal static class ImageFormatRegistry
{
	/// <summary>
	/// Order is priority: DetectFormat scans from the end, so the last-added detector is probed
	/// first.
	/// </summary>
	private static readonly List<IStreamProbe> formats;

	private static readonly BlockLoader defaultFormat;

	/// <summary>
	/// The position of each entry decides which detector claims a stream that several would accept.
	/// </summary>
	static ImageFormatRegistry()
	{
		formats = new List<IStreamProbe>();
		defaultFormat = new BlockLoader();
		formats.Add(new ImageHeaderReader2());
		formats.Add(new PathDocumentReader());
		formats.Add(new PsdVersionInfoLoader());
		formats.Add(new SignatureChecker());
		formats.Add(new GenericFormatReader());
		formats.Add(new PsdDescriptorReader());
		formats.Add(new ImageFileReader());
		formats.Add(new PsdImageLoader3());
		formats.Add(new ChunkReader2());
		formats.Add(new ContainerFormatHandler());
		formats.Add(new PsdPatternResourceLoader());
		formats.Add(new PsdObjectFactory());
		formats.Add(new EmfResourceFactory());
		formats.Add(new BlockFactory());
		formats.Add(new SignatureChunkLoader());
		formats.Add(new ImageFormatLoader());
		formats.Add(new ImageSignatureDetector());
		formats.Add(new PsdHeaderReader());
		formats.Add(new HeaderSignatureDetector());
		formats.Add(new HeaderReader());
		formats.Add(new PsdPatternFormatHandler());
		formats.Add(new PsdLoader());
		formats.Add(new ContainerFormatReader());
		formats.Add(new HeaderProbe());
		formats.Add(new TypeTwoHeaderLoader());
		formats.Add(new WebPReader());
		formats.Add(new ChunkFormatLoader());
		formats.Add(new SignatureDetector());
		formats.Add(new FormatSignatureReader());
		formats.Add(new FormatDetector());
		formats.Add(new PsdImageLoader3());
		formats.Add(new PsdSignatureDetector());
		formats.Add(new SignatureMatcher());
		formats.Add(new TypeOneHeaderLoader());
		formats.Add(new FormatHeaderReader());
		formats.Add(new PsdFormatHandler4());
		formats.Add(new PsdImageLoader4());
		formats.Add(new PsdThumbnailLoader());
		formats.Add(new PsdFormatHandler2());
		formats.Add(new PsdImageLoader2());
		formats.Add(new ImageHeaderReader());
		formats.Add(new DescriptorEntry());
		formats.Add(new FileTypeDescriptor());
		formats.Add(new ResourceFileReader());
		formats.Add(new ImageHeaderDetector());
		formats.Add(new FormatDetector2());
	}

	/// <summary>
	/// Gets the array about registered format used.
	/// </summary>
	/// <returns>Format used instances array.</returns>
	public static IStreamProbe[] GetRegisteredFormats()
	{
		// Returns a copy, so callers cannot change the registry through the array.
		return formats.ToArray();
	}

	/// <summary>
	/// Gets instance of FormatUsed by class name.
	/// </summary>
	/// <param name="name">Format class name.</param>
	/// <returns>FormatUsed instance. Null if one was not found.</returns>
	public static IStreamProbe FindByTypeName(string name)
	{
		IStreamProbe result = null;
		// The scan stops at the first match from the end. The latest registered type with that
		// name wins, and the result is null if none matches.
		for (int num = formats.Count - 1; num >= 0; num--)
		{
			IStreamProbe format = formats[num];
			if (format.GetType().Name == name)
			{
				result = format;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Gets the FormatUsed instance about format of given stream.
	/// </summary>
	/// <param name="stream">The stream.</param>
	/// <param name="signNumbers">The sign numbers.</param>
	/// <returns>FormatUsed instance.</returns>
	public static IStreamProbe DetectFormat(Stream stream, int signNumbers)
	{
		IStreamProbe result = null;
		StreamContainer streamContainer = new StreamContainer(stream);
		try
		{
			for (int num = formats.Count - 1; num >= 0; num--)
			{
				IStreamProbe format = formats[num];
				// Each probe starts from the beginning, so bytes read by an earlier probe do not
				// shift the next one.
				streamContainer.SeekBegin();
				if (format.IsValidHeader(streamContainer, signNumbers))
				{
					result = format;
					break;
				}
			}
			streamContainer.SeekBegin();
		}
		finally
		{
			((IDisposable)streamContainer).Dispose();
		}
		// When no detector accepts the header, the fallback format is returned.
		if (result == null)
		{
			result = defaultFormat;
		}
		return result;
	}

	/// <summary>
	/// Gets new rasterizer instance appropriate given stream
	/// </summary>
	/// <param name="stream">The stream.</param>
	/// <param name="signNumbers">The signification number.</param>
	/// <returns>Rasterizer.</returns>
	public static ResourceBase ReadImageInfo(Stream stream, int signNumbers)
	{
		ResourceBase result = null;
		IStreamProbe format = DetectFormat(stream, signNumbers);
		if (format != null)
		{
			// A fresh container over the same stream. DetectFormat rewound it before disposing its
			// own container.
			StreamContainer streamContainer = new StreamContainer(stream);
			try
			{
				result = format.ReadHeader(streamContainer, signNumbers);
			}
			finally
			{
				((IDisposable)streamContainer).Dispose();
			}
		}
		return result;
	}

	/// <summary>
	/// Adds the specified format at the HEAD of the processing sequence.
	/// </summary>
	/// <param name="format">The format.</param>
	public static void Register(IStreamProbe format)
	{
		if (format == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312894367));
		}
		// Appending puts the format at the end, which DetectFormat probes first, so it overrides
		// built-in detectors. Adding the same instance twice is allowed.
		formats.Add(format);
	}

	/// <summary>
	/// Removes the specified format from the processing sequence.
	/// </summary>
	/// <param name="format">The format.</param>
	public static void Unregister(IStreamProbe format)
	{
		if (format == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312894354));
		}
		// Removes only the first equal entry. Nothing happens if the format is absent.
		formats.Remove(format);
	}

	/// <summary>
	/// Drops the first PsdImageLoader4 when a default TextFormatSource reports metadata use off.
	/// This changes the shared registry for every later detection.
	/// </summary>
	internal static void RemoveMeteredHandler()
	{
		TextFormatSource source = new TextFormatSource();
		for (int i = 0; i < formats.Count; i++)
		{
			if (formats[i] is PsdImageLoader4 && !source.GetUseMetadata())
			{
				formats.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Sets PSD resource loader.
	/// </summary>
	/// <param name="resourceLoader">Resource loader object.</param>
	internal static void RefreshMeteredHandler(TextFormatSource resourceLoader)
	{
		// At most one PsdImageLoader4 is removed. When it is re-added below it goes to the end, so
		// it is probed first.
		for (int i = 0; i < formats.Count; i++)
		{
			if (formats[i] is PsdImageLoader4)
			{
				formats.RemoveAt(i);
				break;
			}
		}
		if (resourceLoader.GetUseMetadata())
		{
			PsdImageLoader4 loader = new PsdImageLoader4();
			loader.SetReadInPlace(resourceLoader.GetUseCache());
			formats.Add(loader);
		}
	}
}
