/*
 * Keeps one static list of exporters, filled through RegisterHandler, and a per-instance list of
 * file formats gathered on first use from CodecRegistry2. CanExport2 says whether the options'
 * target format is among the gathered formats. Export2 returns the first registered handler whose
 * image type is assignable from the image's runtime type, so registration order decides which
 * handler wins when several match.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class FormatRegistry : IImageExporter3, ISegmentProvider
{
	private static readonly Dictionary<Type, Type> typeMap;

	private readonly List<FileFormat> supportedFormats = new List<FileFormat>();

	/// <summary>
	/// Shared by all instances; Export2 walks it in the order handlers were added.
	/// </summary>
	private static readonly List<IImageExporter> handlers;

	static FormatRegistry()
	{
		typeMap = null;
		handlers = new List<IImageExporter>();
		Bootstrapper.LoadAssembly((ConfigKey)6);
	}

	internal static void RegisterHandler(IImageExporter handler)
	{
		// Rejecting null here lets Export2 call GetImageType on every handler without a check.
		if (handler == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923425865));
		}
		handlers.Add(handler);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public FileFormat[] GetSupportedFormats()
	{
		// Built only once, on the first call. CanExport2 also builds the list through
		// this method before checking it.
		if (supportedFormats.Count == 0)
		{
			foreach (ICadFilterWithCriteria item in CodecRegistry2.GetAll())
			{
				FileFormat fileFormat = Image.gizn(item.__ncde017aced82d2518ce1bf7a());
				// A codec whose value maps to the default format stops the whole build with an
				// error that names the codec's type.
				if (fileFormat == default(FileFormat))
				{
					throw new InvalidOperationException(ResourceStrings2.GetString(-923425906) + string.Format(ResourceStrings2.GetString(-923425950), item.__ncde017aced82d2518ce1bf7a()) + ResourceStrings2.GetString(-923425960) + item.GetType().Name + ResourceStrings2.GetString(-923425985));
				}
				// Several codecs can map to one format, which is kept once.
				if (!supportedFormats.Contains(fileFormat))
				{
					supportedFormats.Add(fileFormat);
				}
			}
		}
		return supportedFormats.ToArray();
	}

	public bool CanExport2(Image image, ImageOptionsBase options)
	{
		GetSupportedFormats();
		return supportedFormats.Contains(options.TargetFormat);
	}

	public IImageExporter Export2(Image image, ImageOptionsBase options)
	{
		foreach (IImageExporter handler in handlers)
		{
			// A handler with no image type never matches any image.
			if (handler.GetImageType() == null)
			{
				continue;
			}
			if (handler.GetImageType().IsAssignableFrom(image.GetType()))
			{
				return handler;
			}
		}
		throw new InvalidOperationException(ResourceStrings2.GetString(-923426033) + image.GetType().Name);
	}
}
