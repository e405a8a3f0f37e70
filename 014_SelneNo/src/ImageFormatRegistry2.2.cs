/*
 * Keeps a static list of image format handlers and picks the one that accepts a given image. The
 * static constructor creates the list before it calls CompanionLoader.InvokeCompanionInitializer,
 * so the list already exists when that call runs. FindHandler returns the first handler that
 * accepts the image, scanning from the newest registration back to the oldest. CreateImage returns
 * null when no handler accepts it.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal static class ImageFormatRegistry2
{
	private static readonly List<ImageFormatHandler2> handlers;

	static ImageFormatRegistry2()
	{
		ImageFormatRegistry2.handlers = new List<ImageFormatHandler2>();
		CompanionLoader.InvokeCompanionInitializer(CodecKind.ImageSizeEstimators);
	}

	public static List<FileFormat> GetAllFormats()
	{
		List<FileFormat> list = new List<FileFormat>();
		foreach (ImageFormatHandler2 item in ImageFormatRegistry2.handlers)
		{
			list.AddRange(item.GetFileFormats());
		}
		return list;
	}

	public static ImageFormatHandler2[] GetHandlers()
	{
		return ImageFormatRegistry2.handlers.ToArray();
	}

	public static ImageFormatHandler2 FindHandler(ImageBase image)
	{
		// Later registrations take precedence. Example: if A is registered before B and both
		// accept an image, B is returned.
		for (int num = ImageFormatRegistry2.handlers.Count - 1; num >= 0; num--)
		{
			ImageFormatHandler2 handler = ImageFormatRegistry2.handlers[num];
			if (handler.CanProcess(image))
			{
				return handler;
			}
		}
		return null;
	}

	public static IBoundsInfo CreateImage(ImageBase image, int options)
	{
		IBoundsInfo result = null;
		ImageFormatHandler2 handler = ImageFormatRegistry2.FindHandler(image);
		if (handler != null)
		{
			result = handler.CreateImage(image, options);
		}
		return result;
	}

	public static void RegisterHandler(ImageFormatHandler2 handler)
	{
		if (handler == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522683354));
		}
		ImageFormatRegistry2.handlers.Add(handler);
	}

	public static void UnregisterHandler(ImageFormatHandler2 handler)
	{
		if (handler == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522683343));
		}
		// List.Remove takes out only the first matching occurrence, so a handler registered twice
		// stays in the list once.
		ImageFormatRegistry2.handlers.Remove(handler);
	}
}
