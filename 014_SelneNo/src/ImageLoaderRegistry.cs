/*
 * Keeps a static, ordered list of image format loaders and picks one for a stream by probing them
 * in registration order. FindLoader rewinds the stream before each CanLoad probe, then releases
 * any cached wrapper and disposes its temporary container. CreateImage builds a handler from
 * whichever loader accepted. Loaders can be added and removed at run time, and duplicates are
 * allowed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelneNo;

[TagAttribute]
internal static class ImageLoaderRegistry
{
	private static readonly List<ImageFormatBase> loaders;

	static ImageLoaderRegistry()
	{
		// The list exists before the initializer runs, so any loader that call registers through
		// RegisterLoader has a list to land in.
		loaders = new List<ImageFormatBase>();
		ReflectiveLoader.InvokeInitializer(ProviderKind.Loaders);
	}

	public static List<FileFormat> GetAllFormats()
	{
		List<FileFormat> result = new List<FileFormat>();
		// Formats are concatenated in registration order, and duplicates across loaders are kept.
		foreach (var loader in loaders)
		{
			result.AddRange(loader.GetFileFormats());
		}
		return result;
	}

	public static ImageFormatBase[] GetLoaders()
	{
		// Returns a copy, so callers can't change the registry through the array.
		return loaders.ToArray();
	}

	public static ImageFormatBase FindLoaderByTypeName(string loaderName)
	{
		ImageFormatBase loader = null;
		// The scan runs backwards and stops at the first match, so among loaders of the same type
		// name the latest registered wins. It returns null when none match.
		for (int i = loaders.Count - 1; i >= 0; i--)
		{
			var current = loaders[i];
			if (current.GetType().Name == loaderName)
			{
				loader = current;
				break;
			}
		}
		return loader;
	}

	public static ImageFormatBase FindLoader(Stream stream, ExportSettings2 loadOptions)
	{
		return FindLoader(stream,  loadOptions, true);
	}

	public static ImageFormatBase FindLoader(Stream stream, ExportSettings2 loadOptions, bool wrapStreamIfRequired)
	{
		StreamWrapper wrapper = null;
		if (StreamWrapper.TryUnwrap(stream, out wrapper))
		{
			// Only an undisposed wrapper around a FileStream is moved back to position zero before
			// probing.
			if (wrapper.GetInnerStream() is FileStream && !wrapper.IsDisposed())
			{
				stream.Position = 0;
			}
		}

		StreamContainer streamContainer = new StreamContainer(stream);
		try
		{
			ImageFormatBase imageLoader = null;
			foreach (ImageFormatBase loader in loaders) 
			{
				// Rewinding before each probe keeps one loader's reads from shifting the next. The
				// first loader to accept wins, unlike FindLoaderByTypeName, which prefers the
				// latest one.
				streamContainer.SeekBegin();
				if (loader.CanLoad(streamContainer, loadOptions))
				{
					imageLoader = loader;
					break;
				}
			}
			return imageLoader;
		}
		finally
		{
			// The cached wrapper is released only when the caller asked for wrapping and the
			// container does not dispose the stream on close.
			if (wrapStreamIfRequired && !streamContainer.IsStreamDisposedOnClose)
			{
				StreamWrapper container = null;
				if (StreamWrapper.TryUnwrap(streamContainer, out container))
				{
					ImageStreamCache.GetInstance().ReleaseImage(container);
				}
			}

			streamContainer.SeekBegin();
			streamContainer.Dispose();
		}
	}

	public static IRawImageLoader CreateImage(Stream stream, ExportSettings2 loadOptions)
	{
		return CreateImage(stream, loadOptions, true);
	}

	public static IRawImageLoader CreateImage(Stream stream, ExportSettings2 loadOptions, bool wrapStreamIfRequired)
	{
		IRawImageLoader loadResult = null;
		// Returns null when no loader accepts the stream.
		ImageFormatBase loader = FindLoader(stream, loadOptions, wrapStreamIfRequired);
		if (loader != null)
		{
			loadResult = loader.CreateHandler();
		}
		return loadResult;
	}

	/// <summary>
	/// Register image loader in Loader regitry
	/// </summary>
	/// <param name="loader">loader to register</param>
	public static void RegisterLoader(ImageFormatBase loader)
	{
		if (loader == null)
		{
			throw new System.ArgumentNullException(nameof(loader));
		}

		// List.Add does not check for duplicates, so registering the same loader twice makes it
		// probed twice.
		loaders.Add(loader);
	}

	/// <summary>
	/// Unregister image loader in Loader regitry
	/// </summary>
	/// <param name="loader">loader to unregister</param>
	public static void UnregisterLoader(ImageFormatBase loader)
	{
		if (loader == null)
		{
			throw new System.ArgumentNullException(nameof(loader));
		}

		// Removes only the first occurrence of a loader registered twice, and does nothing if the
		// loader is absent.
		loaders.Remove(loader);
	}

	internal static CadFormat? DetectCadFormat(FileStreamContainer container)
	{
		if (container == null)
			return null;

		// A null file path gives an empty extension. Matching ignores case, both .igs and .iges
		// map to IGES, and any other extension returns null.
		var extension = (Path.GetExtension(container.FilePath) ?? string.Empty).ToLowerInvariant();
		switch (extension)
		{
			case ".dwg":
				return CadFormat.Dwg;
			case ".dxf":
				return CadFormat.Dxf;
			case ".dgn":
				return CadFormat.Dgn;
			case ".dwf":
				return CadFormat.Dwf;
			case ".ifc":
				return CadFormat.Ifc;
			case ".stl":
				return CadFormat.Stl;
			case ".igs":
			case ".iges":
				return CadFormat.IGES;
			case ".cff2":
				return CadFormat.CFF2;
		}

		return null;
	}
}
